/*
 * Tests for the game's core runtime pieces, run frame by frame through Host, which steps frames,
 * loads registered scenes and advances the clocks. GameTest gives every test a fresh temporary
 * data folder, set in both the managed and the native process environment. It also clears Host and
 * wipes GamePrefs' static memory, so each test behaves like a new program run, and Dispose clears
 * Host again and deletes the folder. Make sets a component's fields before its Awake runs, and
 * Count logs an id once per step so tests can count how far each scheduler advanced. Parallel runs
 * are turned off because all tests share this static state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared scene and its own saved-data folder.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The folder name carries a GUID written without dashes, so each test instance gets a folder
    /// of its own.
    /// </summary>
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // Set for the native stand-in too, which reads the process environment.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        // An overwrite of 1 replaces the folder path left by the previous test, which ran in the
        // same process.
        setenv("GAME_DATA_DIR", dataDir, 1);
        Directory.CreateDirectory(dataDir);
        Host.Clear();
        // Runs after the environment points at the new folder, so nothing reloads against the old
        // one.
        Restart();
    }

    // What a new run of the program starts from: GamePrefs' memory is gone, its storage stays.
    protected static void Restart()
    {
        // These are private statics, so GetField returns null for a renamed field and the chained
        // GetValue then throws NullReferenceException.
        foreach (string name in new[] { "sCache", "sTypeMap" })
        {
            // The cast to the non-generic IDictionary lets Clear work whatever key and value types
            // the maps hold.
            var map = (System.Collections.IDictionary)typeof(GamePrefs).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            map.Clear();
        }
        GamePrefs.sIsLoaded = false;
        // sAbort is non-public, so it is reset through reflection; otherwise an earlier test's
        // value would carry over.
        typeof(GamePrefs).GetField("sAbort", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Cleared so that no instance from an earlier test carries over into this one.
        Options.Inst = null;
        GameStatusData.Inst = null;
    }

    /// <summary>
    /// P/Invoke into libc's setenv, which only resolves on a platform that provides libc.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    public void Dispose()
    {
        Host.Clear();
        // Guarded because Directory.Delete throws DirectoryNotFoundException when the folder is
        // already gone; the true argument also removes its contents.
        if (Directory.Exists(dataDir))
        {
            Directory.Delete(dataDir, true);
        }
    }

    // A component added to an inactive object gets its fields set before Awake, as a scene's would.
    protected static T Make<T>(string name, Action<T> setup = null) where T : Component
    {
        var go = new GameObject(name);
        // While the object is inactive, AddComponent does not run Awake yet.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        // A null setup leaves every field at its default.
        setup?.Invoke(c);
        // Activation runs Awake and OnEnable with the fields setup has already set.
        go.SetActive(true);
        return c;
    }

    // A component on a new child object of the parent.
    protected static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        // Parented before AddComponent, so the component's Awake already sees its parent.
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// wait is yielded as is, and its meaning is left to whoever runs the enumerator: tests pass
    /// null for a per-frame step and a float such as 0.1f for a timed one.
    /// </summary>
    protected static IEnumerator Count(List<int> log, int id, int steps, object wait = null)
    {
        for (int i = 0; i < steps; ++i)
        {
            // The log comes before the yield, so a step counts as soon as it starts, and an
            // enumerator stopped before its first run logs nothing.
            log.Add(id);
            yield return wait;
        }
    }
}

/// <summary>
/// Records the sender's name for each Hit, so tests can check which dispatcher delivered the action
/// and in what order.
/// </summary>
public class Receiver : MonoBehaviour
{
    public List<string> calls = new List<string>();

    public void Hit(Dispatcher sender)
    {
        calls.Add("Hit from " + sender.name);
    }
}

public class Emitter : Dispatcher
{
    public event Callback onFired;

    public void Fire()
    {
        // Raises whatever defaultEvents wired under the name "onFired"; in the dispatch test this
        // reaches Receiver.Hit with the emitter as sender.
        onFired(this);
    }
}

public class CoreTests : GameTest
{
    [Fact]
    public void ExampleLoadsTheLevelAndRunsFrames()
    {
        var output = new StringWriter();
        TextWriter stdout = Console.Out;
        // Console output is captured so the example's printed lines can be checked.
        Console.SetOut(output);
        try
        {
            // The entry point is invoked with no arguments.
            Assembly.Load("Example").EntryPoint.Invoke(null, new object[0]);
        }
        finally
        {
            // Restored in finally so an example that throws does not leave the console redirected
            // for later tests.
            Console.SetOut(stdout);
        }
        string text = output.ToString();
        // Contains matches substrings, so other output and its order do not matter.
        Assert.Contains("loaded level: level1", text);
        Assert.Contains("frame 181: ticker ticks 6, gears collected 3", text);
        Assert.Contains("block off its plane by 0.00", text);
        Assert.Contains("full game bought: False", text);
        Assert.Contains("ticker stopped: True, ticks 10", text);
        Assert.Contains("player at x 17.34", text);
        Assert.Contains("player stopped at x 17.79, jumped to y 2.45, landed at y -0.00 walking: True", text);
        Assert.Contains("gate open: True", text);
        Assert.Contains("breakable broken: solid False, shown True", text);
    }

    [Fact]
    public void UpdateMgrRunsSequencesAndUpdatersOnTheirClocks()
    {
        UpdateMgr mgr = Make<UpdateMgr>("Managers");
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        // One frame lets the manager and the camera finish their setup before anything is checked.
        Host.RunFrame();
        Assert.Equal(-1f, camera.GetComponent<Camera>().projectionMatrix.m22);

        var log = new List<int>();
        CoroutineHandle game = null, real = null, stopped = null;
        mgr.StartSequence(ref game, null, Count(log, 1, 10, 0.1f));
        mgr.StartSequence(ref real, null, Count(log, 2, 10, 0.1f), SequenceType.RealTime);
        mgr.StartSequence(ref stopped, null, Count(log, 3, 10));
        // Stopped before any frame ran, so id 3 is never logged.
        mgr.StopSequence(stopped);

        Time.timeScale = 0f;
        // Game time is frozen, so id 1 logs its first step and then waits forever. Real time moves
        // 0.05 s per frame, so each 0.1 s wait takes 2 frames, and 12 frames give 6 steps of id 2.
        Host.RunFrames(12, 0.05f);
        Assert.Equal(1, log.Count(i => i == 1));
        Assert.Equal(6, log.Count(i => i == 2));
        Assert.DoesNotContain(3, log);

        var updater = new GameObject("Paused updater");
        // Inactive, so updateWhilePaused is set before Awake.
        updater.SetActive(false);
        var su = updater.AddComponent<StaggeredUpdater>();
        su.updateWhilePaused = true;
        updater.SetActive(true);
        Host.RunFrame();
        // timeScale is still 0, yet the paused-time updater runs one step in each of the next 2
        // frames.
        su.StartCoroutine(Count(log, 4, 10));
        Host.RunFrames(2);
        Assert.Equal(2, log.Count(i => i == 4));
    }

    [Fact]
    public void StaggeredUpdaterSpreadsEnumeratorsOverFrames()
    {
        Make<UpdateMgr>("Managers");
        // Two updates per frame at most.
        StaggeredUpdater su = Make<StaggeredUpdater>("Updater", u => u.maxUpdatesPerFrame = 2);
        Host.RunFrame();

        var log = new List<int>();
        su.StartCoroutine(Count(log, 1, 2));
        su.StartCoroutine(Count(log, 2, 2));
        su.StartCoroutine(Count(log, 3, 2));
        // Three enumerators are waiting, but only two steps fit in one frame.
        Host.RunFrame();
        Assert.Equal(2, log.Count);
        // Six steps in all at two per frame need three frames, so five more frames let each
        // enumerator finish both of its steps.
        Host.RunFrames(5);
        Assert.Equal(new[] { 2, 2, 2 }, new[] { 1, 2, 3 }.Select(id => log.Count(i => i == id)));

        var helper = new StaggeredUpdaterHelper(su, Count(log, 5, 100));
        StaggeredUpdaterHelper.OnEnable(helper);
        // The helper's enumerator is the only one running, so 3 frames give 3 steps, and none
        // follow after OnDisable.
        Host.RunFrames(3);
        StaggeredUpdaterHelper.OnDisable(helper);
        Host.RunFrames(3);
        Assert.Equal(3, log.Count(i => i == 5));

        // Enabling leaves another live enumerator running; disabling stops the helper's even
        // behind a finished one that the walk has not unlinked yet.
        su.StartCoroutine(Count(log, 6, 1));
        StaggeredUpdaterHelper.OnEnable(helper);
        // Two frames add 2 steps to the helper's earlier 3, making 5, while id 6 logs its single
        // step.
        Host.RunFrames(2);
        StaggeredUpdaterHelper.OnDisable(helper);
        Host.RunFrames(3);
        Assert.Equal(1, log.Count(i => i == 6));
        Assert.Equal(5, log.Count(i => i == 5));

        // Stopping a node that has already ended leaves the ring's count right.
        StaggeredUpdater.Node ended = su.StartCoroutine(Count(log, 7, 1));
        Host.RunFrames(3);
        // The node ran its one step three frames ago, so it has already ended when it is stopped.
        su.StopUpdating(ended);
        su.StartCoroutine(Count(log, 8, 2));
        Host.RunFrames(3);
        Assert.Equal(2, log.Count(i => i == 8));
    }

    [Fact]
    public void HandlesWaitPauseAndZombifyTheirChain()
    {
        UpdateMgr mgr = Make<UpdateMgr>("Managers");
        Host.RunFrame();
        var log = new List<int>();
        // Each step waits 1 s; at 0.05 s a frame, 30 frames (1.5 s) allow steps at 0 s and 1 s.
        CoroutineHandle inner = CoroutineHandle.Run(Count(log, 1, 100, 1.0f));
        // The outer handle waits on the inner one, so it cannot log 9 while the inner runs.
        CoroutineHandle outer = CoroutineHandle.Run(WaitFor(inner, log));
        Host.RunFrames(30, 0.05f);
        Assert.Equal(new[] { 1, 1 }, log);

        outer.Pause(true);
        Assert.True(outer.IsValid);
        Assert.False(outer.IsActive);
        // Cancelling the outer handle also invalidates the inner one it waits on.
        outer.Cancel();
        Assert.False(inner.IsValid);
        // Three more seconds pass with no new entries, so the chain is fully stopped.
        Host.RunFrames(60, 0.05f);
        Assert.Equal(new[] { 1, 1 }, log);

        var target = new GameObject("Target");
        CoroutineHandle owned = null;
        // target is passed as the sequence's owner.
        mgr.StartSequence(ref owned, target, Count(log, 2, 100));
        Host.RunFrame();
        UnityEngine.Object.Destroy(target);
        // After the owner is destroyed, the sequence is invalid and has logged only its first
        // step.
        Host.RunFrames(2);
        Assert.False(owned.IsValid);
        Assert.Equal(1, log.Count(i => i == 2));
    }

    /// <summary>
    /// Yielding a handle makes the runner wait for it, and 9 is logged only once it ends.
    /// </summary>
    static IEnumerator WaitFor(CoroutineHandle other, List<int> log)
    {
        yield return other;
        log.Add(9);
    }

    [Fact]
    public void RealTimeKeepsItsStepAndSlotsAcrossLevels()
    {
        Host.RegisterScene("a", () => Make<RealTime>("RealTime").fixedDeltaTime = 0.01f);
        Host.RegisterScene("b", () => { });
        // Loading "b" after "a" checks that the RealTime object and its fixed step survive a level
        // change.
        Application.LoadLevel("a");
        Application.LoadLevel("b");
        RealTime rt = UnityEngine.Object.FindObjectOfType<RealTime>();
        Assert.NotNull(rt);
        Assert.Equal(0.01f, Time.fixedDeltaTime);

        Host.RunFrames(4, 0.3f);
        // A private buffer read by reflection; each of its 360 slots must equal 0.2 to three
        // decimal places.
        var deltas = (float[])typeof(RealTime).GetField("mCategorizedDeltas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rt);
        Assert.Equal(360, deltas.Length);
        Assert.All(deltas, d => Assert.Equal(0.2f, d, 3));

        Host.RunFrame(4f); // long frames, as in a stall: no delta turns negative, no frame hangs
        Assert.All(deltas, d => Assert.InRange(d, 0f, 0.5f));
        Host.RunFrames(2, 4f);
    }

    [Fact]
    public void DispatcherRoutesEventsAndOutputsToActions()
    {
        Receiver receiver = Make<Receiver>("Receiver");
        Emitter emitter = Make<Emitter>("Emitter", e => e.defaultEvents = new[] {
            new Dispatcher.Event { name = "onFired", target = receiver.gameObject, actionName = "Hit" } });
        DynamicDispatcher relay = Make<DynamicDispatcher>("Relay", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "Relayed", target = receiver.gameObject, actionName = "Hit" } });

        // The C# event wired from defaultEvents yields "Hit from Emitter".
        emitter.Fire();
        // The expected list has one emitter hit, so this output under the event's name adds no
        // call.
        emitter.SendOutput("onFired");
        // The receiver sees the relay's name, not the emitter passed in.
        Dispatcher.Send(relay.gameObject, "Relayed", emitter);
        // An event name with no entry delivers nothing and does not throw.
        Dispatcher.Send(relay.gameObject, "Unknown", emitter);

        Assert.Equal(new[] { "Hit from Emitter", "Hit from Relay" }, receiver.calls);
    }

    [Fact]
    public void GameEventsReachTheirListenersWithTheirData()
    {
        GameEventMgr mgr = Make<GameEventMgr>("Events");
        var heard = new List<string>();
        GameEventCallback callback = (type, data, listenerData) => heard.Add(type + ":" + data + ":" + listenerData);
        mgr.ListenForEvent(GameEventType.CollectedGear, callback, "gear");
        // The same callback with different listener data: both registrations fire, in registration
        // order.
        mgr.ListenForEvent(GameEventType.CollectedGear, callback, "again");
        mgr.ListenForEvent(GameEventType.HitBumper, callback);

        mgr.TriggerEvent(GameEventType.CollectedGear, "5");
        // Removes both CollectedGear registrations, so the "6" trigger reaches no one.
        mgr.Unlisten(GameEventType.CollectedGear, callback);
        mgr.TriggerEvent(GameEventType.CollectedGear, "6");
        // No data and no listener data; concatenating null gives an empty string, hence
        // "HitBumper::".
        mgr.TriggerEvent(GameEventType.HitBumper);

        Assert.Equal(new[] { "CollectedGear:5:gear", "CollectedGear:5:again", "HitBumper::" }, heard);
    }

    [Fact]
    public void SingletonsAndHelpersDoTheirPart()
    {
        var logs = new List<string>();
        Application.RegisterLogCallback((text, stack, type) => logs.Add(type + " " + text));
        DebugUtils.Log("l");
        DebugUtils.Warning("w");
        DebugUtils.Error("e");
        // Each helper maps to the matching log type.
        Assert.Equal(new[] { "Log l", "Warning w", "Error e" }, logs);

        Host.RegisterScene("next", () => { });
        DontUnload kept = Make<DontUnload>("Kept");
        Make<DebugTimeControl>("Slow", d => d.timeScale = 0.5f);
        // Applied on creation, before any frame.
        Assert.Equal(0.5f, Time.timeScale);
        var child = new GameObject("Child");
        child.transform.parent = kept.transform;
        Make<TimeScale>("Force", t => t.timeScale = 2f).transform.parent = child.transform;
        // A frame lets the TimeScale two levels under kept force 2.
        Host.RunFrame();
        Assert.Equal(2f, Time.timeScale);
        Application.LoadLevel("next");
        // != null is used because Unity's overloaded equality reports destroyed objects as null,
        // while Assert.NotNull would not.
        Assert.True(kept != null);
        // Objects not marked to stay are gone after the level load.
        Assert.Null(GameObject.Find("Slow"));

        LayerHelper.SetLayerRecursively(kept, LayerHelper.kModal);
        Assert.Equal(13, child.layer);
        // Searches kept and all its descendants: only the grandchild "Force" has a TimeScale.
        Assert.Single(InterfaceHelper.GetInterfaceRecursivelyAndSelf<TimeScale>(kept.gameObject));

        int guiCalls = 0;
        OnGUICaller.Register(kept, () => ++guiCalls);
        Host.RunFrame();
        kept.enabled = false;
        Host.RunFrame();
        // Only the frame before disabling called the callback.
        Assert.Equal(1, guiCalls);
    }

    [Fact]
    public void DispatcherReachesAPrivateActionAsMessagesDo()
    {
        SimpleFloatFX floater = Make<SimpleFloatFX>("Floater", f => { f.rate = 0.25f; f.factor = 90; });
        Emitter emitter = Make<Emitter>("Switch", e => e.defaultEvents = new[] { new Dispatcher.Event { name = "onFired", target = floater.gameObject, actionName = "Pause" } });
        // The floater runs a frame before it is paused.
        Host.RunFrame();
        emitter.Fire();
        float y = floater.transform.localEulerAngles.y;
        Host.RunFrames(10);
        // The angle is unchanged after 10 frames, so the dispatched "Pause" took effect.
        Assert.Equal(y, floater.transform.localEulerAngles.y);
    }
}
