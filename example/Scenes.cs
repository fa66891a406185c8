// The game's scenes as the Unity scenes would hold them. Unity's scene files can't be read here, so each
// builder makes a scene's objects in code, with the inspector's values; art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using RGSK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code. Register pairs each scene name with a builder method, and the pair's
/// place in the list is its scene index. Each builder only creates objects and sets their public
/// fields; the scripts' own code runs later, through the engine's messages.
/// </summary>
public static class Scenes
{
    // The build order: what Application.LoadLevel's indexes and names mean.
    public static void Register()
    {
        // List position is the scene index, so MainMenu is 0, which Program loads first. Scenes
        // "1", "2" and "3" all use Race, so the three race scenes get identical objects and differ
        // only by name and index.
        Engine.scenes = new List<(string, Action)>
        {
            ("MainMenu", Menu), ("ModeSelection", Modes), ("TrackSelection", Tracks), ("LevelSelection", Levels),
            ("VehicleSelection", Shop), ("Loading", LoadingScreen), ("1", Race), ("2", Race), ("3", Race),
        };
    }

    /// <summary>
    /// Creates an object and parents it under parent, or leaves it at the root when parent is null,
    /// then sets its active flag. An inactive object prints nothing on Program's screen, and
    /// neither do any of its children.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the new component rather than its object, so callers reach the object through
    /// gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// Makes a blank placeholder asset that carries only a name. A null name gives null, so a
    /// Picture made without a sprite prints as empty brackets, "[]".
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => name == null ? null : new T { name = name };

