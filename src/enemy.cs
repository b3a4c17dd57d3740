/*
 * Base for enemies: ChangeColor tints the renderer and returns it to white after one second, a
 * short list of recently hit players lets one contact hurt once, and Die drops gold. Subclasses
 * call addHitPlayer after a hit and clear the list later.
 */
using UnityEngine;

/// <summary>
/// 敌人基类，包括被攻击时受击的颜色一闪而过,敌人死亡方法，死亡粒子特效和死亡时间，死亡时掉落金币
/// </summary>
abstract public class enemy : Animal
{
    public GameObject DieEffect;
    public SpriteRenderer Renderer;
    public float DieEffectTime;
    public float hitValue;
    public int damageValue;
    public GameObject gold;
    public int goldNumber;
    /// <summary>
    /// Holds up to three players; addHitPlayer ignores a fourth until clearHitPlayer empties the
    /// slots.
    /// </summary>
    protected GameObject[] hitPlayers = new GameObject[3];
    public bool checkHitPlayer(GameObject go)
    {
        for (int i = 0; i < hitPlayers.Length; i++)
        {
            if(hitPlayers[i] == go)
            {
                return true;
            }
        }
        return false;
    }
    public void clearHitPlayer()
    {
        for (int i = 0; i < hitPlayers.Length; i++)
        {
            hitPlayers[i] = null;
        }
    }
    public void addHitPlayer(GameObject go)
    {
        for (int i = 0; i < hitPlayers.Length; i++)
        {
            if (hitPlayers[i] == null)
            {
                hitPlayers[i] = go;
                break;
            }
        }
    }
    public void ChangeColor(Color color)
    {
        Renderer.color = color;
        Invoke("ResetColor", 1f);
    }
    public void ResetColor()
    {
        Renderer.color = Color.white;
    }
    public override void Die(float time)
    {
        base.Die(time);
        createGold();
    }

    protected void createGold()
    {
        for (int i = 0; i < goldNumber; i++)
        {
            GameObject go = 对象池._Instance.GetOut(gold.name,transform.position);
            // Each coin is taken from 对象池._Instance by the prefab's name and launched with an
            // upward velocity.
            go.GetComponent<gold>().value = true;
            go.GetComponent<Rigidbody2D>().velocity = getRandomVelocity();
        }
    }
    private Vector2 getRandomVelocity()
    {
        // Integer Random.Range excludes the top value, so ax is -2, -1, 0 or 1.
        float ax = Random.Range(-2, 2);
        float ay = 2f;
        return new Vector2(ax, ay);
    }
}
