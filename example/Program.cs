// The start: the host's part. Loads Scene1, then runs one frame per line of standard input and prints what the
// screen would show after it. See README.md for the input syntax.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every step uses this fixed delta of 1/60 s. A `wait 1` therefore runs the first step and
    /// then one more per 1/60 s until the total reaches one second, about 60 frames in all.
    /// </summary>
    const float Frame = 1 / 60f;

    public static void Main(string[] args)
    {
        // Assets are looked up beside the executable, not in the working directory.
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        // The first argument, if given, chooses where saved data goes; otherwise `persistentData`
        // is used, resolved against the current directory.
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "persistentData");
        // The scene must be registered before Load, because Load finds its builder by this name.
        Scene1.Register();
        Engine.Load("Scene1");
        string line;
        // Reading stops at the end of input, or once a script has called Application.Quit during a
        // previous line.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Empty words are dropped, so a blank line gives an empty array; Run then still steps
            // exactly one frame.
            try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is NullReferenceException)
            {
                // These four exception types cover a bad number, a missing argument word, an index
                // out of range and an unknown object name. They are also caught when a script
                // throws one during the steps. The message is printed instead of the state.
                Console.WriteLine("? " + e.Message);
                // Skips Print, so a failed line shows only its `?` message.
                continue;
            }
            Print();
        }
    }

    /// <summary>Input is held back until the whole line is read, so a line that gets a `?` leaves none for the next.</summary>
    static void Run(string[] words)
    {
        // Both delegates are filled while parsing and run only afterwards. `input` runs before the
        // first step; `ui` is handed to Step, which runs it after Start and before Update.
        Action ui = null, input = null;
        float wait = 0;
        for (int i = 0; i < words.Length; i++)
        {
            string w = words[i];
            switch (w)
            {
                // `w` is declared inside the loop body, so each lambda keeps its own word rather
                // than the last one.
                case "left": case "right": input += () => Input.SetAxis("Horizontal", w == "left" ? -1 : 1); break;
                case "up": case "down": input += () => Input.SetAxis("Vertical", w == "up" ? 1 : -1); break;
                // `wait` takes the next word as seconds; a later `wait` on the same line replaces
                // an earlier one.
                case "wait": wait = float.Parse(words[++i]); break;
                case "put":
                    // Unlike keys and clicks, `put` moves the object at once while parsing. A line
                    // that fails later keeps the move.
                    GameObject placed = GameObject.Find(words[i + 1]);
                    placed.transform.position = new Vector3(float.Parse(words[i + 2]), float.Parse(words[i + 3]), 0);
                    i += 3;
                    // A velocity is read only when two more words follow and both parse as
                    // numbers. `put bat 3 2 1 0` sets velocity (1,0), but in `put bat 3 2 jump`
                    // the word `jump` stays a command.
                    if (i + 2 < words.Length && float.TryParse(words[i + 1], out float vx) && float.TryParse(words[i + 2], out float vy))
                    {
                        placed.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
                        i += 2;
                    }
                    break;
                case "enter": case "exit": case "rclick":
                    // The target is resolved during parsing, so a wrong name fails the line before
                    // any input is applied.
                    GameObject target = Scene1.Target(words[++i]) ?? throw new NullReferenceException("no " + words[i]);
                    ui += () => Scene1.Pointer(target, w);
                    break;
                case "Circle": case "Stop": ui += () => Scene1.Button(w); break;
                // Any word that is not a known command is taken as a button name pressed for this
                // frame.
                default: input += () => Input.PressButton(w); break;
            }
        }
        // Input is set right before the first step. Step clears it at its end, so presses count in
        // the first frame of the line only.
        input?.Invoke();
        Engine.Step(Frame, ui);
        // The extra frames get no UI events or input and stop early if a script quits.
        for (float t = Frame; t < wait && !Application.quitRequested; t += Frame) Engine.Step(Frame);
    }

    /// <summary>
    /// Throws NullReferenceException when the path finds nothing.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<TMP_Text>().text;

    static void Print()
    {
        // After a quit the scene may be gone, so nothing is printed.
        if (Application.quitRequested) return;
        const string bar = "UICanvas/floor/PlayerBar/";
        // Each child of bombPanel is drawn as one star.
        int bombs = GameObject.Find(bar + "bombPanel").transform.childCount;
        float sprint = GameObject.Find(bar + "Sprint").GetComponent<Image>().fillAmount;
        Console.WriteLine($"  HP {Text(bar + "HPText")} | gold {Text(bar + "goldText")} | {Text(bar + "FPS")} | bombs {new string('*', bombs)} | sprint {sprint:0.00}");
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null) Console.WriteLine("  player: gone");
        else
        {
            Player p = player.GetComponent<Player>();
            // A Y angle above 90, such as 180 after a turn, counts as facing left.
            string facing = player.transform.rotation.eulerAngles.y > 90 ? "left" : "right";
            Console.WriteLine($"  player {player.transform.position} v {p.MyRigidbody.velocity} facing {facing} layer {player.layer}" +
                              $" | {string.Join(" ", p.myAnim.trueBools)}");
        }
        // Enemies are grouped by object name, so clones of the same prefab share one line.
        foreach (IGrouping<string, enemy> kind in Engine.Live<enemy>().GroupBy(e => e.name))
            Console.WriteLine($"  {kind.Key}: " + string.Join(" | ", kind.Select(e =>
                $"{e.transform.position} v {e.MyRigidbody.velocity} facing {e.dir} HP {e.heathy}")));
        var world = new (string, IEnumerable<Component>)[]
            { ("coins", Engine.Live<gold>()), ("bombs", Engine.Live<bomb>()), ("explosions", Engine.Live<boom>()), ("arrows", Engine.Live<arrow>()) };
        // Kinds with no live objects are left out.
        foreach ((string kind, IEnumerable<Component> things) in world.Where(k => k.Item2.Any()))
            Console.WriteLine($"  {kind} " + string.Join(" ", things.Select(c => c.transform.position)));
        GameObject chest = GameObject.Find("chest");
        // The chest counts as open when its renderer shows the exact openSprite instance.
        if (chest != null)
            Console.WriteLine("  chest " + (chest.GetComponent<SpriteRenderer>().sprite == chest.GetComponent<chect>().openSprite ? "open" : "closed"));
        ItemsBox box = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        foreach (item pickup in Engine.Live<item>())
        {
            Sprite icon = pickup.GetComponent<SpriteRenderer>().sprite;
            // This finds the item number whose sprite is the pickup's icon, trying 1 to
            // itemNumber. When none matches, FirstOrDefault gives 0 and GetItem(0) is used.
            int id = Enumerable.Range(1, box.itemNumber).FirstOrDefault(n => box.GetItemSprite(n, out Sprite s) && s == icon);
            Console.WriteLine($"  pickup {box.GetItem(id).Name} {pickup.transform.position} light {pickup.lightBody.color}");
        }
        Console.WriteLine($"  camera {GameObject.Find("Main Camera").transform.position} | Light angle {GameObject.Find("Light").transform.rotation.eulerAngles.z:0.#}");
        // Bag and equipment are printed only while the backpack canvas is enabled.
        if (GameObject.Find("knapsackPanel").GetComponent<Canvas>().enabled)
        {
            Transform cells = GameObject.Find("itemsPanel").transform;
            // The number printed counts filled cells only. If cell 0 is empty and cell 1 holds an
            // item, it prints as `0:` even though a pointer reaches it as `cell:1`.
            var items = Enumerable.Range(0, cells.childCount).Select(i => cells.GetChild(i).GetComponent<cellUI>())
                .Where(c => c.item != null).Select((c, i) => $"{i}:{c.item.Name}");
            Console.WriteLine("  bag " + string.Join(" ", items));
            // An empty slot prints `-`.
            var slots = new[] { "weapon", "armor", "jewelry" }.Select(s => $"{s}:{GameObject.Find(s + "Cell").GetComponent<playerCellUI>().item?.Name ?? "-"}");
            Console.WriteLine("  equip " + string.Join(" ", slots));
        }
        GameObject detail = GameObject.Find("UICanvas/top/detailPanel");
        // The tooltip is printed only while its canvas is enabled.
        if (detail.GetComponent<Canvas>().enabled)
        {
            detailPanel d = detail.GetComponent<detailPanel>();
            Console.WriteLine($"  tooltip {d.name.text} | {d.type.text} | {d.tips.text} | {d.name.color}");
        }
    }
}
