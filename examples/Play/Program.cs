/*
 * Drives the game from text. Main calls Start once, which registers the scenes, loads build index
 * 0, steps one frame and prints the state. It then hands each input line to Run until input ends.
 * Run splits a line into a command and an optional value, checks them, and picks a case by
 * prefixing "menu " or "game " depending on whether GameManager.preferences is set, so one word
 * can mean different things in each scene. Each accepted command steps its frames through
 * Host.Frame and answers with State. Scenes' static fields tie the two files together: the scene
 * builders fill them, and Run and State read them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AudioEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part (loads the scenes, steps frames, passes keys and contacts)
/// and takes one command a line. Each command steps the frames it names, one by default, then one
/// line tells the scene's state.
/// </summary>
public static class Play
{
    /// <summary>
    /// The object handed over as the other side of a contact; Other replaces it on each land,
    /// leave, hit or trigger, so only the latest one stays in the scene.
    /// </summary>
    static GameObject contact;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        // Reading stops at end of input, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            // A script's fault is logged and the game goes on, as in the engine.
            try { Console.WriteLine(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
        // As the engine does on quit.
        PlayerPrefs.Save();
    }

    public static string Start()
    {
        Scenes.Register();
        // Build index 0 is the menu, as Scenes.Register maps it; one frame is stepped before the
        // first state is read.
        SceneManager.LoadScene(0);
        Host.Frame();
        return State();
    }

    public static string Run(string line)
    {
        // Runs of spaces collapse, so "a   3" is "a" with value "3"; any words after the second
        // are ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return State();
        string command = words[0], word = words.Length > 1 ? words[1] : null;
        // A null GameManager.preferences is read as the menu, the same test State uses;
        // GameManager.Awake sets it in a game scene.
        bool game = GameManager.preferences != null;
        // The value defaults to 1, so "wait" or "a" on its own steps one frame.
        float value = 1;
        // These commands need a second word: hit and trigger take it as a tag, the others as a
        // number.
        if (word == null && "info buy play fx music y scene hit trigger".Split(' ').Contains(command)) return "missing value: " + line;
        // Invariant culture keeps the decimal point a dot, so "0.5" parses the same on every
        // machine.
        if (word != null && command != "hit" && command != "trigger" && !float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return "bad number: " + word;
        // The cast truncates toward zero: "a 2.7" holds for 2 frames, and "info -0.5" gives card
        // 0.
        int n = (int)value, frames = 1;
        // A card exists only in the menu and only for n from 0 to 4, the five items Scenes.Items
        // makes; otherwise it is null.
        CharDisplayerStore card = !game && n >= 0 && n < 5 ? Scenes.cards[n] : null;
        Transform player = game ? playerController.myPlayer.transform : null;
        // && binds tighter than ||, so this rejects a card command with no card, or a scene number
        // that Host.scenes has no builder for, such as "scene 5".
        if (!game && card == null && (command == "info" || command == "buy" || command == "play") || command == "scene" && !Host.scenes.ContainsKey(n))
            return "bad number: " + word;
        switch ((game ? "game " : "menu ") + command)
        {
            case "menu info": Click(card.infoButton); break;
            case "menu buy": Click(card.purchaseButton); break;
            case "menu play":
                // A locked item answers without stepping any frame, so the menu stays as it was.
                if (Locked(n)) return Scenes.names[n] + " is locked";
                // playerData is private on the card and is read by reflection; Scenes.Items gives
                // the "No more ads" item scene 0, which counts as having no map.
                int index = Scenes.Get<CharacterMenu_Selection>(card, "playerData")._sceneToLoad;
                if (index == 0) return Scenes.names[n] + " has no map";
                AudioManagerMenu.OnGo();
                Scenes.loader.LoadScene(index);
                break;
            case "menu left": AudioManagerMenu.OnButtonClickedAction(); TowerRotation.current.ToLeftMenu(); break;
            case "menu right": AudioManagerMenu.OnButtonClickedAction(); TowerRotation.current.ToRightMenu(); break;
            case "menu open": AudioManagerMenu.OnTowerOpening(); break;
            case "menu close": AudioManagerMenu.OnTowerClosing(); break;
            case "menu fx": Scenes.sliders.fX.value = value; break;
            case "menu music": Scenes.sliders.music.value = value; break;
            // The same n goes to Host.Hold and becomes the frame count, so "d 4" steps exactly
            // four frames before the state line.
            case "game a": case "game d": frames = n; Host.Hold(command, n); break;
            case "game jump": Host.Press(KeyCode.Space); break;
            case "game dash": Host.Press(KeyCode.LeftShift); break;
            case "game release": playerController.myPlayer.InterruptJump(); break;
            // The contact point is the bottom of the player: at the start height of 0.5 with scale
            // 0.5, it lies at y 0.25.
            case "game land": player.gameObject.SendMessage("OnCollisionStay", new Collision(Other("floor"), player.position + Vector3.down * player.lossyScale.y / 2)); break;
            case "game leave": player.gameObject.SendMessage("OnCollisionExit", new Collision(Other("floor"))); break;
            // The second word becomes the contact's tag, such as "deadlyTrap", the tag
            // Scenes.Prefabs gives to traps.
            case "game hit": player.gameObject.SendMessage("OnCollisionEnter", new Collision(Other(word), player.position)); break;
            // A trigger message carries a Collider, so one is added to the new contact object.
            case "game trigger": player.gameObject.SendMessage("OnTriggerEnter", Other(word).AddComponent<Collider>()); break;
            case "game y": player.position = new Vector3(player.position.x, value, player.position.z); break;
            case "game tier": floorDisplacement.current.IncreaseTier(); break;
            case "game share": Scenes.deathCanvas.GetComponent<ShareAction>().CaptureScreenShot(); break;
            case "game floors": Console.WriteLine(Floors()); break;
            // "wait 0" steps no frame and only reports; a negative count also steps none.
            case "menu wait": case "game wait": frames = n; break;
            case "menu scene": case "game scene":
                // Scenes 1 to 4 are the characters 0 to 3, behind the same lock as their cards.
                if (n > 0 && Locked(n - 1)) return Scenes.names[n - 1] + " is locked";
                SceneManager.LoadScene(n);
                break;
            default: return "unknown command: " + line;
        }
        // Every command that gets this far steps its frames before the state is read, so the
        // answer shows the command's effect.
        for (int i = 0; i < frames; i++) Host.Frame();
        return State();
    }

    /// <summary>
    /// The game's own lock check for character or item n, on the scene's selection object: the
    /// menu's cards and the game's CheckUnlocks hold one each.
    /// </summary>
    static bool Locked(int n)
    {
        // Find matches the object's name, which Scenes.Items sets to the item's display name;
        // CheckLockStatus returns true when the item is usable, so the result is negated.
        return !GameObject.Find(Scenes.names[n]).GetComponent<CharacterMenu_Selection>().CheckLockStatus();
    }

    static void Click(Component button)
    {
        // A missing button is skipped; otherwise the click goes through the EventTrigger that
        // Scenes.Card adds beside each Button.
        if (button) button.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
    }

    /// <summary>
    /// What the player touches, as the physics engine would hand it over.
    /// </summary>
    static GameObject Other(string tag)
    {
        // The previous contact is destroyed first, so contacts never pile up.
        if (contact) UnityEngine.Object.Destroy(contact);
        contact = new GameObject("Contact") { tag = tag };
        return contact;
    }

    /// <summary>
    /// Each floor from the bottom up: its height and the lanes of its six sections (0 empty,
    /// 1 floor, 2 wall), with T for a lane that holds a trap.
    /// </summary>
    public static string Floors()
    {
        // Floors are sorted by height because they scroll, so list order is not height order. Each
        // lane prints its piece value, followed by T when its PieceTrapAdder has any of its four
        // trap flags set: lanes 1, 0, 2 with a trap on the first print "1T02".
        return string.Join("\n", floorDisplacement.current.floors.OrderBy(f => f.position.y).Select(f =>
            f.name + " y " + f.position.y.ToString("0.0", CultureInfo.InvariantCulture) + ": " + string.Join(" ", f.GetComponent<floorCrafter>().mFloorSections.Select(s =>
                string.Concat(Enumerable.Range(0, 3).Select(k => s[k] + (s.pieceTraps[k] != null && (s.pieceTraps[k].tU || s.pieceTraps[k].tD || s.pieceTraps[k].tL || s.pieceTraps[k].tR) ? "T" : "")))))));
    }

    public static string State()
    {
        // The yaw is rounded and then taken modulo 360, so 359.6 shows as 0.
        string face = " | face " + TowerRotation.current.CurrentRot + " (" + Math.Round(TowerRotation.current.transform.eulerAngles.y) % 360 + "°)";
        if (GameManager.preferences == null)
        {
            var audio = AudioManagerMenu.instance;
            // A card counts as locked while its lock panel is active. The info panel's text is
            // shown only while its Animator flag says it is displayed, and each slider value is
            // followed by the volume of its AudioSource.
            return string.Join(" | ", Scenes.cards.Select(c => c.name + ": " + (c.unlockPanel.activeSelf ? "locked" : "unlocked") + (c.nameDisplay ? ", " + c.nameDisplay.text : "") + ", " + c.purchaseButtonText.text))
                + " | info " + (GameObject.Find("Info_Panel").GetComponent<Animator>().GetBool("BeingDisplayed") ? "open: " + CharDisplayerStore.infoDisplay.text + ", " + CharDisplayerStore.reqDisplay.requirementText.text.Replace("\n", ", ") : "closed")
                + " | music " + Scenes.sliders.music.value + " (" + Scenes.Get<AudioSource>(audio, "mainSource").volume + ") fx " + Scenes.sliders.fX.value + " (" + Scenes.Get<AudioSource>(audio, "source").volume + ")"
                + face + " | cube " + GameObject.Find("MenuCube").transform.eulerAngles;
        }
        var gm = GameManager.preferences;
        var controller = playerController.myPlayer;
        var death = Scenes.deathCanvas.GetComponent<DeathCanvas_Action>();
        // Each of these exists only in its own character's scene, so Find returns null elsewhere
        // and that part of the line is dropped.
        GameObject box = GameObject.Find("MeatBox"), light = GameObject.Find("NeonLight"), hexagon = GameObject.Find("HexagonFloor");
        var trail = controller.GetComponent<LineRenderer>();
        // GameObject.Find sees only active objects, so the notice is looked up only while the
        // death canvas is shown, the only branch that uses it.
        var notice = Scenes.deathCanvas.activeSelf ? GameObject.Find("UnlockNotice").GetComponent<UnityEngine.UI.Image>() : null;
        // The MeatBox yaw is brought into the range -180 to 180: 270 gives (270 + 180) % 360 - 180
        // = -90. Splats count only queue entries that still exist, and the death part appears only
        // while the death canvas is active.
        return "player " + controller.transform.position + " velocity " + controller.GetComponent<Rigidbody>().velocity
            + (controller.grounded ? " grounded" : " in the air") + ", extra jumps " + Scenes.Get<int>(controller, "extraJumps")
            + " | points " + gm.currentPoints + " record " + PlayerPrefs.GetInt(gm.prefName) + " bar " + Scenes.bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
            + " | speed " + floorDisplacement.current.speed.ToString("0.00", CultureInfo.InvariantCulture) + " tier " + floorDisplacement.current.tier
            + face + " | lives " + playerBasicBehaviour.myPlayer.lives
            + (box ? " | MeatBox turn " + ((Math.Round(box.transform.eulerAngles.y) + 180) % 360 - 180) + "°, Jumping " + box.GetComponent<Animator>().GetBool("Jumping") + ", Walking " + box.GetComponent<Animator>().GetBool("Walking")
                + ", splats " + Scenes.Get<Queue<GameObject>>(controller.GetComponent<LateralBloodPath>(), "bloodSplats").Count(splat => splat) : "")
            + (light ? " | neon " + MatPulsation_Temp_NeonFloor.curveCurrentValue.ToString("0.00", CultureInfo.InvariantCulture) + " light " + light.transform.localScale : "")
            + (hexagon ? " | hexagon floor " + hexagon.GetComponent<MatPulsation_HexagonFloor>().myMaterials[0].color + " trail " + trail.positionCount + " points, newest " + trail.GetPosition(trail.positionCount - 1) : "")
            + (Scenes.deathCanvas.activeSelf ? " | death screen: " + Scenes.Get<UnityEngine.UI.Text>(death, "points").text + " " + Scenes.Get<UnityEngine.UI.Text>(death, "msg").text
                + ", time scale " + Time.timeScale.ToString("0.#####", CultureInfo.InvariantCulture) + ", camera x " + Camera.main.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture)
                + ", buttons " + (death.childButtons.All(b => b.activeSelf) ? "shown" : "hidden") + (notice.enabled ? ", notice alpha " + notice.color.a.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + ", indicator " + GameObject.Find("DeathIndicator").transform.localPosition : "");
    }
}
