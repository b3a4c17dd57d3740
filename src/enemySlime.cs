/*
 * Drives a ground enemy that walks at runSpeed, turns at ledges and walls, and damages the player
 * on contact. Hurt pauses walking for 0.2 seconds while the sprite fades, and death at zero health
 * spawns DieEffect.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 史莱姆，继承自enemy，带脚底检测和前方墙壁检测
/// </summary>
public class enemySlime : enemy
{
    /// <summary>
    /// Set by Hurt and cleared by ResetHurt; while it is set IfMove does not run, so a velocity set
    /// by knockback is not overwritten.
    /// </summary>
    bool hurtFlag = false;
    public GameObject foreFoot;
    public GameObject foreHead;
    public float lineLength;
    public LayerMask Ground;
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
        RaycastHit2D hit2D = Physics2D.Raycast(foreHead.transform.position, Vector2.right * (int)dir, lineLength, Ground);
        if (hit2D)
        {
            return true;
        }
        return false;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        GameObject gm = collision.gameObject;
        if (gm.tag == "Player")
        {
            Player player = gm.GetComponent<Player>();
            Vector2 dir = gm.transform.position - transform.position;
            Debug.Log(dir.normalized);
            // Adds half a unit of upward push: a player level to the right is pushed along (1,
            // 0.5), about 27 degrees up. No hit list is kept, so this runs on every physics step
            // of contact.
            player.BackOff(hitValue,dir.normalized+Vector2.up*0.5f);
            player.Hurt(damageValue);
        }
    }
    private void Update()
    {
        Dir();
        if(!hurtFlag)
        IfMove();
    }
    private void LateUpdate()
    {
    }

    protected override void IfMove()
    {
        base.IfMove();
        // Only x is set, so gravity still acts on y.
        MyRigidbody.velocity = new Vector2((int)dir*runSpeed,MyRigidbody.velocity.y);
    }
    private void Dir()
    {
        // Right-facing uses the 180 degree rotation here; the left branch runs after, so a turn
        // made in the right branch is re-checked at once.
        if(dir== direction.right)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
            HPBar.transform.localRotation = Quaternion.Euler(0, 180, 0);
            if (!checkIsGround() || checkIsWall())
            {
                dir = direction.left;
            }
        }
        if (dir == direction.left)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            HPBar.transform.localRotation = Quaternion.Euler(0, 0, 0);
            if (!checkIsGround() || checkIsWall())
            {
                dir = direction.right;
            }
        }
    }

    public override void Hurt(int damage)
    {
        base.Hurt(damage);
        StartCoroutine(hurtExpression(Renderer.color));//疼痛方法，颜色逐渐变淡后恢复为白色
        if (heathy <= 0)
        {
            Die(0);//死亡方法，产生DieEffectTime时间的粒子效果
        }
        hurtFlag = true;
        Invoke("ResetHurt", 0.2f);
    }
    IEnumerator hurtExpression(Color color)
    {
        // Keeps the colour passed in, the renderer's current one, and fades only alpha from 1 to
        // about 0.02 over ten 0.02-second steps before setting white.
        float R = color.r;
        float G= color.g;
        float B= color.b;
        float A = 1;
        Renderer.color = color;
        for (int i = 0; i < 10; i++)
        {
            A -= 0.09803922f;
            Renderer.color = new Color(R,G,B,A);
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
        Destroy(gm,DieEffectTime);
    }
}
