using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Loads Scene1 from example/ with an empty persistentDataPath and drives it through the stand-in's host side.</summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 1 / 60f;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "scene1-" + Guid.NewGuid());

    protected SceneTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.persistentDataPath = dataPath;
        Scene1.Register();
    }

    protected void Load()
    {
        Engine.Load("Scene1");
        Step();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static void Step(params string[] buttons) => Step(0, 0, buttons);

    protected static void Step(float horizontal, float vertical, params string[] buttons)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        foreach (string b in buttons) Input.PressButton(b);
        Engine.Step(Frame);
    }

    /// <summary>Attack, holding Vertical, then on to the frames where the blade is out.</summary>
    protected static void Swing(float vertical = 0)
    {
        Step(0, vertical, "Attack");
        Wait(0.1f);
    }

    protected static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Engine.Step(Frame);
    }

    protected static GameObject Find(string path) => GameObject.Find(path);
    protected static Player player => GameObject.FindWithTag("Player")?.GetComponent<Player>();
    protected static string Text(string name) => Find("UICanvas/floor/PlayerBar/" + name).GetComponent<TMP_Text>().text;
    protected static int BombIcons => Find("UICanvas/floor/PlayerBar/bombPanel").transform.childCount;
    protected static Transform Cells => Find("itemsPanel").transform;
    protected static string[] Bag => player.itemList.Select(i => i.Name).ToArray();

    /// <summary>A pointer event on "cell:N" (the backpack's Nth cell) or an object found by path, as the example takes them.</summary>
    protected static void Pointer(string evt, string target)
    {
        GameObject go = Scene1.Target(target);
        Engine.Step(Frame, () => Scene1.Pointer(go, evt));
    }

    protected static void Give(int id) => player.GetItem(Find("ItemsBox").GetComponent<ItemsBox>().GetItem(id));

    protected static void Put(GameObject go, float x, float y) => go.transform.position = new Vector3(x, y, 0);

    /// <summary>Out of every contact for a frame, then back at (x, y) for a frame.</summary>
    protected static void LeaveAndReturn(GameObject go, float x, float y)
    {
        Put(go, x + 50, y);
        Step();
        Put(go, x, y);
        Step();
    }

    /// <summary>Keeps the spawner's waves out of a test that is not about them.</summary>
    protected static CreateEnemy spawner;

    protected static void NoSpawns()
    {
        spawner = Find("CreateEnemy").GetComponent<CreateEnemy>();
        spawner.gameObject.SetActive(false);
    }

    /// <summary>A copy of the spawner's prefab: 0 slime, 1 bat, 2 skeleton.</summary>
    protected static T Spawn<T>(int kind, float x, float y) where T : enemy
    {
        GameObject go = UnityEngine.Object.Instantiate(spawner.enemy[kind]);
        Put(go, x, y);
        return go.GetComponent<T>();
    }
}
