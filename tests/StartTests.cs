/*
 * Checks the first start of Scene1 with empty save data: the item catalogue file is written, and
 * HP, gold, bombs, the three starting potions and level begin at their defaults.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void Scene1StartsWithCatalogueHudBombsAndPotions()
    {
        Load();
        Assert.True(File.Exists(Path.Combine(dataPath, "itemsList", "ItemList.json")));
        Assert.Equal("100 / 100", Text("HPText"));
        Assert.Equal("× 0", Text("goldText"));
        Assert.Equal(5, BombIcons);
        Assert.Equal(new[] { "回血剂", "回血剂", "回血剂" }, Bag);
        Assert.Equal(3, Cells.childCount);
        Assert.Equal((1, 1), (player.level, player.experience));
    }
}
