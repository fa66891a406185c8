/*
 * Runs the game's scenes through the stub engine under xUnit, and checks stored deflate blocks
 * against a standard inflater. Each GameTests test starts from the constructor's reset of shared
 * static state and loads scenes with Engine.Load through Play. It then calls the scripts' public
 * members as buttons and sliders would, and advances time with Frames before reading active flags,
 * texts, sprites, PlayerPrefs and Application.loadedLevel. A scene asked for through
 * Application.LoadLevel loads only at the end of a frame, and the ConsoliAds stub completes a
 * rewarded video a frame after it is shown, so most actions are followed by Frames. Console output
 * is captured so that printed lines such as OpenURL and LoadLevel can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using RGSK;
using Unity.IO.Compression;
using UnityEngine;
using Xunit;

// The scenes share the engine's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the scenes as the example builds them; each test starts as the game starts.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new GameTests for each test, so this runs before every test and puts back the
    /// static state an earlier test may have left: saved prefs, the scripts' static flags and
    /// numbers, and the quit flag.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        PluginsInitialization.isPluginInitialized = PluginsInitialization.isRemoveAds = PluginsInitialization.isRewarded = false;
        ModeSelection.m_modeNumber = TrackSelection.trackNo = LevelSelection.levelNumber = 0;
        Engine.quit = false;
        Scenes.Register();
        // Debug.Log, OpenURL, LoadLevel and Quit in the stub print through Console, so their lines
        // land in output for Assert.Contains and Assert.EndsWith.
        Console.SetOut(output);
    }

    // The game starts at the menu, then the player has gone on to the scene.
    static void Play(int scene)
    {
        // The menu's Awake and Start run first, as when the game opens; Load then unloads it
        // before building the asked scene, so a test of scene 0 gets one load.
        Engine.Load(0);
        if (scene > 0) Engine.Load(scene);
    }

    static void Frames(int count = 1)
    {
        // Each step is Program.Step, 0.125 seconds of game time: 8 frames make a second and 40
        // make five.
        for (int i = 0; i < count; i++) Engine.Step(Program.Step);
    }

    /// <summary>
    /// Throws if no loaded object has the name, and gives null if that object has no component of
    /// type T.
    /// </summary>
    static T Get<T>(string name) => Engine.objects.First(g => g.name == name).GetComponent<T>();

    static bool[] Active(IEnumerable<GameObject> objects) => objects.Select(g => g.activeSelf).ToArray();

    [Fact]
    public void MenuButtonsShowTheirPanelsAndPlayLoadsModeSelection()
    {
        Play(0);
        var menu = Get<MainMenu>("MainMenu");
        menu.btnEvents("Settings");
        Assert.Equal(new[] { false, true, false }, Active(menu.panels));
        menu.btnEvents("Exit");
        Assert.Equal(new[] { false, false, true }, Active(menu.panels));
        menu.btnEvents("Home");
        Assert.Equal(new[] { true, false, false }, Active(menu.panels));
        // The load happens in the next frame step, which is why loadedLevel is checked only after
        // Frames.
        menu.btnEvents("Play");
        Frames();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SteeringChoiceIsSavedAndTheRaceStartsWithIt()
    {
        Play(0);
        var menu = Get<MainMenu>("MainMenu");
        foreach (var (button, type) in new[] { ("Steering", "SteeringWheel"), ("Buttons", "Touch"), ("Tilt", "Tilt") })
        {
            menu.btnEvents(button);
            Assert.Equal(type, PlayerPrefs.GetString("MobileControlType"));
        }
        // The race's MobileControlManager reads MobileControlType in Awake, so it starts with the
        // last choice saved, Tilt.
        Engine.Load(6);
        Assert.Equal("Tilt", MobileControlManager.instance.controlType);
    }

    [Fact]
    public void MenuVolumesAreSavedAndAppliedWhenTheMenuStartsAgain()
    {
        Play(0);
        var menu = Get<MainMenu>("MainMenu");
        // Before anything is saved, the menu leaves the camera's music source at 0.5.
        Assert.Equal(0.5f, Camera.main.GetComponent<AudioSource>().volume);
        menu.musics.value = 0.8f;
        menu.onMusicVolumeChange();
        menu.sounds.value = 0.3f;
        menu.onSoundVolumeChange();
        // Loading the menu again rebuilds its objects, so they can only have these values from
        // what the two handlers saved.
        Engine.Load(0);
        menu = Get<MainMenu>("MainMenu");
        Assert.Equal(0.8f, Camera.main.GetComponent<AudioSource>().volume);
        Assert.Equal(0.8f, menu.musics.value);
        Assert.Equal(0.3f, menu.ad.volume);
        Assert.Equal(0.3f, menu.SoundSliderImage.fillAmount);
    }

    [Fact]
    public void RateUsAndMoreAppsOpenTheStoreAddressesAndAppExitQuits()
    {
        Play(0);
        var menu = Get<MainMenu>("MainMenu");
        menu.btnEvents("RateUs");
        menu.btnEvents("MoreApps");
        var ads = Get<ConsoliAds>("Plugins");
        // OpenURL only prints in the stub, so the addresses are checked in the captured output,
        // each on its own line.
        Assert.Contains("OpenURL: " + ads.rateUsURL + "\n", output.ToString());
        Assert.Contains("OpenURL: " + ads.moreFunURL + "\n", output.ToString());
        menu.btnEvents("AppExit");
        // The stub's Application.Quit sets Engine.quit, which also ends Program's input loop.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RemoveAdsAndUnlockAllButtonsHideOnceSet()
    {
        Play(0);
        var removeAds = Get<MainMenu>("MainMenu").btn_removeAds;
        // Each check follows a frame, giving the scene's per-frame code a chance to react to the
        // flag just set.
        Frames();
        Assert.True(removeAds.activeSelf);
        PluginsInitialization.isRemoveAds = true;
        Frames();
        Assert.False(removeAds.activeSelf);
        Engine.Load(4);
        var unlockAll = Get<VehicleSelection>("VehicleSelection").btnUnlockAll;
        Frames();
        Assert.True(unlockAll.activeSelf);
        PlayerPrefs.SetInt("UnlockAll", 1);
        Frames();
        Assert.False(unlockAll.activeSelf);
    }

    [Fact]
    public void CrossPromotionIconsDifferChangeEveryFiveSecondsAndOpenTheirLinks()
    {
        Play(0);
        Get<MainMenu>("MainMenu").btnEvents("Exit");
        var icons = Get<RandomIconsHandling>("Icons");
        Sprite[] Shown() => icons.icon_positions.Select(i => i.sprite).ToArray();
        // The increment calls UpdateIcons after each check, so the start state and 49 redraws must
        // each fill all three positions with different sprites.
        for (int i = 0; i < 50; i++, icons.UpdateIcons())
        {
            Assert.DoesNotContain(null, Shown());
            Assert.Equal(3, Shown().Distinct().Count());
        }
        icons.GameLinks("2");
        // The second position's sprite, looked up in icons, gives the index of the link that
        // GameLinks("2") must open.
        Assert.Contains("OpenURL: " + icons.links[Array.IndexOf(icons.icons, Shown()[1])] + "\n", output.ToString());
        icons.icon_positions[0].sprite = null;
        // Forty frames are five seconds, enough for the timed redraw to refill the cleared slot;
        // after StopUpdateIcon the same wait leaves it empty.
        Frames(40);
        Assert.NotNull(icons.icon_positions[0].sprite);
        icons.StopUpdateIcon();
        icons.icon_positions[0].sprite = null;
        Frames(40);
        Assert.Null(icons.icon_positions[0].sprite);
    }

    [Fact]
    public void CircuitOpensTrackSelectionAndALockedModeUnlocksByVideos()
    {
        Play(1);
        var modes = Get<ModeSelection>("ModeSelection");
        modes.btnEvent("Circuit");
        Frames();
        Assert.Equal(2, Application.loadedLevel);
        Engine.Load(1);
        modes = Get<ModeSelection>("ModeSelection");
        // Checkpoints needs three videos. Each click plays one, and the ConsoliAds stub reports it
        // done a frame later, so the text first reads 2 left, then UNLOCKED after the third, and a
        // fourth click enters the mode.
        modes.btnEvent("Checkpoints");
        Frames();
        Assert.Equal("Watch 2 Videos To Unlock this mode.", modes.txtcheckPoints.text);
        modes.btnEvent("Checkpoints");
        Frames();
        modes.btnEvent("Checkpoints");
        Frames();
        Assert.Equal("UNLOCKED", modes.txtcheckPoints.text);
        modes.btnEvent("Checkpoints");
        Frames();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, ModeSelection.m_modeNumber);
        Assert.Equal("Checkpoints", PlayerPrefs.GetString("RaceType"));
    }

    [Fact]
    public void EachLockedModeAsksForItsVideosAndAVideoCountsForItsModeOnly()
    {
        Play(1);
        var modes = Get<ModeSelection>("ModeSelection");
        var texts = new[] { modes.txtcheckPoints, modes.txtknockout, modes.txtspeedTrap, modes.txttimeTrail };
        // The four locked modes ask for 3, 5, 8 and 12 videos.
        Assert.Equal(new[] { 3, 5, 8, 12 }.Select(n => "Watch " + n + " Videos To Unlock this mode."), texts.Select(t => t.text));
        modes.btnEvent("TimeTrial");
        Frames();
        // One Time Trial video counts in TRV alone; the three other counters stay at zero.
        Assert.Equal(1, PlayerPrefs.GetInt("TRV"));
        Assert.Equal(0, PlayerPrefs.GetInt("KRV") + PlayerPrefs.GetInt("SRV") + PlayerPrefs.GetInt("CPRV"));
    }

    [Fact]
    public void ChoosingATrackOpensLevelSelection()
    {
        Play(2);
        Get<TrackSelection>("TrackSelection").selectTrack(2);
        Frames();
        // The static trackNo carries the choice into the next scene, which loads at the frame's
        // end.
        Assert.Equal(2, TrackSelection.trackNo);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void BackButtonsReturnToThePreviousScene()
    {
        Play(0);
        // Lines are typed as on the console, so Program.Run finds the member by its exact name:
        // VehicleSelection's is back, in lowercase, and the others are Back.
        foreach (var (scene, line) in new[] { (1, "ModeSelection Back"), (2, "TrackSelection Back"), (3, "LevelSelection Back"), (4, "VehicleSelection back") })
        {
            Engine.Load(scene);
            Program.Run(line);
            Frames();
            Assert.Equal(scene - 1, Application.loadedLevel);
        }
    }

    [Fact]
    public void LevelSelectionShowsTheTrackAndAnOpenLevelSetsTheRaceAndOpensTheShop()
    {
        // Prefs and statics are set before Play, so the scene reads them while it starts.
        TrackSelection.trackNo = 1;
        PlayerPrefs.SetInt("0Levels", 1);
        PlayerPrefs.SetInt("Position01", 2);
        PlayerPrefs.SetFloat("m_TotalTime01", 65.5f);
        Play(3);
        var levels = Get<LevelSelection>("LevelSelection");
        // Of the three tracks, only the chosen one, 1, is active, and its skybox becomes the
        // scene's.
        Assert.Equal(new[] { false, true, false }, Active(levels.tracks));
        Assert.Same(levels.skybox[1], RenderSettings.skybox);
        Assert.Equal("2", levels.positionText[1].text);
        // 65.5 seconds shows as 1:05: one minute and five seconds, with the half second dropped.
        Assert.Equal("1:05", levels.totalTime[1].text);
        levels.btnEvents(1);
        Frames();
        // Laps and opponents come from level 1's entry of mode 0.
        Assert.Equal(levels.M_Modes[0].lvl_define[1].laps, PlayerPrefs.GetInt("Laps"));
        Assert.Equal(levels.M_Modes[0].lvl_define[1].opponents, PlayerPrefs.GetInt("Opponents"));
        Assert.Equal(1, LevelSelection.levelNumber);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void LevelMarksFollowTheSavedCountTheNextUnlocksByOneVideoAndALockedOneShowsPanelTwo()
    {
        PlayerPrefs.SetInt("0Levels", 1);
        Play(3);
        var levels = Get<LevelSelection>("LevelSelection");
        // O open, L locked, N next: the one mark shown on each level
        string Marks() => string.Concat(Enumerable.Range(0, 5).Select(i => levels.content.transform.GetChild(i).GetChild(0))
            .Select(marks => "OLN"[Enumerable.Range(0, 3).Single(k => marks.GetChild(k).gameObject.activeSelf)]));
        // A saved count of 1 leaves levels 0 and 1 open, level 2 next, and levels 3 and 4 locked.
        Assert.Equal("OONLL", Marks());
        levels.btnEvents(4);
        // Locked level 4 opens the third panel rather than loading anything.
        Assert.Equal(new[] { false, false, true }, Active(levels.panels));
        levels.btnEvents(2);
        ConsoliAds.Instance.ShowRewardedVideo(3);   // a second completion of the same video
        Frames();
        // Two completions came in, but the count rose only once, from 1 to 2, shifting the marks
        // to OOONL, and the scene stayed loaded.
        Assert.Equal(2, PlayerPrefs.GetInt("0Levels"));
        Assert.Equal("OOONL", Marks());
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void LevelCameraFliesRoundTheChosenTracksWaypoints()
    {
        TrackSelection.trackNo = 2;
        Play(3);
        var camera = Camera.main.transform;
        var route = Get<LevelSelection>("LevelSelection").tracks[2].transform.GetChild(0);
        var reached = new List<int>();
        // 300 frames are 37.5 seconds. Each waypoint within 1 unit of the camera is noted unless
        // it repeats the last one noted, so the first five must be 0 to 3 and then back to 0.
        for (int frame = 0; frame < 300; frame++)
        {
            Frames();
            for (int w = 0; w < route.childCount; w++)
                if (Vector3.Distance(camera.position, route.GetChild(w).position) <= 1 && (reached.Count == 0 || reached[^1] != w)) reached.Add(w);
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, reached.Take(5));
    }

    [Fact]
    public void LevelTrophiesShowAsManyAsSaved()
    {
        // Two trophies saved for level 0 show the first two of three.
        PlayerPrefs.SetInt("Trophies00", 2);
        Play(3);
        Get<LevelSelection>("LevelSelection").activatingPanel(1);
        var trophies = Get<LevelSelectionTrophy>("Trophies").transform;
        Assert.Equal(new[] { true, true, false }, Active(Enumerable.Range(0, 3).Select(i => trophies.GetChild(i).gameObject)));
    }

    [Fact]
    public void VideosGiveCashOnceEachThatBuysACarWhichThenPlays()
    {
        Play(4);
        var shop = Get<VehicleSelection>("VehicleSelection");
        shop.activatingCars(1);
        Assert.Equal(new[] { false, true, false, false }, Active(shop.cars));
        Assert.Equal("5000", shop.txtPrice.text);
        // Sixty frames, 7.5 seconds, let the first bar reach a tenth of car 1's speed, to two
        // decimal places.
        Frames(60);
        Assert.Equal(shop.car_specs[1].speed / 10, shop.filler[0].fillAmount, 2);
        shop.EarnCash();
        ConsoliAds.Instance.ShowRewardedVideo(5);   // a second completion of the same video
        Frames();
        // One video pays 3000, and its extra completion pays nothing; a second video brings the
        // cash to 6000.
        Assert.Equal("3000", shop.txtcash.text);
        shop.EarnCash();
        Frames();
        Assert.Equal("6000", shop.txtcash.text);
        shop.buyCar();
        // Car 1 costs 5000, so 6000 leaves 1000 and the Play button appears.
        Assert.Equal(1000, PlayerData.currency);
        Assert.True(shop.Play.activeSelf);
        shop.nextScene();
        Frames();
        // Continuing saves the car as Car1 and loads scene 5.
        Assert.Equal("Car1", PlayerPrefs.GetString("PlayerVehicle"));
        Assert.Equal(5, Application.loadedLevel);
    }

    [Fact]
    public void TooLittleCashShowsPanelTwoAnUnboughtCarDoesNotPlayAndAPurchaseRefreshesTheShop()
    {
        // 3000 is short of car 1's price of 5000.
        PlayerPrefs.SetInt("Currency", 3000);
        Play(4);
        var shop = Get<VehicleSelection>("VehicleSelection");
        shop.activatingCars(1);
        shop.buyCar();
        Assert.Equal(new[] { false, false, true }, Active(shop.panels));
        Assert.Equal(3000, PlayerData.currency);
        Assert.True(shop.Buy.activeSelf);
        // An unbought car blocks nextScene: after a frame, the shop is still scene 4.
        shop.nextScene();
        Frames();
        Assert.Equal(4, Application.loadedLevel);
        PlayerPrefs.SetInt("Currency", 9000);
        shop.InappPurchase();
        // InappPurchase shows the saved currency, set to 9000 just before.
        Assert.Equal("9000", shop.txtcash.text);
        shop.m_OnPurchased();
        // A completed purchase hides Unlock All.
        Assert.False(shop.btnUnlockAll.activeSelf);
    }

    [Fact]
    public void LoadingHidesTheBannerStartsTheIconsAndLoadsTheChosenTrack()
    {
        TrackSelection.trackNo = 1;
        Play(5);
        // With track 1 chosen, loading ends by hiding the banner and asking for the scene named 2,
        // which the next frame loads as index 7.
        Assert.EndsWith("Banner hidden\nLoadLevel: 2\n", output.ToString());
        Assert.DoesNotContain(null, Get<RandomIconsHandling>("Icons").icon_positions.Select(i => i.sprite));
        Frames();
        Assert.Equal(7, Application.loadedLevel);
    }

    [Fact]
    public void RaceButtonsPauseSwitchTheCameraAndTheSteering()
    {
        Play(6);
        var game = m_GameManager.instance;
        game.btnEvent("Pause");
        Assert.True(RaceUI.instance.paused);
        game.btnEvent("Pause");
        Assert.False(RaceUI.instance.paused);
        game.btnEvent("PlayerCamera");
        // PlayerCamera steps from view 0 to view 1.
        Assert.Equal(1, game.player_camera.current);
        foreach (var type in new[] { "SteeringWheel", "Tilt", "Touch" })
        {
            game.btnEvent(type);
            Assert.Equal(type, MobileControlManager.instance.controlType);
        }
    }

    [Fact]
    public void RaceEndShowsAndSavesTheResultAndContinueLoadsTheNextLevel()
    {
        TrackSelection.trackNo = 1;
        Play(7);
        var game = m_GameManager.instance;
        var statistics = game.statistics;
        statistics.rank = 2;
        statistics.lap = 3;
        statistics.totalTimeCounter = 90;
        statistics.totalRaceTime = "1:30";
        game.levelEnd(0, 1);
        // levelEnd(0, 1) shows header sprite 0 and status sprite 1.
        Assert.Same(game.levelHeader[0], game.levelStatusHeader.sprite);
        Assert.Same(game.levelEndStatus[1], game.levelStatus.sprite);
        // Rank 2 shows two of the three trophies, saved as 2 along with position 2, and the 90
        // seconds are saved as the level's total time.
        Assert.Equal(new[] { false, true, true }, Active(game.trophies));
        Assert.Equal(new[] { 2, 2 }, new[] { PlayerPrefs.GetInt("Trophies00"), PlayerPrefs.GetInt("Position00") });
        Assert.Equal(90f, PlayerPrefs.GetFloat("m_TotalTime00"));
        Assert.Equal(new[] { "2", "1:30", "3", "0" }, new[] { game.rank, game.lvlcompTimer, game.laps, game.cash }.Select(t => t.text));
        game.btnContinue();
        Frames(2);
        Assert.Equal(1, LevelSelection.levelNumber);
        Assert.Equal(7, Application.loadedLevel);
    }

    [Fact]
    public void TrophiesFollowTheRankOnlyTheBestResultIsKeptAndAfterTheLastLevelModeSelectionLoads()
    {
        Play(6);
        var game = m_GameManager.instance;
        // Each row is rank, trophies shown, trophies saved and position saved: rank 3 gives 1
        // trophy, rank 1 gives 3 and rank 5 none, while the saved values stay at the best, 3 and
        // 1.
        foreach (var (rank, shown, trophies, position) in new[] { (3, 1, 1, 3), (1, 3, 3, 1), (5, 0, 3, 1) })
        {
            game.statistics.rank = rank;
            game.statistics.totalTimeCounter = 80 + rank;
            game.levelEnd(0, 0);
            Assert.Equal(shown, game.trophies.Count(t => t.activeSelf));
            Assert.Equal(new[] { trophies, position }, new[] { PlayerPrefs.GetInt("Trophies00"), PlayerPrefs.GetInt("Position00") });
        }
        // Times are 80 plus the rank, so races of 83, 81 and 85 were run and 81 is kept.
        Assert.Equal(81f, PlayerPrefs.GetFloat("m_TotalTime00"));
        // After level 4, continue leads back to mode selection, scene 1.
        LevelSelection.levelNumber = 4;
        game.btnContinue();
        Frames();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void RaceSoundsTakeSavedVolumesFollowTheSlidersAndPlayStopAndMute()
    {
        // With StartMusicVolume set, the saved 0.7 reaches the music source and slider, while the
        // button source stays at 0.5.
        PlayerPrefs.SetInt("StartMusicVolume", 1);
        PlayerPrefs.SetFloat("MusicVolume", 0.7f);
        Play(6);
        var sounds = Sounds.instance;
        Assert.Equal(new[] { 0.7f, 0.7f, 0.5f }, new[] { sounds.GPSource.volume, sounds.musics.value, sounds.Btn.volume });
        sounds.sounds.value = 0.9f;
        sounds.onSoundVolumeChange();
        // The sound slider sets the volume of RGSK's SoundManager source and saves it.
        Assert.Equal(0.9f, SoundManager.instance.audioSource.volume);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("SoundVolume"));
        var car = GameObject.FindWithTag("Player").GetComponent<Car_Controller>();
        // 47 frames, 5.875 seconds, leave the engine's blend at 0; the 48th frame, six seconds in,
        // shows the nitro's blend at 0.1.
        Frames(47);
        Assert.Equal(0f, car.engineAudioSource.spatialBlend);
        Frames();
        Assert.Equal(0.1, car.nitroAudioSource.spatialBlend, 5);
        sounds.PlayGPMusic();
        Assert.True(sounds.GPSource.isPlaying);
        Assert.Same(sounds.GP, sounds.GPSource.clip);
        sounds.StopGPMusic();
        Assert.False(sounds.GPSource.isPlaying);
        sounds.MuteCarSounds();
        Assert.True(car.engineAudioSource.mute && car.nitroAudioSource.mute);
        sounds.UnMuteCarSounds();
        Assert.False(car.engineAudioSource.mute || car.nitroAudioSource.mute);
    }

    [Fact]
    public void PropsTurnBySpeedEachFrame()
    {
        Play(0);
        var ring = Get<PlayRotation>("PlayButton");
        Frames(2);
        // PlayButton turns by speed per second about z, so two frames of 0.125 give speed × 0.25;
        // the shop's cylinder turns by speed per frame, so two frames give speed × 2.
        Assert.Equal(ring.speed * Program.Step * 2, ring.transform.eulerAngles.z);
        Engine.Load(4);
        var shop = Get<VehicleSelection>("VehicleSelection");
        Frames(2);
        Assert.Equal(shop.speed * 2, shop.cylinder.transform.eulerAngles.y);
    }
}

public class CopyEncoderTests
{
    // Writes the input as stored blocks, one GetBlock call a block, isFinal on the last, and inflates them.
    static byte[] RoundTrip(byte[] data, bool emptyFinalBlock, out int firstBlock)
    {
        var input = new DeflateInput { Buffer = data, Count = data.Length };
        // The 100 spare bytes hold the block headers and the guard byte.
        var buffer = new byte[data.Length + 100];
        var output = new OutputBuffer(buffer);
        var encoder = new CopyEncoder();
        // GetBlock lowers input.Count by what it takes, and a block is final when the rest fits in
        // 65531 bytes: 70000 bytes go as 65531, then a final 4469.
        encoder.GetBlock(input, output, !emptyFinalBlock && input.Count <= 65531);
        firstBlock = data.Length - input.Count;
        while (input.Count > 0) encoder.GetBlock(input, output, !emptyFinalBlock && input.Count <= 65531);
        if (emptyFinalBlock) encoder.GetBlock(null, output, true);
        buffer[output.BytesWritten] = 0xFF;   // past the final block: an inflater that reads on fails
        using var inflater = new DeflateStream(new MemoryStream(buffer, 0, output.BytesWritten + 1), CompressionMode.Decompress);
        var inflated = new MemoryStream();
        inflater.CopyTo(inflated);
        return inflated.ToArray();
    }

    [Fact]
    public void StoredBlocksOfAtMost65531BytesInflateBackToTheInput()
    {
        var data = new byte[70000];
        // A fixed seed gives the same bytes on each run.
        new System.Random(1).NextBytes(data);
        Assert.Equal(data, RoundTrip(data, false, out int firstBlock));
        Assert.Equal(65531, firstBlock);
    }

    [Fact]
    public void AFinalBlockWithNoInputEndsTheStream()
    {
        // These five bytes go in a block that isn't final, and then a null input with isFinal
        // writes an empty final block.
        var data = new byte[] { 1, 2, 3, 4, 5 };
        Assert.Equal(data, RoundTrip(data, true, out _));
    }
}
