/*
 * Keeps the game's item catalogue in a persistent singleton: Awake makes sure ItemList.json exists
 * under persistentDataPath, reads it, and indexes every item by id and by name, each with a sprite
 * loaded from '<Id>.png'. Lookups hand out new Item instances built from the stored ones, and
 * sprites can be read or replaced by id or name.
 */
using ItemSpace;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// .item-物品容器，物品的唯一储存位置，实现搜索功能
/// </summary>
public class ItemsBox : MonoBehaviour
{
    Dictionary<int, Item> dictionary_id = new Dictionary<int, Item>();
    Dictionary<string, Item> dictionary_name = new Dictionary<string, Item>();
    Dictionary<Item, Sprite> dictionary_item = new Dictionary<Item, Sprite>();

    public int itemNumber { get; private set; }
    public static ItemsBox itemsBox;

    public static class ItemName
    {
        public static int 生锈的铁剑 = 1;
        public static int 生锈的衣服 = 2;
        public static int 锋利之影 = 3;
        public static int 回血剂 = 4;
    }


    string persistentDataPath;
    string streamingAssetsPath;
    

    private void Awake()
    {
        // Only the first instance registers as itemsBox; later ones destroy their object at the
        // end of the frame.
        if (itemsBox == null)
        {
            itemsBox = this;
        }
        else
        {
            Destroy(gameObject);
        }

        persistentDataPath = Application.persistentDataPath;
        streamingAssetsPath = Application.streamingAssetsPath;

        // Must come before the read below: on the first run it copies the shipped list into
        // persistent storage, and itemListPath then resolves there.
        CopyPathFile("itemsList/ItemList.json");

        DontDestroyOnLoad(this);        
        List<Item> itemList = DataMgr.FromJson<List<Item>>(DataMgr.itemListPath + "/ItemList.json");

        foreach (Item item in itemList)
        {
            // Dictionary.Add throws on a repeated Id or Name, so each must be unique in the list.
            dictionary_id.Add(item.Id, item);
            dictionary_name.Add(item.Name, item);
            itemNumber++;
            string path=DataMgr.imagePath + "/" +item.Id+".png";
            // A missing image stores a null sprite; the item is still listed.
            dictionary_item.Add(item, DataMgr.LoadImageFromPath(path));  
        }
    }
    public void CopyPathFile(string fileName)
    {
        // CheckFile also creates the parent folders, so the copy has a destination; an existing
        // file is kept, never overwritten.
        if (CheckFile(persistentDataPath + "/" + fileName))
        {
            return;
        }
        File.Copy(streamingAssetsPath + "/" + fileName, persistentDataPath + "/" + fileName);
    }

    /// <param name="fileName">persistentDataPath下的目标文件夹</param>
    /// <returns></returns>
    public bool CheckFile(string fileName)
    {
        // Splits off the last segment as the file name: '/data/itemsList/ItemList.json' ensures
        // folder '/data/itemsList' and then checks for the file.
        string[] arr = fileName.Split('/');
        string tagetPath = arr[0];
        for(int i = 1; i < arr.Length - 1; i++)
        {
            tagetPath =tagetPath+"/"+arr[i];
        }
        Debug.Log("文件夹为"+tagetPath);
        DataMgr.CheckAndCreateDirectory(tagetPath);
        if (File.Exists(tagetPath +"/"+arr[arr.Length-1]))
        {

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <param name="id">物品id</param>
    /// <returns>返回该物品的副本</returns>
    public Item GetItem(int id)
    {
        Item item = null;
        // An unknown id leaves item null, and the copy constructor receives null.
        dictionary_id.TryGetValue(id,out item);
        item=new Item(item);
        return item;
    }
    /// <param name="str">物品name</param>
    /// <returns>返回该物品的副本</returns>
    public Item GetItem(string str)
    {
        Item item;
        dictionary_name.TryGetValue(str,out item);
        item=new Item(item);
        return item;
    }
    /// <param name="id">物品id</param>
    /// <returns>找到返回true，找不到返回false</returns>
    public bool GetItemSprite(int id,out Sprite sprite)
    {
        Item item = null;
        if (dictionary_id.TryGetValue(id, out item))
        {
            // Needs both maps: the id finds the Item, which is then the key for its sprite.
            if(dictionary_item.TryGetValue(item,out sprite))
            return true;
        }
        sprite = null;
        return false;
    }
    /// <param name="name">物品name</param>
    /// <returns>找到返回true，找不到返回false</returns>
    public bool GetItemSprite(string name, out Sprite sprite)
    {
        Item item=null;
        if (dictionary_name.TryGetValue(name, out item))
        {
            if (dictionary_item.TryGetValue(item, out sprite))
                return true;

        }
        sprite = null;
        return false;
    }
    /// <summary>
    /// 给该id物品添加图片
    /// </summary>
    public void SetItemSprite(int id,Sprite sprite)
    {
        Item item=null;
        // Replaces the sprite loaded in Awake; an id not in the catalogue is skipped.
        if (dictionary_id.TryGetValue(id, out item))
        {
            dictionary_item[item] = sprite;
        }
    }
    /// <summary>
    /// 给该名称物品添加图片
    /// </summary>
    public void SetItemSprite(string name, Sprite sprite)
    {
        Item item=null;
        if (dictionary_name.TryGetValue(name, out item))
        {
            dictionary_item[item] = sprite;
        }
    }
}
