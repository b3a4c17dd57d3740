/*
 * Deals knife damage and knockback to each enemy that a blade trigger touches. The shared MyKnife
 * hit list makes sure each enemy is hit only once per swing. The "down" blade also pushes the
 * player upward.
 */
using UnityEngine;

public class KnifeAttack : MonoBehaviour
{
    public MyKnife knife;
    public Player player;
    public float hitValueFactor;
    public string Name;
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "Enemy" && knife.checkHitEnemy(collision.gameObject) == false)
        {
            enemy enemyInfo = collision.gameObject.GetComponent<enemy>();
            Debug.Log("hit");
            enemyInfo.Hurt(knife.damageValue);
            // Knockback points from the blade toward the enemy. hitValueFactor scales the knife's
            // base hitValue for each blade.
            Vector2 direction = collision.transform.position - transform.position;
            enemyInfo.BackOff(knife.hitValue*hitValueFactor, direction.normalized);
            knife.addHitEnemy(collision.gameObject);
            if(Name == "down")
            {
                player.BackOff(knife.hitValue*hitValueFactor,Vector2.up);
            }
            
        }
    }
}
