/*
 * Checks the world around the player in Scene1: slime, bat and skeleton behaviour, arrows, coins
 * and the object pool, the spawner's waves, the chest, spikes, camera and light, and the reload
 * and quit buttons. Enemies are placed by hand because the constructor disables the spawner. The
 * one wave test resets and reloads to get the spawner back. Results are read from velocities,
 * positions, health, HUD text and whether pooled objects are active.
 */
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    public WorldTests()
    {
        Load();
        NoSpawns();
    }

    static Vector3 At(GameObject go) => go.transform.position;

    /// <summary>
    /// The player faces right first and is then placed beside the chest, so the swing reaches it
    /// without touching it first.
    /// </summary>
    static void SwingAtTheChest()
    {
        Step(1, 0);
        Put(player.gameObject, 3.8f, 1);
        Swing();
    }

    [Fact]
    public void SlimePatrolsTurnsAtALedgeAndHurtsAndKnocksBackThePlayerOnContact()
    {
        // The slime patrols at speed 1, first leftwards. Near the ledge at x -29.7 it turns to +1.
        // On touching the player it deals 10 and throws the player back to the left and upward.
        enemySlime slime = Spawn<enemySlime>(0, -20, 0.5f);
        Step();
        Step();
        Assert.Equal(new Vector2(-1, 0), slime.MyRigidbody.velocity);
        Put(slime.gameObject, -29.7f, 0.5f);
        Step();
        Step();
        Assert.Equal(new Vector2(1, 0), slime.MyRigidbody.velocity);
        Put(slime.gameObject, 1, 0.5f);
        Step();
        Step();
        Assert.Equal(90, player.Heathy);
        Assert.True(player.MyRigidbody.velocity.x < 0 && player.MyRigidbody.velocity.y > 0);
    }

    [Fact]
    public void SlimeFadesAndPausesWhenHitAndDiesWithItsEffectAndCoins()
    {
        Step(1, 0);
        enemySlime slime = Spawn<enemySlime>(0, 1.6f, 0.5f);
        Swing();
        // A hit makes the slime translucent and knocks it back. After 0.3 seconds it is opaque
        // white again and walking at -1. A killing blow destroys it and leaves its death effect
        // and coins.
        Assert.True(slime.Renderer.color.a < 1);
        Assert.True(slime.MyRigidbody.velocity.x > 0);
        Wait(0.3f);
        Assert.Equal(Color.white, slime.Renderer.color);
        Assert.Equal(-1, slime.MyRigidbody.velocity.x);
        slime.heathy = 5;
        Swing();
        // Compared with null this way, a destroyed Unity object reads as null.
        Assert.True(slime == null);
        Assert.NotNull(Find("slimeDie(Clone)"));
        Assert.NotNull(Find("gold(Clone)"));
    }

    [Fact]
    public void BatBobsWithinItsSpeedChasesThePlayerAndHurtsOnceASecond()
    {
        // Over 120 frames, two seconds, the bat's vertical speed swings between about 2 and
        // somewhere from -1 to -2.1.
        enemyBat bat = Spawn<enemyBat>(1, 8, 3);
        float low = 0, high = 0;
        for (int i = 0; i < 120; i++)
        {
            Step();
            low = System.Math.Min(low, bat.MyRigidbody.velocity.y);
            high = System.Math.Max(high, bat.MyRigidbody.velocity.y);
        }
        Assert.InRange(high, 2, 2.1f);
        Assert.InRange(low, -2.1f, -1);
        Assert.Equal(new Vector3(8, 3), At(bat.gameObject));
        Step(1, 0);
        // A bat without an HP bar must still take damage.
        enemyBat bare = Spawn<enemyBat>(1, 1.6f, 1);
        bare.HPBar = null;
        Swing();
        Assert.True(bare.heathy < bare.maxHeathy);
        Object.Destroy(bare.gameObject);
        Put(bat.gameObject, 8, 0.5f);
        float before = bat.MyRigidbody.velocity.y;
        Wait(0.2f);
        Assert.True(bat.MyRigidbody.velocity.y > before);

        // With the player's own invincibility off, only the bat's timing limits damage. The bat
        // moves toward the player within a frame, hurts on contact, and hurts again between 1.1
        // and 1.9 seconds later.
        player.invincibleTime = 0;
        Put(bat.gameObject, 3, 3);
        Step();
        Assert.True(At(bat.gameObject).x < 3 && At(bat.gameObject).y < 3);
        Put(bat.gameObject, 1, 1);
        Step();
        Step();
        Assert.Equal(90, player.Heathy);
        Wait(0.8f);
        Assert.Equal(90, player.Heathy);
        Wait(0.3f);
        Assert.Equal(80, player.Heathy);
    }

    [Fact]
    public void SkeletonInRangeNocksAimsAndShootsArrowsThatHurtThePlayer()
    {
        // With the player at x 0, a skeleton at x 4 is in range: it enters its attack state facing
        // left. After 0.55 seconds it holds an arrow under arrowPosition, with animator layer 1
        // weighted between 0.5 and 0.6.
        enemySkull skull = Spawn<enemySkull>(2, 4, 0.5f);
        Step();
        Step();
        Assert.Equal("attack", skull.anim.currentState);
        Assert.Equal(180, skull.transform.rotation.eulerAngles.y, 1);
        Wait(0.55f);
        GameObject held = skull.arrow;
        Assert.Equal(skull.arrowPosition, held.transform.parent);
        Assert.InRange(skull.anim.GetLayerWeight(1), 0.5f, 0.6f);
        // Once shot, the arrow is unparented and flies left at speed 10. On touching the player it
        // deals 15, pushes the player left, and goes inactive a frame later.
        Wait(0.5f);
        Assert.Null(skull.arrow);
        Assert.Null(held.transform.parent);
        Assert.Equal(10, held.GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Assert.True(held.GetComponent<Rigidbody2D>().velocity.x < 0);
        Put(held, 0.5f, 1);
        Step();
        Assert.Equal(85, player.Heathy);
        Assert.True(player.MyRigidbody.velocity.x < 0);
        Step();
        Assert.False(held.activeInHierarchy);
    }

    [Fact]
    public void KnifeOnAHeldArrowCancelsTheShotAndLeavingRangePoolsTheHeldArrow()
    {
        Step(1, 0);
        Put(player.gameObject, 2.3f, 1);
        enemySkull skull = Spawn<enemySkull>(2, 4, 0.5f);
        Wait(0.6f);
        GameObject held = skull.arrow;
        // A swing at the held arrow sends it back to the pool and clears the skeleton's arrow. A
        // new one is held within 0.7 seconds. Moving the player out of range pools that one too,
        // and the skeleton walks again at -1.
        Swing();
        Assert.True(skull.arrow == null);
        Assert.False(held.activeInHierarchy);
        Wait(0.7f);
        held = skull.arrow;
        Assert.NotNull(held);
        Put(player.gameObject, -10, 1);
        Step();
        Assert.True(skull.arrow == null);
        Assert.False(held.activeInHierarchy);
        Assert.Equal(-1, skull.MyRigidbody.velocity.x);
    }

    [Fact]
    public void SkeletonTurnsAtAWallBeforeItsHeadAndWalksOnPastAStepBelowIt()
    {
        enemySkull skull = Spawn<enemySkull>(2, 20, 0.5f);
        // The block is 0.1 by 0.5. At y 0.25 it spans 0 to 0.5, a step the skeleton walks past.
        // Raised to y 0.8, it spans 0.55 to 1.05, and the skeleton turns to +1.
        GameObject block = new GameObject("block") { layer = LayerMask.NameToLayer("Ground") };
        block.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.5f);
        Put(block, 19.25f, 0.25f);
        Step();
        Step();
        Assert.Equal(-1, skull.MyRigidbody.velocity.x);
        Put(block, 19.25f, 0.8f);
        Step();
        Assert.Equal(1, skull.MyRigidbody.velocity.x);
    }

    [Fact]
    public void AnArrowStuckInTheGroundDoesNotHurtAndGoesBackToThePoolAfterDestroyTime()
    {
        enemySkull skull = Spawn<enemySkull>(2, 6, 0.5f);
        Wait(1.1f);
        GameObject arrow = Find("arrow(Clone)");
        Put(skull.gameObject, 40, 0.5f);
        // Touching the ground turns the arrow static. It then no longer hurts the player, and it
        // is inactive again within 3 seconds.
        Put(arrow, 2, 0);
        Step();
        Assert.Equal(RigidbodyType2D.Static, arrow.GetComponent<Rigidbody2D>().bodyType);
        Put(arrow, 0, 1);
        Step();
        Step();
        Assert.Equal(100, player.Heathy);
        Wait(3);
        Assert.False(arrow.activeInHierarchy);
    }

    [Fact]
    public void CoinsFromADeadEnemyCountOnceEachAndUnpickedOnesReusedFromThePoolReturnToIt()
    {
        enemySlime slime = Spawn<enemySlime>(0, 8, 0.5f);
        Step();
        // Hurt(30) kills the slime outright, and its coins spin around y from frame to frame.
        // Standing on them picks up three, each counted once, and none remain.
        slime.Hurt(30);
        Step();
        GameObject coin = Find("gold(Clone)");
        float angle = coin.transform.rotation.eulerAngles.y;
        Step();
        Assert.NotEqual(angle, coin.transform.rotation.eulerAngles.y);
        Put(player.gameObject, 8, 1);
        Step();
        Step();
        Assert.Equal("× 3", Text("goldText"));
        Assert.Null(Find("gold(Clone)"));

        Put(player.gameObject, 0, 1);
        slime = Spawn<enemySlime>(0, 8, 0.5f);
        Step();
        slime.Hurt(30);
        Step();
        // The next death reuses the same pooled coin. Left alone, it is still active 4.5 seconds
        // on and gone within 5.1.
        Assert.Same(coin, Find("gold(Clone)"));
        Wait(4.5f);
        Assert.True(coin.activeInHierarchy);
        Wait(0.6f);
        Assert.Null(Find("gold(Clone)"));
    }

    [Fact]
    public void PoolKeepsAtMostOneHundredOfAName()
    {
        GameObject[] coins = new GameObject[101];
        // 101 coins go into the pool under one name. After a frame the first 100 survive and the
        // 101st has been destroyed.
        for (int i = 0; i < coins.Length; i++) coins[i] = 对象池._Instance.GetOut("gold", Vector3.zero);
        foreach (GameObject coin in coins) 对象池._Instance.SetIn("gold", coin);
        Step();
        Assert.True(coins[99] != null);
        Assert.True(coins[100] == null);
    }

    [Fact]
    public void SpawnerSendsAWaveAtOnceAndEvery8SecondsSizedByBandsOfUpGrade()
    {
        // Resetting and loading again brings back the spawner that the constructor disabled.
        Engine.Reset();
        Load();
        CreateEnemy spawner = Find("CreateEnemy").GetComponent<CreateEnemy>();
        // The first wave of one enemy comes at once, spread over the three birth points. The
        // second comes at 8 seconds.
        Assert.Equal(1, spawner.enemyNumber);
        Assert.Equal(1, spawner.bornPoint[0].transform.childCount + spawner.bornPoint[1].transform.childCount + spawner.bornPoint[2].transform.childCount);
        Wait(7.9f);
        Assert.Equal(1, spawner.enemyNumber);
        Wait(0.2f);
        Assert.Equal(2, spawner.enemyNumber);
        // Wave size follows the enemy count before the call: 1 below 10, 2 from 10 to 19, and 3 at
        // 20 and at 30.
        foreach ((int before, int wave) in new[] { (9, 1), (10, 2), (19, 2), (20, 3), (30, 3) })
        {
            spawner.enemyNumber = before;
            spawner.createEnemy();
            Assert.Equal(before + wave, spawner.enemyNumber);
        }
    }

    [Fact]
    public void ChestOpensOnceAndItsPickupGoesIntoTheBackpackAfterWaitTime()
    {
        SpriteRenderer chest = Find("chest").GetComponent<SpriteRenderer>();
        Sprite open = chest.GetComponent<chect>().openSprite;
        // Touching the chest shows its open sprite and drops a pickup lit gray. Touching the
        // pickup leaves the bag at 3 items until about 0.5 seconds later, when the sword is added.
        // Swinging at the opened chest drops nothing more.
        Put(player.gameObject, 4, 1);
        Step();
        Assert.Same(open, chest.sprite);
        GameObject pickup = Find("item(Clone)");
        Step();
        Assert.Equal(Color.gray, pickup.GetComponent<item>().lightBody.color);
        Put(player.gameObject, 5, 1);
        Step();
        Assert.Equal(3, Bag.Length);
        Wait(0.5f);
        Assert.Equal(new[] { "回血剂", "回血剂", "回血剂", "生锈的铁剑" }, Bag);
        Assert.Null(Find("item(Clone)"));
        SwingAtTheChest();
        Assert.Null(Find("item(Clone)"));
    }

    [Fact]
    public void KnifeOpensTheChest()
    {
        SwingAtTheChest();
        Assert.NotNull(Find("item(Clone)"));
    }

    [Fact]
    public void SpikeHurtsAndLiftsThePlayerAndAnEnemyOncePerPeriodEach()
    {
        // Player and slime both stand on the spike. Each takes 10 and is lifted at 5. The next 10
        // comes between 0.9 and 1.1 seconds later, with the player's own invincibility off.
        player.invincibleTime = 0;
        Put(player.gameObject, -5.4f, 1);
        enemySlime slime = Spawn<enemySlime>(0, -4.3f, 0.5f);
        Step();
        Step();
        Assert.Equal(90, player.Heathy);
        Assert.Equal(5, player.MyRigidbody.velocity.y);
        Assert.Equal(20, slime.heathy);
        Assert.Equal(5, slime.MyRigidbody.velocity.y);
        Wait(0.9f);
        Assert.Equal((90, 20), (player.Heathy, slime.heathy));
        Wait(0.2f);
        Assert.Equal((80, 10), (player.Heathy, slime.heathy));
    }

    [Fact]
    public void CameraFollowsThePlayerWithinItsRangeAndTheLightSpins()
    {
        Transform camera = Find("Main Camera").transform;
        Step();
        // The camera follows the player's height inside 0 to 1. With the player far to the right
        // it stops at x 10, stays at z -10, and the light turns 1 degree about z each frame.
        Assert.True(camera.position.y > 0 && camera.position.y < 1);
        Put(player.gameObject, 50, 1);
        Wait(3);
        Assert.Equal(10, camera.position.x, 1);
        Assert.Equal(-10, camera.position.z);
        Transform light = Find("Light").transform;
        float z = light.rotation.eulerAngles.z;
        Step();
        Assert.Equal(z + 1, light.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void CircleReloadsScene1KeepingOneItemsBoxAndStopQuits()
    {
        GameObject box = Find("ItemsBox");
        Put(player.gameObject, 7, 1);
        // Circle reloads Scene1 and puts the player back at (0, 1) with full HP. The ItemsBox is
        // the same object as before. Hiding it leaves none to be found, so the reload added no
        // second one. Stop requests that the application quit.
        Engine.Step(Frame, () => Scene1.Button("Circle"));
        Step();
        Step();
        Assert.Equal(new Vector3(0, 1), At(player.gameObject));
        Assert.Same(box, Find("ItemsBox"));
        box.SetActive(false);
        Assert.Null(Find("ItemsBox"));
        box.SetActive(true);
        Assert.Equal("100 / 100", Text("HPText"));
        Engine.Step(Frame, () => Scene1.Button("Stop"));
        Assert.True(Application.quitRequested);
    }
}
