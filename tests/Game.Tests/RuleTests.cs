/*
 * Checks the rules beneath the features directly: how sections read their lanes, the crafter's
 * placement and ring arithmetic, trap removal, jumping and grounding, the tower's wrap, tier steps
 * per character, damage and death, ads, purchases and saved volumes. The tests set state by hand
 * and then compare small tuples of results. They do this by writing section arrays, calling
 * non-public methods through reflection, sending collision messages, firing store events and
 * restarting the game.
 */
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the features rest on, related cases grouped.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void FloorSectionReadsWallsPassagesAndClosedSections()
    {
        Run("scene 1");
        floorSection s = Floors[0].mFloorSections[0];
        // Sets the three lanes and marks each one assigned, since OpenedPositionBesides and Closed
        // also read asigned.
        void Lanes(int left, int center, int right)
        {
            s.FloorPieces[0] = left;
            s.FloorPieces[1] = center;
            s.FloorPieces[2] = right;
            s.asigned[0] = s.asigned[1] = s.asigned[2] = true;
        }
        Lanes(1, 1, 2);
        // Lane values follow the piece list in FeatureTests: 0 is empty, and 1 and 2 are the two
        // collision meshes. WallPosition gives the lane holding a 2, which is lane 2 here and lane
        // 1 next, or -1 when there is none.
        Assert.Equal((1, 3, 2, true, true), (s.Blocked(1), s.Blocked(-1), s.WallPosition(), s.hasAWall, s.Closed));
        Lanes(1, 2, 1);
        Assert.Equal((2, 2, 1), (s.Blocked(1), s.Blocked(-1), s.WallPosition()));
        Lanes(0, 1, 1);
        // With lane 0 empty, the section has no wall and is not closed. Position 1 borders the
        // open lane 0, while position 2 does not.
        Assert.Equal((0, -1, false, false), (s.Blocked(), s.WallPosition(), s.hasAWall, s.Closed));
        Assert.Equal((true, false), (s.OpenedPositionBesides(1), s.OpenedPositionBesides(2)));
        // An empty lane counts as open only once it is assigned. Closed needs all three lanes
        // assigned, even when none is empty.
        s.asigned[0] = false;
        Assert.False(s.OpenedPositionBesides(1));
        s.FloorPieces[0] = 1;
        Assert.False(s.Closed);
    }

    [Fact]
    public void CrafterFindsRoomBetweenWallsAndWrapsTheRing()
    {
        Run("scene 1");
        object Call(string method, params object[] args)
        {
            // The crafter's helpers are non-public, so they are reached by reflection on floor 1.
            return typeof(floorCrafter).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Floors[1], args);
        }
        Assert.Equal(new[] { 1, 2, 3 }, Call("DisponiblePositions", new[] { 1, 2, 1 }, new[] { 1, 1, 2 }, 1));
        Assert.Equal(new[] { -1 }, Call("DisponiblePositions", new[] { 1, 2, -1 }, new[] { 1, 1, 2 }, 1));
        Assert.Equal(new[] { 2 }, Call("DisponiblePositions", new[] { 1, 2, 0 }, new[] { 0, 2, 1 }, 1));
        Assert.Equal(new[] { 2, 3, 4 }, Call("DisponiblePositions", new[] { 2, 1, 1 }, new[] { 1, 1, 1 }, -1));
        // ToLeft and ToRight step around the six sections and wrap: ToLeft(5) = 0 and ToRight(0) =
        // 5, while ToLeft(2) = 3 and ToRight(2) = 1.
        Assert.Equal((0, 5, 3, 1), (Call("ToLeft", 5), Call("ToRight", 0), Call("ToLeft", 2), Call("ToRight", 2)));
    }

    [Fact]
    public void SecondPassOpensTheEdgeBetweenClosedSections()
    {
        Run("scene 1");
        GameObject floor = Floors[1].gameObject;
        for (int n = 0; n < 100; n++)
        {
            // Each off-and-on toggle is expected to rebuild the sections. Over 100 rounds from the
            // seeded Random, no two neighbouring sections may both be closed; (j + 5) % 6 is the
            // section before j around the ring.
            floor.SetActive(false);
            floor.SetActive(true);
            floorSection[] s = Floors[1].mFloorSections;
            for (int j = 0; j < 6; j++) Assert.False(s[j].Closed && s[(j + 5) % 6].Closed);
        }
    }

    [Fact]
    public void TrapsUnderAnEmptyLaneAreRemovedAndNoneAtTierZero()
    {
        Run("scene 1");
        Run("y 12");
        Seconds(12);
        // At tier 0 no trap flag is set on any section.
        Assert.All(Floors.SelectMany(f => f.mFloorSections).SelectMany(s => s.pieceTraps), p => Assert.False(p.tU || p.tD || p.tL || p.tR));
        Run("tier");
        Run("tier");
        Seconds(12);
        int removed = 0;
        // Only floors higher than their previousFloor are compared. Under every empty lane above,
        // the lower trap point must hold nothing. removed counts the cases whose tU flag was still
        // set, showing that at least one trap was chosen and then taken away.
        foreach (floorCrafter above in Floors.Where(f => f.transform.position.y > f.previousFloor.transform.position.y))
            for (int j = 0; j < 6; j++)
                for (int k = 0; k < 3; k++)
                {
                    PieceTrapAdder below = above.previousFloor.mFloorSections[j].pieceTraps[k];
                    if (above.mFloorSections[j][k] != 0) continue;
                    Assert.Equal(0, below.spawnUp.childCount);
                    removed += below.tU ? 1 : 0;
                }
        Assert.True(removed > 0);
    }

    [Fact]
    public void AirJumpsCountDownUnlessUnlimitedAndOnlyAFloorBelowGrounds()
    {
        Unlock(2);
        Run("scene 1");
        Run("jump");
        Run("jump");
        // The first jump uses the only air jump, so the second jump makes no sound. A floor-tagged
        // contact beside the player and an untagged contact below both leave the player
        // ungrounded.
        Assert.Single(GameObject.Find("FXAudio").GetComponent<AudioSource>().played);
        var floor = new GameObject("Wall") { tag = "floor" };
        Player.gameObject.SendMessage("OnCollisionStay", new Collision(floor, Player.position + Vector3.right));
        Player.gameObject.SendMessage("OnCollisionStay", new Collision(new GameObject("Box"), Player.position + Vector3.down));
        Assert.False(playerController.myPlayer.grounded);
        // Flapster, unlocked above, plays the sound for all three jumps, so its air jumps do not
        // run out.
        Run("scene 2");
        Run("jump");
        Run("jump");
        Run("jump");
        Assert.Equal(3, GameObject.Find("FXAudio").GetComponent<AudioSource>().played.Count);
    }

    [Fact]
    public void HexagonArrowIsPushedAndScrollsAtOnce()
    {
        Unlock(4);
        Run("scene 4");
        Assert.True(floorDisplacement.current.move);
        float x = Player.position.x;
        // The arrow does not move on this input: its x position stays the same and it gains a
        // negative x velocity instead. Its floors are already moving from the start.
        Run("d 10");
        Assert.Equal(x, Player.position.x);
        Assert.True(Velocity.x < 0);
    }

    [Fact]
    public void TowerWrapsBetweenFiveAndZero()
    {
        // Set directly at the menu, with no scene needed.
        TowerRotation.current.CurrentRot = 5;
        TowerRotation.current.RotateToLeft();
        Assert.Equal(0, TowerRotation.current.CurrentRot);
        TowerRotation.current.RotateToRight();
        Assert.Equal(5, TowerRotation.current.CurrentRot);
    }

    [Fact]
    public void TierStepsDifferByCharacter()
    {
        Unlock(2, 3, 4);
        Run("scene 2");
        Run("tier");
        // Flapster's first tier step gives top speed 2.15 and trap ratio 0.35, against Neon's 2.1
        // and 0.4.
        Assert.Equal((1, 2.15f, 0.35f), (floorDisplacement.current.tier, (float)System.Math.Round(floorDisplacement.current.maxSpeed, 4), (float)System.Math.Round(GameManager.preferences.trapAppearingRatio, 4)));
        Run("scene 3");
        Run("y 12");
        Run("wait 30");
        // Ink Boy is already at tier 2 here. One more step gives tier 3, top speed 2.25 and a
        // speed back near 1.
        Assert.Equal(2, floorDisplacement.current.tier);
        Run("tier");
        Assert.Equal((3, 2.25f), (floorDisplacement.current.tier, floorDisplacement.current.maxSpeed));
        Assert.InRange(floorDisplacement.current.speed, 1, 1.01f);
        Run("scene 4");
        // The arrow's tier does not step: it stays at 0 with top speed 2.
        Run("tier");
        Assert.Equal((0, 2f), (floorDisplacement.current.tier, floorDisplacement.current.maxSpeed));
    }

    [Fact]
    public void InkBoyLosesLivesOnTrapsOnlyAndArrowDiesOnTriggersOnly()
    {
        Unlock(3, 4);
        Run("scene 3");
        string said = Output("hit deadlyTrap", "hit deadlyTrap");
        // The split count minus one is the number of damage lines. Two hits give two sounds, leave
        // one bandage shown and no death yet, and four hits kill.
        Assert.Equal(2, said.Split("sound: damage").Length - 1);
        Assert.Equal(new[] { true, false, false }, Scenes.bandages.Select(b => b.activeSelf));
        Assert.False(Scenes.deathCanvas.activeSelf);
        Run("hit deadlyTrap");
        Run("hit deadlyTrap");
        Assert.True(Scenes.deathCanvas.activeSelf);
        Run("scene 3");
        // A deadly hit kills Ink Boy at once. The arrow ignores that hit but dies on a deadly
        // trigger, and Neon ignores the trigger.
        Run("hit deadly");
        Assert.True(Scenes.deathCanvas.activeSelf);
        Run("scene 4");
        Run("hit deadly");
        Assert.False(Scenes.deathCanvas.activeSelf);
        Run("trigger deadly");
        Assert.True(Scenes.deathCanvas.activeSelf);
        Run("scene 1");
        Run("trigger deadly");
        Assert.False(Scenes.deathCanvas.activeSelf);
    }

    [Fact]
    public void NoAdsOnceBlocked()
    {
        Run("play 0");
        PlayerPrefs.SetInt("AdsBlocked", 1);
        Assert.DoesNotContain("interstitial", Output("hit deadly", "scene 1", "hit deadly", "scene 1", "hit deadly"));
        // With ads blocked, the countdown key is never written.
        Assert.False(PlayerPrefs.HasKey("AdCountDown"));
    }

    [Fact]
    public void ADeathBelowTheRecordIsAStreak()
    {
        PlayerPrefs.SetInt("NeonRecord", 50);
        Run("scene 1");
        Run("hit deadly");
        // Dying at 0 points under a record of 50 shows STREAK and keeps the record.
        Assert.Equal("STREAK", Scenes.Get<Text>(Death, "msg").text);
        Assert.Equal(50, PlayerPrefs.GetInt("NeonRecord"));
    }

    [Fact]
    public void EachPurchaseIdUnlocksItsItemAndAnUnknownOneNothing()
    {
        // An unknown item id prints an error and writes neither a character key nor AdsBlocked.
        Assert.Contains("error:", Said(() => StoreEvents.OnItemPurchased(new LifetimeVG("other", "other", "other", new PurchaseWithMarket("other", 0.5)), "")));
        Assert.Equal((0, 0), (Scenes.names.Count(PlayerPrefs.HasKey), PlayerPrefs.GetInt("AdsBlocked")));
        VirtualGood[] goods = new SHexa_StoreAssets().GetGoods();
        // The first four goods unlock the characters in order, and the fifth sets AdsBlocked. The
        // cards are checked after one frame.
        for (int i = 0; i < 4; i++)
        {
            StoreEvents.OnItemPurchased(goods[i], "");
            Assert.Equal(1, PlayerPrefs.GetInt(Scenes.names[i]));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("AdsBlocked"));
        StoreEvents.OnItemPurchased(goods[4], "");
        Assert.Equal(1, PlayerPrefs.GetInt("AdsBlocked"));
        Run("wait");
        Assert.All(Scenes.cards, c => Assert.False(c.unlockPanel.activeSelf));
    }

    [Fact]
    public void VolumesDefaultToFullUnlessSaved()
    {
        Assert.Equal((1f, 1f), (Scenes.sliders.music.value, Scenes.sliders.fX.value));
        PlayerPrefs.SetFloat("musicVol", 0.4f);
        // Restarting reads the saved music volume and applies it to the menu's music source, while
        // the unsaved effects volume stays at 1.
        Play.Start();
        Assert.Equal((0.4f, 1f), (Scenes.sliders.music.value, Scenes.sliders.fX.value));
        Assert.Equal(0.4f, Scenes.Get<AudioSource>(AudioEvents.AudioManagerMenu.instance, "mainSource").volume);
    }
}
