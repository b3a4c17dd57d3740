// Scene1, built in code where the engine would load its scene file: every object, path, tag, layer, prefab, clip and
// Inspector value that the scripts look up or read. The UI comes before the Player, so its Start runs first.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Holds the builder, plus three helpers the host uses in place of the event system: Target,
/// Pointer and Button.
/// </summary>
public static class Scene1
{
    /// <summary>
    /// Engine.Load runs Build and, once it returns, wakes every component Build added.
    /// </summary>
    public static void Register() => Engine.Register("Scene1", Build);

    /// <summary>
    /// The parent is set before the position, so x and y are local to the parent; a null parent
    /// makes a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Box<T>(GameObject go, float w, float h, bool trigger = false) where T : Collider2D
    {
        T box = go.AddComponent<T>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// `when` names the animator bools the clip needs. Each event is (time in seconds, method,
    /// optional int argument).
    /// </summary>
    static AnimationClip Clip(string name, string[] when, params (float, string, int?)[] events) =>
        new AnimationClip { name = name, when = when, events = new List<(float, string, int?)>(events) };

    static TMP_Text Text(string name, GameObject parent) => Make(name, parent, 0, 0).AddComponent<TMP_Text>();

    /// <summary>
    /// Each call makes a new sprite. Sprites can then be told apart by reference, which Program
    /// relies on for the chest.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

    static void Build()
    {
        // The Player and Invincible layers each ignore both named layers, four pairs in all.
        // Arrows and pickups are placed on one of those layers below.
        int ground = LayerMask.NameToLayer("Ground");
        foreach (string layer in new[] { "Player", "Invincible" })
        foreach (string other in new[] { "不可碰的物体", "EnemyUncatch" })
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer), LayerMask.NameToLayer(other));

        // A root object, so Program can find it by the bare name.
        Make("ItemsBox", null, 0, 0, typeof(ItemsBox));

        // Pool prefabs, named as 对象池.PrefabNames.
        GameObject arrowPrefab = Engine.Prefab("arrow");
        arrowPrefab.layer = LayerMask.NameToLayer("不可碰的物体");
        Box<BoxCollider2D>(arrowPrefab, 0.6f, 0.2f);
        arrow arrow = arrowPrefab.AddComponent<arrow>();
        arrow.myRigidBody = arrowPrefab.AddComponent<Rigidbody2D>();
        arrow.flySpeed = 10;
        arrow.destroyTime = 3;
        // The empty array means no effect is spawned when an arrow is destroyed.
        arrow.destroyEffect = new GameObject[0];

        GameObject goldPrefab = Engine.Prefab("gold", typeof(Rigidbody2D));
        Box<BoxCollider2D>(goldPrefab, 0.5f, 0.5f);
        gold gold = goldPrefab.AddComponent<gold>();
        gold.destroyTime = 5;
        gold.revolveSpeed = 5;

        GameObject boomPrefab = Engine.Prefab("boom");
        boom boom = boomPrefab.AddComponent<boom>();
        // The explosion's 3×3 trigger starts disabled.
        boom.polygonCollider = Box<PolygonCollider2D>(boomPrefab, 3, 3, true);
        boom.polygonCollider.enabled = false;
        boom.animator = boomPrefab.AddComponent<Animator>();
        // The clip calls CancleBoom 0.4 s after it starts.
        boom.animator.clips.Add(new AnimationClip { name = "boom", state = "boom", events = { (0.4f, "CancleBoom", null) } });
        boom.enemys = new List<GameObject>();

        GameObject bombPrefab = Engine.Prefab("bomb", typeof(Rigidbody2D));
        Box<BoxCollider2D>(bombPrefab, 0.5f, 0.5f, true);
        bomb bomb = bombPrefab.AddComponent<bomb>();
        // The bomb references the explosion prefab directly, besides the pool listing it.
        bomb.boomEffect = boomPrefab;
        bomb.bombTime = 3;
        bomb.damageValue = 20;
        bomb.hitValue = 5;
        bomb.revolveSpeed = 10;

