/*
 * A bag slot that holds one Item. It shows the item's icon, taken from the ItemsBox cache or
 * loaded from disk and then cached, and it tints its background by quality. While the bag is open,
 * hovering shows a shared detail panel at the slot. A right click passes the item to
 * Player.UseItem, which equips or consumes it.
 */
using ItemSpace;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cellUI : BaseUI
{
    public Image image;
    public TMP_Text text;
    public Sprite sprite;
    public Item item;
    public GameObject detailPanel;
    public ItemsPanel itemsPanel;
    protected GameObject detailPanelObject;

    protected new void Awake()
    {
        base.Awake();
    }


    protected new void Start()
    {
        base.Start();
    }

    public void SetItem(Item item)
    {
        this.item = item;
    }


    public void SetBackGroundColor()
    {
        Color tempColor = Color.white;
        if (item == null)
        {
            return;
        }

        // The first QualityClass entry whose Quality matches sets the color, and white is kept
        // when none match.
        for (int i = 0; i < QualityClass.itemsInfo.Length; i++)
        {
            if (QualityClass.itemsInfo[i].Quality == item.Quality)
            {
                tempColor = QualityClass.itemsInfo[i].color;
                break;
            }
        }

        GetComponent<Image>().color = tempColor;
    }

    public void SetImage()
    {
        if (item == null)
        {
            Debug.Log("item is null");
            return;
        }

        if (itemsBox == null)
        {
            itemsBox = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        }

        sprite = null;


        // On a cache miss, the sprite is loaded from imagePath/Id.png and stored in ItemsBox, so
        // later slots with the same Id reuse it.
        if (!itemsBox.GetItemSprite(item.Id, out sprite))
        {
            string filePath = DataMgr.imagePath + "/" + item.Id + ".png";
            sprite = DataMgr.LoadImageFromPath(filePath);
            itemsBox.SetItemSprite(item.Id, sprite);
        }

        image.sprite = sprite;

        SetBackGroundColor();
    }

    public void MouseEnterCell()
    {
        if (player.bagFlag)
        {
            if (detailPanelObject == null)
            {
                // Found once under the top layer that BaseUI.Start located, then reused for every
                // later hover.
                detailPanelObject = top.transform.Find("detailPanel").gameObject;
            }

            detailPanelObject.transform.position = transform.position;
            detailPanelObject.GetComponent<Canvas>().enabled = true;
            detailPanelObject.GetComponent<detailPanel>().ShowMe(item);
        }
    }

    public void MouseExitCell()
    {
        if (player.bagFlag)
        {
            if (detailPanelObject != null)
            {
                detailPanelObject.GetComponent<Canvas>().enabled = false;
            }
        }
    }

    public void MouseClick()
    {
        // Reacts only to the right mouse button in the frame it goes down.
        if (Input.GetMouseButtonDown(1) == true)
        {
            //右键点击
            player.UseItem(item);
            MouseExitCell();
        }
    }
}
