/*
 * Checks the player's controller in Scene1: running and turning, jumping and the single double
 * jump, sprinting against strength, knife swings in three directions, throwing pooled bombs, and
 * taking damage up to death. Each test sets axes and buttons for one frame with Step, or lets time
 * pass with Wait. It then reads the rigidbody velocity, animator flags, the object's layer,
 * strength and HUD text. The spawner is disabled, so any enemy present was placed by the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    public PlayerTests()
    {
        Load();
        NoSpawns();
    }

    static bool Is(string flag) => player.myAnim.GetBool(flag);
    static Vector2 Velocity => player.MyRigidbody.velocity;
    /// <summary>
    /// The fill is strength over 100, so full strength is 1.
    /// </summary>
    static float SprintBar => Find("UICanvas/floor/PlayerBar/Sprint").GetComponent<Image>().fillAmount;

    [Fact]
    public void HorizontalRunsAndTurnsAndIdleStops()
    {
        // Run speed is 5. Facing left is a 180 degree turn about y, and facing right turns back to
        // 0.
        Step(-1, 0);
        Step(-1, 0);
        Assert.Equal(new Vector2(-5, 0), Velocity);
        Assert.True(Is("Run"));
        Assert.Equal(180, player.transform.rotation.eulerAngles.y, 1);
        Step(1, 0);
        Step(1, 0);
        Step(1, 0);
        Assert.Equal(new Vector2(5, 0), Velocity);
        Assert.Equal(0, player.transform.rotation.eulerAngles.y, 1);
        Step();
        Assert.Equal(0, Velocity.x);
        Assert.False(Is("Run"));
    }

    [Fact]
    public void JumpDoubleJumpFallAndLanding()
    {
        // At y 1 the player stands on the ground, so from 1.05 the jump is a ground jump that sets
        // vertical speed to 10.
        Put(player.gameObject, 0, 1.05f);
        Step("Jump");
        Assert.Equal(10, Velocity.y);
        Assert.True(Is("Jump"));
        // At y 3 the player is in the air, so the same button gives a double jump, also to 10,
        // whose flag clears within 0.4 seconds.
        Put(player.gameObject, 0, 3);
        player.MyRigidbody.velocity = new Vector2(0, 2);
        Step("Jump");
        Assert.Equal(10, Velocity.y);
        Assert.True(Is("DoubleJump"));
        Wait(0.4f);
        Assert.False(Is("DoubleJump"));
        player.MyRigidbody.velocity = new Vector2(0, -4);
        Step();
        Assert.True(Is("Fall"));
        Put(player.gameObject, 0, 1);
        Step();
        Step();
        Assert.False(Is("Jump") || Is("Fall") || Is("DoubleJump"));
    }

    [Fact]
    public void NoDoubleJumpWithoutTheAbilityNorASecondOneInTheAir()
    {
        // Starting in the air, the first press is already the double jump. A further press in the
        // air leaves the velocity as it is. Landing restores the double jump unless canDoubleJump
        // is false.
        Put(player.gameObject, 0, 3);
        Step("Jump");
        Assert.True(Is("DoubleJump"));
        player.MyRigidbody.velocity = new Vector2(0, -1);
        Step("Jump");
        Assert.Equal(-1, Velocity.y);
        Put(player.gameObject, 0, 1);
        Step();
        Step();
        Put(player.gameObject, 0, 3);
        player.canDoubleJump = false;
        Step("Jump");
        Assert.Equal(-1, Velocity.y);
        Assert.False(Is("DoubleJump"));
    }

    [Fact]
    public void SprintPaysStrengthIsInvincibleAndEndsThenStrengthComesBack()
    {
        Step(1, 0);
        // A sprint costs 30 of 100 strength. It moves at 15, three times run speed, and keeps the
        // player on the Invincible layer for 0.25 seconds. After that the player stops dead.
        Step("Sprint");
        Assert.Equal(LayerMask.NameToLayer("Invincible"), player.gameObject.layer);
        Assert.Equal(new Vector2(15, 0), Velocity);
        Assert.Equal(70, player.strength);
        Assert.Equal(0.7f, SprintBar, 3);
        Wait(0.25f);
        Assert.Equal(LayerMask.NameToLayer("Player"), player.gameObject.layer);
        Assert.Equal(Vector2.zero, Velocity);
        Assert.False(Is("Sprint"));
        // Strength is between 85 and 95 one second after the sprint ends, and back at 100 a
        // further 1.5 seconds later.
        Wait(1);
        Assert.InRange(player.strength, 85, 95);
        Assert.Equal(player.strength / 100, SprintBar, 3);
        Wait(1.5f);
        Assert.Equal(100, player.strength);
    }

    [Fact]
    public void NoSprintWithoutEnoughStrength()
    {
        // 29 is one short of the 30 a sprint costs, so nothing changes.
        player.strength = 29;
        Step("Sprint");
        Assert.Equal(LayerMask.NameToLayer("Player"), player.gameObject.layer);
        Assert.Equal(29, player.strength);
        Assert.False(Is("Sprint"));
    }

    [Fact]
    public void KnifeHitsEachEnemyOncePerSwingAndKnocksItBack()
    {
        Step(1, 0);
        enemySlime slime = Spawn<enemySlime>(0, 1.6f, 0.5f);
        // The knife deals 10, taking the slime from 30 to 20, and pushes it away from a player who
        // faces right.
        Swing();
        Assert.Equal(20, slime.heathy);
        Assert.True(slime.MyRigidbody.velocity.x > 0);
        // Leaving the blade and touching it again within the same swing must not hit a second
        // time. Once the swing ends after 0.3 seconds, a new swing hits again.
        LeaveAndReturn(slime.gameObject, 1.6f, 0.5f);
        Assert.Equal(20, slime.heathy);
        Wait(0.3f);
        Assert.False(Is("Attack"));
        Assert.All(player.myKnife.GetComponent<MyKnife>().knife, k => Assert.False(k.enabled));
        Swing();
        Assert.Equal(10, slime.heathy);
    }

    [Fact]
    public void UpAndDownStrikesUseTheirBladesAndDownBouncesThePlayer()
    {
        MyKnife knife = player.myKnife.GetComponent<MyKnife>();
        // Holding up uses blade 1 alone. Holding down above an enemy uses blade 2 and bounces the
        // player straight up at 5.
        Swing(1);
        Assert.True(knife.knife[1].enabled && !knife.knife[0].enabled);
        Wait(0.3f);
        Put(player.gameObject, 0, 4);
        enemySlime slime = Spawn<enemySlime>(0, 0, 2.5f);
        Swing(-1);
        Assert.True(knife.knife[2].enabled);
        Assert.Equal(20, slime.heathy);
        Assert.Equal(new Vector2(0, 5), Velocity);
    }

    [Fact]
    public void FireThrowsAPooledBombThatExplodesOnAnEnemyOnce()
    {
        Step(1, 0);
        // The bomb is looked for 0.15 seconds after the throw. It flies at about 5.7 on both axes,
        // and the count and the HUD icons both drop from 5 to 4.
        Step("Fire");
        Wait(0.15f);
        GameObject bomb = Find("bomb(Clone)");
        Assert.Equal(4, player.bombNumber);
        Assert.Equal(4, BombIcons);
        Assert.Equal(5.7f, bomb.GetComponent<Rigidbody2D>().velocity.x, 1);
        Assert.Equal(5.7f, bomb.GetComponent<Rigidbody2D>().velocity.y, 1);
        enemySlime slime = Spawn<enemySlime>(0, 8, 0.5f);
        // Touching an enemy deactivates the bomb within a frame, and the blast deals 20 by the
        // next. Touching the blast again does not hurt the slime a second time.
        Put(bomb, 8, 0.5f);
        Step();
        Assert.False(bomb.activeInHierarchy);
        Step();
        Assert.Equal(10, slime.heathy);
        LeaveAndReturn(slime.gameObject, 8, 0.5f);
        Assert.Equal(10, slime.heathy);
        Wait(0.5f);
        Assert.Null(Find("boom(Clone)"));

        // While the first bomb is still out, the second throw takes another object from the pool,
        // leaving 2 icons.
        Step("Fire");
        Wait(0.3f);
        GameObject first = Find("bomb(Clone)");
        Step("Fire");
        Wait(0.3f);
        first.SetActive(false);
        Assert.NotNull(Find("bomb(Clone)"));
        Assert.Equal(2, BombIcons);
    }

    [Fact]
    public void ABombTouchingNothingExplodesAfterBombTimeAndOneThatExplodedOnContactDoesNotAgain()
    {
        Step("Fire");
        Wait(0.15f);
        GameObject bomb = Find("bomb(Clone)");
        // Put at (3, 0), the bomb goes inactive within a frame, and no explosion appears when its
        // timer would have run out.
        Put(bomb, 3, 0);
        Step();
        Assert.False(bomb.activeInHierarchy);
        Wait(3.1f);
        Assert.Null(Find("boom(Clone)"));

        // The pool hands back the same object. Left untouched, it is still active 2.95 seconds
        // after the throw and gone with an explosion by 3.15.
        Step("Fire");
        Wait(0.15f);
        Assert.Same(bomb, Find("bomb(Clone)"));
        Wait(2.8f);
        Assert.True(bomb.activeInHierarchy);
        Wait(0.2f);
        Assert.False(bomb.activeInHierarchy);
        Assert.NotNull(Find("boom(Clone)"));
        Step("Fire");
        Wait(0.3f);
        Step("Fire");
        Wait(0.3f);
        bomb.SetActive(false);
        Assert.NotNull(Find("bomb(Clone)"));
    }

    [Fact]
    public void NoThrowWithoutBombs()
    {
        player.bombNumber = 0;
        Step("Fire");
        Wait(0.3f);
        Assert.Null(Find("bomb(Clone)"));
        Assert.Equal(0, BombIcons);
    }

    [Fact]
    public void HurtShowsHitThenInvincibleThenDeathReturnsToPool()
    {
        // Slime contact costs 10. The next 10 arrives only between 1.1 and 1.9 seconds after the
        // first hit, so further contact does no damage in between.
        enemySlime slime = Spawn<enemySlime>(0, 1, 0.5f);
        Step();
        Step();
        Assert.Equal("90 / 100", Text("HPText"));
        Assert.True(Is("Hit"));
        Wait(0.3f);
        Assert.False(Is("Hit"));
        Assert.Equal(90, player.Heathy);
        Wait(0.8f);
        Assert.Equal(80, player.Heathy);
        // At 5 HP the next hit kills: HP shows 0, input no longer runs the player at 5, and 0.6
        // seconds later no object tagged Player can be found.
        player.Heathy = 5;
        Wait(1.1f);
        Assert.Equal("0 / 100", Text("HPText"));
        Assert.True(Is("Die"));
        Step(1, 0);
        Assert.NotEqual(5, Velocity.x);
        Wait(0.6f);
        Assert.Null(GameObject.FindWithTag("Player"));
    }
}