        GameObject uiBombPrefab = Engine.Prefab("UIBomb", typeof(RectTransform), typeof(Image));

        对象池 pool = Make("对象池", null, 0, 0).AddComponent<对象池>();
        pool.prefabObjects = new[] { arrowPrefab, goldPrefab, bombPrefab, boomPrefab, uiBombPrefab };

        // UI: floor (HUD), mid (backpack), top (tooltip).
        GameObject canvas = Make("UICanvas", null, 0, 0, typeof(RectTransform));
        // These names form the paths Program reads, such as `UICanvas/floor/PlayerBar/HPText`.
        GameObject floor = Make("floor", canvas, 0, 0, typeof(RectTransform));
        GameObject mid = Make("mid", canvas, 0, 0, typeof(RectTransform));
        GameObject top = Make("top", canvas, 0, 0, typeof(RectTransform));

        GameObject bar = Make("PlayerBar", floor, 0, 0, typeof(RectTransform));
        PlayerUI playerUI = bar.AddComponent<PlayerUI>();
        playerUI.Heathy = Make("HP", bar, 0, 0, typeof(Image));
        playerUI.Sprint = Make("Sprint", bar, 0, 0, typeof(Image));
        playerUI.HPText = Text("HPText", bar);
        playerUI.goldNumberText = Text("goldText", bar);
        playerUI.FPS = Text("FPS", bar);
        playerUI.bombPanel = Make("bombPanel", bar, 0, 0, typeof(RectTransform));

