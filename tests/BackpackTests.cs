/*
 * Checks the backpack panel of Scene1: opening and closing it, hover tooltips, using potions and
 * gear by right click, taking gear off, and saving then starting again. Each test adds items with
 * Give by catalogue id after the three potions the scene starts with, so the first item given
 * lands in cell 3. Results are read from HUD text, the bag's item names, the cell and slot
 * components and the knife's damage. Objects are looked up by scene path on every call, so the
 * helpers also reach the objects of a reloaded scene.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BackpackTests : SceneTest
{
    /// <summary>
    /// The scene must be loaded before NoSpawns, which finds the spawner in it and deactivates it.
    /// </summary>
    public BackpackTests()
    {
        Load();
        NoSpawns();
    }

    /// <summary>
    /// A panel is hidden by disabling its Canvas, not its object, so Find still reaches it while it
    /// is closed.
    /// </summary>
    static bool Shown(string path) => Find(path).GetComponent<Canvas>().enabled;
    static bool BagOpen => Shown("UICanvas/mid/knapsackPanel");
    static bool TooltipShown => Shown("UICanvas/top/detailPanel");
    static string Tooltip(string part) => Find("UICanvas/top/detailPanel/" + part).GetComponent<TMP_Text>().text;
    static playerCellUI Slot(string name) => Find(name + "Cell").GetComponent<playerCellUI>();
    /// <summary>
    /// Starts at 10 and grows with gear: 13 with the item of id 3, 15 with the sword, 18 with both.
    /// </summary>
    static int Knife => player.myKnife.GetComponent<MyKnife>().damageValue;

    [Fact]
    public void OpenShowsCellsAndSlotsAndCloseHidesBagAndTooltip()
    {
        Give(3);
        Step("OpenKnapsack");
        Assert.True(BagOpen);
        Assert.Equal(4, Cells.childCount);
        cellUI cell = Cells.GetChild(3).GetComponent<cellUI>();
        Assert.Equal("锋利之影", cell.item.Name);
        Assert.NotNull(cell.image.sprite);
        // After the catalogue sprite is swapped and the bag is closed and reopened, the cell shows
        // the new icon, so cells take their icons again when the bag opens. An item the catalogue
        // does not know gets no sprite.
        Sprite icon = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        Find("ItemsBox").GetComponent<ItemsBox>().SetItemSprite("锋利之影", icon);
        player.GetItem(new ItemSpace.Item { Id = 99, Name = "旧物品" });
        Step("OpenKnapsack");
        Step("OpenKnapsack");
        Assert.Same(icon, cell.image.sprite);
        Assert.Null(Cells.GetChild(4).GetComponent<cellUI>().image.sprite);
        Assert.Equal(Color.blue, cell.GetComponent<Image>().color);
        Assert.Null(Slot("weapon").item);
        // A tooltip opened while the bag is open must close when the bag closes.
        Pointer("enter", "cell:0");
        Assert.True(TooltipShown);
        Step("OpenKnapsack");
        Assert.False(BagOpen);
        Assert.False(TooltipShown);
    }

    [Fact]
    public void TooltipShowsNameTypeTipsAndQualityColourOnlyWhileTheBagIsOpen()
    {
        Give(3);
        Pointer("enter", "cell:3");
        Assert.False(TooltipShown);
        Step("OpenKnapsack");
        Pointer("enter", "cell:3");
        Assert.True(TooltipShown);
        Assert.Equal("锋利之影", Tooltip("name"));
        Assert.Equal("类型:饰品", Tooltip("type"));
        Assert.Equal("锋利的饰品，攻击力+3，生命上限+10", Tooltip("tips"));
        Assert.Equal(Color.blue, Find("UICanvas/top/detailPanel/name").GetComponent<TMP_Text>().color);
        Pointer("exit", "cell:3");
        Assert.False(TooltipShown);
        Pointer("enter", "weaponCell");
        Assert.False(TooltipShown);
    }

    [Fact]
    public void PotionHealsUpToTheMaximumAndLeavesTheBag()
    {
        player.Heathy = 50;
        Step("OpenKnapsack");
        // A potion heals 30: 50 becomes 80, and a second potion from 80 stops at the maximum of
        // 100 instead of reaching 110.
        Pointer("rclick", "cell:0");
        Assert.Equal("80 / 100", Text("HPText"));
        Assert.Equal(2, Bag.Length);
        // The item list shrinks at once, but the cells are only rebuilt by the next frame.
        Step();
        Assert.Equal(2, Cells.childCount);
        Pointer("rclick", "cell:0");
        Assert.Equal("100 / 100", Text("HPText"));
        Assert.Single(Bag);
    }

    [Fact]
    public void GearGoesIntoItsSlotScalingHpAndAnEquippedItemSwapsIntoItsPlace()
    {
        player.Heathy = 50;
        Give(2);
        Give(2);
        Give(1);
        Step("OpenKnapsack");
        // Armor scales current HP together with the maximum: 50 of 100 becomes 60 of 120.
        Pointer("rclick", "cell:3");
        Assert.Equal("60 / 120", Text("HPText"));
        Assert.Equal("生锈的衣服", Slot("armor").item.Name);
        Assert.NotSame(Slot("armor").nullItemSprite, Slot("armor").image.sprite);
        Assert.Equal(new[] { "回血剂", "回血剂", "回血剂", "生锈的衣服", "生锈的铁剑" }, Bag);
        Step();
        // Using an identical armor piece swaps it with the worn one, which goes back into cell 3.
        // HP and the bag's names stay the same, but the object now in the bag is a different one.
        Pointer("rclick", "cell:3");
        Assert.Equal("60 / 120", Text("HPText"));
        Assert.Equal(new[] { "回血剂", "回血剂", "回血剂", "生锈的衣服", "生锈的铁剑" }, Bag);
        Assert.NotSame(player.playerInfo.armor, player.itemList[3]);
        Pointer("rclick", "cell:4");
        Assert.Equal(15, Knife);
        Assert.Equal("生锈的铁剑", Slot("weapon").item.Name);
        Assert.Equal(4, Bag.Length);
        Pointer("enter", "weaponCell");
        Assert.Equal("生锈的铁剑", Tooltip("name"));
    }

    [Fact]
    public void RightClickOnAFilledSlotTakesItOffBackIntoTheBagAndOnAnEmptyOneDoesNothing()
    {
        player.Heathy = 50;
        Give(3);
        Step("OpenKnapsack");
        // This item adds 10 to the maximum HP and 3 to the knife: 50 of 100 becomes 55 of 110, and
        // taking it off restores both.
        Pointer("rclick", "cell:3");
        Assert.Equal("55 / 110", Text("HPText"));
        Assert.Equal(13, Knife);
        Step();
        Pointer("rclick", "jewelryCell");
        Assert.Equal("50 / 100", Text("HPText"));
        Assert.Equal(10, Knife);
        Assert.Null(Slot("jewelry").item);
        Assert.Same(Slot("jewelry").nullItemSprite, Slot("jewelry").image.sprite);
        Assert.Equal("锋利之影", Bag[3]);
        Assert.Equal("锋利之影", Cells.GetChild(3).GetComponent<cellUI>().item.Name);
        Pointer("rclick", "jewelryCell");
        Assert.Equal(4, Bag.Length);
        Assert.Equal("50 / 100", Text("HPText"));
    }

    [Fact]
    public void SaveWritesPlayerInfoAndTheNextStartLoadsItWithTheGearsHpCountedOnce()
    {
        player.Heathy = 70;
        player.getGold();
        player.getGold();
        Give(1);
        Give(3);
        Give(1);
        Step("OpenKnapsack");
        // The first click equips the sword. The item that moves up into cell 3 is then equipped by
        // the second click. Only that item raises the maximum, so 70 of 100 becomes 77 of 110.
        Pointer("rclick", "cell:3");
        Pointer("rclick", "cell:3");
        Assert.Equal("77 / 110", Text("HPText"));
        Step("Save");
        Assert.True(File.Exists(Path.Combine(dataPath, "Player", "playerInfo.json")));

        // Starts Scene1 again. The bag holds the four saved items followed by three new starting
        // potions, and HP stays 77 of 110 instead of the gear's 10 being added a second time.
        Engine.Reset();
        Load();
        Assert.Equal("77 / 110", Text("HPText"));
        Assert.Equal("× 2", Text("goldText"));
        Assert.Equal(new[] { "回血剂", "回血剂", "回血剂", "生锈的铁剑", "回血剂", "回血剂", "回血剂" }, Bag);
        Assert.Equal("生锈的铁剑", player.playerInfo.weapon.Name);
        Assert.Equal(18, Knife);
        Step("OpenKnapsack");
        Assert.Equal("生锈的铁剑", Slot("weapon").item.Name);
        Assert.Equal("锋利之影", Slot("jewelry").item.Name);
        Assert.Equal(7, Cells.childCount);
    }
}
