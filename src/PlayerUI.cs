/*
 * Drives the bottom HUD: the health bar and text, the gold count, one bomb icon per bomb the
 * player holds, and a frame counter. The player is found by tag in Awake and read when health or
 * bombs are shown. Bomb icons are taken from and returned to the object pool, so the icon list
 * length follows the player's bomb number. Update counts frames and writes the count once a second
 * has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

/**
 * 玩家的HP信息，HP上限信息，金钱信息，炸弹信息，FPS显示 
 */
//放在UICanvas/bottom下
public class PlayerUI : HP
{
    //血量文字
    public TMP_Text HPText;
    //金钱文字
    public TMP_Text goldNumberText;
    public TMP_Text FPS;
    //玩家
    public Player player;
    //装炸弹图片的pannel
    public GameObject bombPanel;
    //炸弹图片
    public GameObject bombPrefab;

    //当前炸弹图片列表
    List<GameObject> bombObjects = new List<GameObject>();
  
    int count;
    float time;

    private void Awake()
    {
        // Needs an object tagged Player with a Player component when Awake runs. Otherwise
        // FindWithTag returns null and this line throws.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        count = 0;
    }

    //在HP显示的基础上显示HP文字
    public override void ShowNowHP(int heathyNumber)
    {
        base.ShowNowHP(heathyNumber);

        //设置血量文本
        HPText.text = heathyNumber.ToString() + " / " + maxHeathyNumber.ToString();
    }

    //显示金钱数量
    public void ShowNowGold(int goldNumber)
    {
        goldNumberText.text = "× " + goldNumber.ToString();
    }

    //显示血量（根据玩家当前数值）
    public void ShowNowHP()
    {
        if (player != null)
        {
            //设置血量最大值
            this.maxHeathyNumber = player.MaxHeathy;
            //设置现在血量
            this.heathyNumber = player.Heathy;

            //填充条
            this.Heathy.GetComponent<Image>().fillAmount = GetHPPercent(heathyNumber);
            //设置血量文本
            HPText.text = heathyNumber.ToString() + " / " + maxHeathyNumber.ToString();
        }
    }
    
    //显示玩家当前炸弹数量
    public void ShowNowBomb()
    {
        int pnumber = player.bombNumber;//玩家炸弹的数量
        int onumber = bombObjects.Count;//UI炸弹的数量
        // A positive change adds icons and a negative one removes them. For example, 2 bombs with
        // 5 icons shown gives -3, so three icons from the front go back to the pool. Zero takes
        // the else branch, whose loop runs no times.
        int change = pnumber - onumber;


        if(change > 0)//补上缺少的炸弹
        {
            for (int i = change; i > 0; i--)
            {
                GameObject bomb_UI = 对象池._Instance.GetOut(对象池.PrefabNames.UI炸弹图片, Vector3.zero);
                RectTransform rectTransform = bomb_UI.GetComponent<RectTransform>();
                rectTransform.SetParent(bombPanel.transform);                
                // SetParent keeps world scale by default, so local scale is reset to one inside
                // the panel.
                rectTransform.localScale = Vector3.one;

                bombObjects.Add(bomb_UI);
            }
        }
        else//去掉多的炸弹
        {
            for(int i = -change; i > 0; i--)
            {
                对象池._Instance.SetIn(对象池.PrefabNames.UI炸弹图片, bombObjects[0]);
                bombObjects.RemoveAt(0);
            }
        }

        Debug.Log("Now Number:" + bombObjects.Count.ToString());
    }

    public void ShowNowFPS(int count)
    {
        FPS.text = "FPS:" + count.ToString();
    }

    private void Update()
    {
        count++;
        time += Time.deltaTime;
        
        // Once a second or more has built up, the frame count is shown, for example about 60 at 60
        // fps. Resetting time to zero drops any time past one second, so each count spans slightly
        // over a second.
        if(time >= 1)
        {
            ShowNowFPS(count);
            count = 0;
            time = 0;
        }
        
    }
}
