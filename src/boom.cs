/*
 * Explosion area taken from the pool by a bomb. Boom plays the animation and enables the collider.
 * Each enemy that enters is hurt and knocked back once, tracked in enemys. CancleBoom disables the
 * collider, clears the list and returns the explosion to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class boom : MonoBehaviour
{
    public PolygonCollider2D polygonCollider;
    public Animator animator;
    public int damageValue;
    public float hitValue;
    public List<GameObject> enemys;

    public void Boom()
    {
        animator.Play("boom");
        polygonCollider.enabled = true;
    }

    public void CancleBoom()
    {
        polygonCollider.enabled = false;
        enemys.Clear();
        对象池._Instance.SetIn(对象池.PrefabNames.爆炸效果, this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Enemy") && !enemys.Contains(collision.gameObject))
        {
            enemys.Add(collision.gameObject);
            enemy enemyInfo = collision.GetComponent<enemy>();
            enemyInfo.Hurt(damageValue);
            Vector2 direction = collision.transform.position - this.transform.position;
            // An enemy exactly at the centre gets an upward push instead of a zero direction.
            if(direction == Vector2.zero)
            {
                direction = Vector2.up;
            }
            enemyInfo.BackOff(hitValue, direction);
        }
    }
}
