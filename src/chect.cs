/*
 * Chest that picks an ItemSpace.Item from the scene's ItemsBox on Start, either at random or from
 * designatedItems. The first player collision or player knife hit spawns a myItem pickup carrying
 * that item. It then swaps to the open sprite and destroys the chest after destroyTime. dieFlag
 * blocks any repeat.
 */
using System;
using UnityEngine;
using Random=UnityEngine.Random;

public class chect : MonoBehaviour
{  
    ItemSpace.Item item;
    public ItemsBox box;
    public Sprite openSprite;
    public GameObject myItem;
    public float destroyTime;
    bool dieFlag= false;

    /// <summary>
    /// Values start at 1 and are passed as ids to box.GetItem when ifRandItem is false.
    /// </summary>
    public enum itemEnum
    {
        生锈的铁剑 = 1,
        生锈的衣服 = 2,
        锋利之影 = 3,
        回血剂 = 4,
    }
    public itemEnum designatedItems;
    public bool ifRandItem;
    // Start is called before the first frame update
    void Start()
    {
        box = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        if(ifRandItem == true)
        {
            // The int overload of Random.Range excludes the maximum, so itemNumber+1 yields ids 1
            // through itemNumber, for example 1 to 4 when itemNumber is 4.
            int index = Random.Range(1,box.itemNumber+1);
            item = box.GetItem(index);
        }
        else
        {
            PutItemInTheBox((int)designatedItems);
        }
    }

    public void PutItemInTheBox(int index)
    {
        item = box.GetItem(index);
    }
    public void PutItemInTheBox(string name)
    {
        item = box.GetItem(name);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if(dieFlag)
        {
            return;
        }
        if (collision.gameObject.tag == "Player")
        {
            CreateItem();
            dieFlag = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(dieFlag)
        {
            return;
        }
        if(collision.gameObject.tag == "PlayerKnife")
        {
            CreateItem();
            dieFlag = true;
        }
    }

    public void CreateItem()
    {
        GameObject go = Instantiate(myItem);
        GetComponent<SpriteRenderer>().sprite = openSprite;
        go.transform.position = transform.position;
        go.GetComponent<item>().SetMyInfo(item);
        // The float overload gives a horizontal speed between -1 and 1, plus a fixed upward speed
        // of 3, so the item pops out of the chest.
        Vector2 velocity = new Vector2(Random.Range(-1,1f),3);
        go.GetComponent<Rigidbody2D>().velocity = velocity;
        Destroy(this.gameObject,destroyTime);
    }
}
