// The start: the host's part. Loads Scene1, then runs one frame per line of standard input and prints what the
// screen would show after it. See README.md for the input syntax.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1 / 60f;

    public static void Main(string[] args)
    {
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "persistentData");
        Scene1.Register();
        Engine.Load("Scene1");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine("? " + e.Message);
                continue;
            }
            Print();
        }
    }

    static void Run(string[] words)
    {
        Action ui = null;
        float wait = 0;
        for (int i = 0; i < words.Length; i++)
        {
            string w = words[i];
            switch (w)
            {
                case "left": case "right": Input.SetAxis("Horizontal", w == "left" ? -1 : 1); break;
                case "up": case "down": Input.SetAxis("Vertical", w == "up" ? 1 : -1); break;
                case "wait": wait = float.Parse(words[++i]); break;
                case "put":
                    GameObject.Find(words[i + 1]).transform.position = new Vector3(float.Parse(words[i + 2]), float.Parse(words[i + 3]), 0);
                    i += 3;
                    break;
                case "enter": case "exit": case "rclick":
                    GameObject target = Scene1.Target(words[++i]);
                    ui += () => Scene1.Pointer(target, w);
                    break;
                case "Circle": case "Stop": ui += () => Scene1.Button(w); break;
                default: Input.PressButton(w); break;
            }
        }
        Engine.Step(Frame, ui);
        for (float t = Frame; t < wait && !Application.quitRequested; t += Frame) Engine.Step(Frame);
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<TMP_Text>().text;

    static void Print()
    {
        if (Application.quitRequested) return;
        const string bar = "UICanvas/floor/PlayerBar/";
        int bombs = GameObject.Find(bar + "bombPanel").transform.childCount;
        float sprint = GameObject.Find(bar + "Sprint").GetComponent<Image>().fillAmount;
        Console.WriteLine($"  HP {Text(bar + "HPText")} | gold {Text(bar + "goldText")} | {Text(bar + "FPS")} | bombs {new string('*', bombs)} | sprint {sprint:0.00}");
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null) Console.WriteLine("  player: gone");
        else
        {
            Player p = player.GetComponent<Player>();
            string facing = player.transform.rotation.eulerAngles.y > 90 ? "left" : "right";
            Console.WriteLine($"  player {player.transform.position} v {p.MyRigidbody.velocity} facing {facing} layer {player.layer}" +
                              $" | {string.Join(" ", p.myAnim.trueBools)}");
        }
        foreach (GameObject e in new[] { "slime(Clone)", "bat(Clone)", "skeleton(Clone)" }.Select(GameObject.Find).Where(e => e != null))
            Console.WriteLine($"  {e.name} {e.transform.position} HP {e.GetComponent<enemy>().heathy}");
        if (GameObject.Find("knapsackPanel").GetComponent<Canvas>().enabled)
        {
            Transform cells = GameObject.Find("itemsPanel").transform;
            var items = Enumerable.Range(0, cells.childCount).Select(i => cells.GetChild(i).GetComponent<cellUI>())
                .Where(c => c.item != null).Select((c, i) => $"{i}:{c.item.Name}");
            Console.WriteLine("  bag " + string.Join(" ", items));
            var slots = new[] { "weapon", "armor", "jewelry" }.Select(s => $"{s}:{GameObject.Find(s + "Cell").GetComponent<playerCellUI>().item?.Name ?? "-"}");
            Console.WriteLine("  equip " + string.Join(" ", slots));
        }
        GameObject detail = GameObject.Find("UICanvas/top/detailPanel");
        if (detail.GetComponent<Canvas>().enabled)
        {
            detailPanel d = detail.GetComponent<detailPanel>();
            Console.WriteLine($"  tooltip {d.name.text} | {d.type.text} | {d.tips.text} | {d.name.color}");
        }
    }
}
