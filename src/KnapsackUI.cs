/*
 * Opens and closes the backpack window. Opening refreshes the item cells and the three equipment
 * slots from the player's data before the base ShowMe runs. It then enables every assigned child
 * canvas and sets each raycaster to skip back-facing graphics. Closing hides the UI and the item
 * detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnapsackUI : BaseUI
{
    public ItemsPanel itemsPanel;
    public Canvas[] myChildrenCanvas;
    GraphicRaycaster[] myChildrenRaycaster;

    public playerCellUI weaponCell;
    public playerCellUI armorCell;
    public playerCellUI jewelryCell;

    protected new void Awake()
    {
        base.Awake();

        myChildrenRaycaster = new GraphicRaycaster[myChildrenCanvas.Length];
    }

    //打开背包
    public override void ShowMe()
    {
        itemsPanel.SetAllItems();
        ShowEquip();

        base.ShowMe();

        myRaycaster.ignoreReversedGraphics = true;

        for (int i = 0; i < myChildrenCanvas.Length; i++)
        {
            if (myChildrenCanvas[i] != null)
            {
                myChildrenCanvas[i].enabled = true;
                // Each non-null child canvas must carry a GraphicRaycaster, since GetComponent
                // returns null otherwise.
                myChildrenCanvas[i].gameObject.GetComponent<GraphicRaycaster>().ignoreReversedGraphics = true;
            }
        }
    }
    
    //关闭背包
    public override void CloseMe()
    {
        //关闭UI
        base.CloseMe();


        //文本框设置消失
        GameObject detailPanelObject = GameObject.Find("UICanvas/top/detailPanel").gameObject;
        if (detailPanelObject != null)
        {
            // Only the canvas is disabled, so the detail panel object stays active and can be
            // shown again by enabling its canvas.
            detailPanelObject.GetComponent<Canvas>().enabled = false;
        }
    }

    public void ShowEquip()
    {
        // Slots are filled before SetBackGroundColor runs, so each background reflects the slot's
        // new item, including a null slot.
        weaponCell.SetItem(player.playerInfo.weapon);
        armorCell.SetItem(player.playerInfo.armor);
        jewelryCell.SetItem(player.playerInfo.jewelry);

        weaponCell.SetBackGroundColor();
        armorCell.SetBackGroundColor();
        jewelryCell.SetBackGroundColor();
    }
}
