/*
 * Drives an archer enemy that patrols ledges and shoots arrows at a nearby player. Each Update
 * turns at edges or walls, then FindPlayer switches between attack mode, which starts a repeating
 * draw-and-release coroutine, and walking, which stops it and returns any held arrow to
 * 对象池._Instance. While attacking, Aim points the held arrow and sets an animator layer weight from
 * the shot angle; while hurt, neither walking nor aiming runs for 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 骷髅，带一个脚检测和一个头检检测
/// </summary>
public class enemySkull : enemy
{
    public GameObject foreFoot;
    public GameObject foreHead;
    public float lineLength;
    public LayerMask Ground;

    
    public bool hurtFlag = false;
    public bool attackFlag = true;
    public Transform player;
    public Transform arrowPosition;
    public float attackDistance;
    public GameObject arrow;
    IEnumerator attackFunc;
    Coroutine coroutine;
    public float attackTime;
    public float getArrowTime;
    public Animator anim;
    public Transform bow;
    public float Tangle;

    private bool checkIsGround()
    {
        RaycastHit2D hit2D = Physics2D.Raycast(foreFoot.transform.position, Vector2.down, lineLength, Ground);
        if (hit2D)
        {
            return true;
        }
        return false;
    }
    private bool checkIsWall()
    {
        RaycastHit2D hit2D = Physics2D.Raycast(foreHead.transform.position, Vector2.right*(int)dir, lineLength, Ground);
        Debug.DrawLine(foreHead.transform.position, foreHead.transform.position + Vector3.right * (int)dir * lineLength);
        if (hit2D)
        {
            return true;
        }
        return false;
    }
    private void Dir()
    {
        // Each branch sets facing, then reverses on no ground ahead or a wall in front; the right
        // branch runs after, so a turn to the right is re-checked in the same call.
        if (dir == direction.left)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
            HPBar.transform.localRotation = Quaternion.Euler(0, 180, 0);
            bool Enable = checkIsGround() && !checkIsWall();
            if(!Enable)
                dir = direction.right;
        }
        if (dir== direction.right)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            HPBar.transform.localRotation = Quaternion.Euler(0, 0, 0);
            bool enable=checkIsGround() && !checkIsWall();
            if(!enable)
            dir = direction.left;
        }
    }

    protected void Start()
    {
        base.Start();
        player = GameObject.FindGameObjectWithTag("Player")?.transform;
    }
    private void Update()
    {
        Dir();
        FindPlayer();
        if(!hurtFlag&& !attackFlag)
        {
            IfMove();
        }
        if(!hurtFlag&& attackFlag && arrow != null)
        {
            Aim();
        }
    }
    private void FindPlayer()
    {
        if (player == null)
        {
            player=GameObject.FindGameObjectWithTag("Player")?.transform;
            return;
        }
        if ((player.position - transform.position ).magnitude < attackDistance)
        {
            anim.Play("attack");
            // Facing uses only the x offset, so transform.right lies along +x or -x and a player
            // to the left turns the skull around.
            transform.right = new Vector3(player.position.x - transform.position.x, 0, 0);
            attackFlag = true;
            // attackFunc stops the loop from being restarted every frame while the player stays in
            // range.
            if (attackFunc == null)
            {
                attackFunc = attack();
                coroutine=StartCoroutine(attackFunc);
            }
        }
        else
        {
            
            anim.Play("walk");
            attackFlag = false;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = null;
            attackFunc = null;
            if (arrow!=null)
            {
                // A drawn but unfired arrow goes back to 对象池._Instance, kinematic and on the
                // EnemyUncatch layer, before the reference is dropped.
                对象池._Instance.SetIn(对象池.PrefabNames.箭, this.arrow);
                this.arrow.GetComponent<arrow>().myRigidBody.bodyType = RigidbodyType2D.Kinematic;
                this.arrow.layer = LayerMask.NameToLayer("EnemyUncatch");
                this.arrow = null;
            }
        }
    }
    IEnumerator attack()
    {
        while (true)
        {
            // Cycle: wait getArrowTime, take an arrow, wait attackTime, fire it if still held;
            // with 1 and 0.5 a shot leaves every 1.5 seconds.
            yield return new WaitForSeconds(getArrowTime);
            GetArrow();
            yield return new WaitForSeconds(attackTime);
            if (arrow != null)
            {
                arrow.GetComponent<arrow>().Fair(damageValue,hitValue);
            }
           // Cleared after firing so Aim stops steering the released arrow.
           arrow = null;
        }
    }
    private void Aim()
    {
        //瞄准，使得骷髅弓箭手的朝向是朝着玩家发射

        arrow.transform.right = player.position - arrowPosition.position;
        Vector2 aimPosition = player.position - bow.position;
        aimPosition.x= Mathf.Abs(aimPosition.x);
        // Taking |x| keeps the angle within -90..90 on either side. Example with Tangle 60: 45
        // degrees up gives 0.75, clamped to 0.5, shifted to weight 1; level aim gives 0.5;
        // straight down gives 0.
        float angle=Mathf.Atan2(aimPosition.y,aimPosition.x)*Mathf.Rad2Deg/Tangle;
        angle = Mathf.Clamp(angle, -0.5f, 0.5f)+0.5f;
        anim.SetLayerWeight(1, angle);
    }
    private void GetArrow()
    {
        GameObject gm = 对象池._Instance.GetOut(对象池.PrefabNames.箭, arrowPosition.position);
        gm.transform.parent=arrowPosition;
        arrow = gm;
        // Held arrows are kinematic so gravity does not pull them off arrowPosition.
        arrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        arrow.layer= LayerMask.NameToLayer("EnemyUncatch");
        arrow.GetComponent<arrow>().skull = this;
    }

    protected override void IfMove()
    {
        base.IfMove();
        MyRigidbody.velocity = new Vector2((int)dir * runSpeed, MyRigidbody.velocity.y);       
    }

    public override void Hurt(int damage)
    {
        base.Hurt(damage);
        // Fades the red alpha from 1 to about 0.02 in ten 0.02-second steps, about 0.2 seconds
        // like the ResetHurt delay, then restores white.
        StartCoroutine(hurtExpression(Renderer.color));
        if (heathy <= 0)
        {
            Die(0);
        }
        hurtFlag = true;
        Invoke("ResetHurt", 0.2f);
    }


    public void cancelAttack(GameObject arrow)
    {
        // Acts only when the given arrow is the held one: it drops the reference and stops the
        // loop, and FindPlayer starts a new one on its next in-range frame.
        if (coroutine != null&&this.arrow==arrow)
        {
            this.arrow = null;
            Debug.Log("stop");
            StopCoroutine(coroutine);
            coroutine = null;
            attackFunc = null;
        }
    }
    IEnumerator hurtExpression(Color color)
    {
        float A = 1;
        Renderer.color = Color.red;
        float R = Renderer.color.r;
        float G = Renderer.color.g;
        float B = Renderer.color.b;
        for (int i = 0; i < 10; i++)
        {
            A -= 0.09803922f;
            Renderer.color = new Color(R, G, B, A);
            yield return new WaitForSeconds(0.02f);
        }
        A = 1;
        Renderer.color = Color.white;
    }
    public void ResetHurt()
    {
        hurtFlag = false;
    }
    public override void Die(float time)
    {
        base.Die(time);
        GameObject gm = Instantiate(DieEffect);
        gm.transform.position = gameObject.transform.position;
        Destroy(gm, DieEffectTime);
    }
}
