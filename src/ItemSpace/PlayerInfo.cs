/*
 * Holds one player's changing state: health and its cap, level, experience, gold, the carried
 * items list and three equipment slots. The constructor sets the starting values. Swap and
 * GetItemIndex both work on positions in items, and GetItemIndex returns -1 when the item is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ItemSpace
{
    //玩家数据
    [System.Serializable]
    public class PlayerInfo
    {
        //玩家现在生命值
        public int heathy { get; set; }
        //玩家生命值上限值
        public int maxHeathy { get; set; }
        //玩家等级
        public int level { get; set; }
        //玩家经验值
        public int experience { get; set; }
        //玩家金钱数
        public int goldNumber { get; set; }
        //玩家物品栏
        public List<Item> items { get; set; }
        //玩家武器
        public Item weapon { get; set; }
        //玩家防具
        public Item armor { get; set; }
        //玩家配饰
        public Item jewelry { get; set; }

        //设置玩家初始化数据
        public PlayerInfo()
        {
            // Starting values are level 1, experience 1, no gold, and full health at 100 of 100.
            this.level = 1;
            this.experience = 1;
            this.goldNumber = 0;

            this.heathy = 100;
            this.maxHeathy = 100;

            // items must not be null because Swap and GetItemIndex index it directly. A null
            // equipment slot means nothing is equipped there.
            this.items = new List<Item>();
            this.weapon = null;
            this.jewelry = null;
            this.armor = null;
        }


        //交换物品
        public void Swap(int a, int b)
        {
            // Both indices must be in range or the list indexer throws. Swapping an index with
            // itself leaves the list unchanged.
            Item item;
            item = items[a];
            items[a] = items[b];
            items[b] = item;
        }

        //找到物品位置
        public int GetItemIndex(Item item)
        {
            for(int i = 0; i < items.Count; i++)
            {
                // Compares references, not contents, so a copy made with the Item copy constructor
                // is not found. If one object appears twice, the first position is returned.
                if(items[i] == item)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
