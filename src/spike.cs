/*
 * Hurts Player- or Enemy-tagged objects that stay in its trigger, knocking them straight up, then
 * ignores each for damagaTime seconds. Up to ten objects can be on cooldown at once; a coroutine
 * clears each recorded slot when its time passes.
 */
using System.Collections;
using UnityEngine;

public class spike : MonoBehaviour
{
    public int damageValue;
    public int hitValue;
    public float damagaTime;
    GameObject[] gameObjects = new GameObject[10];

    private void OnTriggerStay2D(Collider2D collision)
    {
        GameObject gm = collision.gameObject;
        if (gm.tag == "Player"||gm.tag=="Enemy")
        {
            // checkGameObjects returns true when the object is not on cooldown.
            if (checkGameObjects(gm))
            {
                int index = addGameObject(gm);
                // All ten slots are taken: the object is skipped this step and tried again on
                // later stays.
                if (index == -1)
                {
                    Debug.Log("陷阱爆栈");
                    return;
                }
                Animal animal = gm.GetComponent<Animal>();
                animal.BackOff(hitValue, Vector2.up);
                animal.Hurt(damageValue); 
                // The slot index, not the object, is cleared, so the slot frees even if the object
                // is destroyed.
                StartCoroutine(ClearGameObject(index));
            }
        }
    }

    /// <summary>
    /// 将被攻击的对象加进gameObject数组，防止重复攻击
    /// </summary>
    /// <param name="gm"></param>
    private int addGameObject(GameObject gm)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] == null)
            {
                gameObjects[i] = gm;
                return i;
            }
        }
        return -1;
    }
    private IEnumerator ClearGameObject(int index)
    {
        yield return new WaitForSeconds(damagaTime);
        gameObjects[index] = null;
    }
    /// <summary>
    /// 检查该敌人是否在数组中存在
    /// </summary>
    /// <param name="gm"></param>
    /// <returns></returns>
    private bool checkGameObjects(GameObject gm)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] == gm)
            {
                return false;
            }
        }
        return true;
    }
}
