/*
 * Builds each scene in code when its build index loads. Register maps index 0 to Menu and indices
 * 1 to 4 to Game, one for each character. Each builder creates objects with Make, attaches the
 * game's scripts and writes private serialized fields through Set. Game first registers the
 * character's blank map pieces and traps, then builds the camera, sounds, scrolling floors, HUD,
 * death canvas, player and the character's extras. The static fields keep handles to objects for
 * Play's commands and state line; each builder sets only the fields it uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AudioEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Character = GameManager.CurrentCharacter;

/// <summary>
/// The engine's part that a Unity scene file holds: the menu (build index 0) and one game scene
/// per character (1 to 4), made in code with the game's own scripts and the plainest data.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index i of names is item i: 0 to 3 are the characters in CurrentCharacter order and 4 is the
    /// no-ads item. Each name is also the GameObject name, which CheckLockStatus uses as the
    /// purchase key.
    /// </summary>
    public static readonly string[] names = { "Neon Tesseract", "Flapster", "Super Ink Boy", "Hexagon Arrow", "No more ads" };
    /// <summary>
    /// records[c] is character c's record key: the prefName of that character's scene, and the
    /// recordKey the next character's unlock checks.
    /// </summary>
    public static readonly string[] records = { "NeonRecord", "FlapRecord", "InkRecord", "HexaRecord" };
    static readonly string[] folders = { "Neon", "Flap", "Ink", "Hexa" };

    // What the commands reach in the scene loaded last.
    public static CharDisplayerStore[] cards;
    public static sliderAudio sliders;
    public static tempMenuBehaviour loader;
    public static Image bar;
    public static GameObject deathCanvas;
    /// <summary>
    /// Three bandages in the MeatCube scene, an empty array in the other game scenes.
    /// </summary>
    public static GameObject[] bandages;

    public static void Register()
    {
        Host.scenes[0] = Menu;
        for (int i = 0; i < 4; i++)
        {
            // Copied on each iteration: a lambda that captured i would share the loop's single
            // variable, which ends at 4.
            var who = (Character)i;
            Host.scenes[i + 1] = () => Game(who);
        }
    }

    static void Menu()
    {
        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        var audio = camera.AddComponent<AudioManagerMenu>();
        // fxClips, musicClip and musicLoop are private, so Set writes them; the clips are click,
        // tower opening, tower closing and go, in that order.
        Set(audio, "fxClips", new[] { Clip("click"), Clip("tower opening"), Clip("tower closing"), Clip("go") });
        Set(audio, "musicClip", Clip("menu music"));
        Set(audio, "musicLoop", Clip("menu loop"));
        Make("StoreInitializer").AddComponent<StoreInitializer>();
        // One set of items is shared by the store manager and the cards.
        CharacterMenu_Selection[] items = Items();
        Make("StoreManager").AddComponent<mSoomla_StoreManager>().objs = items;
        GameObject panel = Make("Info_Panel");
        panel.AddComponent<Animator>();
        // The requirement text is a child of the info panel; UnlockRequirementsDisplay writes the
        // open card's requirement into it.
        panel.AddComponent<UnlockRequirementsDisplay>().requirementText = Make("Requirements", panel).AddComponent<Text>();
        Make("InfoPanel_Text").AddComponent<Text>();
        // Select passes each item with its index, which gives Card0 to Card4 in names order;
        // Play.Run indexes cards by the same number.
        cards = items.Select(Card).ToArray();
        sliders = Make("Sliders").AddComponent<sliderAudio>();
        sliders.music = Make("Music", sliders.gameObject).AddComponent<Slider>();
        sliders.fX = Make("FX", sliders.gameObject).AddComponent<Slider>();
        GameObject tower = Make("MenuTower");
        tower.AddComponent<TowerRotation>().rotFade = 0.2f;
        var cube = Make("MenuCube", tower).AddComponent<rotateCube>();
        cube.rot1 = new Vector3(0, 45, 0);
        cube.rot2 = new Vector3(30, 0, 0);
        cube.rot3 = new Vector3(0, -45, 0);
        loader = Make("SceneLoader").AddComponent<tempMenuBehaviour>();
    }

    static CharacterMenu_Selection[] Items()
    {
        var items = new CharacterMenu_Selection[5];
        for (int i = 0; i < 5; i++)
        {
            items[i] = Make(names[i]).AddComponent<CharacterMenu_Selection>();
            // Only item 0 starts unlocked.
            items[i].unlocked = i == 0;
            items[i].icon = new Sprite { name = names[i] + " icon" };
            items[i].mapImage = i < 4 ? new Sprite { name = names[i] + " map" } : null;
            items[i].msg = i < 4 ? "Climb as " + names[i] : "Play without ads";
            items[i].moneyPrice = 0.5f;
            // Characters load scenes 1 to 4; the no-ads item gets 0, which Play.Run reports as no
            // map.
            items[i]._sceneToLoad = i < 4 ? i + 1 : 0;
            // Items 1 to 3 each need the previous character's record: Flapster needs 5 on
            // NeonRecord, Super Ink Boy 10 on FlapRecord, Hexagon Arrow 15 on InkRecord. Items 0
            // and 4 have no condition, so item 4 unlocks only through its purchase key.
            if (i > 0 && i < 4) items[i].conditionToUnlock = new UnlockRequirements { recordKey = records[i - 1], points = 5 * i };
        }
        return items;
    }

    static CharDisplayerStore Card(CharacterMenu_Selection item, int index)
    {
        GameObject g = Make("Card" + index, null, typeof(RectTransform));
        g.AddComponent<Image>();
        var card = g.AddComponent<CharDisplayerStore>();
        // playerData is private; Play.Run reads it back with Get to find the scene to load.
        Set(card, "playerData", item);
        card.nameDisplay = Make("Name", g).AddComponent<Text>();
        // The icon needs a RectTransform for the anchoredPosition set below.
        card.iconDisplay = Make("Icon", g, typeof(RectTransform)).AddComponent<Image>();
        card.iconDisplay.rectTransform.anchoredPosition = new Vector2(-60, 20);
        GameObject info = Make("InfoButton", g);
        card.infoButton = info.AddComponent<Button>();
        // Play.Click sends clicks through this EventTrigger, not through the Button.
        info.AddComponent<EventTrigger>();
        card.infoButtonText = Make("Text", info).AddComponent<Text>();
        GameObject buy = Make("BuyButton", g);
        card.purchaseButton = buy.AddComponent<Button>();
        buy.AddComponent<EventTrigger>();
        card.purchaseButtonText = Make("Text", buy).AddComponent<Text>();
        // State reports the card as locked while this panel is active.
        card.unlockPanel = Make("LockPanel", g);
        return card;
    }

    static void Game(Character who)
    {
        // c indexes folders and records, both in CurrentCharacter order; Register passes only 0 to
        // 3.
        int c = (int)who;
        string folder = "GameObjects/" + folders[c] + "/";
        // The prefabs are registered first, because the bottom floor below loads
        // TestModels_CollMesh_01 under the same folder key.
        Prefabs(folder);
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.currentCharacter = who;
        manager.prefName = records[c];
        manager.trapAppearingRatio = 0.3f;

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        // The camera sits at z 60 turned 180 degrees, facing back toward the player at z 7.5, so
        // screen left is +x.
        camera.transform.position = new Vector3(0, 7, 60);
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        camera.AddComponent<Camera>();
        var music = camera.AddComponent<AudioSource>();
        var fx = Make("FXAudio").AddComponent<AudioSource>();
        GameObject sounds = Make("AudioController");
        var clips = sounds.AddComponent<AudioControler01>();
        clips.firstJumpAudio = Clip("jump");
        clips.secondJumpAudio = Clip("air jump");
        clips.dashAudio = Clip("dash");
        // AudioControllerSIB.Awake looks up the AudioSource on its own object, so the source is
        // added first.
        if (who == Character.MeatCube)
        {
            sounds.AddComponent<AudioSource>();
            // damageClip is a private serialized field, written by reflection.
            Set(sounds.AddComponent<AudioControllerSIB>(), "damageClip", Clip("damage"));
        }

        GameObject tower = Make("Tower_Object");
        tower.AddComponent<TowerRotation>().rotFade = 0.2f;
        GameObject floorsObject = Make("Floors", tower);
        var scroll = floorsObject.AddComponent<floorDisplacement>();
        scroll.mapScale = 1;
        scroll.initialSpeed = 1;
        scroll.speedIncreaseRate = 0.2f;
        scroll.maxSpeed = 2;
        scroll.towerMaterial = new Material();
        scroll.displaceTowerTexture = true;
        Set(scroll, "textureSpeed", 10f);
        // Floor f sits at height 2.5 × f, so the eight floors span 0 to 17.5.
        var floors = new floorCrafter[8];
        for (int f = 0; f < floors.Length; f++)
        {
            GameObject floor = Make("Floor" + f, floorsObject);
            floor.transform.localPosition = new Vector3(0, 2.5f * f, 0);
            floors[f] = floor.AddComponent<floorCrafter>();
            floors[f].mFloorSections = new floorSection[0];
            floors[f].craftMe = f > 0;
            var section = Make("Section", floor).AddComponent<floorSection>();
            section.mapPefabsFolder = folders[c];
            section.spawnPositions = new Transform[3];
            for (int k = 0; k < 3; k++)
            {
                GameObject spawn = Make("Spawn" + k, section.gameObject);
                // Lanes k = 0, 1 and 2 sit at x 2.5, 0 and -2.5, each as wide as a 2.5-wide piece
                // mesh.
                spawn.transform.localPosition = new Vector3(2.5f * (1 - k), 0, 7);
                spawn.AddComponent<bugFixer>();
                section.spawnPositions[k] = spawn.transform;
                // Only floor 0 gets pieces here.
                if (f > 0) continue;
                // The bottom floor is laid whole, as a designer leaves it in the scene.
                var piece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(folder + "TestModels_CollMesh_01"), spawn.transform.position, spawn.transform.rotation);
                piece.transform.SetParent(spawn.transform);
                piece.tag = "floor";
                // 1 marks a floor piece, the code Play.Floors prints.
                section.FloorPieces[k] = 1;
                section.pieceTraps[k] = piece.GetComponent<PieceTrapAdder>();
            }
        }
        // Each floor's previous floor is the one below it, and floor 0 wraps to floor 7: (0 + 8 -
        // 1) % 8 = 7.
        for (int f = 0; f < floors.Length; f++) floors[f].previousFloor = floors[(f + floors.Length - 1) % floors.Length];
        scroll.floors = floors.Select(f => f.transform).ToArray();

        GameObject hud = Make("HUD", null, typeof(RectTransform));
        hud.AddComponent<Canvas>();
        ((RectTransform)hud.transform).sizeDelta = new Vector2(360, 640);
        GameObject barObject = Make("Bar", hud, typeof(RectTransform));
        bar = barObject.AddComponent<Image>();
        bar.color = Color.cyan;
        // Curve(1, 0.5, 1) puts its keys at times 0, 0.5 and 1.
        barObject.AddComponent<BarFiller>().animC = Curve(1, 0.5f, 1);
        Make("BorderMask", hud, typeof(RectTransform)).AddComponent<BorderMaskScaler_UI>().sideDist = 40;
        // Three bandages for MeatCube, matching the three lives set below; none for the other
        // characters.
        bandages = who == Character.MeatCube ? Enumerable.Range(0, 3).Select(i => Make("Bandage" + i, hud)).ToArray() : new GameObject[0];

        deathCanvas = Make("DeathCanvas", null, typeof(RectTransform));
        var canvas = deathCanvas.AddComponent<Canvas>();
        var death = deathCanvas.AddComponent<DeathCanvas_Action>();
        death.animC = Curve(0, 1);
        // Both the music and FX sources are handed to the death canvas.
        death.audioSources = new[] { music, fx };
        death.deathAudio = Clip("death");
        Set(death, "points", Make("Points", deathCanvas).AddComponent<Text>());
        Set(death, "msg", Make("Message", deathCanvas).AddComponent<Text>());
        death.childButtons = new[] { Make("RetryButton", deathCanvas), Make("MenuButton", deathCanvas) };
        // Both buttons start hidden; State prints "shown" only when all of them are active.
        foreach (GameObject button in death.childButtons) button.SetActive(false);
        Make("DeathIndicator", deathCanvas, typeof(RectTransform)).AddComponent<DeathIndicatorRotation>().animC = Curve(0, 1, 0);
        GameObject notice = Make("UnlockNotice", deathCanvas);
        notice.AddComponent<Image>();
        notice.AddComponent<ImagePulseAlpha>().animationCurve = Curve(0, 1, 0);
        deathCanvas.AddComponent<ShareAction>()._Canvas = canvas;
        // The death canvas starts inactive; State treats it being active as the death screen, and
        // playerBasicBehaviour gets a reference to it below.
        deathCanvas.SetActive(false);

        GameObject player = Make("temp_Player");
        player.tag = "Player";
        // z 7.5 is 0.5 beyond the lanes' spawn plane at z 7; the scale of 0.5 gives the half
        // height Play.Run uses for the landing point.
        player.transform.position = new Vector3(0, 0.5f, 7.5f);
        player.transform.localScale = Vector3.one * 0.5f;
        player.AddComponent<Rigidbody>();
        var controller = player.AddComponent<playerController>();
        // Only FlapBird gets -1; every other character gets 1.
        controller.maxExtraJumps = who == Character.FlapBird ? -1 : 1;
        controller.speedMultiplier = who == Character.HexagonArrow ? 300 : 3;
        var basic = player.AddComponent<playerBasicBehaviour>();
        basic.canvasToDisableOnDeath = new[] { hud };
        basic.bandages_MeatBoyOnly = bandages;
        basic.deathCanvas = deathCanvas;
        // LimitL is at +4.5 because the camera faces back along z, which puts screen left at +x;
        // both limits lie outside the outer lanes at ±2.5.
        basic.limitL = Limit("LimitL", 4.5f);
        basic.limitR = Limit("LimitR", -4.5f);
        // Only MeatCube has lives, three of them, matching its bandages.
        basic.lives = who == Character.MeatCube ? 3 : 0;
        basic.distToSpeedUp = 10;
        if (who == Character.MeatCube)
        {
            GameObject box = Make("MeatBox", player);
            box.AddComponent<Animator>();
            box.AddComponent<MeatBoxBehaviour>();
            var blood = player.AddComponent<LateralBloodPath>();
            blood.bloodPrefab = Make("BloodSplat");
            Host.Prefab(null, blood.bloodPrefab);
            blood.rate = 10;
            // LateralBloodPath keeps its splats in the bloodSplats queue, which State counts.
            blood.maxSplats = 5;
        }

        // Items runs again to make a second set of selection objects; CheckUnlocks gets the first
        // four, and Play.Locked finds them by name in this scene.
        Make("CheckUnlocks").AddComponent<CheckUnlocks>().chars = Items().Take(4).ToArray();
        Make("InterstitialRequester").AddComponent<InterstitialRequester>();
        Make("backgroundEffects");
        if (who == Character.Neon)
        {
            GameObject neon = Make("NeonFloor");
            neon.AddComponent<Renderer>().material = new Material();
            var pulse = neon.AddComponent<MatPulsation_Temp_NeonFloor>();
            pulse.neonMovementCurve = Curve(0, 1, 0);
            pulse.neonLines = new Material();
            pulse.borderEffect = Make("NeonBorder");
            pulse.borderEffectScale = 1;
            pulse.minScale = new Vector2(0.8f, 0.8f);
            pulse.maxScale = new Vector2(1, 1);
            // Five pulsating materials, each a new Material.
            pulse.matToPulsate = Enumerable.Range(0, 5).Select(i => new Material()).ToArray();
            var light = Make("NeonLight").AddComponent<lightPulse>();
            light.maxScale = new Vector2(2, 3);
            light.axisYFixed = true;
        }
        if (who == Character.HexagonArrow)
        {
            var colours = Make("HexagonFloor").AddComponent<MatPulsation_HexagonFloor>();
            colours.myColors = new[] { Color.red, Color.green, Color.blue };
            colours.myMaterials = new[] { new Material() };
            colours.myMaterialsDiffuse = new[] { new Material() };
            var trail = player.AddComponent<customTrailRenderer>();
            trail.linePoints = new List<Transform>();
            trail.updateRate = 20;
            GameObject points = Make("TrailPoints");
            // Five empty TrailPoint objects are grouped under TrailPoints.
            for (int i = 0; i < 5; i++) Make("TrailPoint" + i, points);
        }
    }

    /// <summary>
    /// Blank placeholders for a map folder's pieces and traps, with only what the scripts look up.
    /// </summary>
    static void Prefabs(string folder)
    {
        // The piece indices match the lane codes: 0 empty, 1 floor, 2 wall.
        string[] pieces = { "TestModels_Empty", "TestModels_CollMesh_01", "TestModels_CollMesh_02" };
        for (int p = 0; p < pieces.Length; p++)
        {
            GameObject piece = Make(pieces[p]);
            GameObject mesh = Make("Mesh", piece);
            mesh.layer = 8;
            mesh.AddComponent<Collider>();
            mesh.transform.localPosition = new Vector3(0, p == 2 ? 1.25f : 0, 0);
            // Piece 1 is a slab 2.5 × 0.5 × 2 at height 0; piece 2 is a wall 2.5 tall, raised 1.25
            // so it stands on the same base.
            mesh.transform.localScale = new Vector3(2.5f, p == 2 ? 2.5f : 0.5f, 2);
            // Piece 0's mesh is inactive, which leaves an empty lane with no active collider.
            mesh.SetActive(p > 0);
            var traps = piece.AddComponent<PieceTrapAdder>();
            // The trap spawns sit on the slab's faces: 0.25 is half its 0.5 height and 1.25 is
            // half its 2.5 width.
            traps.spawnUp = Spawn("SpawnUp", piece, 0, 0.25f);
            traps.spawnDown = Spawn("SpawnDown", piece, 0, -0.25f);
            traps.spawnLeft = Spawn("SpawnLeft", piece, 1.25f, 0);
            traps.spawnRight = Spawn("SpawnRight", piece, -1.25f, 0);
            // Each piece is registered under its folder plus its name, the key the floor code
            // loads.
            Host.Prefab(folder + pieces[p], piece);
        }
        foreach (string name in new[] { "Pinchos", "SierraRadial" })
        {
            GameObject trap = Make(name);
            // Traps carry the deadlyTrap tag, which a "hit" or "trigger" command can also give its
            // contact.
            trap.tag = "deadlyTrap";
            Host.Prefab(folder + name, trap);
        }
    }

    static Transform Limit(string name, float x)
    {
        GameObject limit = Make(name);
        // The limits share the player's z of 7.5.
        limit.transform.position = new Vector3(x, 0, 7.5f);
        var line = limit.AddComponent<gizmoLine>();
        line.gizmosColor = Color.red;
        line.lineHeight = 5;
        return limit.transform;
    }

    static Transform Spawn(string name, GameObject parent, float x, float y)
    {
        GameObject spawn = Make(name, parent);
        spawn.transform.localPosition = new Vector3(x, y, 0);
        return spawn.transform;
    }

    static GameObject Make(string name, GameObject parent = null, Type transform = null)
    {
        // Without a type the object gets a plain Transform; UI objects pass typeof(RectTransform).
        var g = new GameObject(name, transform ?? typeof(Transform));
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Values spread evenly over one second.
    /// </summary>
    static AnimationCurve Curve(params float[] values)
    {
        // Key i sits at time i / (count - 1): Curve(0, 1, 0) gives the keys (0, 0), (0.5, 1) and
        // (1, 0).
        return new AnimationCurve(values.Select((v, i) => new Keyframe(i / (values.Length - 1f), v)).ToArray());
    }

    /// <summary>
    /// A serialized field that the scene sets, whatever its access.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // GetField on the runtime type does not return private fields declared on a base class,
        // and it returns null for a name it cannot find, so SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        // Casting an object to T unboxes a value field, so T must be the field's exact type, such
        // as int for extraJumps.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
