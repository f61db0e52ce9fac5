// The start: does the engine player's part. It builds the first level in code the way its scene
// would hold it, registers it, loads it, runs some seconds of frames and prints what the game's
// own objects report.
using System;
using System.Collections;
using UnityEngine;

static class Program
{
    static int sTicks;

    // A game-time sequence the level runs through UpdateMgr: one tick every half second.
    static IEnumerator Ticker()
    {
        while (true)
        {
            ++sTicks;
            yield return 0.5f;
        }
    }

    static void BuildLevel()
    {
        var managers = new GameObject("Managers");
        managers.AddComponent<RealTime>().fixedDeltaTime = 0.02f;
        managers.AddComponent<UpdateMgr>();
        managers.AddComponent<GameEventMgr>();
        managers.AddComponent<ButtonMgr>();

        // The level database and the game, which loads the saved progress; then the level status.
        var levels = new GameObject("Levels");
        levels.SetActive(false);
        levels.AddComponent<LevelDatabase>().data = new[] { new LevelData { levelName = "Level 1", levelFileName = "level1" } };
        levels.SetActive(true);
        managers.AddComponent<Game>();
        managers.AddComponent<GameStatus>();
        managers.AddComponent<BillingMgr>();
        managers.AddComponent<Purchase>();

        // The level's settings name its music, which the jukebox plays when the level flow starts it.
        var sound = new GameObject("Jukebox");
        sound.SetActive(false);
        sound.AddComponent<Jukebox>().music = new[] { new Jukebox.Music { id = "forest", clip = new AudioClip { name = "Forest theme", length = 60 } } };
        sound.SetActive(true);
        managers.AddComponent<LevelSettings>().musicId = "forest";
        managers.AddComponent<MetagameHelper>().skipIrisIn = true;

        var camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";

        // A lift: a generator carries, through a signal, a kinematic platform up a 4 m line.
        var lift = new GameObject("Lift");
        lift.SetActive(false);
        Line line = lift.AddComponent<Line>();
        line.start = new GameObject("Bottom").transform;
        line.end = new GameObject("Top").transform;
        line.end.position = new Vector3(0f, 4f, 0f);
        var platform = new GameObject("Platform", typeof(Rigidbody));
        platform.AddComponent<ParametricKinematic>().curve = line;
        lift.AddComponent<LinearGenerator>().duration = 2f;
        Signal signal = lift.AddComponent<Signal>();
        signal.isActive = true;
        signal.source = new Signal.SerializedCallback { target = lift, methodName = "ratio" };
        signal.sinks = new[] { new Signal.SerializedCallback { target = platform, methodName = "SetPosition" } };
        lift.SetActive(true);

        // Events wired as a level designer wires them: a heartbeat, counted to two, opens the gate
        // and starts the lift.
        var gate = new GameObject("Gate");
        gate.SetActive(false);
        var events = new GameObject("Events");
        events.SetActive(false);
        events.AddComponent<Activator>().target = gate;
        EventCounter counter = events.AddComponent<EventCounter>();
        counter.count = 2;
        counter.defaultEvents = new[] { new Dispatcher.Event { name = "onCounted", target = events, actionName = "ActivateTarget" },
            new Dispatcher.Event { name = "onCounted", target = lift, actionName = "SeesawLoop" } };
        Heartbeat heartbeat = events.AddComponent<Heartbeat>();
        heartbeat.periodSeconds = 0.75f;
        heartbeat.defaultEvents = new[] { new Dispatcher.Event { name = "onHearbeat", target = events, actionName = "Increment" } };
        events.SetActive(true);

        // A pushable block, set 6 units off its plane (z = 0), which it drives itself back onto.
        var block = new GameObject("Block");
        block.transform.position = new Vector3(3, 0, 6);
        block.AddComponent<Rigidbody>().useGravity = false;
        block.AddComponent<Block>().SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));

        // A breakable block left of the start.
        new GameObject("Breakable", typeof(MeshRenderer), typeof(BoxCollider), typeof(DamageArea), typeof(Breakable2)).transform.position = new Vector3(-3, 0, 0);

        // A fan that spins 45 degrees a second.
        new GameObject("Fan").AddComponent<SpinFX>().degreesPerSecond = 45;

        // The player on the ground: its body with its controllers and input, and a rig child with
        // the animation states it plays. Three gears lie on its way right.
        var ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(200, 1, 10);
        var player = new GameObject("Player", typeof(Rigidbody), typeof(BoxCollider));
        player.SetActive(false);
        player.tag = "Player";
        Cordy cordy = player.AddComponent<Cordy>();
        CordyWalk walk = player.AddComponent<CordyWalk>();
        walk.naturalMaxSpeed = walk.slopeMaxSpeed = 6;
        walk.forceXAccelerate = 30;
        walk.forceXDecelerateFast = 40;
        walk.breakObjectEnterSpeed = walk.breakObjectExitSpeed = 100;
        CordyJump jump = player.AddComponent<CordyJump>();
        jump.jumpForce = 10;
        jump.jumpAssistParticles = new Transform[0];
        foreach (Type type in new[] { typeof(CordyFreefall), typeof(CordyStunned), typeof(MoveWithPlatforms), typeof(CordyInput) })
            player.AddComponent(type);
        var rig = new GameObject("Rig");
        rig.transform.parent = player.transform;
        rig.AddComponent<Animation>();
        rig.AddComponent<AnimationPlayer>();
        rig.AddComponent<CordyRig>().screen = rig.AddComponent<MeshRenderer>();
        rig.AddComponent<CordyFX>();
        var states = new IAnimationState[8];
        for (int i = 0; i < states.Length; ++i)
        {
            var state = new GameObject("state" + i).AddComponent<ClipState>();
            state.transform.parent = rig.transform;
            state.clip = new AnimationClip { name = state.name, length = 1 };
            state.speed = 1;
            states[i] = state;
        }
        cordy.idleState = states[0]; cordy.walkState = states[1]; cordy.runState = states[2]; cordy.turn = states[3];
        cordy.decelerate = states[4]; cordy.jumpState = states[5]; cordy.superJumpState = states[6]; cordy.superJumpSpecialState = states[7];
        player.SetActive(true);
        for (int i = 0; i < 3; ++i)
        {
            var gear = new GameObject("Gear", typeof(SphereCollider)).AddComponent<CollectibleGear>();
            gear.collider.isTrigger = true;
            gear.transform.position = new Vector3(3 + 6 * i, 0.5f, 0);
        }
    }

    // One frame, with the engine's part of the triggers: a gear the player's body reaches is told so.
    static void Frame()
    {
        Host.RunFrame();
        Collider body = Cordy.Inst.collider;
        foreach (CollectibleGear gear in UnityEngine.Object.FindObjectsOfType<CollectibleGear>())
            if (gear.collider.enabled && gear.collider.bounds.Intersects(body.bounds) && sTouched.Add(gear))
                gear.SendMessage("OnTriggerEnter", body);
    }

    static readonly System.Collections.Generic.HashSet<CollectibleGear> sTouched = new System.Collections.Generic.HashSet<CollectibleGear>();

    static void Main()
    {
        Host.RegisterScene("level1", BuildLevel);
        Application.LoadLevel("level1");
        Console.WriteLine("loaded level: " + Application.loadedLevelName);

        int collected = 0;
        Host.RunFrame();
        GameEventMgr.Inst.ListenForEvent(GameEventType.CollectedGear, (type, data, listenerData) => ++collected);
        CoroutineHandle ticker = CoroutineHandle.Run(Ticker());

        // The player holds the right arrow for three seconds and picks up the gears on its way.
        Host.SetKey(KeyCode.RightArrow, true);
        for (int second = 1; second <= 3; ++second)
        {
            for (int frame = 0; frame < 60; ++frame)
                Frame();
            Console.WriteLine("t=" + Time.time.ToString("0.00") + "s frame " + Time.frameCount + ": ticker ticks " + sTicks
                + ", gears collected " + collected + ", fixed step " + Time.fixedDeltaTime
                + "; level time " + GameStatus.Inst.levelTime.ToString("0.00") + "s, saved gear count " + GameStatusData.Inst.gearCount
                + "; gate open: " + (GameObject.Find("Gate") != null)
                + ", lift platform at " + GameObject.Find("Platform").transform.position.y.ToString("0.00") + " m"
                + "; block off its plane by " + GameObject.Find("Block").transform.position.z.ToString("0.00")
                + "; player at x " + Cordy.Inst.transform.position.x.ToString("0.00"));
        }
        Host.SetKey(KeyCode.RightArrow, false);
        AudioSource music = Jukebox.Inst.GetComponent<AudioSource>();
        Console.WriteLine("level music: " + (music.isPlaying ? music.clip.name : "none") + " at volume " + music.volume);
        Host.RunFrames(30);
        Host.SetKey(KeyCode.Space, true);
        float peak = 0f;
        for (int frame = 0; frame < 90; ++frame)
        {
            Host.RunFrame();
            peak = Mathf.Max(peak, Cordy.Inst.transform.position.y);
        }
        Host.SetKey(KeyCode.Space, false);
        Console.WriteLine("player stopped at x " + Cordy.Inst.transform.position.x.ToString("0.00") + ", jumped to y " + peak.ToString("0.00")
            + ", landed at y " + Cordy.Inst.transform.position.y.ToString("0.00") + " walking: " + (Cordy.Inst.controller == (ICordyController)Cordy.Inst.controller_walk));
        // A breaker's hook touches the breakable block, which breaks: no longer solid, still shown.
        GameObject breakable = GameObject.Find("Breakable");
        breakable.SendMessage("OnTriggerEnter", new GameObject("Hook", typeof(BoxCollider), typeof(BreakerHook)).collider);
        Console.WriteLine("breakable broken: solid " + breakable.collider.enabled + ", shown " + breakable.renderer.enabled);
        GameStatusData.Inst.Save();
        Purchase.Inst.BuyFullGame(false, bought => Console.WriteLine("full game bought: " + bought));
        ticker.Cancel();
        Host.RunFrames(60);
        Console.WriteLine("ticker stopped: " + !ticker.IsValid + ", ticks " + sTicks);
        Console.WriteLine("fan turned to " + GameObject.Find("Fan").transform.localEulerAngles.y.ToString("0") + " degrees");
    }
}
