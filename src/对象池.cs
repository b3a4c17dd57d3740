/*
 * Keeps inactive GameObjects in per-name lists for reuse. GetOut takes the first stored object for
 * a name, or instantiates the prefab whose name equals it. SetIn deactivates a returned object,
 * parents it under the pool, and stores it or destroys it once the list is full. Callers reach the
 * pool through the static _Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class 对象池 : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this object has awoken.
    /// </summary>
    public static 对象池 _Instance;

    /// <summary>
    /// Maximum stored per name; SetIn keeps adding while the count is below this, so up to 100 fit
    /// before returns are destroyed.
    /// </summary>
    private const int maxNumber = 100;

    public static class PrefabNames
    {
        public static string 箭 = "arrow";
        public static string 金币 = "gold";
        public static string 玩家 = "Player";
        public static string 炸弹 = "bomb";
        public static string 爆炸效果 = "boom";
        public static string UI炸弹图片 = "UIBomb";
    }

    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public GameObject[] prefabObjects;

    private void Awake()
    {
        _Instance = this;
    }

    public GameObject GetOut(string objectName, Vector3 position)
    {
        GameObject gam;
        if (pool.ContainsKey(objectName) && pool[objectName].Count > 0)
        {
            gam = pool[objectName][0];
            gam.transform.position = position;
            gam.SetActive(true);
            pool[objectName].RemoveAt(0);
        }
        else
        {
            GameObject obj = null;
            for (int i = 0; i < prefabObjects.Length; i++)
            {
                // The loop does not stop at a match, so when several prefabs share a name the last
                // one is used. The names in PrefabNames must equal the prefab names.
                if (prefabObjects[i].name == objectName)
                {
                    obj = prefabObjects[i];
                }
            }

            gam = Instantiate(obj, position, Quaternion.identity);
        }

        // Detaches the object from the pool root so it moves freely in the scene.
        gam.transform.SetParent(null);
        return gam;
    }

    public void SetIn(string objectName, GameObject gameObject)
    {
        if (!pool.ContainsKey(objectName))
        {
            pool.Add(objectName, new List<GameObject>());
        }

        Debug.Log(objectName + pool[objectName].Count);
        // The object is reparented and deactivated before the capacity check, so even an object
        // that gets destroyed is first hidden.
        gameObject.transform.parent = transform;
        gameObject.SetActive(false);
        if (pool[objectName].Count < maxNumber)
        {
            pool[objectName].Add(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
