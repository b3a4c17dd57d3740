/*
 * Pooled arrow projectile. Fair detaches the arrow, launches it along its right axis and schedules
 * its return to the pool after destroyTime. Hitting the player hurts and knocks them back, and
 * hitting the ground pins the arrow harmlessly. A player knife trigger destroys it with effects
 * and tells the skull to cancel its attack. DestroyArrow puts the arrow back in the pool and
 * re-arms its trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class arrow : Object
{
    bool flyFlag = false;
    bool attackFlag = true;
    bool triggerFlag = true;
    public float flySpeed;
    public Rigidbody2D myRigidBody;
    public int damageValue;
    public float hitValue;
    public GameObject[] destroyEffect;
    public enemySkull skull;
    public void  Fair(int damageValue, float hitValue)
    {
        transform.parent = null;
        // attackFlag is set again here because an arrow that landed on the ground goes back to the
        // pool with it false.
        attackFlag = true;
        this.damageValue = damageValue;
        this.hitValue = hitValue;
        myRigidBody.bodyType = RigidbodyType2D.Dynamic;
        flyFlag = true;
        myRigidBody.velocity = flySpeed * transform.right;
        gameObject.layer = LayerMask.NameToLayer("暗器");
        StartCoroutine(DestroyArrow(destroyTime));
    }
    private void ArrowDestroyEffect()
    {
        for(int i = 0;i < destroyEffect.Length;i++)
        {
            Destroy(Instantiate(destroyEffect[i], transform.position, Quaternion.identity), 5);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" && attackFlag)
        {
            Player player = collision.gameObject.GetComponent<Player>();
            player.BackOff(hitValue, collision.transform.position-transform.position);
            player.Hurt(damageValue);
            StartCoroutine(DestroyArrow(0));
        }
        if(collision.gameObject.tag == "Ground")
        {
            // Making the body static freezes the arrow where it landed. DestroyArrow sets it back
            // to Dynamic before pooling.
            myRigidBody.bodyType = RigidbodyType2D.Static;
            attackFlag = false;
             gameObject.layer = LayerMask.NameToLayer("不可碰的物体");
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        // Only the first trigger contact counts until DestroyArrow resets triggerFlag, even when
        // that contact is not a knife.
        if(triggerFlag)
        {
            triggerFlag = false;
            if(collision.gameObject.tag == "PlayerKnife")
            {
                skull.cancelAttack(gameObject);
                ArrowDestroyEffect();
                StartCoroutine(DestroyArrow(0));
            }
        }
        
    }
    IEnumerator DestroyArrow(float destoryTime)
    {
        yield return new WaitForSeconds(destoryTime);
        gameObject.layer = LayerMask.NameToLayer("不可碰的物体");
        myRigidBody.bodyType = RigidbodyType2D.Dynamic;
        对象池._Instance.SetIn(对象池.PrefabNames.箭, this.gameObject);
        triggerFlag = true;
    }
}
