/*
 * Shared base for living actors: health mirrored on an optional HP bar, facing direction, run
 * speed, a fall-speed cap and knockback. Start links the bar, then Hurt keeps health at zero or
 * above and pushes each new value to it; subclasses override Hurt, Die and IfMove.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 抽象类，动物必须继承这个类，包含生命值，奔跑速度，最大下降速度方法
/// </summary>
public abstract class Animal : MonoBehaviour
{
    public GameObject HPBar;
    protected HP hpObject;
    public enum direction 
    {
        /// <summary>
        /// The values are -1 and 1 so subclasses can cast dir to int and use it as a horizontal
        /// sign.
        /// </summary>
        left = -1,
        right = 1 
    }
    public direction dir = direction.left;
    public float runSpeed;
    public float maxFallDownSpeed;
    public Rigidbody2D MyRigidbody;
    public int heathy;
    public int maxHeathy;
    [Tooltip("体力/最大体力")]
    public float strength;
    [Tooltip("体力/最大体力")]
    public float maxStrength;

    public virtual void Hurt(int damage)
    {
        heathy -= damage;
        if(heathy < 0)
        {
            heathy = 0;
        }
        if (hpObject != null)
        {
            hpObject.ShowNowHP(heathy);
        }
    }

    public virtual void Die(float time)
    {
        Destroy(gameObject, time);
    }

    public virtual void gravityMaxSpeed()
    {
        // Only downward speed is limited: with maxFallDownSpeed 10, a y of -15 becomes -10 while
        // upward speeds pass unchanged.
        float fallDownSpeed = Mathf.Clamp(MyRigidbody.velocity.y, -maxFallDownSpeed, int.MaxValue);
        MyRigidbody.velocity = new Vector2(MyRigidbody.velocity.x, fallDownSpeed);
    }

    public void Start()
    {
        if (HPBar != null)
        {
            hpObject = HPBar.GetComponent<HP>();
            hpObject.SetInitHeathy(maxHeathy);
            hpObject.ShowNowHP(heathy);
        }
    }

    protected virtual void IfMove()
    {

    }

    public virtual void BackOff(float hitValue,Vector2 dir)
    {
        MyRigidbody.velocity = (hitValue / MyRigidbody.mass) * dir.normalized;
    }
}
