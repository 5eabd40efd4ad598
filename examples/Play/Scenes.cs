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
    public static readonly string[] names = { "Neon Tesseract", "Flapster", "Super Ink Boy", "Hexagon Arrow", "No more ads" };
    public static readonly string[] records = { "NeonRecord", "FlapRecord", "InkRecord", "HexaRecord" };
    static readonly string[] folders = { "Neon", "Flap", "Ink", "Hexa" };

    // What the commands reach in the scene loaded last.
    public static CharDisplayerStore[] cards;
    public static sliderAudio sliders;
    public static tempMenuBehaviour loader;
    public static GameObject deathCanvas;
    public static GameObject[] bandages;

    public static void Register()
    {
        Host.scenes[0] = Menu;
        for (int i = 0; i < 4; i++)
        {
            var who = (Character)i;
            Host.scenes[i + 1] = () => Game(who);
        }
    }

    static void Menu()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<AudioSource>(camera);
        var audio = Add<AudioManagerMenu>(camera);
        Set(audio, "fxClips", new[] { Clip("click"), Clip("tower opening"), Clip("tower closing"), Clip("go") });
        Set(audio, "musicClip", Clip("menu music"));
        Set(audio, "musicLoop", Clip("menu loop"));
        Add<StoreInitializer>(Make("StoreInitializer"));
        CharacterMenu_Selection[] items = Items();
        Add<mSoomla_StoreManager>(Make("StoreManager")).objs = items;
        GameObject panel = Make("Info_Panel");
        Add<Animator>(panel);
        Add<UnlockRequirementsDisplay>(panel).requirementText = Add<Text>(Make("Requirements", panel));
        Add<Text>(Make("InfoPanel_Text"));
        cards = items.Select(Card).ToArray();
        sliders = Add<sliderAudio>(Make("Sliders"));
        sliders.music = Add<Slider>(Make("Music", sliders.gameObject));
        sliders.fX = Add<Slider>(Make("FX", sliders.gameObject));
        GameObject tower = Make("MenuTower");
        Add<TowerRotation>(tower).rotFade = 0.2f;
        var cube = Add<rotateCube>(Make("MenuCube", tower));
        cube.rot1 = new Vector3(0, 45, 0);
        cube.rot2 = new Vector3(30, 0, 0);
        cube.rot3 = new Vector3(0, -45, 0);
        loader = Add<tempMenuBehaviour>(Make("SceneLoader"));
    }

    static CharacterMenu_Selection[] Items()
    {
        var items = new CharacterMenu_Selection[5];
        for (int i = 0; i < 5; i++)
        {
            items[i] = Add<CharacterMenu_Selection>(Make(names[i]));
            items[i].unlocked = i == 0;
            items[i].icon = new Sprite { name = names[i] + " icon" };
            items[i].mapImage = i < 4 ? new Sprite { name = names[i] + " map" } : null;
            items[i].msg = i < 4 ? "Climb as " + names[i] : "Play without ads";
            items[i].moneyPrice = 0.5f;
            items[i]._sceneToLoad = i < 4 ? i + 1 : 0;
            if (i > 0 && i < 4) items[i].conditionToUnlock = new UnlockRequirements { recordKey = records[i - 1], points = 5 * i };
        }
        return items;
    }

    static CharDisplayerStore Card(CharacterMenu_Selection item, int index)
    {
        GameObject g = Make("Card" + index, null, typeof(RectTransform));
        Add<Image>(g);
        var card = Add<CharDisplayerStore>(g);
        Set(card, "playerData", item);
        card.nameDisplay = Add<Text>(Make("Name", g));
        card.iconDisplay = Add<Image>(Make("Icon", g, typeof(RectTransform)));
        card.iconDisplay.rectTransform.anchoredPosition = new Vector2(-60, 20);
        GameObject info = Make("InfoButton", g);
        card.infoButton = Add<Button>(info);
        Add<EventTrigger>(info);
        card.infoButtonText = Add<Text>(Make("Text", info));
        GameObject buy = Make("BuyButton", g);
        card.purchaseButton = Add<Button>(buy);
        Add<EventTrigger>(buy);
        card.purchaseButtonText = Add<Text>(Make("Text", buy));
        card.unlockPanel = Make("LockPanel", g);
        return card;
    }

    static void Game(Character who)
    {
        int c = (int)who;
        string folder = "GameObjects/" + folders[c] + "/";
        Prefabs(folder);
        var manager = Add<GameManager>(Make("GameManager"));
        manager.currentCharacter = who;
        manager.prefName = records[c];
        manager.trapAppearingRatio = 0.3f;

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 7, 60);
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        Add<Camera>(camera);
        var music = Add<AudioSource>(camera);
        var fx = Add<AudioSource>(Make("FXAudio"));
        GameObject sounds = Make("AudioController");
        var clips = Add<AudioControler01>(sounds);
        clips.firstJumpAudio = Clip("jump");
        clips.secondJumpAudio = Clip("air jump");
        clips.dashAudio = Clip("dash");
        if (who == Character.MeatCube)
        {
            Add<AudioSource>(sounds);
            Set(Add<AudioControllerSIB>(sounds), "damageClip", Clip("damage"));
        }

        GameObject tower = Make("Tower_Object");
        Add<TowerRotation>(tower).rotFade = 0.2f;
        GameObject floorsObject = Make("Floors", tower);
        var scroll = Add<floorDisplacement>(floorsObject);
        scroll.mapScale = 1;
        scroll.initialSpeed = 1;
        scroll.speedIncreaseRate = 0.2f;
        scroll.maxSpeed = 2;
        scroll.towerMaterial = new Material();
        scroll.displaceTowerTexture = true;
        Set(scroll, "textureSpeed", 10f);
        var floors = new floorCrafter[8];
        for (int f = 0; f < floors.Length; f++)
        {
            GameObject floor = Make("Floor" + f, floorsObject);
            floor.transform.localPosition = new Vector3(0, 2.5f * f, 0);
            floors[f] = Add<floorCrafter>(floor);
            floors[f].mFloorSections = new floorSection[0];
            floors[f].craftMe = f > 0;
            var section = Add<floorSection>(Make("Section", floor));
            section.mapPefabsFolder = folders[c];
            section.spawnPositions = new Transform[3];
            for (int k = 0; k < 3; k++)
            {
                GameObject spawn = Make("Spawn" + k, section.gameObject);
                spawn.transform.localPosition = new Vector3(2.5f * (1 - k), 0, 7);
                Add<bugFixer>(spawn);
                section.spawnPositions[k] = spawn.transform;
                if (f > 0) continue;
                // The bottom floor is laid whole, as a designer leaves it in the scene.
                var piece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(folder + "TestModels_CollMesh_01"), spawn.transform.position, spawn.transform.rotation);
                piece.transform.SetParent(spawn.transform);
                piece.tag = "floor";
                section.FloorPieces[k] = 1;
                section.pieceTraps[k] = piece.GetComponent<PieceTrapAdder>();
            }
        }
        for (int f = 0; f < floors.Length; f++) floors[f].previousFloor = floors[(f + floors.Length - 1) % floors.Length];
        scroll.floors = floors.Select(f => f.transform).ToArray();

        GameObject hud = Make("HUD", null, typeof(RectTransform));
        Add<Canvas>(hud);
        ((RectTransform)hud.transform).sizeDelta = new Vector2(360, 640);
        GameObject bar = Make("Bar", hud, typeof(RectTransform));
        Add<Image>(bar).color = Color.cyan;
        Add<BarFiller>(bar).animC = Curve(1, 0.5f, 1);
        Add<BorderMaskScaler_UI>(Make("BorderMask", hud, typeof(RectTransform))).sideDist = 40;
        bandages = who == Character.MeatCube ? Enumerable.Range(0, 3).Select(i => Make("Bandage" + i, hud)).ToArray() : new GameObject[0];

        deathCanvas = Make("DeathCanvas", null, typeof(RectTransform));
        var canvas = Add<Canvas>(deathCanvas);
        var death = Add<DeathCanvas_Action>(deathCanvas);
        death.animC = Curve(0, 1);
        death.audioSources = new[] { music, fx };
        death.deathAudio = Clip("death");
        Set(death, "points", Add<Text>(Make("Points", deathCanvas)));
        Set(death, "msg", Add<Text>(Make("Message", deathCanvas)));
        death.childButtons = new[] { Make("RetryButton", deathCanvas), Make("MenuButton", deathCanvas) };
        foreach (GameObject button in death.childButtons) button.SetActive(false);
        Add<DeathIndicatorRotation>(Make("DeathIndicator", deathCanvas, typeof(RectTransform))).animC = Curve(0, 1, 0);
        GameObject notice = Make("UnlockNotice", deathCanvas);
        Add<Image>(notice);
        Add<ImagePulseAlpha>(notice).animationCurve = Curve(0, 1, 0);
        Add<ShareAction>(deathCanvas)._Canvas = canvas;
        deathCanvas.SetActive(false);

        GameObject player = Make("temp_Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0.5f, 7.5f);
        player.transform.localScale = Vector3.one * 0.5f;
        Add<Rigidbody>(player);
        var controller = Add<playerController>(player);
        controller.maxExtraJumps = who == Character.FlapBird ? -1 : 1;
        controller.speedMultiplier = who == Character.HexagonArrow ? 300 : 3;
        var basic = Add<playerBasicBehaviour>(player);
        basic.canvasToDisableOnDeath = new[] { hud };
        basic.bandages_MeatBoyOnly = bandages;
        basic.deathCanvas = deathCanvas;
        basic.limitL = Limit("LimitL", 4.5f);
        basic.limitR = Limit("LimitR", -4.5f);
        basic.lives = who == Character.MeatCube ? 3 : 0;
        basic.distToSpeedUp = 10;
        if (who == Character.MeatCube)
        {
            GameObject box = Make("MeatBox", player);
            Add<Animator>(box);
            Add<MeatBoxBehaviour>(box);
            var blood = Add<LateralBloodPath>(player);
            blood.bloodPrefab = Make("BloodSplat");
            Host.Prefab(null, blood.bloodPrefab);
            blood.rate = 10;
            blood.maxSplats = 5;
        }

        Add<CheckUnlocks>(Make("CheckUnlocks")).chars = Items().Take(4).ToArray();
        Add<InterstitialRequester>(Make("InterstitialRequester"));
        Make("backgroundEffects");
        if (who == Character.Neon)
        {
            GameObject neon = Make("NeonFloor");
            Add<Renderer>(neon).material = new Material();
            var pulse = Add<MatPulsation_Temp_NeonFloor>(neon);
            pulse.neonMovementCurve = Curve(0, 1, 0);
            pulse.neonLines = new Material();
            pulse.borderEffect = Make("NeonBorder");
            pulse.borderEffectScale = 1;
            pulse.minScale = new Vector2(0.8f, 0.8f);
            pulse.maxScale = new Vector2(1, 1);
            pulse.matToPulsate = Enumerable.Range(0, 5).Select(i => new Material()).ToArray();
            var light = Add<lightPulse>(Make("NeonLight"));
            light.maxScale = new Vector2(2, 3);
            light.axisYFixed = true;
        }
        if (who == Character.HexagonArrow)
        {
            var colours = Add<MatPulsation_HexagonFloor>(Make("HexagonFloor"));
            colours.myColors = new[] { Color.red, Color.green, Color.blue };
            colours.myMaterials = new[] { new Material() };
            colours.myMaterialsDiffuse = new[] { new Material() };
            var trail = Add<customTrailRenderer>(player);
            trail.linePoints = new List<Transform>();
            trail.updateRate = 20;
            GameObject points = Make("TrailPoints");
            for (int i = 0; i < 5; i++) Make("TrailPoint" + i, points);
        }
    }

    /// <summary>
    /// Blank placeholders for a map folder's pieces and traps, with only what the scripts look up.
    /// </summary>
    static void Prefabs(string folder)
    {
        string[] pieces = { "TestModels_Empty", "TestModels_CollMesh_01", "TestModels_CollMesh_02" };
        for (int p = 0; p < pieces.Length; p++)
        {
            GameObject piece = Make(pieces[p]);
            GameObject mesh = Make("Mesh", piece);
            mesh.layer = 8;
            Add<Collider>(mesh);
            mesh.transform.localPosition = new Vector3(0, p == 2 ? 1.25f : 0, 0);
            mesh.transform.localScale = new Vector3(2.5f, p == 2 ? 2.5f : 0.5f, 2);
            mesh.SetActive(p > 0);
            var traps = Add<PieceTrapAdder>(piece);
            traps.spawnUp = Spawn("SpawnUp", piece, 0, 0.25f);
            traps.spawnDown = Spawn("SpawnDown", piece, 0, -0.25f);
            traps.spawnLeft = Spawn("SpawnLeft", piece, 1.25f, 0);
            traps.spawnRight = Spawn("SpawnRight", piece, -1.25f, 0);
            Host.Prefab(folder + pieces[p], piece);
        }
        foreach (string name in new[] { "Pinchos", "SierraRadial" })
        {
            GameObject trap = Make(name);
            trap.tag = "deadlyTrap";
            Host.Prefab(folder + name, trap);
        }
    }

    static Transform Limit(string name, float x)
    {
        GameObject limit = Make(name);
        limit.transform.position = new Vector3(x, 0, 7.5f);
        var line = Add<gizmoLine>(limit);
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
        var g = new GameObject(name, transform ?? typeof(Transform));
        if (parent != null) g.transform.SetParent(parent.transform);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component
    {
        return g.AddComponent<T>();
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
        return new AnimationCurve(values.Select((v, i) => new Keyframe(i / (values.Length - 1f), v)).ToArray());
    }

    /// <summary>
    /// A serialized field that the scene sets, whatever its access.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}
