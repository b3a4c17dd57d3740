/*
 * Shows the player's carried items as UI cells, where child i displays items[i]. Awake counts the
 * existing children into cellNumber. Start takes the player's data and registers this panel on the
 * player, so SetAllItems and SetItem rely on Start having run. An index past the existing children
 * gets a new cell instantiated from the prefab, parented here and counted, and DeleteItem destroys
 * a cell and lowers the count.
 */
using UnityEngine;

/*
 * 放在Knapsack中
 */
public class ItemsPanel : BaseUI
{
    //item的格子类型（对应到item中）
    public GameObject cell;
    //item格子总个数
    public int cellNumber;

    ItemSpace.PlayerInfo playerInfo;

    protected new void Awake()
    {
        base.Awake();
        SetCellNumber();
    }

    private void Start()
    {
        base.Start();

        playerInfo = player.playerInfo;
        player.itemsPanel = this;
    }

    void SetCellNumber()
    {
        cellNumber = transform.childCount;
    }

    public void SetAllItems()
    {

        for (int i = 0; i < playerInfo.items.Count; i++)
        {
            cellUI thiscell;
            // With 3 children and 5 items, items 3 and 4 each get a new cell, which lands at child
            // index 3 and 4.
            if (i >= transform.childCount)
            {
                GameObject ncell = GameObject.Instantiate(cell);
                ncell.transform.SetParent(this.transform);
                // SetParent keeps world scale by default, so local scale is reset to one to undo
                // the panel's scaling of the new cell.
                ncell.transform.localScale = Vector3.one;
                thiscell = ncell.GetComponent<cellUI>();
                thiscell.itemsPanel = this;

                cellNumber++;
            }
            else
            {
                thiscell = this.transform.GetChild(i).gameObject.GetComponent<cellUI>();
            }

            thiscell.SetItem(playerInfo.items[i]);
            thiscell.SetImage();
        }
    }

    public void SetItem(int index)
    {
        cellUI thiscell;
        if (index >= transform.childCount)
        {
            GameObject ncell = GameObject.Instantiate(cell);
            ncell.transform.SetParent(this.transform);
            ncell.transform.localScale = Vector3.one;
            thiscell = ncell.GetComponent<cellUI>();
            thiscell.itemsPanel = this;

            cellNumber++;
        }
        else
        {
            thiscell = this.transform.GetChild(index).gameObject.GetComponent<cellUI>();
        }

        thiscell.SetItem(playerInfo.items[index]);
        thiscell.SetImage();
    }

    public void DeleteItem(int index)
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild still include
        // this cell until then.
        Destroy(this.transform.GetChild(index).gameObject);

        cellNumber--;
    }
}
