// The host's part that Unity's editor plays: it builds the game's scenes in code from the project's
// own classes, with plain named objects and no art, sets the fields the scripts read and wires each
// button to the handler its name gives. The tests load the same scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program loads this scene name first, and Register maps it to BuildSplash.
    /// </summary>
    public const string First = "Splash";

    /// <summary>Buttons held down and let go (press / release): brake and rotate.</summary>
    public static readonly Dictionary<GameObject, (UnityAction down, UnityAction up)> held = new Dictionary<GameObject, (UnityAction, UnityAction)>();

    /// <summary>
    /// Sets the app identifier and link constants before any scene is built. It then maps each
    /// scene name to the method that creates that scene's objects when Engine loads it.
    /// </summary>
    public static void Register()
    {
        Application.identifier = "com.example.game";
        GameConstants._MoreApps = "https://example.com/more-apps";
        GameConstants._PrivacyPolicy = "https://example.com/privacy";
        // Built from Application.identifier, so the identifier assignment has to stay above this
        // line.
        GameConstants._RateUs = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Engine.Register(First, BuildSplash);
        Engine.Register("_MainMenu", BuildMainMenu);
        Engine.Register("_GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// Creates a named object with the given component types. Without a parent it becomes a scene
    /// root, as Canvas and the level objects do.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        var g = new GameObject(name, types);
        if (parent != null)
            g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// Sets the world position and returns the same object so calls chain, as in At(Obj(...), x, y,
    /// z).
    /// </summary>
    static GameObject At(GameObject g, float x, float y, float z)
    {
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Deactivates and returns the object; until it is activated, it stays out of Find and out of
    /// the look listing.
    /// </summary>
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// UI objects get a RectTransform, whose anchored position Look reports.
    /// </summary>
    static GameObject Ui(string name, GameObject parent) => Obj(name, parent, typeof(RectTransform));

    /// <summary>
    /// Adds a Text on a new UI child; Tree prints its text in quotes.
    /// </summary>
    static Text Label(string name, GameObject parent, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The listener is optional; a button made without one gets no listener here, as the store and
    /// car arrows do.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction call = null)
    {
        Button b = Ui(name, parent).AddComponent<Button>();
        if (call != null)
            b.onClick.AddListener(call);
        return b;
    }

    /// <summary>
    /// Builds a tagged cube volume: size 4 gives a 4 by 4 by 4 collider. A material name also adds
    /// a Renderer with that material.
    /// </summary>
    static GameObject Volume(string name, GameObject parent, string tag, bool trigger, float size, string material = null)
    {
        GameObject g = Obj(name, parent);
        g.tag = tag;
        Collider c = g.AddComponent<Collider>();
        c.isTrigger = trigger;
        c.size = Vector3.one * size;
        if (material != null)
            g.AddComponent<Renderer>().material = new Material(material);
        return g;
    }

    /// <summary>
    /// Adds a component of type T, runs the setter on it at once, and returns it, so its fields are
    /// filled right after AddComponent.
    /// </summary>
    static T With<T>(GameObject g, Action<T> set) where T : Component
    {
        T c = g.AddComponent<T>();
        set(c);
        return c;
    }

    /// <summary>
    /// One catalog entry: the store id, whether it is consumable, and what it grants.
    /// </summary>
    static PurchaseID_Controller Product(string id, ProductType type, ItemType item)
    {
        return new PurchaseID_Controller { purchaseID = id, purchaseableType = type, itemType = item };
    }

    /// <summary>
    /// Creates the Data, MyIAPManager, Lovin and AdsIds objects, then a SceneSwitch with time 2 and
    /// a Loading label on a new canvas.
    /// </summary>
    static void BuildSplash()
    {
        Obj("Data").AddComponent<Data>();
        Obj("MyIAPManager").AddComponent<MyIAPManager>();
        Obj("Lovin").AddComponent<Lovin>();
        With<AdsIds>(Obj("AdsIds"), a =>
        {
            // A file URI to CBPermission.json in the program's base directory, so it resolves the
            // same from any working directory.
            a.CB_permissionUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "CBPermission.json")).AbsoluteUri;
            a.unityAdsId = "unity-game-id";
            a.adMobBanner = "admob-banner-id";
            a.adMobInterstitial = "admob-interstitial-id";
            a.applovinSdkKey = "applovin-sdk-key";
            a.chartboostId = "chartboost-app-id";
            a.chartboostSignature = "chartboost-signature";
            var products = new List<PurchaseID_Controller>();
            // Adds six consumable coin packs whose ids end in the amount, so 2000 gives an id
            // ending coins2000. The two non-consumables follow, for eight products in this order.
            foreach (int coins in new[] { 500, 2000, 3500, 5000, 7000, 20000 })
                products.Add(Product("com.example.game.coins" + coins, ProductType.Consumable, ItemType.Gold));
            products.Add(Product("com.example.game.removeads", ProductType.NonConsumable, ItemType.RemoveAds));
            products.Add(Product("com.example.game.unlockall", ProductType.NonConsumable, ItemType.UnlockAll));
            a.purchaseIDController = products.ToArray();
        });
        Obj("SceneSwitch").AddComponent<SceneSwitch>().time = 2;
        Label("Splash", Ui("Canvas", null), "Loading...");
    }

    static void BuildMainMenu()
    {
        // Only the header and main menu start active; every other panel is built hidden and stored
        // in a MainMenuScript field.
        GameObject canvas = Ui("Canvas", null);
        MainMenuScript mm = Obj("MainMenuScript").AddComponent<MainMenuScript>();
        // Audio clips are made by name only.
        mm.mmSound = new AudioClip("MainMenuMusic");
        mm.buttonClick = new AudioClip("ButtonClick");

        // Chained assignment: the same object becomes the script's headerPannel and the parent of
        // the next children.
        GameObject header = mm.headerPannel = Ui("Header", canvas);
        mm._COINSobject = Ui("Coins", header);
        mm._XPobject = Ui("XP", header);
        // Each display gets a Value label whose CoinsText is set to XP for the XP display and to
        // Coins otherwise.
        foreach (GameObject display in new[] { mm._COINSobject, mm._XPobject })
            Label("Value", display, "0").gameObject.AddComponent<CoinsText>().current =
                display == mm._XPobject ? CoinsText.Currency.XP : CoinsText.Currency.Coins;
        Btn("Back", header, mm.BacktoMM);

        GameObject menu = mm._MMobject = Ui("MainMenu", canvas);
        // AdsCaller records an ad location; the level panel and the pause, complete and fail
        // screens get their own with other locations.
        menu.AddComponent<AdsCaller>().adLocation = AdsCaller.AdLocation.MainMenu;
        Btn("Play", menu, mm.PlayLevelSelection);
        Btn("CarSelection", menu, mm.CarSelection);
        Btn("Store", menu, mm.OpenStore);
        Btn("Settings", menu, mm.Settings);
        mm.removeAdsButton = Btn("RemoveAds", menu, mm.RemoveAds).gameObject;
        Btn("WatchVideo", menu, mm.WatchVideoStore);
        Btn("MoreApps", menu, mm.MoreApps);
        Btn("RateUs", menu, mm.RateUs);
        Btn("PrivacyPolicy", menu, mm.PrivacyPolicy);

        // MainMenuScript knows the car panel as _LSSobject, while CarSelectionScript's own
        // _LSSobject is the level panel.
        GameObject cars = mm._LSSobject = Off(Ui("CarSelection", canvas));
        // The level panel is stored in both selectionPannel and maodeobj.
        GameObject levels = mm.selectionPannel = mm.maodeobj = Off(Ui("LevelSelection", canvas));
        levels.AddComponent<AdsCaller>().adLocation = AdsCaller.AdLocation.Selection;
        // Both builders add components and children to these panels, which stay inactive.
        BuildCarSelection(cars, levels);
        BuildLevelSelection(mm, levels);

        GameObject store = mm.storePannel = Off(Ui("StorePanel", canvas));
        With<StoreHandler>(store, s =>
        {
            // Packs is the inner parent of the six pack buttons. The field shares its name with
            // MainMenuScript's storePannel but holds this child.
            s.storePannel = Ui("Packs", store);
            for (int i = 1; i <= 6; i++)
            {
                // Copied on each pass so every lambda keeps its own number; capturing i directly
                // would pass 7 from every button.
                int pack = i;
                Btn("Pack" + i, s.storePannel, () => s.InAppItem(pack));
            }
            // The left arrow starts non-interactable and the right one active; neither gets a
            // listener here.
            s.left = Btn("StoreLeft", store);
            s.left.interactable = false;
            s.right = Btn("StoreRight", store);
        });
        // MyIAPManager is created by BuildSplash, not in this scene, and is looked up only when
        // the button is clicked.
        Btn("UnlockAll", store, () => UnityEngine.Object.FindObjectOfType<MyIAPManager>().UnlockAll());
        Btn("RestorePurchases", store, () => UnityEngine.Object.FindObjectOfType<MyIAPManager>().RestorePurchases());

        GameObject settings = mm.settingsPannel = Off(Ui("SettingsPanel", canvas));
        GameObject sound = mm.soundPannel = Ui("Sound", settings);
        // The sound and music handlers each receive their own panel object.
        Btn("SoundOn", sound, () => mm.SoundOn(sound));
        Btn("SoundOff", sound, () => mm.SoundOff(sound));
        GameObject music = mm.musicPannel = Ui("Music", settings);
        Btn("MusicOn", music, () => mm.MusicOn(music));
        Btn("MusicOff", music, () => mm.MusicOff(music));
        GameObject graphics = mm.graphicPannel = Ui("Graphics", settings);
        // Graphics levels are 0, 1 and 2 for Low, Medium and High.
        Btn("Low", graphics, () => mm.GraphicSettingButton(0));
        Btn("Medium", graphics, () => mm.GraphicSettingButton(1));
        Btn("High", graphics, () => mm.GraphicSettingButton(2));
        Btn("CloseSettings", settings, mm.CloseSettings);

        GameObject exit = mm.exitPannel = Off(Ui("ExitPanel", canvas));
        // Passes true for Yes and false for No.
        Btn("Yes", exit, () => mm.OnExit(true));
        Btn("No", exit, () => mm.OnExit(false));

        GameObject videos = mm.watchVideoStore = Off(Ui("WatchVideoStore", canvas));
        With<WatchVideoStore>(videos, w =>
        {
            var texts = new Text[6];
            // Goals are in button order. goal copies each value so every closure passes its own;
            // the last button calls WatchVideoAd(10).
            int[] goals = { 1, 2, 3, 4, 5, 10 };
            for (int i = 0; i < 6; i++)
            {
                int goal = goals[i];
                // The Count label is a child of its button and starts as 0/goal, for example 0/3.
                texts[i] = Label("Count", Btn("Video" + goal, videos, () => w.WatchVideoAd(goal)).gameObject, "0/" + goal);
            }
            // The fields follow the goals array, so index 5, the goal of 10, goes to watchVideo10.
            w.watchVideo1 = texts[0];
            w.watchVideo2 = texts[1];
            w.watchVideo3 = texts[2];
            w.watchVideo4 = texts[3];
            w.watchVideo5 = texts[4];
            w.watchVideo10 = texts[5];
        });
    }

    static void BuildCarSelection(GameObject cars, GameObject levels)
    {
        // carPrices is read right after AddComponent, so its length comes from the component's own
        // initializer. With four prices this makes Car1 to Car4 and camera points at x 10, 20, 30
        // and 40.
        With<CarSelectionScript>(cars, c =>
        {
            c.nextButton = Btn("Next", cars).gameObject;
            c.previousButton = Btn("Previous", cars).gameObject;
            c.priceBar = Ui("PriceBar", cars);
            Label("Price", c.priceBar, "");
            c.selectButton = Btn("Select", cars).gameObject;
            c.purchaseButton = Btn("Purchase", cars).gameObject;
            c.backButton = Btn("CarBack", cars).gameObject;
            c.allCars = Obj("AllCars", cars);
            c.Cameraposition = new Transform[c.carPrices.Length];
            for (int i = 1; i <= c.carPrices.Length; i++)
            {
                Obj("Car" + i, c.allCars);
                c.Cameraposition[i - 1] = At(Obj("CameraPos" + i, cars), 10 * i, 2, -6).transform;
            }
            // The menu camera starts at the first camera point and targets it.
            c.cam = At(Obj("MenuCamera", cars), 10, 2, -6).AddComponent<CameraFollowPlayer>();
            c.cam.target = c.Cameraposition[0];
            c.purchasePannel = Off(Ui("PurchasePanel", cars));
            // Success and Failed each get an OK button that calls ClosePurchasePannel.
            Btn("OK", Ui("Success", c.purchasePannel), c.ClosePurchasePannel);
            Btn("OK", Ui("Failed", c.purchasePannel), c.ClosePurchasePannel);
            // _MMobject is the car panel itself.
            c._MMobject = c.gameObject;
            c._LSSobject = levels;
        });
    }

    static void BuildLevelSelection(MainMenuScript mm, GameObject levels)
    {
        LevelSelectionHandler l = levels.AddComponent<LevelSelectionHandler>();
        GameObject modes = l.modeSelectionPannel = Ui("Modes", levels);
        // Mode0 has no unlock button; modes 1 to 3 each keep their mode button and an unlock
        // button on the handler.
        Btn("Mode0", modes, l.Mode0BtnClicked);
        l.drivingTestMode = Btn("Mode1", modes, l.Mode1BtnCliceked);
        l.careerMode = Btn("Mode2", modes, l.Mode2BtnClicked);
        l.missionMode = Btn("Mode3", modes, l.Mode3BtnClicked);
        l.drivingTestUnlockButton = Btn("UnlockDrivingTest", modes, l.UnlockDrivingtestMode);
        l.careerUnlockButton = Btn("UnlockCareer", modes, l.UnlockCareerMode);
        l.missionUnlockButton = Btn("UnlockMission", modes, l.UnlockMissionMode);
        Btn("FreeMode", modes, l.FreeModeClicked);
        Btn("CareerMode", modes, l.CareerModeClicked);
        Btn("PlayLevel", modes, () => mm.PlayLevel(1));
        Btn("ModeBack", modes, mm.modeback);

        var strips = new GameObject[4];
        // backs, names and counts are indexed by mode, 0 to 3.
        UnityAction[] backs = { l.back1, l.back2, l.back3, l.back4 };
        string[] names = { "Level", "Test", "Level", "Mission" };
        // Three driving tests and five missions stand in SpawnHandler; the other modes keep ten.
        int[] counts = { 10, 3, 10, 5 };
        for (int m = 0; m < 4; m++)
        {
            // Each mode gets a hidden panel holding a Strip of level buttons and a Back button.
            GameObject panel = Off(Ui("Mode" + m + "Levels", levels));
            strips[m] = Ui("Strip", panel);
            for (int i = 1; i <= counts[m]; i++)
            {
                // Copied for the closure, because the loop variables change after the lambda is
                // made.
                int level = i, mode = m;
                Btn(names[m] + i, strips[m], () =>
                {
                    // Mode 1 buttons start driving tests and mode 3 buttons start missions, while
                    // modes 0 and 2 share LevelBtnClicked. For example, Test2 calls
                    // DrivingTestPlayLevel(2).
                    if (mode == 1)
                        l.DrivingTestPlayLevel(level);
                    else if (mode == 3)
                        l.MissionsPlayLevel(level);
                    else
                        l.LevelBtnClicked(level);
                });
            }
            // Back1 to Back4 call back1 to back4 on the handler.
            Btn("Back" + (m + 1), panel, backs[m]);
        }
        // Each panel field is read back as its strip's parent, the hidden ModeNLevels object.
        l.Mode0LevelSelPanel = strips[0].transform.parent.gameObject;
        l.Mode1LevelSelPanel = strips[1].transform.parent.gameObject;
        l.Mode2LevelSelPanel = strips[2].transform.parent.gameObject;
        l.Mode3LevelSelPanel = strips[3].transform.parent.gameObject;
        l.mode0levelbtns = strips[0];
        l.mode1levelbtns = strips[1];
        l.mode2levelbtns = strips[2];
        l.mode3levelbtns = strips[3];
        // One pair of arrows serves the four strips: each press slides all four.
        l.missionRightButton = Btn("Right", levels, () => { l.Mode0MoveRight(); l.Mode1MoveRight(); l.Mode2MoveRight(); l.Mode3MoveRight(); }).gameObject;
        l.missionLeftBtn = Btn("Left", levels, () => { l.Mode0MoveLeft(); l.Mode1MoveLeft(); l.Mode2MoveLeft(); l.Mode3MoveLeft(); }).gameObject;
        // The left arrow starts disabled, at the strips' first position.
        l.missionLeftBtn.GetComponent<Button>().interactable = false;
    }

    static void BuildGamePlay()
    {
        // The timer and the game script share the GamePlay object. The timer starts at 90 and
        // running, and its label shows 90 to match.
        GameObject canvas = Ui("Canvas", null);
        GameObject game = Obj("GamePlay");
        GamePlayScript gp = game.AddComponent<GamePlayScript>();
        TimerScript timer = game.AddComponent<TimerScript>();
        timer.timeVal = 90;
        timer.stop = false;
        timer.timeText = Label("TimeText", Ui("Timer", canvas), "90");
        gp.buttonclickSound = new AudioClip("ButtonClick");
        gp.levelfailedSound = new AudioClip("LevelFailed");
        gp.levelcompleteSound = new AudioClip("LevelComplete");
        gp.pauseSound = new AudioClip("Pause");
        gp.gpSound = new AudioClip("GamePlayMusic");

        gp.gpButtons = Ui("GPButtons", canvas);
        Btn("Pause", gp.gpButtons, gp.Pause);
        gp.rccButtons = Ui("RCCButtons", canvas);
        // Brake and Rotate get no click listener; Program drives them through held, calling
        // RotateTo45 on press and RotateTo0 on release.
        rotatebreak brake = Btn("Brake", gp.rccButtons).gameObject.AddComponent<rotatebreak>();
        held[brake.gameObject] = (brake.RotateTo45, brake.RotateTo0);
        Roratebtn rotate = Btn("Rotate", gp.rccButtons).gameObject.AddComponent<Roratebtn>();
        held[rotate.gameObject] = (rotate.RotateTo45, rotate.RotateTo0);

        gp.Coins = Ui("Coins", canvas);
        // Each counter has a Total label with CoinsText plus hidden change labels: Added for
        // coins, Plus and Minus for XP.
        Label("Total", gp.Coins, "0").gameObject.AddComponent<CoinsText>().current = CoinsText.Currency.Coins;
        Off(Label("Added", gp.Coins, "").gameObject);
        gp.XP = Ui("XP", canvas);
        Label("Total", gp.XP, "0").gameObject.AddComponent<CoinsText>().current = CoinsText.Currency.XP;
        Off(Label("Plus", gp.XP, "").gameObject);
        Off(Label("Minus", gp.XP, "").gameObject);

        gp.objectiveScreen = Off(Ui("ObjectiveScreen", canvas));
        // The AutoText label sits in a Panel under the objective screen and is given the OK
        // button, which also calls OK_ButtonPressed.
        AutoText auto = Label("ObjectiveText", Ui("Panel", gp.objectiveScreen), "").gameObject.AddComponent<AutoText>();
        auto.okButton = Btn("OK", gp.objectiveScreen, gp.OK_ButtonPressed).gameObject;
        gp.pauseScreen = Off(Ui("PauseScreen", canvas));
        gp.pauseScreen.AddComponent<AdsCaller>().adLocation = AdsCaller.AdLocation.Pause;
        Btn("Resume", gp.pauseScreen, gp.Resume);
        Btn("Restart", gp.pauseScreen, gp.Restart);
        Btn("Home", gp.pauseScreen, gp.Home);
        gp.levelcompleteScreen = Off(Ui("CompleteScreen", canvas));
        gp.levelcompleteScreen.AddComponent<AdsCaller>().adLocation = AdsCaller.AdLocation.GameEnd;
        // nextbtn and nextlevelbtn refer to the same Next button.
        gp.nextbtn = gp.nextlevelbtn = Btn("Next", gp.levelcompleteScreen, gp.NextLevel).gameObject;
        Btn("Restart", gp.levelcompleteScreen, gp.Restart);
        Btn("Home", gp.levelcompleteScreen, gp.Home);
        Btn("RateGame", gp.levelcompleteScreen, gp.ShowRateScreen);
        gp.levelfailScreen = Off(Ui("FailScreen", canvas));
        gp.levelfailScreen.AddComponent<AdsCaller>().adLocation = AdsCaller.AdLocation.GameEnd;
        Btn("Restart", gp.levelfailScreen, gp.Restart);
        Btn("Home", gp.levelfailScreen, gp.Home);
        gp.rateScreen = Off(Ui("RateScreen", canvas));
        Btn("Rate", gp.rateScreen, gp.Rate);
        Btn("NotNow", gp.rateScreen, gp.NotNow);
        // The parking meter starts hidden and empty while the blackout image stays active; both go
        // to PlayerTriggerHandler below.
        Image meter = Off(Ui("ParkingMeter", canvas)).AddComponent<Image>();
        meter.fillAmount = 0;
        Image blackout = Ui("Blackout", canvas).AddComponent<Image>();
        blackout.gameObject.AddComponent<Blackout>();

        // Prefabs is inactive, so the five characters and the spawn cube under it stay out of Find
        // and the look listing.
        GameObject prefabs = Off(Obj("Prefabs"));
        var characters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            characters[i] = Volume("Character" + (i + 1), prefabs, "Customer", true, 1);
            characters[i].AddComponent<Animation>();
        }

        // The taxi starts inactive with a solid size-2 collider tagged Player, a Rigidbody and the
        // car controller.
        GameObject taxi = Off(Volume("Taxi", null, "Player", false, 2));
        taxi.AddComponent<Rigidbody>();
        taxi.AddComponent<RCC_CarControllerV3>();
        Material red = new Material("Red");
        AudioClip impact = new AudioClip("CarImpact");
        // box and PlayerTriggerHandler share one red material and one impact clip.
        With<box>(taxi, b =>
        {
            b.mat = red;
            b.carimpact = impact;
        });
        // The seat and drop points are children of the taxi, so they move with it.
        At(Obj("TukTukSitPos", taxi), 0, 0.5f, 0);
        At(Obj("TukTukDropPoint", taxi), 3, 0, 0);
        Obj("RCCCamera").AddComponent<RCC_Camera>();

        LevelManager levels = Obj("LevelManager").AddComponent<LevelManager>();
        // All four modes use the same taxi.
        levels.Vehicles = new[] { taxi, taxi, taxi, taxi };
        GameObject spawnPoints = Obj("SpawnPoints", levels.gameObject), stagesParent = Obj("Levels", levels.gameObject);
        var spawns = new GameObject[4][];
        var stages = new GameObject[4][];
        for (int m = 0; m < 4; m++)
        {
            spawns[m] = new GameObject[10];
            stages[m] = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                // Level i of mode m sits at x = 1000m + 100i with i counted from 0, so Mode2Level3
                // is at 2200. Only mode 0 levels get a ReachPoint at z 50; every level gets a grey
                // Hurdle at x+20, z 20.
                float x = 1000 * m + 100 * i;
                spawns[m][i] = At(Obj("Mode" + m + "Spawn" + (i + 1), spawnPoints), x, 0, 0);
                // Level roots start inactive, while their spawn points stay active.
                stages[m][i] = Off(Obj("Mode" + m + "Level" + (i + 1), stagesParent));
                if (m == 0)
                    At(Volume("ReachPoint", stages[m][i], "ReachPoint", true, 4), x, 0, 50);
                At(Volume("Hurdle", stages[m][i], "Hurdles", true, 2, "Grey"), x + 20, 0, 20);
            }
        }
        levels.SpawnPoints = spawns[0];
        levels.SpawnPointsMode1 = spawns[1];
        levels.SpawnPointsMode2 = spawns[2];
        levels.SpawnPointsMode3 = spawns[3];
        levels.Mode0Levels = stages[0];
        levels.Mode1Levels = stages[1];
        levels.Mode2Levels = stages[2];
        levels.Mode3Levels = stages[3];
        // A solid crate tagged Box stands at x -20.
        At(Volume("Box", null, "Box", false, 2, "Wood"), -20, 0, 0);

        SpawnHandler spawn = Obj("SpawnHandler").AddComponent<SpawnHandler>();
        // Customer points start hidden at x 2100 to 2400, z 100. Taxi spawns are at x 2100 to
        // 2300, z 0, and drop points at x 2100 to 2400, z 300.
        for (int i = 1; i <= 4; i++)
            Off(At(Obj("CustomerPoint" + i, spawn.gameObject), 2000 + 100 * i, 0, 100));
        spawn.taxiSpawnPoints = Obj("TaxiSpawnPoints");
        for (int i = 1; i <= 3; i++)
            At(Obj("TaxiSpawn" + i, spawn.taxiSpawnPoints), 2000 + 100 * i, 0, 0);
        GameObject drops = Obj("DropPoints");
        for (int i = 1; i <= 4; i++)
            At(Obj("DropPoint" + i, drops), 2000 + 100 * i, 0, 300);
        // CustomerReachPoint is non-public, so it is set by reflection; if the field is renamed,
        // GetField returns null and this line throws.
        typeof(SpawnHandler).GetField("CustomerReachPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(spawn, drops);
        spawn.characters = characters;
        // The spawn cube is made under Prefabs, so it starts hidden.
        spawn.spawnCube = Volume("ReachPoint", prefabs, "ReachPoint", true, 4);
        spawn.taxi = taxi;
        // Customers per mission, indexed k-1: mission 4 gets three customers at x 9100, 9200 and
        // 9300.
        int[] customers = { 1, 2, 2, 3, 4 };
        // Sized 6 so missions are indexed 1 to 5; slot 0 stays null.
        spawn.missions = new GameObject[6];
        for (int k = 1; k <= 5; k++)
        {
            GameObject mission = spawn.missions[k] = Off(Obj("Mission" + k));
            float x = 5000 + 1000 * k;
            At(Obj("Start", mission), x, 0, 0);
            for (int i = 1; i <= customers[k - 1]; i++)
            {
                GameObject customer = At(Volume("Customer" + i, mission, "Customer", true, 1), x + 100 * i, 0, 100);
                customer.AddComponent<Animation>();
                // Only the first customer of each mission starts active, and all of its drop
                // volumes start hidden.
                customer.SetActive(i == 1);
            }
            for (int i = 1; i <= customers[k - 1]; i++)
                Off(At(Volume("Drop" + i, mission, "ReachPoint", true, 4), x + 100 * i, 0, 300));
        }
        // Also indexed from 1 with slot 0 null. Test t starts at x 12000 + 1000t, with the finish
        // at z 200 and an orange cone at x+5, z 100.
        spawn.drivingTest = new GameObject[4];
        for (int t = 1; t <= 3; t++)
        {
            GameObject test = spawn.drivingTest[t] = Off(Obj("DrivingTest" + t));
            float x = 12000 + 1000 * t;
            At(Obj("Start", test), x, 0, 0);
            At(Volume("Finish", test, "ReachPoint", true, 4), x, 0, 200);
            At(Volume("Cone", test, "Hurdles", true, 1, "Orange"), x + 5, 0, 100);
        }

        // PlayerTriggerHandler on the taxi gets the spawn handler, the meter and blackout images,
        // and the shared material and clip.
        With<PlayerTriggerHandler>(taxi, p =>
        {
            p.spawnScript = spawn;
            p.parkingImg = meter;
            p.blackoutImg = blackout;
            p.mat = red;
            p.carimpact = impact;
        });
        // The side props are added last, at negative x, away from the levels.
        BuildProps(red);
    }

    static void BuildProps(Material red)
    {
        GameObject path = Obj("AIPath");
        // Two waypoints 100 apart in z; the AI car starts on the first, and its splineMove has
        // onStart set.
        var waypoints = new[] { At(Obj("AIPoint1", path), -100, 0, -50).transform, At(Obj("AIPoint2", path), -100, 0, 50).transform };
        GameObject aiCar = At(Volume("AICar", null, "Untagged", false, 2), -100, 0, -50);
        With<SWS.splineMove>(aiCar, s =>
        {
            s.waypoints = waypoints;
            s.onStart = true;
        });
        aiCar.AddComponent<AiCarStopScript>();

        GameObject trigger = At(Volume("EventTrigger", null, "Untagged", true, 2), -200, 0, 0);
        SWS.EventCollisionTrigger events = trigger.AddComponent<SWS.EventCollisionTrigger>();
        events.myEvent = new UnityEvent();
        // The trigger's event calls ApplyForce(100) on its own component.
        events.myEvent.AddListener(() => events.ApplyForce(100));
        for (int i = 1; i <= 3; i++)
        {
            // Walkers stand at x -203, -200 and -197, z 2, each with a Rigidbody, a NavMeshAgent
            // and a two-point path.
            GameObject walker = At(Volume("Walker" + i, null, "Untagged", true, 1), -200 + 3 * i - 6, 0, 2);
            walker.AddComponent<Rigidbody>();
            walker.AddComponent<NavMeshAgent>();
            With<SWS.navMove>(walker, n =>
            {
                // Path points are new root objects named Walker{i}Point{j} for j 0 and 1, one unit
                // apart in z. The setter runs inside With, so i still holds this pass's value.
                n.waypoints = new[] { walker.transform.position, walker.transform.position + new Vector3(0, 0, 1) }
                    .Select((p, j) => At(Obj("Walker" + i + "Point" + j), p.x, p.y, p.z).transform).ToArray();
                n.onStart = true;
            });
        }

        GameObject prop = At(Volume("Prop", null, "Untagged", false, 1, "Grey"), -300, 0, 0);
        // The grey prop's PropChangedToRed holds the red material.
        prop.AddComponent<PropChangedToRed>().mat = red;
        At(Obj("Door"), -400, 0, 0).AddComponent<DoorOpenClose>();
        GameObject effect = At(Obj("Effect"), -500, 0, 0);
        // Effect's multiplier is 2; Sparks and Smoke are its particle-system children.
        effect.AddComponent<UnityStandardAssets.Effects.ParticleSystemMultiplier>().multiplier = 2;
        Obj("Sparks", effect).AddComponent<ParticleSystem>();
        Obj("Smoke", effect).AddComponent<ParticleSystem>();
        GameObject demo = At(Obj("InputDemo"), -600, 0, 0);
        // The input demo has a single waypoint, DemoPoint, at z 100.
        With<SWS.splineMove>(demo, s => s.waypoints = new[] { At(Obj("DemoPoint", null), -600, 0, 100).transform });
        demo.AddComponent<CameraInputDemo>();
    }
}
