/*
 * Builds small event chains in code and checks what they did after frames run. Each chain is wired
 * through Dispatcher.Event entries that name an event, a target object and an action. Wire makes
 * one entry, Pull fires an action from a throwaway dispatcher, and Closed makes an inactive object
 * for activators to switch. Many tests pass Host.RunFrames a fixed 0.05 s step, so 20 frames make
 * one second of game time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The event toolbox wired as a level designer wires it: default events naming a target and an action.
public class EventsTests : GameTest
{
    static Dispatcher.Event Wire(string name, Component target, string action)
    {
        // Only the component's GameObject is stored as the target; the component itself is not
        // kept.
        return new Dispatcher.Event { name = name, target = target.gameObject, actionName = action };
    }

    // A plain dispatcher whose one default event sends the action to the target.
    static void Pull(Component target, string action)
    {
        // DispatchAction runs as soon as the dispatcher is made, so the action happens before the
        // next frame.
        Make<Dispatcher>("Lever", d => d.defaultEvents = new[] { Wire("pulled", target, action) }).DispatchAction();
    }

    static GameObject Closed(string name)
    {
        var go = new GameObject(name);
        // The object is inactive from creation, so any later activeSelf of true is the work of the
        // component under test.
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void ActivatorsSwitchTheirTargetsNowOrLater()
    {
        GameObject door = Closed("Door");
        GameObject hinge = Closed("Hinge");
        // The hinge is a child, so activeInHierarchy on it needs both door and hinge on, which
        // shows setRecursively reached it.
        hinge.transform.parent = door.transform;
        TimedActivator timer = Make<TimedActivator>("Timer", t => { t.target = door; t.time = 1f; t.setRecursively = true; });
        Activator activator = Make<Activator>("Activator", a => { a.target = door; a.setRecursively = true;
            // The activator's onActivateTarget event starts the timer, so one pull opens the door
            // and schedules its closing.
            a.defaultEvents = new[] { Wire("onActivateTarget", timer, "DeactivateTarget") }; });

        Pull(activator, "ActivateTarget");
        Assert.True(hinge.activeInHierarchy);
        // 30 frames of 0.05 s are 1.5 s, past the timer's 1 s.
        Host.RunFrames(30, 0.05f);
        Assert.False(door.activeSelf || hinge.activeSelf);

        var light = new GameObject("Light");
        // The light is parented inside setup, so start-up turns the child off while the panel
        // itself stays active.
        DeactivateObject panel = Make<DeactivateObject>("Panel", p => light.transform.parent = p.transform);
        Assert.False(light.activeSelf);
        Assert.True(panel.gameObject.activeSelf);

        ActivationPropagator solid = Make<ActivationPropagator>("Solid");
        // An enabled ActivationPropagator is expected on the collision layer, and disabling it
        // puts the object back on the default layer.
        Assert.Equal((int)LayerNum.Collision, solid.gameObject.layer);
        solid.enabled = false;
        Assert.Equal(LayerHelper.kDefault, solid.gameObject.layer);
    }

    [Fact]
    public void DestroyersRemoveTheirTargetsAndPlayTheirEffects()
    {
        // Played effects are expected to end up under Core.WorldTransform, so it is set to a fresh
        // object where they can be counted.
        Core.WorldTransform = new GameObject("World").transform;
        GameObject sparks = Closed("Sparks");
        var emitter = sparks.AddComponent<ParticleEmitter>();
        // Each particle lives exactly 0.5 s.
        emitter.minEnergy = emitter.maxEnergy = 0.5f;
        GameObject crate = new GameObject("Crate"), rock = new GameObject("Rock"), mock = new GameObject("Mock");
        Destructor destructor = Make<Destructor>("Destructor", d => d.target = crate);
        // numPlayFX 2 matches the two effect copies counted under the world transform later.
        DestructorWithFX blaster = Make<DestructorWithFX>("Blaster", d => { d.target = rock; d.fxPrefab = sparks.transform; d.numPlayFX = 2; });
        Unloader unloader = Make<Unloader>("Unloader", u => u.objectsToUnload = new Object[] { new Texture { name = "Sky" } });
        SelfDestruct bomb = Make<SelfDestruct>("Bomb", s => s.timeToLive = 0.5f);
        Make<Placeholder>("Placeholder", p => p.list = new Object[] { mock });
        var logs = new List<string>();
        Application.RegisterLogCallback((text, stack, type) => logs.Add(text));

        Make<Dispatcher>("Fuse", d => d.defaultEvents = new[] { Wire("lit", destructor, "DestroyTarget"),
            Wire("lit", blaster, "DestroyTarget"), Wire("lit", unloader, "Unload") }).DispatchAction();
        // Both destroys take effect within the dispatch, before any frame runs.
        Assert.True(crate == null && rock == null);
        Assert.Contains("Unload: Sky", logs);
        // 100 frames of 0.05 s are 5 s, well past the bomb's 0.5 s lifetime.
        Host.RunFrames(100, 0.05f);

        // The placeholder's list held mock, which is gone too, and the blaster has gone along with
        // its target.
        Assert.True(bomb == null && mock == null && blaster == null);
        Assert.Equal(2, Core.WorldTransform.childCount);
        // Both effect copies stay under the world transform but are inactive once played.
        Assert.All(Core.WorldTransform.Cast<Transform>(), fx => Assert.False(fx.gameObject.activeSelf));
    }

    [Fact]
    public void TimedDispatchersFireOnBeatsCountsDelaysAndChance()
    {
        GameObject door = Closed("Door");
        // There is only one entry, so the random choice can only fall on ActivateTarget, which the
        // Activator added beside it handles.
        RandomEvent dice = Make<RandomEvent>("Dice", r => r.entries = new[] { new RandomEvent.Entry { name = "ActivateTarget", weight = 1f } });
        dice.gameObject.AddComponent<Activator>().target = door;
        Delay delay = Make<Delay>("Delay", d => { d.delaySeconds = 0.5f; d.defaultEvents = new[] { Wire("onDelayed", dice, "ChooseRandomly") }; });
        EventCounter counter = Make<EventCounter>("Counter", c => { c.count = 3; c.defaultEvents = new[] { Wire("onCounted", delay, "Wait") }; });
        // A beat each second increments the counter, the third count starts the 0.5 s delay, and
        // the delay fires the random choice that opens the door.
        Make<Heartbeat>("Heartbeat", h => { h.periodSeconds = 1f; h.defaultEvents = new[] { Wire("onHearbeat", counter, "Increment") }; });

        // 64 frames are 3.2 s: the third beat has come at about 3 s, but the delay, due at about
        // 3.5 s, has not run out.
        Host.RunFrames(64, 0.05f);
        Assert.False(door.activeSelf);
        // 10 more frames reach 3.7 s, past 3.5.
        Host.RunFrames(10, 0.05f);
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void SequencesStepThroughTheirEventsWhileTheGamePauses()
    {
        Make<PauseManager>("Pause");
        GameObject door = Closed("Door");
        RemoteEventSequence remote = Make<RemoteEventSequence>("Lock", r => r.sequence = new[] { "DeactivateTarget" });
        remote.gameObject.AddComponent<Activator>().target = door;
        EventRelay relay = Make<EventRelay>("Relay", r => r.directTarget = remote.gameObject);
        EventSequence cutscene = Make<EventSequence>("Cutscene", s => {
            s.pauseGame = true;
            // open lasts 1 s; arm and close follow it without a duration.
            s.sequence = new[] { new EventSequence.EventData { eventName = "open", duration = 1f },
                new EventSequence.EventData { eventName = "arm" }, new EventSequence.EventData { eventName = "close" } };
            s.defaultEvents = new[] { Wire("open", relay, "ActivateTarget"), Wire("arm", remote, "ResetSequence"), Wire("close", remote, "SendAndAdvance") };
        });

        // Starting fires open at once: through the relay, the lock's Activator opens the door, and
        // time stops.
        Pull(cutscene, "StartSequence");
        Assert.True(door.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // Although timeScale is 0, 70 frames carry the sequence past its 1 s step, so it advances
        // on frames, not on scaled time.
        Host.RunFrames(70);
        // arm resets the lock and close sends its one entry, DeactivateTarget, which shuts the
        // door; the game is then unpaused and the lock has stopped running.
        Assert.False(door.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(remote.isRunning);
    }

    [Fact]
    public void SignalWritesItsScaledSourceToItsSinks()
    {
        AudioSource knob = new GameObject("Knob", typeof(AudioSource)).GetComponent<AudioSource>();
        AudioSource speaker = new GameObject("Speaker", typeof(AudioSource)).GetComponent<AudioSource>();
        knob.volume = 0.5f;
        // The sink gets source × scale + offset: a volume of 0.5 gives 0.5 × 2 + 0.5 = 1.5, and a
        // volume of 1 gives 2.5.
        Signal signal = Make<Signal>("Signal", s => { s.scale = 2f; s.offset = 0.5f;
            s.source = new Signal.SerializedCallback { target = knob.gameObject, methodName = "volume" };
            s.sinks = new[] { new Signal.SerializedCallback { target = speaker.gameObject, methodName = "pitch" } }; });

        // Before Activate nothing is written, so the speaker keeps AudioSource's default pitch of
        // 1.
        Host.RunFrame();
        Assert.Equal(1f, speaker.pitch);
        Pull(signal, "Activate");
        Host.RunFrame();
        Assert.Equal(1.5f, speaker.pitch);
        knob.volume = 1f;
        Host.RunFrame();
        Assert.Equal(2.5f, speaker.pitch);
        // After Deactivate the sink keeps its last value even though the knob drops to 0.
        Pull(signal, "Deactivate");
        knob.volume = 0f;
        Host.RunFrame();
        Assert.Equal(2.5f, speaker.pitch);
    }

    [Fact]
    public void SpawnersPlaceTheirCopies()
    {
        // The crate is registered under a resource path so that LazyAsset can load it by that
        // name.
        var crate = new GameObject("Crate", typeof(PoolObject));
        new GameObject("Lid").transform.parent = crate.transform;
        Host.RegisterResource("Props/Crate", crate);
        var spawn = new Instantiator.SpawnInfo { prefab = crate.transform };
        Instantiator shelf = Make<Instantiator>("Shelf", i => { i.transform.position = new Vector3(1, 2, 3); i.children = new[] { spawn }; });
        // The same spawn entry is listed twice and spread over frames, so one copy appears per
        // frame.
        Instantiator slow = Make<Instantiator>("Slow", i => { i.spreadOverMultipleFrames = true; i.children = new[] { spawn, spawn }; });
        LazyAsset asset = Make<LazyAsset>("CrateAsset", a => a.resourcePath = "Props/Crate");
        LazyInstantiator lazy = Make<LazyInstantiator>("Lazy", l => l.prefabAsset = asset);
        var beacon = new GameObject("Beacon");
        Make<StaticInstantiator>("Static", s => s.prefabs = new[] { beacon.transform });
        // Two static instantiators share one prefab, yet only one clone is expected.
        Make<StaticInstantiator>("Static again", s => s.prefabs = new[] { beacon.transform });
        Preallocator pool = Make<Preallocator>("Pool", p => p.preallocate = new[] { new PreAllocateSet { prefab = crate.GetComponent<PoolObject>(), count = 3 } });
        ReparentOnStart mover = Make<ReparentOnStart>("Mover", r => r.parent = shelf.transform);
        var real = new GameObject("Real");
        // The standin is expected to move the real object to its own position and then remove
        // itself.
        Standin standin = Make<Standin>("Standin", s => { s.transform.position = new Vector3(0, 5, 0); s.realThing = real.transform; });

        Host.RunFrame();
        // The clone keeps Unity's "(Clone)" suffix and is placed at the shelf's position.
        Assert.True(shelf.transform.Find("Crate(Clone)").position == new Vector3(1, 2, 3));
        Assert.Equal(1, slow.transform.childCount);
        Assert.NotNull(lazy.transform.Find("Crate(Clone)/Lid"));
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "Beacon(Clone)");
        Assert.Equal(3, pool.transform.Cast<Transform>().Count(t => !t.gameObject.activeSelf));
        Assert.Equal(shelf.transform, mover.transform.parent);
        Assert.True(standin == null && real.transform.position == new Vector3(0, 5, 0));
        Host.RunFrame();
        Assert.Equal(2, slow.transform.childCount);
    }

    [Fact]
    public void PlayerTriggerAndSensorReactToWhatEntersAndLeaves()
    {
        GameObject door = Closed("Door");
        Activator activator = Make<Activator>("Activator", a => a.target = door);
        PlayerTrigger trigger = Make<PlayerTrigger>("Trigger", t => t.defaultEvents = new[] {
            Wire("onPlayerEnter", activator, "ActivateTarget"), Wire("onPlayerExit", activator, "DeactivateTarget") });
        // Only the collider tagged Player fires the trigger's events; the rock's does not.
        Collider player = new GameObject("Player", typeof(Collider)) { tag = "Player" }.GetComponent<Collider>();
        Collider rock = new GameObject("Rock", typeof(Collider)).GetComponent<Collider>();
        var sensed = new List<Collider>();
        // The sensor reports any collider, the rock included, through its onSensorEnter delegate.
        Sensor sensor = Make<Sensor>("Sensor", s => s.onSensorEnter = sensed.Add);

        trigger.SendMessage("OnTriggerEnter", rock);
        Assert.False(door.activeSelf);
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.True(door.activeSelf);
        trigger.SendMessage("OnTriggerExit", player);
        Assert.False(door.activeSelf);
        sensor.SendMessage("OnTriggerEnter", rock);
        Assert.Equal(new[] { rock }, sensed);
    }

    [Fact]
    public void SoundsPlayThroughTheirSourcesAndTheJukebox()
    {
        var clip = new AudioClip { length = 2f };
        Jukebox jukebox = Make<Jukebox>("Jukebox", j => j.sfx = new[] { new Jukebox.SoundEffect { id = "hum", clip = clip } });
        SoundFX bell = Make<SoundFX>("Bell", s => s.GetComponent<AudioSource>().clip = clip);
        JukeboxSoundFX hum = Make<JukeboxSoundFX>("Hum", h => h.soundName = "hum");
        var chimes = new GameObject("Chimes");
        for (int i = 0; i < 3; ++i)
        {
            var chime = new GameObject("Chime", typeof(AudioSource));
            chime.GetComponent<AudioSource>().clip = clip;
            chime.transform.parent = chimes.transform;
        }
        // The two SharedSoundFX share one prefab of three chimes; a single copy of Chimes is made,
        // and the two plays take its first two chimes, leaving the third silent.
        SharedSoundFX[] shared = { Make<SharedSoundFX>("A", s => s.soundsPrefab = chimes), Make<SharedSoundFX>("B", s => s.soundsPrefab = chimes) };
        MuteSFX quiet = Make<MuteSFX>("Quiet");

        Make<Dispatcher>("Panel", d => d.defaultEvents = new[] { Wire("on", bell, "Play"), Wire("on", hum, "PlaySFXLoop") }).DispatchAction();
        // The jukebox is expected to create a child named by the effect id, which plays that
        // effect.
        AudioSource humSource = jukebox.transform.Find("hum").GetComponent<AudioSource>();
        Assert.True(bell.GetComponent<AudioSource>().isPlaying && humSource.isPlaying && humSource.loop);
        Host.RunFrame();
        // While MuteSFX is enabled, the looping hum is muted after a frame.
        Assert.True(humSource.mute);
        shared[0].Play();
        shared[1].Play();
        AudioSource[] copies = GameObject.Find("Chimes(Clone)").GetComponentsInChildren<AudioSource>();
        Assert.Equal(new[] { true, true, false }, copies.Select(s => s.isPlaying));

        quiet.enabled = false;
        Pull(hum, "StopSFX");
        // With MuteSFX disabled, StopSFX leaves the source unmuted and stopped.
        Assert.False(humSource.mute || humSource.isPlaying);
    }

    [Fact]
    public void TimeChangersSlowPauseAndFlipGravity()
    {
        Make<PauseManager>("Pause");
        var paused = new List<bool>();
        SystemPause system = Make<SystemPause>("System", s => s.onPause = paused.Add);
        TimeBandit bandit = Make<TimeBandit>("Bandit", b => { b.timeScale = 0.5f; b.duration = 1f; b.timeout = 0.5f; });
        Make<PhysicsEffector>("Physics");
        ChangeGravity flip = Make<ChangeGravity>("Flip");

        Pull(bandit, "ApplyTimeScale");
        Assert.Equal(0.5f, Time.timeScale);
        // 1.5 s of 0.05 s frames does not end the slow-down; 3 s does.
        Host.RunFrames(30, 0.05f);
        Assert.Equal(0.5f, Time.timeScale);
        Host.RunFrames(30, 0.05f);
        Assert.Equal(1f, Time.timeScale);

        system.SendMessage("OnApplicationPause", true);
        // A second pause message while already paused is ignored, so onPause hears true only once.
        system.SendMessage("OnApplicationPause", true);
        Assert.Equal(new[] { true }, paused);
        Assert.Equal(0f, Time.timeScale);
        PauseManager.instance.Unpause();
        Assert.Equal(1f, Time.timeScale);

        Pull(flip, "TriggerChangeGravity");
        Host.RunFrame(0.05f);
        // Flipping turns Unity's default gravity of -9.81 into +9.81 after a frame.
        Assert.Equal(9.81f, Physics.gravity.y, 3);
    }

    [Fact]
    public void LoadingALevelFiresItsHelpersEvents()
    {
        GameObject door = null;
        Host.RegisterScene("vault", () => {
            door = Closed("Door");
            Activator activator = Make<Activator>("Activator", a => a.target = door);
            Make<OnLevelWasLoadedHelper>("OnLoad", h => h.defaultEvents = new[] { Wire("loaded", activator, "ActivateTarget") });
        });
        // Loading runs the registered builder, and the helper's loaded event is expected to have
        // opened the door by the time LoadLevel returns.
        Application.LoadLevel("vault");
        Assert.True(door.activeSelf);
    }

    [Fact]
    public void TimeBanditGivesTimeBackAtEachRelease()
    {
        TimeBandit bandit = Make<TimeBandit>("Bandit", b => { b.timeScale = 0.25f; b.duration = 0.5f; b.timeout = 0.5f; });
        for (int i = 0; i < 2; ++i)
        {
            Pull(bandit, "ApplyTimeScale");
            // Apply and release are pulled back to back; each release must give time back within
            // 1.5 s, and twice over.
            Pull(bandit, "ReleaseTimeScale");
            Host.RunFrames(30, 0.05f);
            Assert.Equal(1f, Time.timeScale);
        }
        // Time.time must still be a number after the repeated apply and release.
        Assert.False(float.IsNaN(Time.time));
    }
}
