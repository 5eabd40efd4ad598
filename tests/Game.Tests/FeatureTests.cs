/*
 * Drives the game through text commands and checks what each feature leaves behind: velocities,
 * transforms, PlayerPrefs, UI values and printed output. Each test starts from GameTest's fresh
 * menu. It loads a scene with a "scene n" command, calling Unlock first for locked characters, and
 * advances frames with "wait" or Seconds. It reads game objects through static members such as
 * playerController.myPlayer and floorDisplacement.current, or by name with GameObject.Find.
 * Scenes.Get takes a member name as a string, so the compiler does not catch a renamed member.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AudioEvents;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each feature of the game, run from the example's scenes as its commands run them.
/// </summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void KeysRunJumpDashAndRelease()
    {
        Run("scene 1");
        // played holds each sound as name@volume, in order, and the last assertion compares the
        // whole list.
        var fx = GameObject.Find("FXAudio").GetComponent<AudioSource>();
        Run("land");
        Run("jump");
        // After landing, a jump gives 4.5. After leaving the floor, the next jump is the air jump
        // at 6.5. Release sets the vertical speed to -13.
        Assert.Equal(4.5f, Velocity.y, 3);
        Run("leave");
        Run("jump");
        Assert.Equal(6.5f, Velocity.y, 3);
        Run("release");
        Assert.Equal(-13f, Velocity.y, 3);
        float x = Player.position.x;
        // This input is expected to move the player exactly one unit sideways. Dash then sets the
        // x velocity to 75.
        Run("a 20");
        Assert.Equal(x + 1, Player.position.x, 3);
        Run("dash");
        Assert.Equal(75f, Velocity.x, 3);
        Assert.Equal(new[] { "jump@1", "air jump@1", "dash@1" }, fx.played);
    }

    [Fact]
    public void FloorBelowGroundsAndRefillsAirJumps()
    {
        Run("scene 1");
        Run("jump");
        // A jump right after the scene loads, before any landing, leaves no air jumps, and landing
        // restores one.
        Assert.Equal(0, Scenes.Get<int>(playerController.myPlayer, "extraJumps"));
        Run("land");
        Assert.True(playerController.myPlayer.grounded);
        Assert.Equal(1, Scenes.Get<int>(playerController.myPlayer, "extraJumps"));
        Run("leave");
        Assert.False(playerController.myPlayer.grounded);
    }

    [Fact]
    public void InkBoyJumpsTurnsAndEasesBack()
    {
        Unlock(3);
        Run("scene 3");
        GameObject box = GameObject.Find("MeatBox");
        Run("jump");
        Assert.True(box.GetComponent<Animator>().GetBool("Jump"));
        // 75° is the turn reported on dash. A yaw of 75° turns the forward axis (0, 0, 1) into
        // (sin 75°, 0, cos 75°), so forward.x is about 0.966.
        Assert.Contains("MeatBox turn 75°, Jumping True, Walking False", Run("dash"));
        Assert.Equal(Math.Sin(75 * Math.PI / 180), box.transform.forward.x, 3);
        // Thirty frames later the box faces straight ahead again, with forward.z = 1.
        Run("wait 30");
        Assert.Equal(1, box.transform.forward.z, 3);
    }

    [Fact]
    public void PassingTheSideLimitTurnsTheTower()
    {
        Run("scene 1");
        // Passing the side limit selects face 5. Sixty frames later the tower stands at 300°,
        // which is face 5 at 60° per face, with half a degree allowed.
        Run("a 95");
        Assert.Equal(5, TowerRotation.current.CurrentRot);
        Run("wait 60");
        Assert.InRange(TowerRotation.current.transform.eulerAngles.y, 299.5f, 300.5f);
    }

    [Fact]
    public void FloorsScrollRampAndRecycle()
    {
        Run("scene 1");
        // At height 5 the floors have not started scrolling, so ten frames later floor 0 is still
        // at y = 0. Height 12 starts them.
        Run("y 5");
        Run("wait 10");
        Assert.Equal(0, Floors[0].transform.position.y);
        Run("y 12");
        Run("wait 150");
        // Speed ramps up rather than jumping. After 150 frames it is near 1.5. Seconds(10), which
        // is 100 frames of 0.1 s, brings it to 2 and no more, within 0.01.
        Assert.InRange(floorDisplacement.current.speed, 1.4f, 1.6f);
        Assert.InRange(Floors[0].transform.position.y - Floors[7].transform.position.y, 2.5f, 2.55f);
        Seconds(10);
        Assert.InRange(floorDisplacement.current.speed, 2, 2.01f);
    }

    [Fact]
    public void CraftedFloorsLoadTheirMapsPieces()
    {
        Unlock(4);
        // Indexed by the value that section[k] gives for lane k: 0, 1 or 2.
        string[] pieces = { "TestModels_Empty(Clone)", "TestModels_CollMesh_01(Clone)", "TestModels_CollMesh_02(Clone)" };
        foreach (int scene in new[] { 1, 4 })
        {
            Run("scene " + scene);
            foreach (floorSection section in Floors.Skip(1).SelectMany(f => f.mFloorSections))
                for (int k = 0; k < 3; k++)
                {
                    Transform piece = section.spawnPositions[k].GetChild(0);
                    Assert.Equal(pieces[section[k]], piece.name);
                    // Scene 4's pieces carry the deadly tag and scene 1's the floor tag, and each
                    // scene takes its trap prefabs from its own folder. Floor 0 is skipped, so its
                    // pieces are not checked here.
                    Assert.Equal(scene == 4 ? "deadly" : "floor", piece.GetChild(0).tag);
                    Assert.Equal(scene == 4 ? "GameObjects/Hexa/" : "GameObjects/Neon/", section.pieceTraps[k].prefabPath);
                }
            // Every floor has six sections in both scenes.
            Assert.All(Floors, f => Assert.Equal(6, f.mFloorSections.Length));
        }
    }

    [Fact]
    public void TrapsAreSpikesAtTierOneThenSawsToo()
    {
        Run("scene 1");
        Run("tier");
        Run("y 12");
        // Seconds(12) is 120 frames. At tier 1 every trap found is a spike tagged deadlyTrap, and
        // only after a second tier step do saws appear among them.
        Seconds(12);
        Assert.NotEmpty(Traps());
        Assert.All(Traps(), t => Assert.Equal(("Pinchos(Clone)", "deadlyTrap"), (t.name, t.tag)));
        Run("tier");
        Seconds(12);
        Assert.Contains(Traps(), t => t.name == "SierraRadial(Clone)");
    }

    [Fact]
    public void IncreaseTierRaisesTheDifficulty()
    {
        Run("scene 1");
        floorDisplacement floors = floorDisplacement.current;
        Run("y 12");
        Run("wait 30");
        Run("tier");
        // Values are rounded to four decimals so that small float errors do not fail the exact
        // tuple comparison. Tier 1 gives top speed 2.1, rate 0.24 and trap ratio 0.4.
        Assert.Equal((1, 2.1f, 0.24f, 0.4f), (floors.tier, (float)Math.Round(floors.maxSpeed, 4), (float)Math.Round(floors.speedIncreaseRate, 4), (float)Math.Round(GameManager.preferences.trapAppearingRatio, 4)));
        Assert.True(floors.speed > 1);
        // The first step left the speed above 1, while a second step drops it back to about 1.
        Run("tier");
        Assert.InRange(floors.speed, 1, 1.01f);
    }

    [Fact]
    public void PointsFillTheBarAndPassTheRecord()
    {
        PlayerPrefs.SetInt("NeonRecord", 6);
        Run("scene 1");
        var bar = GameObject.Find("Bar").GetComponent<Image>();
        // At 3 points against the stored record of 6, the bar reads 0.50. At 8 points the record
        // rises to 8 and the bar is full at 1.
        Assert.Contains("points 3 record 6 bar 0.50", Run("y 5.5"));
        Assert.Equal((3, 0.5f, 6), (GameManager.preferences.currentPoints, bar.fillAmount, PlayerPrefs.GetInt("NeonRecord")));
        Run("y 17.5");
        Run("wait");
        Assert.Equal((8, 1f, 8), (GameManager.preferences.currentPoints, bar.fillAmount, PlayerPrefs.GetInt("NeonRecord")));
        // A full bar is tinted, with its green channel below 1.
        Assert.True(bar.color.g < 1);
        // Save writes PlayerPrefs.txt in the test folder as lines of name, type and value
        // separated by tabs.
        PlayerPrefs.Save();
        Assert.Contains("NeonRecord\tint\t8", File.ReadAllLines(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void DeadlyContactShowsTheDeathScreen()
    {
        Run("scene 1");
        Run("y 5.5");
        // One hit prints the whole death state at once. The time scale drops to 0.00001, while the
        // camera is still at x 0 and the buttons are hidden.
        Assert.Contains("death screen: 3 NEW RECORD, time scale 0.00001, camera x 0.00, buttons hidden, indicator", Run("hit deadly"));
        Assert.False(playerBasicBehaviour.myPlayer.canvasToDisableOnDeath[0].activeSelf);
        Assert.True(Scenes.deathCanvas.activeSelf);
        Assert.Equal(0.00001f, Time.timeScale);
        // Forty frames later, even at that time scale, the camera has reached (7, 7, 60) and every
        // child button is shown.
        string state = Run("wait 40");
        Assert.True(Camera.main.transform.position == new Vector3(7, 7, 60));
        Assert.All(Death.childButtons, b => Assert.True(b.activeSelf));
        Assert.Equal(("3", "NEW RECORD"), (Scenes.Get<Text>(Death, "points").text, Scenes.Get<Text>(Death, "msg").text));
        Assert.False(GameObject.Find("UnlockNotice").GetComponent<Image>().enabled);
        Vector3 screen = Camera.main.WorldToScreenPoint(Player.position);
        // The indicator sits at the player's screen point less (180, 320), which is half of the
        // 360 by 640 size that the share test reads from the saved image.
        Assert.True(GameObject.Find("DeathIndicator").transform.localPosition == new Vector3(screen.x - 180, screen.y - 320, 0));
        Assert.EndsWith("camera x 7.00, buttons shown, indicator " + GameObject.Find("DeathIndicator").transform.localPosition, state);
    }

    [Fact]
    public void EverySecondDeathShowsAnAd()
    {
        Run("play 0");
        // Three deaths, with reloads between them, print exactly one interstitial line.
        string said = Output("hit deadly", "scene 1", "hit deadly", "scene 1", "hit deadly");
        Assert.Single(said.Split('\n'), l => l.StartsWith("ads: interstitial shows"));
    }

    [Fact]
    public void AnUnlockDuringTheRunPulsesTheNotice()
    {
        Run("scene 1");
        Run("y 12");
        Run("hit deadly");
        var notice = GameObject.Find("UnlockNotice").GetComponent<Image>();
        Assert.True(notice.enabled);
        float alpha = notice.color.a;
        string state = Run("wait 10");
        // The invariant culture keeps the decimal point fixed whatever the machine's culture, so
        // the text matches the printed state.
        Assert.Contains("notice alpha " + notice.color.a.ToString("0.00", CultureInfo.InvariantCulture), state);
        Assert.NotEqual(alpha, notice.color.a);
    }

    [Fact]
    public void ShareSavesAPngAndSendsAnIntent()
    {
        Run("scene 1");
        Run("hit deadly");
        string said = Output("share");
        string png = Directory.GetFiles(folder, "*.png").Single();
        byte[] bytes = File.ReadAllBytes(png);
        // Checks the leading signature bytes, then the width and height, which a PNG stores
        // big-endian at bytes 16 and 20 inside its header chunk.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes.Take(4));
        Assert.Equal((360, 640), (BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))));
        Assert.Contains("ACTION_SEND", said);
        // The stream extra wraps the saved file's path in a FileProvider URI.
        Assert.Contains("EXTRA_STREAM androidx.core.content.FileProvider.getUriForFile(com.unity3d.player.UnityPlayer.currentActivity, com.company.game.fileprovider, java.io.File(" + png + ")); addFlags 1", said);
    }

    [Fact]
    public void NeonFloorAndLightsPulse()
    {
        Run("scene 1");
        var neon = GameObject.Find("NeonFloor").GetComponent<MatPulsation_Temp_NeonFloor>();
        Run("y 12");
        Run("wait 14");
        // The light's scale follows the curve value of the previous frame (before), while the neon
        // colours use the current value (v).
        float before = MatPulsation_Temp_NeonFloor.curveCurrentValue;
        string state = Run("wait");
        float v = MatPulsation_Temp_NeonFloor.curveCurrentValue;
        Assert.Contains("neon " + v.ToString("0.00", CultureInfo.InvariantCulture) + " light " + new Vector3(before * 2, 3, 1), state);
        Assert.InRange(v, 0.4f, 0.6f);
        Assert.Equal(Color.magenta * v, neon.matToPulsate[0].GetColor("_EmissionColor"));
        Assert.Equal(Color.cyan * v, neon.matToPulsate[3].GetColor("_Color"));
        Vector2 scale = neon.GetComponent<Renderer>().material.GetTextureScale("_MainTex");
        // Worked example: with v = 0.5 the texture scale is 0.8 + 0.2 × 0.5 = 0.9, and the
        // illumination offset is (1 - 0.9) / 2 = 0.05.
        Assert.Equal(0.8f + 0.2f * v, scale.x, 4);
        Assert.Equal((1 - scale.x) / 2, neon.GetComponent<Renderer>().material.GetTextureOffset("_Illum").y, 4);
        Assert.True(GameObject.Find("NeonLight").transform.localScale == new Vector3(before * 2, 3, 1));
    }

    [Fact]
    public void HexagonColoursCycleAndTheTrailFollows()
    {
        Unlock(4);
        Run("scene 4");
        string state = Run("wait 30");
        Material floor = GameObject.Find("HexagonFloor").GetComponent<MatPulsation_HexagonFloor>().myMaterials[0];
        // After 30 frames the hexagon floor colour has red and green between 0.2 and 0.3, and the
        // trail holds five points.
        Assert.Contains("hexagon floor " + floor.color + " trail 5 points", state);
        Assert.InRange(floor.color.r, 0.2f, 0.3f);
        Assert.InRange(floor.color.g, 0.2f, 0.3f);
        var line = Player.GetComponent<LineRenderer>();
        Vector3 start = line.GetPosition(0);
        Run("y 3");
        // After the move, the newest trail point is the player's position, while the oldest point
        // is unchanged from before the move.
        Assert.EndsWith("trail 5 points, newest " + Player.position, Run("wait 4"));
        Assert.Equal(5, line.positionCount);
        Assert.True(line.GetPosition(4) == Player.position);
        Assert.True(line.GetPosition(0) == start);
    }

    [Fact]
    public void BloodSplatsKeepTheNewestMaxSplats()
    {
        Unlock(3);
        Run("scene 3");
        var blood = Player.GetComponent<LateralBloodPath>();
        // A minute of frames leaves five splats. The child counts of their parents also sum to
        // five, so dropped splats leave the hierarchy and not only the queue.
        Assert.EndsWith("splats 5", Run("wait 60"));
        var splats = Scenes.Get<Queue<GameObject>>(blood, "bloodSplats");
        Assert.Equal(5, splats.Count);
        Assert.Equal(5, splats.Select(s => s.transform.parent).Distinct().Sum(p => p.childCount));
    }

    [Fact]
    public void CleanUpMaskAndGizmos()
    {
        Run("scene 1");
        Transform spawn = Floors[1].mFloorSections[0].spawnPositions[0];
        var extra = new GameObject("extra");
        // A foreign object under a spawn point survives the next frame, while the crafted piece
        // that sat there does not.
        extra.transform.SetParent(spawn);
        Run("wait");
        Assert.Equal(1, spawn.childCount);
        Assert.Same(extra, spawn.GetChild(0).gameObject);
        Assert.Equal(new Vector2(128, 320), GameObject.Find("BorderMask").GetComponent<RectTransform>().sizeDelta);
        Gizmos.drawn.Clear();
        GameObject.Find("LimitL").SendMessage("OnDrawGizmos", null);
        Floors[1].mFloorSections[0].gameObject.SendMessage("OnDrawGizmos", null);
        // Gizmos.drawn keeps each call as kind, colour and points. The limit's first gizmo is a
        // red line five units tall at x 4.5, z 7.5, and the two objects draw four in all.
        Assert.Equal(new object[] { "line", Color.red, new Vector3(4.5f, 2.5f, 7.5f), new Vector3(4.5f, -2.5f, 7.5f) }, Gizmos.drawn[0]);
        Assert.Equal(4, Gizmos.drawn.Count);
    }

    [Fact]
    public void StoreCardsShowTheirItems()
    {
        // The store cards exist at the menu without any command.
        CharDisplayerStore[] cards = Scenes.cards;
        Assert.Equal(Scenes.names.Take(4), cards.Take(4).Select(c => c.nameDisplay.text));
        Assert.All(cards, c => Assert.Equal("Buy 0.50€", c.purchaseButtonText.text));
        Assert.Equal(("Flapster icon", "Flapster map"), (cards[1].iconDisplay.sprite.name, cards[1].GetComponent<Image>().sprite.name));
        // Only the first card starts unlocked.
        Assert.Equal(new[] { false, true, true, true, true }, cards.Select(c => c.unlockPanel.activeSelf));
        // Uses the object-to-bool conversion: the fifth card has neither a name text nor an info
        // button. Its icon sits at x 0 and is doubled in scale.
        Assert.False(cards[4].nameDisplay || cards[4].infoButton);
        Assert.Equal((0f, 2f), (cards[4].iconDisplay.rectTransform.anchoredPosition.x, cards[4].iconDisplay.rectTransform.localScale.x));
    }

    [Fact]
    public void InfoPanelOpensSwapsAndCloses()
    {
        Animator panel = GameObject.Find("Info_Panel").GetComponent<Animator>();
        Run("info 1");
        Assert.True(panel.GetBool("BeingDisplayed"));
        // Record 5 is the same threshold at which ScenesLoadByBuildIndexBehindTheLock lets scene 2
        // load. A second "info 2" closes the panel instead of showing it again.
        Assert.Equal(("Climb as Flapster", "Record needed: 5\nYour record: 0"), (CharDisplayerStore.infoDisplay.text, CharDisplayerStore.reqDisplay.requirementText.text));
        Run("info 2");
        Assert.True(panel.GetBool("BeingDisplayed"));
        Assert.Equal("Climb as Super Ink Boy", CharDisplayerStore.infoDisplay.text);
        Run("info 2");
        Assert.False(panel.GetBool("BeingDisplayed"));
    }

    [Fact]
    public void BuyAsksTheMarketAndAPurchaseUnlocks()
    {
        // Buying only sends the request, and the card stays locked until the purchase event
        // arrives. The unlock is checked after one frame.
        Assert.Contains("market: buy " + SHexa_StoreAssets.char2ID + " (0.50): unpaid", Output("buy 1"));
        Assert.True(Scenes.cards[1].unlockPanel.activeSelf);
        StoreEvents.OnItemPurchased(SHexa_StoreAssets.UnlockChar02, "");
        Run("wait");
        Assert.False(Scenes.cards[1].unlockPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Flapster"));
    }

    [Fact]
    public void MusicLoopsAndSlidersApplyAtOnce()
    {
        var music = Scenes.Get<AudioSource>(AudioManagerMenu.instance, "mainSource");
        var fx = Scenes.Get<AudioSource>(AudioManagerMenu.instance, "source");
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal("menu music", music.clip.name);
        Run("wait 60");
        Run("fx 0.5");
        Run("music 0.3");
        Assert.Equal((0.5f, 0.5f, 0.3f, 0.3f), (PlayerPrefs.GetFloat("fxVol"), fx.volume, PlayerPrefs.GetFloat("musicVol"), music.volume));
        Run("left");
        Run("open");
        Run("close");
        Run("play 0");
        Assert.Equal(new[] { "click@0.05", "click@0.05", "tower opening@0.25", "tower closing@0.25", "go@0.25" }, fx.played);
    }

    [Fact]
    public void ArrowsTurnTheMenuTowerAndTheCubeCycles()
    {
        Transform cube = GameObject.Find("MenuCube").transform;
        Run("wait 119");
        Assert.Equal(1, cube.forward.z, 2);
        // At 119 frames the cube still faces forward. At 239 frames it is pitched 29.75°, so
        // forward.y is -sin 29.75° ≈ -0.496, which is -0.50 at two decimals.
        Assert.EndsWith("face 0 (0°) | cube (29.75, 0, 0)", Run("wait 120"));
        Assert.Equal(-0.5f, cube.forward.y, 2);
        // Select is lazy, so these commands run only when Assert.Equal enumerates faces. From face
        // 0, three lefts give 1, 1, 1 and four rights give 0, 5, 5, 5.
        var faces = new[] { "left", "left", "left", "right", "right", "right", "right" }.Select(c => { Run(c); return TowerRotation.current.CurrentRot; });
        Assert.Equal(new[] { 1, 1, 1, 0, 5, 5, 5 }, faces);
        Assert.Contains("face 5 (300°)", Run("wait 60"));
        Assert.InRange(TowerRotation.current.transform.eulerAngles.y, 299.5f, 300.5f);
    }

    [Fact]
    public void ScenesLoadByBuildIndexBehindTheLock()
    {
        // Both ways into scene 2 are refused while Flapster is locked. A Neon record of 5 unlocks
        // it further down.
        Assert.Equal(("Flapster is locked", "Flapster is locked"), (Run("play 1"), Run("scene 2")));
        Run("play 0");
        Assert.Equal(GameManager.CurrentCharacter.Neon, GameManager.preferences.currentCharacter);
        Assert.Equal("Flapster is locked", Run("scene 2"));
        PlayerPrefs.SetInt("NeonRecord", 5);
        Run("scene 2");
        Assert.Equal(GameManager.CurrentCharacter.FlapBird, GameManager.preferences.currentCharacter);
        Run("scene 0");
        // Back at the menu the preferences are cleared, and "play 1" then loads Flapster.
        Assert.True(GameManager.preferences == null);
        Assert.NotNull(GameObject.Find("Card0"));
        Run("play 1");
        Assert.Equal(GameManager.CurrentCharacter.FlapBird, GameManager.preferences.currentCharacter);
    }

    /// <summary>
    /// Collects every object spawned on a trap point of any floor section. Where(p =&gt; p) uses
    /// the object-to-bool conversion to skip missing trap adders.
    /// </summary>
    static IEnumerable<GameObject> Traps()
    {
        return Floors.SelectMany(f => f.mFloorSections).SelectMany(s => s.pieceTraps).Where(p => p)
            .SelectMany(p => new[] { p.spawnUp, p.spawnDown, p.spawnLeft, p.spawnRight })
            .SelectMany(t => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject));
    }
}
