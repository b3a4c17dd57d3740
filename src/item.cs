/*
 * Dropped item pickup. SetMyInfo stores the item data and shows its sprite, and Start tints the
 * light by quality. After waitTime the layer changes to Object. Touching the player hands the item
 * over once and destroys the pickup. Touching the ground stops sideways drift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class item : MonoBehaviour
{
    ItemSpace.Item myInfo;
    bool getFlag = true;
    public LayerMask checkLayer;
    public ItemsBox box;
    public float waitTime;
    public Rigidbody2D MyRigidBody;
    public Light2D lightBody;
    Color color;

    public void Awake()
    {
        box = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        StartCoroutine(ResetLayerMask());
    }
    public Color GetMyColor()
    {
        // Black is returned when no QualityClass entry matches the item's quality.
        Color color = Color.black;
        for(int i = 0;i < ItemSpace.QualityClass.itemsInfo.Length;i++)
        {
            if(myInfo.Quality == ItemSpace.QualityClass.itemsInfo[i].Quality)
            {
                color = ItemSpace.QualityClass.itemsInfo[i].color;
                break;
            }
        }
        return color;
    }
    IEnumerator ResetLayerMask()
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.layer = LayerMask.NameToLayer("Object");
    }
    public void SetMyInfo(ItemSpace.Item item)
    {
        // Builds a new Item from the given one instead of keeping the caller's reference.
        myInfo = new ItemSpace.Item(item);
        Sprite sprite = null;
        box.GetItemSprite(myInfo.Id, out sprite);
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "Player" && getFlag)
        {
            getFlag = false;
            collision.gameObject.GetComponent<Player>().GetItem(myInfo);
            Destroy(gameObject);
        }
        if(collision.gameObject.tag == "Ground")
        {
            MyRigidBody.velocity = new Vector2(0,MyRigidBody.velocity.y);
        }
    }

   /// <summary>
   /// When SetMyInfo is called right after Instantiate, Start runs later, so myInfo is already set
   /// before GetMyColor reads it.
   /// </summary>
   private void Start() {
        lightBody.color = GetMyColor();
   }
}
