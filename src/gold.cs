/*
 * Pooled coin that spins about Y each frame. It returns itself to the pool destroyTime seconds
 * after each enable. On player contact it calls getGold and goes back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gold : Object
{
   public bool value = true;

    // Update is called once per frame
    void Update()
    {
        Revolve();
    }
    private void LateUpdate() {
        
    }
     void OnEnable() {
            StartCoroutine(DestoryGold(destroyTime));
    }
    IEnumerator DestoryGold(float time)
    {
        yield return new WaitForSeconds(time);
        对象池._Instance.SetIn(对象池.PrefabNames.金币, gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        // value stops the coin from paying out again if more contacts arrive before it leaves.
        if(collision.gameObject.tag == "Player" && value)
        {
            value = false;
            collision.gameObject.GetComponent<Player>().getGold();
            对象池._Instance.SetIn(对象池.PrefabNames.金币, this.gameObject);
        }
    }
}