        GameObject knapsack = Make("knapsackPanel", mid, 0, 0, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
        // The backpack starts hidden. The player also holds this Canvas in `test`.
        knapsack.GetComponent<Canvas>().enabled = false;
        KnapsackUI knapsackUI = knapsack.AddComponent<KnapsackUI>();
        // An empty array, so the backpack has no child canvases to switch.
        knapsackUI.myChildrenCanvas = new Canvas[0];
        GameObject background = Make("knapsackBackGround", knapsack, 0, 0, typeof(RectTransform));

        GameObject cellPrefab = Engine.Prefab("cell", typeof(RectTransform), typeof(Image));
        cellUI cell = cellPrefab.AddComponent<cellUI>();
        // The cell's image is a child of the prefab. Engine.Clone remaps this reference so each
        // clone points at its own icon.
        cell.image = Make("icon", cellPrefab, 0, 0, typeof(Image)).GetComponent<Image>();
        knapsackUI.itemsPanel = Make("itemsPanel", background, 0, 0, typeof(RectTransform)).AddComponent<ItemsPanel>();
        knapsackUI.itemsPanel.cell = cellPrefab;

        // Each slot object is named with `Cell` appended, which Program looks up. The slot's image
        // child starts on its own blank nullItemSprite.
        playerCellUI Slot(string name, float x)
        {
            GameObject slot = Make(name + "Cell", background, x, -3, typeof(RectTransform), typeof(Image));
            playerCellUI ui = slot.AddComponent<playerCellUI>();
            ui.image = Make(name, slot, 0, 0, typeof(Image)).GetComponent<Image>();
            ui.nullItemSprite = Blank();
            ui.image.sprite = ui.nullItemSprite;
            return ui;
        }
        // The three slots sit 2 apart at y −3 under the background.
        knapsackUI.weaponCell = Slot("weapon", -2);
        knapsackUI.armorCell = Slot("armor", 0);
        knapsackUI.jewelryCell = Slot("jewelry", 2);

        GameObject detail = Make("detailPanel", top, 0, 0, typeof(RectTransform), typeof(Canvas));
        // The tooltip starts hidden; Program prints it only once its canvas is enabled.
        detail.GetComponent<Canvas>().enabled = false;
        detailPanel detailPanel = detail.AddComponent<detailPanel>();
        detailPanel.image = Make("image", detail, 0, 0, typeof(Image)).GetComponent<Image>();
        detailPanel.name = Text("name", detail);
        detailPanel.type = Text("type", detail);
        detailPanel.tips = Text("tips", detail);

        // The player.
        GameObject playerObject = Make("Player", null, 0, 1);
        playerObject.tag = "Player";
        playerObject.layer = LayerMask.NameToLayer("Player");
        Rigidbody2D body = playerObject.AddComponent<Rigidbody2D>();
        Animator anim = playerObject.AddComponent<Animator>();
        // A helper that just returns its arguments as an array, to keep the clip list short.
        string[] Is(params string[] bools) => bools;
        anim.clips.AddRange(new[]
        {
            Clip("die", Is("Die"), (0.5f, "DieAndDestory", null)),
            Clip("attackUp", Is("Attack", "Up"), (0f, "beforeAttack", null), (0.05f, "createAttackObject", 1), (0.25f, "CancleAttack", null)),
            Clip("attackDown", Is("Attack", "Down"), (0f, "beforeAttack", null), (0.05f, "createAttackObject", 2), (0.25f, "CancleAttack", null)),
            Clip("attack", Is("Attack"), (0f, "beforeAttack", null), (0.05f, "createAttackObject", 0), (0.25f, "CancleAttack", null)),
            Clip("hit", Is("Hit"), (0.2f, "HurtOver", null)),
            Clip("fire", Is("Fire"), (0.1f, "Fire", null), (0.2f, "CancleFire", null)),
            Clip("doubleJump", Is("DoubleJump"), (0.3f, "DoubleJumptoFall", null)),
        });
        Player player = playerObject.AddComponent<Player>();
        player.myBody = Box<BoxCollider2D>(playerObject, 1, 2);
        player.MyRigidbody = body;
        player.myAnim = anim;
        // A layer mask with only the Ground layer's bit set.
        player.ground = 1 << ground;
        player.runSpeed = 5;
        player.maxFallDownSpeed = 15;
        // Chained assignment starts the current value at the maximum, 100.
        player.heathy = player.maxHeathy = 100;
        player.strength = player.maxStrength = 100;
        player.jumpSpeed = 10;
        player.canDoubleJump = true;
        player.sprintSpeed = 15;
        player.sprintTime = 0.2f;
        player.sprintStrength = 30;
        player.everySecondRaiseStrength = 20;
        player.invincibleTime = 1;
        player.lineLength = 0.1f;
        player.bombSpeed = 8;
        player.bombAngle = 0.785f;
        player.bombMaxNumber = 5;
        player.test = knapsack.GetComponent<Canvas>();
        // The box is 2 tall and centred on the player, so its bottom is at −1. The feet sit 0.05
        // above that edge.
        player.myFoot1 = Make("foot1", playerObject, -0.3f, -0.95f);
        player.myFoot2 = Make("foot2", playerObject, 0.3f, -0.95f);
        player.myKnife = Make("MyKnife", playerObject, 0, 0);
        MyKnife knife = player.myKnife.AddComponent<MyKnife>();
        knife.damageValue = 10;
        knife.hitValue = 5;
        string[] blades = { "side", "up", "down" };
        Vector2[] places = { new Vector2(1, 0), new Vector2(0, 1.5f), new Vector2(0, -1.5f) };
        // Each blade gets a trigger and sprite, both disabled, tagged PlayerKnife. Side is at
        // (1,0), up at (0,1.5) and down at (0,−1.5).
        for (int i = 0; i < 3; i++)
        {
            GameObject blade = Make(blades[i], player.myKnife, places[i].x, places[i].y);
            blade.tag = "PlayerKnife";
            knife.knife[i] = Box<PolygonCollider2D>(blade, 1.2f, 1.2f, true);
            knife.knife[i].enabled = false;
            knife.knifeImage[i] = blade.AddComponent<SpriteRenderer>();
            knife.knifeImage[i].enabled = false;
            KnifeAttack attack = blade.AddComponent<KnifeAttack>();
            attack.knife = knife;
            attack.player = player;
            attack.hitValueFactor = 1;
            attack.Name = blades[i];
        }

        // The ground is centred at y −1 and 2 tall, so its top is y 0. The player at y 1 with a
        // 2-tall box rests exactly on it.
        GameObject groundObject = Make("ground", null, 0, -1);
        groundObject.tag = "Ground";
        groundObject.layer = ground;
        Box<BoxCollider2D>(groundObject, 60, 2);

        MoveOfCamera camera = Make("Main Camera", null, 0, 0).AddComponent<MoveOfCamera>();
        // The camera is pulled back to z −10, after Make placed it at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.speed = 0.1f;
        camera.CanMove = true;
        // The camera may move between (−10,0) and (10,5).
        camera.SetMoveRange(new Vector2(-10, 0), new Vector2(10, 5));

        // Enemies and their spawner.
        GameObject Effect(string name) { GameObject e = Engine.Prefab(name); e.AddComponent<Effect>(); return e; }
        // Setup shared by every enemy prefab: tag, layer, body, 1×1 box, renderer, health bar 0.8
        // above centre, and drop settings. Each gets its own die effect prefab named after it plus
        // `Die`.
        T Enemy<T>(string name, int hp, int damage, int coins) where T : enemy
        {
            GameObject prefab = Engine.Prefab(name);
            prefab.tag = "Enemy";
            prefab.layer = LayerMask.NameToLayer("Enemy");
            T e = prefab.AddComponent<T>();
            e.MyRigidbody = prefab.AddComponent<Rigidbody2D>();
            Box<BoxCollider2D>(prefab, 1, 1);
            e.Renderer = prefab.AddComponent<SpriteRenderer>();
            e.HPBar = Make("HPBar", prefab, 0, 0.8f);
            HP hp1 = e.HPBar.AddComponent<HP>();
            hp1.Heathy = Make("fill", e.HPBar, 0, 0, typeof(Image));
            e.heathy = e.maxHeathy = hp;
            e.runSpeed = 1;
            e.maxFallDownSpeed = 10;
            e.damageValue = damage;
            e.hitValue = 5;
            e.gold = goldPrefab;
            e.goldNumber = coins;
            e.DieEffect = Effect(name + "Die");
            e.DieEffectTime = 1;
            return e;
        }

        enemySlime slime = Enemy<enemySlime>("slime", 30, 10, 3);
        // The slime's foot and head probes sit on its left, at −0.6. The skeleton's sit on its
        // right, at +0.6.
        slime.foreFoot = Make("foreFoot", slime.gameObject, -0.6f, -0.45f);
        slime.foreHead = Make("foreHead", slime.gameObject, -0.6f, 0.3f);
        slime.lineLength = 0.2f;
        slime.Ground = 1 << ground;

        enemyBat bat = Enemy<enemyBat>("bat", 20, 10, 2);
        bat.Line = Make("Line", bat.gameObject, 0, 0);
        bat.checkLayer = 1 << ground;
        bat.lineLength = 0.6f;
        bat.attackDistance = 5;
        bat.maxVerticalSpeed = 2;
        bat.everySencondVerticalSpeedChange = 4;
        bat.runSpeed = 2;

        enemySkull skull = Enemy<enemySkull>("skeleton", 40, 15, 4);
        skull.foreFoot = Make("foreFoot", skull.gameObject, 0.6f, -0.45f);
        skull.foreHead = Make("foreHead", skull.gameObject, 0.6f, 0.3f);
        skull.lineLength = 0.2f;
        skull.Ground = 1 << ground;
        // The arrow's spawn point and the bow are children, so they move with the skeleton.
        skull.arrowPosition = Make("arrowPosition", skull.gameObject, 0.5f, 0.2f).transform;
        skull.bow = Make("bow", skull.gameObject, 0.4f, 0.2f).transform;
        skull.anim = skull.gameObject.AddComponent<Animator>();
        skull.attackDistance = 8;
        skull.getArrowTime = 0.5f;
        skull.attackTime = 0.5f;
        skull.Tangle = 90;

        GameObject spawner = Make("CreateEnemy", null, 0, 0);
        CreateEnemy createEnemy = spawner.AddComponent<CreateEnemy>();
        // Three prefabs and three spawn points. The spawner is at the origin, so the points' local
        // positions are also world positions: (−20,0.5), (20,0.5) and (25,3).
        createEnemy.enemy = new[] { slime.gameObject, bat.gameObject, skull.gameObject };
        createEnemy.bornPoint = new[] { Make("bornPoint1", spawner, -20, 0.5f), Make("bornPoint2", spawner, 20, 0.5f), Make("bornPoint3", spawner, 25, 3) };
        createEnemy.InitialLevel = CreateEnemy.Level.Lv1;
        createEnemy.upGrade = 10;

        // The chest and the pickup it drops.
        GameObject pickup = Engine.Prefab("item", typeof(SpriteRenderer));
        pickup.layer = LayerMask.NameToLayer("不可碰的物体");
        Box<BoxCollider2D>(pickup, 0.5f, 0.5f, true);
        item pickupItem = pickup.AddComponent<item>();
        pickupItem.MyRigidBody = pickup.AddComponent<Rigidbody2D>();
        pickupItem.waitTime = 0.5f;
        pickupItem.lightBody = Make("light", pickup, 0, 0).AddComponent<Light2D>();

        // The chest's 1×1 box centred at y 0.5 rests on the ground top at 0.
        GameObject chest = Make("chest", null, 5, 0.5f, typeof(SpriteRenderer));
        Box<BoxCollider2D>(chest, 1, 1);
        chect chect = chest.AddComponent<chect>();
        // A fresh blank sprite, so only an explicit switch to it makes Program report the chest as
        // open.
        chect.openSprite = Blank();
        chect.myItem = pickup;
        chect.destroyTime = 1;
        chect.designatedItems = chect.itemEnum.生锈的铁剑;

        // The spike's half-unit trigger, centred at y 0.25, also sits on the ground top.
        spike spike = Make("spike", null, -5, 0.25f).AddComponent<spike>();
        Box<BoxCollider2D>(spike.gameObject, 1, 0.5f, true);
        spike.damageValue = 10;
        spike.hitValue = 5;
        spike.damagaTime = 1;

        // Program prints this object's Z angle.
        Make("Light", null, 0, 5).AddComponent<Light>().revolveSpeed = 1;
        // Button sends its messages to this object by name.
        Make("ButtonControl", null, 0, 0, typeof(ButtonControl));
    }

    /// <summary>A pointer's target: "cell:N" is the backpack's Nth cell; anything else is a path for GameObject.Find.</summary>
    public static GameObject Target(string name) => name.StartsWith("cell:")
        ? GameObject.Find("itemsPanel").transform.GetChild(int.Parse(name.Substring(5))).gameObject
        : GameObject.Find(name);

    /// <summary>What the EventTriggers of the cells and slots call: enter, exit, and a right click.</summary>
    public static void Pointer(GameObject target, string evt)
    {
        // Enter and exit only send their messages.
        if (evt == "enter") target.SendMessage("MouseEnterCell");
        if (evt == "exit") target.SendMessage("MouseExitCell");
        if (evt != "rclick") return;
        // Pressing mouse button 1 first makes Input.GetMouseButtonDown(1) true for the rest of
        // this frame; Step clears it at the end.
        Input.PressMouseButton(1);
        // Equipment slots get MouseClick_PlayerInfo; any other target gets MouseClick.
        target.SendMessage(target.GetComponent<playerCellUI>() != null ? "MouseClick_PlayerInfo" : "MouseClick");
    }

    /// <summary>What the Circle and Stop buttons call.</summary>
    public static void Button(string method) => GameObject.Find("ButtonControl").SendMessage(method);
}
