using UnityEngine;
using UnityEngine.UI;

public class playerCellUI : cellUI
{
    public Sprite nullItemSprite;

    protected new void Awake()
    {
        base.Awake();

    }

    protected new void Start()
    {
        base.Start();

        // The grid panel is looked up by its full scene path, so renaming or moving that object
        // breaks this lookup.
        itemsPanel = GameObject.Find("UICanvas/mid/knapsackPanel/knapsackBackGround/itemsPanel").GetComponent<ItemsPanel>();
    }

    //鼠标悬浮到UI上显示文本
    public void MouseEnterCell()
    {

        //没有item返回
        if (item == null)
        {
            return;
        }

        //只有背包开启时有效果
        if (player.bagFlag == true)
        {
            //如果没有就找一个
            if (detailPanelObject == null)
            {
                detailPanelObject = top.transform.Find("detailPanel").gameObject;
            }

            //移动过去并显示
            detailPanelObject.transform.position = this.transform.position;
            detailPanelObject.GetComponent<Canvas>().enabled = true;
            detailPanelObject.GetComponent<detailPanel>().ShowMe(this.item);
        }
    }

    public void MouseClick_PlayerInfo()
    {
        Debug.Log("点击");
        // Only a right-button press acts, and only when the slot holds an item.
        if(Input.GetMouseButtonDown(1) == true && this.item != null)
        {
            ItemSpace.Item oldItem;
            // The item taken off comes back through oldItem and goes into the carried items; the
            // slot is then cleared and shows the empty sprite.
            player.TakeOff(this.item, out oldItem);
            this.item = null;
            player.GetItem(oldItem);
            this.image.sprite = nullItemSprite;
        }
    }
}
