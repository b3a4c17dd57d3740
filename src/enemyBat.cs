/*
 * Drives a flying enemy that bobs vertically and drifts toward the player when within
 * attackDistance. Each Update, rays from Line above and below set the bob direction, then IfMove
 * applies vertical acceleration and moves the transform toward the player. Contact with a
 * Player-tagged object knocks it back, hurts it, and blocks repeat hits on it for one second.
 */
using UnityEngine;

/// <summary>
/// 蝙蝠，继承自enemy，实现了飞行动作和上下检测墙壁
/// </summary>
public class enemyBat : enemy
{
    public GameObject Player;
    enum flyDirection 
    {
        up=1,
        down= -1
    }
    /// <summary>
    /// Sign of the vertical acceleration in Fly: up adds speed, down subtracts it.
    /// </summary>
    flyDirection  flyDir = flyDirection.up;
    public GameObject Line;
    public LayerMask checkLayer;
    public float lineLength;
    public float changeForce;
    public float attackDistance;
    public float maxVerticalSpeed;
    public float everySencondVerticalSpeedChange;

    /// <summary>
    /// 检查是否到达地面
    /// </summary>
    /// <returns></returns>
    private bool checkIsGround()
    {
        RaycastHit2D hit2D = Physics2D.Raycast(Line.transform.position, Vector2.down, lineLength, checkLayer);
        Debug.DrawLine(Line.transform.position, Line.transform.position + Vector3.down * lineLength, Color.red);
        if (hit2D)
        {
            return true;
        }
        return false;
    }
    private bool checkIsCeiling()
    {
        RaycastHit2D hit2D = Physics2D.Raycast(Line.transform.position, Vector2.up, lineLength, checkLayer);
        if (hit2D)
        {
            return true;
        }
        return false;
    }
    private void Start()
    {
        base.Start();
    }
    private void OnCollisionStay2D(Collision2D collision)

    {
        // OnCollisionStay2D runs on every physics step of contact, so the hit list is what limits
        // damage to once per second per player.
        if (collision.gameObject.tag == "Player" && !checkHitPlayer(collision.gameObject))
            attack(collision.gameObject);
    }
    /// <summary>
    /// 攻击方法
    /// </summary>
    /// <param name="gm"></param>
    private void attack(GameObject gm)
    {
        Animal animal = gm.GetComponent<Animal>();
        // Points from the bat to the player, so the knockback pushes the player away.
        Vector2 dir = gm.transform.position - transform.position;
        animal.BackOff(hitValue, dir.normalized);
        animal.Hurt(damageValue);
        addHitPlayer(gm);
        Invoke("clearHitPlayer", 1f);
    }

    private void Update()
    {
        if (checkIsCeiling())
        {
            flyDir = flyDirection.down;
        }
        // Checked after the ceiling, so if both rays hit, the bat heads up.
        if (checkIsGround())
        {
            flyDir = flyDirection.up;
        }
        IfMove();
    }
    private void LateUpdate()
    {
    }
    /// <summary>
    /// 受击方法，疼痛颜色变化，体力是否消失
    /// </summary>
    /// <param name="damage"></param>
    public override void Hurt(int damage)
    {
        base.Hurt(damage); 
        ChangeColor(Color.red);
        // Dies at once at zero health; Die also spawns DieEffect here and removes it after
        // DieEffectTime.
        if (heathy <= 0)
        {
            Die(0);
        }
    }
    /// <summary>
    /// 死亡方法，死亡产生的小泡沫
    /// </summary>
    /// <param name="time"></param>
    public override void Die(float time)
    {    
        base.Die(time);
        GameObject gm = Instantiate(DieEffect);
        gm.transform.position = gameObject.transform.position;
        Destroy(gm, DieEffectTime);
    }

    /// <summary>
    /// 移动方法，检查玩家是否在范围内，如果在内靠近玩家
    /// </summary>
    protected override void IfMove()
    {
        Fly();
        if (Player == null)
        {
            Player = GameObject.FindWithTag("Player");
        }
        if (Player!=null)
        {
            Vector3 dis = Player.transform.position - transform.position;
            if (dis.magnitude < attackDistance)
            {
                dis.Normalize();
                // Moves the transform directly, on top of the rigidbody velocity set in Fly.
                transform.position += dis * Time.deltaTime * runSpeed;
            }
        }
        else
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
    }
    /// <summary>
    /// 使得敌人逐渐飞升和下降
    /// </summary>
    private void Fly()
    {        
        // Example: everySencondVerticalSpeedChange 4 at 60 fps adds about 0.067 per frame; once y
        // passes maxVerticalSpeed the direction flips, and since the velocity is still applied, y
        // swings back and forth around the limits.
        Vector2 velocity=MyRigidbody.velocity + new Vector2(0, everySencondVerticalSpeedChange * (int)flyDir*Time.deltaTime);
        if(velocity.y> maxVerticalSpeed)
        {
            flyDir = flyDirection.down;
        }
        if(velocity.y < -maxVerticalSpeed)
        {
            flyDir = flyDirection.up;
        }
        MyRigidbody.velocity= velocity;
    }
    public override void BackOff(float hitValue, Vector2 vec)
    {
        base.BackOff(hitValue, vec);
    }
}
