/*
 * Defines the serializable item record used for carried items and equipment. The copy constructor
 * duplicates every property one by one, ShowMe joins all values into one space-separated line, and
 * ItemList wraps a list of items in a serializable container.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ItemSpace
{
    [System.Serializable]
    public class Item
    {
        //商品ID
        public int Id { get; set; }
        //商品名字
        public string Name { get; set; }
        //商品类型
        public int Type { get; set; }
        //商品品质
        public int Quality { get; set; }
        //商品基础属性描述
        public string Tips { get; set; }
        //商品增加攻击力
        public int Attack { get; set; }
        //商品增加HP上限
        public int RaiseHP { get; set; }
        //商品增加HP
        public int ResumeHP { get; set; }
        //商品buff
        public string Buff { get; set; }

        public Item()
        {

        }

        //拷贝
        public Item(Item item)
        {
            // Reads from the argument before any check, so passing null throws here. String
            // properties end up sharing the same string objects, which is harmless because strings
            // are immutable.
            this.Id = item.Id;
            this.Name = item.Name;
            this.Type = item.Type;
            this.Tips = item.Tips;
            this.Attack = item.Attack;
            this.RaiseHP = item.RaiseHP;
            this.ResumeHP = item.ResumeHP;
            this.Quality = item.Quality;
            this.Buff = item.Buff;
        }

        public string ShowMe()
        {
            // Order is Id, Name, Type, Quality, Tips, Attack, RaiseHP, ResumeHP, Buff. A null
            // string adds nothing between its spaces.
            return this.Id.ToString() + " " + this.Name + " " + this.Type.ToString() + " " + this.Quality.ToString() + " " + this.Tips + " " + this.Attack.ToString()
            + " " + this.RaiseHP.ToString() + " " + this.ResumeHP.ToString() + " " + this.Buff;
        }
    }
    /*
    物品类型
    商品类型 
    0无商品
    1武器
    2防具
    3饰品

    品质（1-5，类似星级）
    稀有等级
    品质级别	品质名称
    1	破败（灰色）
    2	普通（白色）
    3	精良（蓝色）
    4	史诗（紫色）
    5	传说（金色）
    */
    [System.Serializable]
    public class ItemList
    {
        /// <summary>
        /// Set at declaration so a freshly constructed ItemList starts with an empty list rather
        /// than null.
        /// </summary>
        public List<Item> items = new List<Item>();
    }
}
