/*
 * Holds the three blade colliders and sprites, which Attack and CancleAttack switch on and off by
 * index. It also keeps a fixed-size list of enemies already hit during the current swing. Blade
 * triggers call checkHitEnemy first and then addHitEnemy. Cancelling a blade clears the list, so
 * enemies can be hit again on the next swing.
 */
using UnityEngine;

public class MyKnife : MonoBehaviour
{
    public PolygonCollider2D[] knife = new PolygonCollider2D[3];
    public SpriteRenderer[] knifeImage = new SpriteRenderer[3];
    public int damageValue;
    public float hitValue;
    /// <summary>
    /// Holds up to ten enemies. addHitEnemy only fills null slots, so an eleventh enemy is not
    /// recorded.
    /// </summary>
    GameObject[] hitedEnemy = new GameObject[10];
    public void Attack(int i)
    {
        knife[i].enabled = true;
        knifeImage[i].enabled = true;
    }
    public void CancleAttack(int i)
    {
        knife[i].enabled = false;
        knifeImage[i].enabled = false;
        clearHitEnemy();
    }
   public bool checkHitEnemy(GameObject go)
   {
        for(int i = 0;i < hitedEnemy.Length;i++)
        {
            if(hitedEnemy[i] == go)
            {
                return true;
            }
        }
        return false;
   }
   public void clearHitEnemy()
   {
        for(int i = 0;i < hitedEnemy.Length;i++)
        {
            hitedEnemy[i] = null;
        }
   }
   public void addHitEnemy(GameObject go)
   {
        for(int i = 0;i < hitedEnemy.Length;i++)
        {
            if(hitedEnemy[i] == null)
            {
                hitedEnemy[i] = go;
                break;
            }
        }
   }
   /// <summary>
   /// Index i of color and sprite pairs with blade i, so any non-null array needs at least three
   /// entries. A null array leaves that property unchanged.
   /// </summary>
   public void changeMyKnifeImage(Color[] color,Sprite[] sprite)
   {
        for(int i = 0;i < 3;i++)
        {
            if(knifeImage[i] != null)
            {
                if(color != null)
                {
                    knifeImage[i].color = color[i];
                }
                if(sprite != null)
                {
                    knifeImage[i].sprite = sprite[i];
                }
            }
        }
   }
}