    /// <summary>
    /// The text defaults to empty and prints as a quoted string, so an unset label shows as "".
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite = null)
    {
        var picture = Add<Image>(name, parent);
        picture.sprite = Art<Sprite>(sprite);
        return picture;
    }

    // The camera tagged MainCamera, with the music.
    static GameObject MainCamera()
    {
        var camera = Obj("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    /// <summary>
    /// Puts the click sound source on the script's own object, so it prints on that object's line.
    /// </summary>
    static AudioSource ButtonSound(Component script) => script.gameObject.AddComponent<AudioSource>();

    /// <summary>
    /// Six sprites and six links are paired by index, and maximum_icons is set to the pool size,
    /// six. The three display slots are Image children of the Icons object, and each slot gets an
    /// Animation.
    /// </summary>
    static RandomIconsHandling Icons(GameObject parent)
    {
        var icons = Add<RandomIconsHandling>("Icons", parent);
        icons.icons = Enumerable.Range(1, 6).Select(i => Art<Sprite>("Game" + i)).ToArray();
        icons.links = Enumerable.Range(1, 6).Select(i => "market://details?id=com.racing.game" + i).ToArray();
        icons.maximum_icons = icons.icons.Length;
        icons.icon_positions = Enumerable.Range(1, 3).Select(i => Picture("Icon" + i, icons.gameObject)).ToArray();
        foreach (var place in icons.icon_positions) place.gameObject.AddComponent<Animation>();
        return icons;
    }

    /// <summary>
    /// The Plugins object holds the plugin initializer and the ad script with its two store
    /// addresses. MainMenu gets its click sound and three panels under a Panels container.
    /// </summary>
    static void Menu()
    {
        MainCamera();
        var plugins = Obj("Plugins");
        plugins.AddComponent<PluginsInitialization>();
        var ads = plugins.AddComponent<ConsoliAds>();
        ads.rateUsURL = "market://details?id=com.racing.game";
        ads.moreFunURL = "market://search?q=pub:Racing+Games";
        var menu = Add<MainMenu>("MainMenu");
        menu.ad = ButtonSound(menu);
        menu.ac = Art<AudioClip>("Click");
        menu.panelContainer = Obj("Panels", menu.gameObject);
        // The lines below use these indexes: 0 is the main panel, 1 the settings panel with the
        // music and sound sliders, and 2 the exit panel with the icons.
        menu.panels = new[] { "MainPanel", "SettingsPanel", "ExitPanel" }.Select(n => Obj(n, menu.panelContainer)).ToArray();
        Add<PlayRotation>("PlayButton", menu.panels[0]).speed = 90;
        menu.btn_removeAds = Picture("RemoveAdsButton", menu.panels[0], "RemoveAds").gameObject;
        menu.btn_removeAds.AddComponent<UHIAPSimplifier>();
        // Each slider is paired with its own fill image, one pair for music and one for sounds.
        menu.musics = Add<Slider>("MusicSlider", menu.panels[1]);
        menu.MusicSliderImage = Picture("MusicFill", menu.panels[1], "Fill");
        menu.sounds = Add<Slider>("SoundSlider", menu.panels[1]);
        menu.SoundSliderImage = Picture("SoundFill", menu.panels[1], "Fill");
        menu.random_icons = Icons(menu.panels[2]);
    }

    /// <summary>
    /// One panel holds a label for each mode, in the same order as RewardMode's values. Circuit
    /// starts as "UNLOCKED", and the other four start empty.
    /// </summary>
    static void Modes()
    {
        MainCamera();
        var modes = Add<ModeSelection>("ModeSelection");
        modes.ad = ButtonSound(modes);
        modes.btnclick = Art<AudioClip>("Click");
        modes.panels = new[] { Obj("ModesPanel", modes.gameObject) };
        modes.content = Obj("Modes", modes.panels[0]);
        modes.txtcircut = Label("Circuit", modes.content, "UNLOCKED");
        modes.txtcheckPoints = Label("Checkpoints", modes.content);
        modes.txtknockout = Label("LapKnockout", modes.content);
        modes.txtspeedTrap = Label("SpeedTrap", modes.content);
        modes.txttimeTrail = Label("TimeTrial", modes.content);
    }

    static void Tracks()
    {
        MainCamera();
        var tracks = Add<TrackSelection>("TrackSelection");
        tracks.ad = ButtonSound(tracks);
        tracks.btnclick = Art<AudioClip>("Click");
        // Three labels, "Track 0" to "Track 2", sit directly under TrackSelection.
        for (int i = 0; i < 3; i++) Label("Track" + i, tracks.gameObject, "Track " + i);
    }

    static void Levels()
    {
        // The camera starts at (0, 30, -30) and carries the fly-through script. It shares the
        // track array with LevelSelection.
        var camera = MainCamera();
        camera.transform.position = new Vector3(0, 30, -30);
        var fly = camera.AddComponent<LevelSelectionCam>();
        var levels = Add<LevelSelection>("LevelSelection");
        levels.ad = ButtonSound(levels);
        levels.btnclick = Art<AudioClip>("Click");
        levels.skybox = Enumerable.Range(0, 3).Select(i => Art<Material>("Sky" + i)).ToArray();
        // Each track holds its level's route: the waypoints the camera flies along.
        levels.tracks = fly.tracks = Enumerable.Range(0, 3).Select(i => Obj("Track" + i)).ToArray();
        // Waypoints mark the corners of a square at height 5 whose side is 40 + 20t: (0,5,0),
        // (side,5,0), (side,5,side) and (0,5,side). For track 1 the side is 60, so Waypoint2 sits
        // at (60, 5, 60).
        for (int t = 0; t < 3; t++)
        {
            var route = Obj("Route", levels.tracks[t]);
            float side = 40 + 20 * t;
            for (int w = 0; w < 4; w++)
                Obj("Waypoint" + w, route).transform.position = new Vector3(w == 1 || w == 2 ? side : 0, 5, w >= 2 ? side : 0);
        }
        // Only LevelsPanel starts active. The info panel and the locked panel stay off the screen
        // until something activates them.
        levels.panels = new[] { Obj("LevelsPanel", levels.gameObject), Obj("LevelInfoPanel", levels.gameObject, false), Obj("LockedPanel", levels.gameObject, false) };
        Label("Message", levels.panels[2], "This level is locked.");
        var trophies = Add<LevelSelectionTrophy>("Trophies", levels.panels[1]);
        for (int i = 0; i < 3; i++) Picture("Trophy" + i, trophies.gameObject, "Trophy");
        levels.content = Obj("Levels", levels.panels[0]);
        levels.positionText = new Text[5];
        levels.totalTime = new Text[5];
        // Five level entries, each with its three mark labels. Entry i's Position and BestTime
        // labels are stored at index i of positionText and totalTime.
        for (int i = 0; i < 5; i++)
        {
            var level = Obj("Level" + i, levels.content);
            var marks = Obj("Marks", level);
            Label("Open", marks, "OPEN");
            Label("Locked", marks, "LOCKED");
            Label("Next", marks, "WATCH A VIDEO TO UNLOCK");
            levels.positionText[i] = Label("Position", level);
            levels.totalTime[i] = Label("BestTime", level);
        }
        // There are five modes, each with five levels. Level l has 2 + l laps and 3 + l opponents,
        // so level 0 has 2 laps and 3 opponents, and level 4 has 6 laps and 7 opponents.
        levels.M_Modes = Enumerable.Range(0, 5).Select(m => new m_modes
        {
            lvl_define = Enumerable.Range(0, 5).Select(l => new LevelDefine { laps = 2 + l, opponents = 3 + l }).ToArray(),
        }).ToArray();
    }

    static void Shop()
    {
        MainCamera();
        var shop = Add<VehicleSelection>("VehicleSelection");
        shop.ad = ButtonSound(shop);
        shop.btnclick = Art<AudioClip>("Click");
        // The four cars are children of the turntable. Every per-car array below is indexed by car
        // number and holds four entries.
        shop.cylinder = Obj("Turntable");
        shop.speed = 1;
        var cars = new[] { "Car0", "Car1", "Car2", "Car3" };
        shop.cars = cars.Select(n => Obj(n, shop.cylinder)).ToArray();
        // Car0 costs 0, so it needs no purchase.
        shop.vehiclePrice = new[] { 0, 5000, 12000, 25000 };
        // Car i gets speed 4 + 2i, acceleration 3 + 2i, braking 3 + i and suspension 4 + i. Car3,
        // for example, gets 10, 9, 6 and 7.
        shop.car_specs = Enumerable.Range(0, 4).Select(i => new carSpecs { speed = 4 + 2 * i, acceleration = 3 + 2 * i, braking = 3 + i, suspension = 4 + i }).ToArray();
        shop.n_carImage = cars.Select(Art<Sprite>).ToArray();
        shop.p_carImage = cars.Select(n => Art<Sprite>(n + "Selected")).ToArray();
        // Only ShopPanel starts active; the store panel and the no-cash panel start hidden.
        shop.panels = new[] { Obj("ShopPanel", shop.gameObject), Obj("StorePanel", shop.gameObject, false), Obj("NoCashPanel", shop.gameObject, false) };
        Label("Message", shop.panels[2], "Not enough cash.");
        var ui = shop.panels[0];
        shop.txtcash = Label("Cash", ui);
        shop.txtPrice = Label("Price", ui);
        // Four bar images in spec order: speed, acceleration, braking, suspension.
        shop.filler = new[] { "Speed", "Acceleration", "Braking", "Suspension" }.Select(n => Picture(n, ui, "Bar")).ToArray();
        shop.UIcontent = Obj("CarButtons", ui);
        // Each car button has a "LOCKED" label as a child.
        shop.btnCars = cars.Select(n => Picture(n + "Button", shop.UIcontent)).ToArray();
        foreach (var button in shop.btnCars) Label("Lock", button.gameObject, "LOCKED");
        shop.Buy = Label("BuyButton", ui, "BUY").gameObject;
        shop.Play = Label("PlayButton", ui, "PLAY").gameObject;
        shop.btnUnlockAll = Picture("UnlockAllButton", ui, "UnlockAll").gameObject;
        // This purchase script gets the item name "UnlockAll". The one on the main menu's
        // remove-ads button gets no item name.
        shop.btnUnlockAll.AddComponent<UHIAPSimplifier>().inAppItemName = "UnlockAll";
    }

    /// <summary>
    /// The loading scene makes no camera; it holds the Loading script and a set of icons.
    /// </summary>
    static void LoadingScreen()
    {
        var loading = Add<Loading>("Loading");
        loading.random_icon = Icons(loading.gameObject);
    }

    static void Race()
    {
        // The player object is tagged Player and carries its statistics and car script, with
        // engine and nitro sources as children.
        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Statistics>();
        var car = player.AddComponent<Car_Controller>();
        car.engineAudioSource = Add<AudioSource>("Engine", player);
        car.nitroAudioSource = Add<AudioSource>("Nitro", player);
        Add<RaceUI>("RaceUI");
        Add<MobileControlManager>("Controls");
        var soundManager = Add<SoundManager>("SoundManager");
        soundManager.audioSource = soundManager.gameObject.AddComponent<AudioSource>();
        var game = Add<m_GameManager>("GameManager");
        game.player_camera = Add<PlayerCamera>("PlayerCamera");
        // The order of view names is the order the camera's current index selects; the screen
        // prints views[current].
        game.player_camera.views = new[] { "Chase", "Cockpit", "Top" };
        // Each two-sprite array holds the complete or won sprite at 0 and the failed or lost
        // sprite at 1.
        game.levelHeader = new[] { Art<Sprite>("LevelComplete"), Art<Sprite>("LevelFailed") };
        game.levelEndStatus = new[] { Art<Sprite>("Won"), Art<Sprite>("Lost") };
        var end = Obj("LevelEnd", game.gameObject);
        game.levelStatusHeader = Picture("Header", end);
        game.levelStatus = Picture("Status", end);
        game.trophies = Enumerable.Range(0, 3).Select(i => Picture("Trophy" + i, end, "Trophy").gameObject).ToArray();
        // The trophies start inactive, so none prints until the race end turns them on.
        foreach (var trophy in game.trophies) trophy.SetActive(false);
        game.rank = Label("Rank", end);
        game.lvlcompTimer = Label("Time", end);
        game.laps = Label("Laps", end);
        game.cash = Label("Cash", end);
        // Four sources, each on its own child object, along with their clips and a music and sound
        // slider pair with fill images.
        var sounds = Add<Sounds>("Sounds");
        sounds.LevelCompFailed = Add<AudioSource>("LevelEndSound", sounds.gameObject);
        sounds.Pause = Add<AudioSource>("PauseMusic", sounds.gameObject);
        sounds.Btn = Add<AudioSource>("ButtonSound", sounds.gameObject);
        sounds.GPSource = Add<AudioSource>("RaceMusic", sounds.gameObject);
        sounds.LevelCompleteSound = Art<AudioClip>("LevelComplete");
        sounds.LevelFailedSound = Art<AudioClip>("LevelFailed");
        sounds.BtnSound = Art<AudioClip>("Click");
        sounds.PauseSound = Art<AudioClip>("PauseMusic");
        sounds.GP = Art<AudioClip>("RaceMusic");
        sounds.musics = Add<Slider>("MusicSlider", sounds.gameObject);
        sounds.MusicSliderImage = Picture("MusicFill", sounds.gameObject, "Fill");
        sounds.sounds = Add<Slider>("SoundSlider", sounds.gameObject);
        sounds.SoundSliderImage = Picture("SoundFill", sounds.gameObject, "Fill");
    }
}
