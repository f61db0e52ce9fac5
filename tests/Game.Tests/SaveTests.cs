/*
 * Tests that game state outlives a restart: GamePrefs values, the save file, GameStatusData
 * progress, Options and News data are each written in one run, the run is ended with Restart(),
 * and the values are read back. Most tests that need a level call MakeLevel, which puts a
 * two-entry LevelDatabase in place before the Game is made. Other tests check level tags, finding
 * levels by name or scene and starting their music, assets found through indirect references, and
 * small file helpers. The Host, dataDir, Make and Restart used throughout come from the GameTest
 * base class.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    // The level's managers as its scene holds them: the level database, then the game.
    static Game MakeLevel()
    {
        // The second record, "Forest", is at index 1, so the tests below read levelData[1] and
        // expect LevelIndex to give 1 for it.
        Make<LevelDatabase>("Levels", db => db.data = new[] {
            new LevelData { levelName = "Intro", levelFileName = "intro" },
            new LevelData { levelName = "Forest", levelFileName = "forest", isRegularLevel = true } });
        return Make<Game>("Game");
    }

    [Fact]
    public void PrefsKeepValuesObjectsAndMergesAcrossARestart()
    {
        // Values of several kinds (int, float, enum, dictionary) are stored so that each one can
        // be read back as its own type after the restart.
        GamePrefs.Set("gears", 7);
        GamePrefs.Set("volume", 0.5f);
        GamePrefs.Set("difficulty", Difficulty.Hard);
        GamePrefs.Set("table", new Dictionary<string, int> { { "a", 1 } });
        GamePrefs.Set("gone", 3);
        // After the delete and the restart, "gone" is expected to read as 0, the default int.
        GamePrefs.DeleteKey("gone");
        // A null string is stored first and then overwritten, so the later read shows that the
        // null did not block the new value.
        GamePrefs.Set<string>("nick", null);
        GamePrefs.Set("nick", "me");
        Assert.Equal("me", GamePrefs.Get<string>("nick"));
        var mine = new SyncedInt { original = new SyncedInt { synced = 5 }, current = 8 };
        // With an original synced value of 5, a current value of 8 and an incoming value of 10,
        // the merged result is expected to be 13. It is stored under "merged" and is read back
        // under "merged_new" after the restart.
        mine.Merge("merged", new SyncedInt { current = 10 });
        Assert.Equal(13, GamePrefs.Get<int>("merged"));

        // Restart drops everything held in memory, so each read below has to come from stored
        // data.
        Restart();
        Assert.Equal(7, GamePrefs.Get<int>("gears"));
        Assert.Equal(0.5f, GamePrefs.Get<float>("volume"));
        Assert.Equal(Difficulty.Hard, GamePrefs.Get<Difficulty>("difficulty"));
        Assert.Equal(1, GamePrefs.Get<Dictionary<string, int>>("table")["a"]);
        Assert.Equal(0, GamePrefs.Get<int>("gone"));
        Assert.Equal(13, GamePrefs.Get<int>("merged_new"));
    }

    [Fact]
    public void SaveFileCarriesValuesPlayerPrefsDoNotHold()
    {
        GamePrefs.Set("tutorialSeen", true);
        GamePrefs.Set("name", "me", true); // a short save is written too
        // With PlayerPrefs wiped, the values read after Load can only come from the save file.
        PlayerPrefs.DeleteAll();
        Restart();
        GamePrefs.Load();
        Assert.True(GamePrefs.Get<bool>("tutorialSeen"));
        // The iCloud key-value store is expected to hold the same key, and to report a key that
        // was never set as absent.
        Assert.True(iCloudKeyValue.GetBool("tutorialSeen", false));
        Assert.False(iCloudKeyValue.HasKey("missing"));

        // A save file that cannot be read is kept, not overwritten by this run's few values.
        Restart();
        // Single throws unless dataDir holds exactly one .dat file.
        string path = Directory.GetFiles(dataDir, "*.dat").Single();
        // The JSON has no closing brace, so Load cannot parse it.
        File.WriteAllText(path, "{\"tutorialSeen\": true, \"name\": \"me\"");
        GamePrefs.Load();
        GamePrefs.Set("flag", true, true);
        // Even a forced save after the failed load leaves the file text exactly as it was written.
        Assert.Equal("{\"tutorialSeen\": true, \"name\": \"me\"", File.ReadAllText(path));
    }

    [Fact]
    public void StatusCountsTimeZapsAndGearsAndReloadsSavedProgress()
    {
        MakeLevel();
        GameStatus status = Make<GameStatus>("Status");
        int zaps = 0;
        status.onGotZap += units => zaps += units;
        status.EarnZap(2);
        // 60 frames of 0.05 s make 3 s. The 20 frames after Freeze add 1 s that levelTime must not
        // count, so it stays at 3 to two decimal places.
        Host.RunFrames(60, 0.05f);
        status.Freeze();
        Host.RunFrames(20, 0.05f);
        Assert.Equal(3f, status.levelTime, 2);
        Assert.Equal(2, zaps);

        GameStatusData.Inst.gearCount = 100;
        // Going from 100 to 130 and then to 120 is expected to count only the rise of 30 as gears
        // earned, while the stored count follows the latest value, 120.
        status.gearCount = 130;
        status.gearCount = 120;
        Assert.Equal(30, FlurryHelper.Inst.tapGameGearsEarned);
        Assert.Equal(120, GameStatusData.Inst.gearCount);
        GameStatusData.Inst.levelData[1].bestTime = 42f;
        GameStatusData.Inst.Save();

        Restart();
        // StaticInitialize reloads the saved status, so the gear count and best time written
        // before the restart are expected to come back.
        GameStatusData.StaticInitialize();
        Assert.Equal(120, GameStatusData.Inst.gearCount);
        Assert.Equal(42f, GameStatusData.Inst.levelData[1].bestTime);
    }

    [Fact]
    public void LevelTagsAreCheckedSetAndClearedOnTheLevelRecord()
    {
        MakeLevel();
        var heard = new List<string>();
        // The scene name "forest" matches the levelFileName of record 1, so the tag is kept on
        // that record.
        LevelTag tag = Make<LevelTag>("Tag", t => { t.tagName = "door"; t.sceneNameOverride = "forest"; });
        tag.onHadTag += d => heard.Add("had");
        tag.onMissingTag += d => heard.Add("missing");

        // A frame is run after each check before the reports are read. The first check comes
        // before SetTag and reports "missing", and the second reports "had".
        tag.CheckTag(tag);
        Host.RunFrame();
        tag.SetTag(tag);
        tag.CheckTag(tag);
        Host.RunFrame();
        Assert.Equal(new[] { "missing", "had" }, heard);
        Assert.Equal(new[] { "door" }, GameStatusData.Inst.levelData[1].levelTags);
        tag.ClearTag(tag);
        Assert.Empty(GameStatusData.Inst.levelData[1].levelTags);

        Options.Inst.tutorialOn = true;
        TutorialOff off = Make<TutorialOff>("Off");
        // The lever's event calls Trigger on the TutorialOff object, which is expected to turn the
        // tutorial off.
        Make<Dispatcher>("Lever", d => d.defaultEvents = new[] { new Dispatcher.Event { name = "pulled", target = off.gameObject, actionName = "Trigger" } }).DispatchAction();
        Assert.False(Options.Inst.tutorialOn);
        Assert.Empty(SpecialLevelProgress.removeMeFromPlayeableLevels); // the special level "Intro" is left
    }

    [Fact]
    public void OptionsChangeSaveAndApplyTheSettings()
    {
        Options.StaticInitialize();
        Options options = Options.Inst;
        int changes = 0;
        options.onDifficultyChanged += () => ++changes;
        var heard = new List<string>();
        options.onDifficultyChanged += () => heard.Add(options.difficulty.ToString());
        options.onControlSchemeChanged += () => heard.Add(options.mControlScheme.ToString());
        options.difficulty = Difficulty.Hard;
        // Setting the same difficulty a second time is expected to fire onDifficultyChanged only
        // once.
        options.difficulty = Difficulty.Hard;
        options.controlScheme = ControlScheme.VirtualGamePad;
        Assert.Equal(1, changes);
        Assert.Equal(new[] { "Hard", "VirtualGamePad" }, heard); // listeners read the new setting

        Make<Monster>("Scenery");
        // The camera is tagged MainCamera, and the test expects ApplySettingsToCamera to set its
        // clear flags to Color.
        var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        options.graphicSetting = GraphicSetting.Medium;
        options.mControlScheme = ControlScheme.ScreenTiltsSteers;
        options.ApplySettingsToScreen();
        options.ApplySettingsToCamera();
        // A Medium graphics setting is expected to give a shader LOD of 300 and a single pixel
        // light.
        Assert.Equal(300, Shader.globalMaximumLOD);
        Assert.Equal(1, QualitySettings.pixelLightCount);
        Assert.Equal(CameraClearFlags.Color, cam.GetComponent<Camera>().clearFlags);
        // The tilt-steering control scheme is expected to leave a RawInputMgr instance in place.
        Assert.NotNull(RawInputMgr.Inst);

        options.soundOn = false;
        options.Save();
        // The options are saved as XML under kSaveKey, with one element per field.
        string saved = PlayerPrefs.GetString(Options.kSaveKey);
        Assert.Contains("<soundOn>false</soundOn>", saved);
        Assert.Contains("<mGraphicSetting>Medium</mGraphicSetting>", saved);
    }

    [Fact]
    public void NewsKeepsFeedStateAcrossScenesAndRestarts()
    {
        GamePrefs.Set(News.KEY_SAVE_DATA, new Dictionary<string, News.SavedData> { { "feed1", new News.SavedData { ID = "feed1" } } });
        Host.RegisterScene("menu", () => Make<News>("News"));
        Host.RegisterScene("map", () => { });
        // Loading "menu" creates the News object, and loading "map" then leaves that scene.
        Application.LoadLevel("menu");
        Application.LoadLevel("map");

        Restart();
        Assert.Equal("feed1", GamePrefs.Get<Dictionary<string, News.SavedData>>(News.KEY_SAVE_DATA)["feed1"].ID);
        // After the restart the seeded feed is still present, and a server-access key has been
        // written to PlayerPrefs.
        Assert.True(PlayerPrefs.HasKey(News.KEY_SERVER_ACCESS));
    }

    [Fact]
    public void LevelsAreFoundByNameAndSceneAndStartTheirMusic()
    {
        Game game = MakeLevel();
        Assert.Equal(1, Game.LevelIndex("Forest"));
        // A level is found both by its levelName and by its levelFileName, and an unknown name
        // gives null.
        Assert.Equal(1, Game.LevelIndex("forest"));
        Assert.Null(LevelDatabase.Inst["nowhere"]);

        var song = new AudioClip { length = 60f };
        Jukebox jukebox = Make<Jukebox>("Jukebox", j => j.music = new[] { new Jukebox.Music { id = "forest", clip = song } });
        LevelSettings settings = Make<LevelSettings>("Settings", s => s.musicId = "forest");
        game.isEarthMusic = false;
        // With isEarthMusic off, Initialize is expected not to start the jukebox.
        settings.Initialize();
        Assert.False(jukebox.GetComponent<AudioSource>().isPlaying);
        game.isEarthMusic = true;
        Make<MetagameHelper>("Flow", m => m.skipIrisIn = true); // the level's start starts its music
        // 90 frames of 0.02 s (1.8 s) give the level start time to begin the music at full volume.
        Host.RunFrames(90, 0.02f);
        AudioSource source = jukebox.GetComponent<AudioSource>();
        Assert.Same(song, source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void AssetsAreFoundByNameThroughTheirReferences()
    {
        var stone = new Material { name = "Stone" };
        // The database holds only "Stone", but once "Moss" is set on a reference, the database is
        // expected to return it by that key as well.
        IndirectAssetDatabase db = Make<IndirectAssetDatabase>("Assets", d => d.values = new Object[] { stone });
        var moss = new Material { name = "Moss" };
        var reference = new IndirectReference();
        reference.Set(moss);
        Assert.Equal("Moss", reference.key);
        Assert.Same(moss, db["Moss"]);
        Assert.Same(stone, db["Stone"]);
    }

    [Fact]
    public void MiscSaversWriteAndReadTheirFiles()
    {
        string csv = Path.Combine(dataDir, "levels.csv");
        File.WriteAllText(csv, "[Levels]\nintro,3,{a,b}\nforest,5");
        // A section header becomes a row of one field, and commas inside braces do not split a
        // field.
        Assert.Equal(new[] { new[] { "[Levels]" }, new[] { "intro", "3", "{a,b}" }, new[] { "forest", "5" } }, CSV.Load(csv));

        AndroidFile.SaveGameData("slot.dat", new byte[] { 1, 2, 3 });
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dataDir, "slot.dat")));

        // The false flag stores the value without saving at once. The AutoSaver is expected to
        // write it when Host.Clear tears the scene down.
        GamePrefs.Set("autosaved", "a value", false);
        Make<AutoSaver>("Saver");
        Host.Clear();
        // slot.dat and any file whose name starts with "_tmp" are left out, so the single file
        // that remains is the prefs save.
        Assert.Contains("autosaved", File.ReadAllText(Directory.GetFiles(dataDir, "*.dat").Single(f => !f.EndsWith("slot.dat") && !Path.GetFileName(f).StartsWith("_tmp"))));

        // The current language is expected as a two-letter code.
        Assert.Equal(2, DeviceInfo.DI_GetCurrentLanguage().Length);
        Assert.False(DeviceInfo.DI_IsMusicPlaying());
        Assert.True(DeviceInfo.DI_GetCurrentUsedMemory() > 0);
    }

    [Fact]
    public void TheGameStartsFromTheSavedPrefs()
    {
        MakeLevel();
        GameStatusData.Inst.Save();
        // Both values are saved at once, so they must survive Host.Clear and Restart and be loaded
        // when the level is built again.
        GamePrefs.Set("flag", true, true);
        GamePrefs.Set("name", "me", true);
        Host.Clear();
        Restart();
        MakeLevel();
        Assert.True(GamePrefs.Get<bool>("flag"));
        Assert.Equal("me", GamePrefs.Get<string>("name"));
    }

    [Fact]
    public void TheGameStartsFromTheSavedOptionsOrClearedOnes()
    {
        MakeLevel();
        // A fresh start is expected to have both sound and music on.
        Assert.True(Options.Inst.soundOn && Options.Inst.musicOn);
        Options.Inst.difficulty = Difficulty.Hard;
        Options.Inst.graphicSetting = GraphicSetting.Low;
        Options.Inst.Save();
        Host.Clear();
        Restart();
        MakeLevel();
        Assert.Equal(Difficulty.Hard, Options.Inst.difficulty);
        Assert.Equal(GraphicSetting.Low, Options.Inst.mGraphicSetting);
    }
}
