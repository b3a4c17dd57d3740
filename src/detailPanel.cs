/*
 * Fills the shared detail panel for one item: its icon, its name, a type label chosen from type
 * codes 1 to 4, and its tips. The name and type text take the item's quality color, and
 * BaseUI.ShowMe then enables the canvas.
 */
using ItemSpace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class detailPanel : BaseUI
{
    public Image image;
    public TMP_Text name;
    public TMP_Text type;
    public TMP_Text tips;

    protected new void Awake()
    {
        base.Awake();
    }

    public void ShowMe(Item item)
    {
        //更新图片
        Sprite sprite = null;
        itemsBox.GetItemSprite(item.Id, out sprite);
        image.sprite = sprite;
        //名字
        name.text = item.Name;
        string typeName = string.Empty;
        // Types other than 1 to 4 leave the label after the prefix empty.
        switch (item.Type)
        {
            case 1:
                typeName = "武器";
                break;
            case 2:
                typeName = "防具";
                break;
            case 3:
                typeName = "饰品";
                break;
            case 4:
                typeName = "道具";
                break;
        }

        type.text = "类型:" + typeName;
        tips.text = item.Tips;
        Color tempColor = Color.white;
        // The first matching quality entry supplies the color; white is kept when none match.
        for (int i = 0; i < QualityClass.itemsInfo.Length; i++)
        {
            if (QualityClass.itemsInfo[i].Quality == item.Quality)
            {
                tempColor = QualityClass.itemsInfo[i].color;
                break;
            }
        }

        name.color = tempColor;
        type.color = tempColor;


        base.ShowMe();
    }
}
