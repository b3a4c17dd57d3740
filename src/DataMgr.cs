/*
 * Static helpers for on-disk game data: folder lookups that prefer a persistentDataPath copy and
 * fall back to streamingAssetsPath, directory creation, JSON save and load with Newtonsoft.Json,
 * and PNG loading into sprites. ItemsBox copies the item list into persistent storage before
 * reading it through itemListPath.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;



/// <summary>
/// 数据管理类，包括文件的读取和检查
/// </summary>
public class DataMgr 
{
    public static string imagePath
    {
        get
        {
            // The check runs on every read, so once the persistent folder exists it wins over the
            // shipped one.
            if (Directory.Exists(Application.persistentDataPath + "/itemsImage"))
            {
                return Application.persistentDataPath + "/itemsImage";
            }
            else
            {
                return Application.streamingAssetsPath + "/itemsImage";
            }
        }
    }
    public static string itemListPath
    {
        get
        {
            if (Directory.Exists(Application.persistentDataPath + "/itemsList"))
            {
                return Application.persistentDataPath + "/itemsList";
            }
            else
            {
                return Application.streamingAssetsPath + "/itemsList";
            }
        }
    }


    public static string PlayerPath
    {
        get
        {
            return Application.persistentDataPath + "/Player";
        }
    }

    public static string GetItemsBasePath()
    {
        return Application.persistentDataPath;
    }
    /// <summary>
    /// 逐级检查目录，不存在则创建
    /// </summary>
    /// <param name="sourcePath">目标文件所在本地文件路径</param>
    public static void CheckAndCreateDirectory(string sourcePath)
    {
        // Builds each prefix in turn: 'a/b/c' checks 'a', 'a/b', then 'a/b/c'; a leading '/' gives
        // an empty first segment, which is skipped, and the next prefix becomes '/a'.
        string[] arr = sourcePath.Split('/');
        string checkPath = string.Empty;

        for (int i = 0; i < arr.Length; i++)
        {
            checkPath += arr[i];
            if (checkPath != string.Empty && !Directory.Exists(checkPath))
            {
                Directory.CreateDirectory(checkPath);
            }
            checkPath += "/";
        }
    }
    public static void ToJson<T>(T list,string targetPath)
    {
        string jsonContent = JsonConvert.SerializeObject(list);
        if (!File.Exists(targetPath))
        {
            FileStream stream = File.Create(targetPath);
            stream.Dispose();
        }
        // WriteAllBytes writes the whole file, replacing any earlier JSON.
        File.WriteAllBytes(targetPath, Encoding.UTF8.GetBytes(jsonContent));
    }
    public static T FromJson<T>(string sourcePath)
    {
        if (!File.Exists(sourcePath))
        {
            Debug.Log("目标文件不存在");
            // A missing file yields default(T), which is null for reference types such as
            // List<Item>.
            return default(T);
        }
        byte[] bt = File.ReadAllBytes(sourcePath);
        string jsonContent = Encoding.UTF8.GetString(bt);
        Debug.Log(jsonContent);
        return JsonConvert.DeserializeObject<T>(jsonContent);
    }
    public static Sprite LoadImageFromPath(string targetPath)
    {
        // LoadImage replaces the initial 800x640 size with the image's own size, and the sprite
        // covers the whole texture with a centred pivot.
        Texture2D texture = new Texture2D(800, 640);
        if(!File.Exists(targetPath))
        {
            Debug.Log("targetPath no exists");
            return null;
        }
        texture.LoadImage(ReadImage(targetPath));
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
    static private byte[] ReadImage(string path)
    {
        byte[] bytes = File.ReadAllBytes(path);
        Debug.Log(bytes);
        return bytes;
    }
}
