/*
 * Drives level-flow components frame by frame, often with a fixed step such as 0.25 s: the iris
 * wipe, demo playback, the metagame level sequence, additive level loads and the title-to-video
 * sequence. Cutscenes, the connection station and the runner that follows waypoints are covered
 * the same way. Scenes are registered with Host.RegisterScene as builders that run when
 * Application.LoadLevel names them. Touch feeds one began touch for a single frame and then clears
 * all touches. OpeningRadius reads the iris mesh back to measure how far it has opened.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level flow: the iris transition and demo playback, started as a level starts them.
public class FlowTests : GameTest
{
    // The opening's radius, read back from the first ring vertex: x is stretched by the aspect 1.7777.
    static float OpeningRadius(Iris iris)
    {
        // The ring is measured from the point (0, 0.33335), which is (1.6667 − 1) / 2.
        Vector3 v = iris.GetComponent<MeshFilter>().mesh.vertices[1] - new Vector3(0, (1.6667f - 1f) / 2, 0);
        return new Vector2(v.x / 1.7777f, v.y).magnitude;
    }

    [Fact]
    public void IrisOpensAndCloses()
    {
        Iris open = Make<Iris>("Open", i => { i.type = IrisType.Out; i.duration = 1; i.waitBefore = 0.5f; i.destroyOnComplete = true;
            i.gameObject.AddComponent<MeshFilter>(); i.gameObject.AddComponent<MeshRenderer>(); });
        Iris close = Make<Iris>("Close", i => { i.type = IrisType.In; i.duration = 0.5f; i.waitBefore = 0;
            i.gameObject.AddComponent<MeshFilter>(); });

        Host.RunFrames(4, 0.25f); // 1 s: the opening is half way, 0.5 s into its second
        Assert.Equal(0.75f, OpeningRadius(open), 4);
        Assert.False(open.done);
        Assert.True(close.done); // closed after its 0.5 s
        Mesh mesh = open.GetComponent<MeshFilter>().mesh;
        // Every triangle index must point inside the vertex array.
        Assert.All(mesh.triangles, t => Assert.InRange(t, 0, mesh.vertices.Length - 1));
        // A fully closed iris reads a radius of 0.
        Assert.Equal(0f, OpeningRadius(close), 4);
        Assert.NotNull(open.renderer.material);

        Host.RunFrames(2, 0.25f); // 1.5 s: open, and gone at the end of that frame
        // destroyOnComplete removes the opening iris; the closing one does not set it and stays.
        Assert.True(open == null);
        Assert.True(close != null);
    }

    [Fact]
    public void DemoRecorderReplaysItsFramesOnTheButtonsAndEndsTheLevel()
    {
        Make<LevelDatabase>("Levels", db => db.data = new LevelData[0]);
        Make<Game>("Game");
        Make<ButtonMgr>("Buttons");
        int ended = 0;
        // Game is made first because Game.Inst is read here to attach the handler.
        Game.Inst.at_LevelEnds += g => ++ended;
        DemoRecorder demo = Make<DemoRecorder>("Demo", d => { d.recordMaxFPS = 10; d.playbackTimeScale = 2;
            d.hideHUD = d.hideControls = d.snapCamera = false;
            // Frames at 0, 0.1, 0.5 and 0.7 s press nothing, then right, then right with jump,
            // then nothing.
            d.frameData = new[] { new DemoRecorder.FrameData(), new DemoRecorder.FrameData { right = true, time = 0.1f },
                new DemoRecorder.FrameData { right = true, jump = true, time = 0.5f }, new DemoRecorder.FrameData { time = 0.7f } }; });
        Make<Dispatcher>("Start", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "go", target = demo.gameObject, actionName = "StartPlaying" } }).DispatchAction();
        GameButton right = ButtonMgr.Inst.rightButton, jump = ButtonMgr.Inst.jumpButton;

        // Each frame is 1/10 s at twice the speed: 0.2 s of demo time.
        Host.RunFrame();
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(1, DemoRecorder.playbackOrRecordingActive);
        Assert.True(right.pressed && !jump.pressed);
        Host.RunFrames(2); // 0.6 s
        Assert.True(right.pressed && jump.pressed);
        Host.RunFrame(); // 0.8 s: past the last frame
        Assert.False(right.pressed || jump.pressed);
        Assert.Equal(1, ended);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, DemoRecorder.playbackOrRecordingActive);
        Assert.Equal(0, Time.captureFramerate); // game time runs on real frame time again
        Host.RunFrame();
        // A further frame must not end the level a second time.
        Assert.Equal(1, ended);
    }

    static void Touch()
    {
        // The touch lasts exactly one frame; clearing touches afterwards keeps the tap from being
        // seen again.
        Host.SetTouches(new Touch { phase = TouchPhase.Began });
        Host.RunFrame();
        Host.SetTouches();
    }

    [Fact]
    public void MetagameHelperRunsIrisIntroGameplayOutroAndLoadsTheNextLevel()
    {
        var log = new List<string>();
        MetagameHelper flow = null;
        Host.RegisterScene("one", () =>
        {
            Make<LevelDatabase>("Levels", db => db.data = new LevelData[0]);
            Make<Game>("Game");
            // The iris prefab takes 0.5 s to open.
            Iris iris = Make<Iris>("IrisPrefab", i => { i.duration = 0.5f; i.waitBefore = 0; });
            flow = Make<MetagameHelper>("Flow", m => { m.irisPrefab = iris; m.levels = new[] { "one", "two", "three" }; });
            flow.onCustomIntro += s => log.Add("intro");
            flow.onGameplayBegin += s => log.Add("play");
            flow.onCustomOutro += s => log.Add("outro");
            flow.onExitLevel += s => log.Add("exit");
        });
        Host.RegisterScene("three", () => log.Add("three"));
        Application.LoadLevel("one");

        Host.RunFrames(2, 0.25f); // the opening iris takes 0.5 s
        Assert.Empty(log);
        Host.RunFrames(2, 0.25f);
        Assert.Equal(new[] { "intro" }, log);
        // Gameplay begins only once the intro is reported complete.
        Dispatcher.Send(flow.gameObject, "CompleteCustomIntro", null);
        Host.RunFrames(2);
        Assert.Equal(new[] { "intro", "play" }, log);

        // A door's event sends the dynamic action "Gotothree": the outro, the closing iris, then level three.
        Make<Dispatcher>("Door", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "open", target = flow.gameObject, actionName = "Gotothree" } }).DispatchAction();
        Host.RunFrames(2);
        Assert.Equal("outro", log[2]);
        // Completing the outro starts the closing iris.
        Dispatcher.Send(flow.gameObject, "CompleteCustomOutro", null);
        Host.RunFrames(2, 0.25f);
        Assert.Equal(3, log.Count); // the iris is closing
        // Five more 0.25 s frames let the iris close; exit then fires and level three loads, which
        // destroys level one's flow object.
        Host.RunFrames(5, 0.25f);
        Assert.Equal(new[] { "intro", "play", "outro", "exit", "three" }, log);
        Assert.Equal("three", Application.loadedLevelName);
        Assert.Equal("three", MetagameHelper.loadedLevelName);
        Assert.True(flow == null);
    }

    [Fact]
    public void LoadLevelReferenceLoadsALevelBesideThisOneAndLinesItsHomeUp()
    {
        Host.RegisterScene("room", () =>
        {
            var level = new GameObject("Room") { tag = "Level" };
            var home = new GameObject("Home");
            home.transform.parent = level.transform;
            home.transform.position = new Vector3(2, 1, 0);
            // The loaded level carries its own LoadLevelReference, which is disabled.
            level.AddComponent<LoadLevelReference>().levelName = "room";
            level.GetComponent<LoadLevelReference>().enabled = false;
        });
        int finished = 0;
        // The loader is async and placed at (10, 0, 5), where the loaded level's Home is expected
        // to land.
        LoadLevelReference loader = Make<LoadLevelReference>("Loader", r => { r.levelName = "room"; r.async = true;
            r.transform.position = new Vector3(10, 0, 5); });
        loader.onFinishedLoading += s => ++finished;

        Host.RunFrames(3);
        Assert.Equal(1, finished);
        Assert.True(loader != null); // additive: this scene stays
        Assert.Equal(new Vector3(10, 0, 5), GameObject.Find("Home").transform.position);
        Assert.Equal(Vector3.zero, GameObject.Find("Room").transform.position);
    }

    [Fact]
    public void TitleSequenceStepsThroughTitleAndOpeningAndTheVideoLoadsTheNextScene()
    {
        // startFullscreen is set before loading, and the intro is expected to apply it to
        // Screen.fullScreen.
        UIOptionsData.startFullscreen = true;
        PreVideoSequence video = null;
        Host.RegisterScene("intro", () =>
        {
            Make<PreOpeningSequence>("PreOpening");
            Make<TitleSequence2>("Title", t => { t.titleScreenPrefab = Make<Anim>("TitleScreen"); t.openingFlashPrefab = Make<Anim>("Opening"); });
            video = Make<PreVideoSequence>("Video", v => v.loadSceneName = "one");
        });
        bool loaded = false;
        Host.RegisterScene("one", () => loaded = true);
        Application.LoadLevel("intro");
        Assert.True(Screen.fullScreen);

        Host.RunFrames(2);
        Anim title = GameObject.Find("TitleScreen(Clone)").GetComponent<Anim>();
        Assert.Equal(2, title.currentTrackIndex); // looping until a touch
        Assert.Equal(LoopType.Loop, title.loopType);
        Touch();
        Host.RunFrames(6); // press, release and vanish, then the opening's flash and appear
        Assert.True(title == null);
        Assert.NotNull(GameObject.Find("Opening(Clone)"));
        Touch();
        Host.RunFrames(4);
        Assert.Null(GameObject.Find("Opening(Clone)"));

        Assert.True(video.videoRunning);
        // The volume is set to 0.8 so the test can see it muted and then restored.
        SoundMgr.music.SetVolume(0.8f);
        Dispatcher.Send(video.gameObject, "OnVideoLoaded", null);
        Assert.Equal(0f, SoundMgr.music.volume); // muted while the next scene loads
        Host.RunFrames(5);
        Assert.True(loaded);
        Assert.Equal(0.8f, SoundMgr.music.volume);
    }

    [Fact]
    public void CutsceneShowsItsScreensAndParticipantsThenEnds()
    {
        var bot = new GameObject("Bot");
        TextField text = Make<TextField>("Bubble");
        int started = 0, ended = 0;
        Cutscene cut = Make<Cutscene>("Cutscene", c => {
            c.textFields = new[] { text };
            c.participants = new[] { new Cutscene.Participant { name = "Bot", root = bot.transform } };
            // The first screen times out after 0.5 s; the second waits for a tap and hides the Bot
            // participant.
            c.screens = new[] {
                new Cutscene.DialogScreen { text = "Hello", timeout = 0.5f },
                new Cutscene.DialogScreen { text = "Bye", tappable = true,
                    characterActions = new[] { new Cutscene.CharacterAction { participantName = "Bot", hide = true } } } };
        });
        SpinFX rotor = Child<SpinFX>(cut, "Rotor");
        cut.onStart += s => ++started;
        cut.onEnd += s => ++ended;
        Make<Dispatcher>("Trigger", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "enter", target = cut.gameObject, actionName = "Show" } }).DispatchAction();
        Assert.Equal(1, started);
        // The rotor child stays off until the cutscene is showing.
        Assert.False(rotor.enabled);

        Host.RunFrames(3, 0.1f);
        Assert.Equal("Hello", text.text);
        Assert.True(rotor.enabled);
        // 0.9 s in total, past the first screen's 0.5 s timeout.
        Host.RunFrames(6, 0.1f);
        Assert.Equal("Bye", text.text);
        Assert.False(bot.activeSelf);
        Host.RunFrames(5, 0.1f);
        Assert.Equal(0, ended); // waits for a tap
        Touch();
        Host.RunFrames(2);
        Assert.Equal(1, ended);
        // Ending clears the text field to the empty string.
        Assert.Equal("", text.text);
    }

    [Fact]
    public void ConnectionStationEndsTheLevelAndAimsTheZapper()
    {
        Make<LevelDatabase>("Levels", db => db.data = new LevelData[0]);
        Make<Game>("Game");
        var log = new List<string>();
        MetagameHelper flow = Make<MetagameHelper>("Flow", m => m.skipIrisIn = true);
        flow.onCustomOutro += s => log.Add("outro");
        ConnectionStationSequence station = Make<ConnectionStationSequence>("Station");
        // The other root token is named bonusRoot, and the dispatcher under it does not count as
        // the level's connection.
        RootToken other = Make<RootToken>("Other", r => r.name = "bonusRoot");
        Dispatcher inner = Child<Dispatcher>(other, "Plug");
        Dispatcher plug = Make<Dispatcher>("StationPlug", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "done", target = station.gameObject, actionName = "OnConnectionComplete" } });
        Host.RunFrames(2);

        station.OnConnectionComplete(inner); // under another root: not the level's end
        Host.RunFrame();
        Assert.Empty(log);
        // The station's own plug, not under another root token, ends the level with the outro.
        plug.DispatchAction();
        Host.RunFrames(2);
        Assert.Equal(new[] { "outro" }, log);
        // The zapper is switched to the aimed scheme with a tap threshold of 9999.
        Assert.Equal(ZapperControlScheme.Aimed, ZapperState.inst.scheme);
        Assert.Equal(9999, ZapperState.inst.pressedThreshold.maxTaps);
    }

    [Fact]
    public void CordyNpcAIRunsToItsWaypoints()
    {
        CordyTests.MakePlayer().transform.position = new Vector3(-50, 0, 0);
        // The ground is moved far below, so the runner, with gravity off, moves in open air.
        GameObject.Find("Ground").transform.position = new Vector3(0, -50, 0);
        Waypoint a = Make<Waypoint>("A", w => w.transform.position = new Vector3(3, 0, 0));
        Waypoint b = Make<Waypoint>("B", w => w.transform.position = new Vector3(8, 0, 0));
        a.sibling = b.transform;
        a.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The object stays inactive while its fields are set, so the AI starts with all of them in
        // place.
        var go = new GameObject("Npc");
        go.SetActive(false);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>();
        CordyNpcAI npc = go.AddComponent<CordyNpcAI>();
        npc.waypoints = new[] { a.transform, b.transform };
        npc.maxForce = 30;
        npc.slopeMaxSpeed = 4;
        npc.forceXDecelerateSlow = 20;
        npc.slopeBoostDown = new CordyNpcAI.SlopeBoostParams();
        go.SetActive(true);
        npc.inputDirection = Cordy.InputDirection.ForwardInverted;

        Host.RunFrames(6);
        Assert.True(npc.plane.vel.x > 0);
        Assert.InRange(npc.aiTargetRadius - (3 - npc.plane.pos.x), 0, 0.1f); // read before the step's move
        Host.RunFrames(60); // 1 s at up to 4 units/s
        Assert.InRange(npc.plane.pos.x, 3, 5);
        // One second in, it runs at its slopeMaxSpeed of 4.
        Assert.Equal(4, npc.plane.vel.x, 3);
        npc.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        Host.RunFrames(3);
        Assert.InRange(npc.aiTargetRadius - (8 - npc.plane.pos.x), 0, 0.1f); // heading for B
        npc.plane.vel = new Vector3(4, -8, 0); // falling while it runs
        Host.RunFrames(2);
        // The runner leaves vertical velocity alone, so -8 is still there after two frames.
        Assert.Equal(-8, npc.plane.vel.y, 3);
        var errors = new List<string>();
        // Errors are collected to show that reaching the last waypoint, which has no sibling, logs
        // nothing.
        Application.RegisterLogCallback((text, stack, type) => errors.Add(text));
        b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        npc.SendMessage("OnTriggerEnter", b.GetComponent<Collider>()); // the last waypoint: no sibling
        Host.RunFrames(2);
        Assert.Empty(errors);
        // With no next waypoint, the target radius drops to 0.
        Assert.Equal(0, npc.aiTargetRadius);

        Dispatcher.Send(go, "StopRunning", null);
        Host.RunFrames(30); // slows by 20 units/s²
        // 4 units/s slowing at 20 units/s² stops in 0.2 s, about 12 frames, well inside 30.
        Assert.Equal(0, npc.plane.vel.x, 3);
    }

    [Fact]
    public void TwoLevelLoadsInOneFrameLoadBothInOrder()
    {
        var loaded = new List<string>();
        Host.RegisterScene("left", () => loaded.Add("left"));
        Host.RegisterScene("right", () => loaded.Add("right"));
        int finished = 0;
        foreach (string level in new[] { "left", "right" })
        {
            // level is the foreach variable, so each lambda captures its own level name.
            Make<LoadLevelReference>(level, r => { r.levelName = level; r.async = true; }).onFinishedLoading += s => ++finished;
        }
        Host.RunFrames(3);
        // Both async loads begun in the same frame finish, in the order they were started.
        Assert.Equal(new[] { "left", "right" }, loaded);
        Assert.Equal(2, finished);
    }
}
