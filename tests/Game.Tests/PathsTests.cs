/*
 * Each test advances time with Host.RunFrame or RunFrames at a fixed step, so expected ratios and
 * positions follow from step times frame count. Send plays the part of a lever: it makes a fresh
 * Dispatcher whose single default event names the target and action, and dispatches it at once. In
 * the signal tests a Signal reads a generator's ratio, scales it and calls each sink by method
 * name, so generator, curve and mover are joined only through that object. Later tests cover
 * followers, planar instancers and the Tinkerer, checked by which instantiators end up enabled.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// Signals, generators and parametric paths, driven as a level wires them: dispatcher actions,
// signal bindings and frames.
public class PathsTests : GameTest
{
    static void Send(Component target, string action)
    {
        // The Lever object is left in the scene after dispatching; a later Send makes another.
        Make<Dispatcher>("Lever", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "pulled", target = target.gameObject, actionName = action } }).DispatchAction();
    }

    static Transform At(string name, Vector3 position, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        // Parent is set before position, so the given point is a world position whatever the
        // parent.
        t.parent = parent;
        t.position = position;
        return t;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void GeneratorsProduceTheirValuesOverTime()
    {
        Receiver done = Make<Receiver>("Done");
        LinearGenerator linear = Make<LinearGenerator>("Linear", g => { g.duration = 2f;
            // Both the play end and the rewind end report to the same receiver, so its call count
            // tells how many ends were reached.
            g.defaultEvents = new[] { new Dispatcher.Event { name = "onPlayEnd", target = done.gameObject, actionName = "Hit" },
                new Dispatcher.Event { name = "onRewindEnd", target = done.gameObject, actionName = "Hit" } }; });
        GlobalLinearGenerator global = Make<GlobalLinearGenerator>("Global", g => g.durations = new[] { 4f });
        OscillationGenerator cosine = Make<OscillationGenerator>("Cosine");
        FastOscillationGenerator sine = Make<FastOscillationGenerator>("Sine", f => f.resolution = 4);

        Send(linear, "PlayAndStop");
        // The action name carries the duration to pick, here 4 from the durations list.
        Send(global, "SetDurationTo4");
        Send(global, "PlayAndLoop");
        Host.RunFrames(2, 0.25f);
        Assert.Equal(1f, sine.value, 4); // a quarter turn: one step of four
        Host.RunFrame(0.25f);
        Assert.Equal(-1f, cosine.value, 4); // cos(2 pi * 0.5 s), the time before this frame
        Host.RunFrame(0.25f);
        Assert.Equal(-1f, sine.value, 4);
        Assert.Equal(0.5f, linear.ratio, 4); // 1 s of 2 s
        Assert.Equal(0.25f, global.ratio, 4); // 1 s of 4 s

        // Five more frames bring the total to 2.25 s, past the 2 s end. The linear ratio is held
        // at 1 and onPlayEnd is reported once.
        Host.RunFrames(5, 0.25f);
        Assert.Equal(1f, linear.ratio); // it stays at its end
        Assert.Equal(new[] { "Hit from Linear" }, done.calls);
        Send(linear, "RewindAndStop");
        // Ten frames, 2.5 s, are more than the 2 s needed to rewind from 1 to 0; onRewindEnd adds
        // the second call.
        Host.RunFrames(10, 0.25f);
        Assert.Equal(0f, linear.ratio); // and at its start
        Assert.Equal(2, done.calls.Count);
    }

    [Fact]
    public void GeneratorsTakeDotDurationsOnAnyCultureAndRunForwardAfterASeesaw()
    {
        Receiver done = Make<Receiver>("Done");
        GlobalLinearGenerator global = Make<GlobalLinearGenerator>("Global", g => g.durations = new[] { 0.5f });
        LinearGenerator linear = Make<LinearGenerator>("Linear", g => { g.durations = new[] { 0.5f };
            g.defaultEvents = new[] { new Dispatcher.Event { name = "onPlayEnd", target = done.gameObject, actionName = "Hit" } }; });
        CultureInfo before = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma; // a device that writes 0,5
        // Both parse their duration from the action name while this culture is current. The old
        // culture is restored in finally, so later tests are unaffected even if a Send throws.
        try { Send(global, "SetDurationTo0.5"); Send(linear, "SetDurationTo0.5"); }
        finally { CultureInfo.CurrentCulture = before; }
        Assert.Equal(0.5f, global.duration);
        Assert.Equal(0.5f, linear.duration);

        Send(global, "SeesawLoop");
        Send(linear, "SeesawLoop");
        Host.RunFrames(3, 0.2f); // up to 1.2, one bounce back to 0.8
        // From 0.8 the global generator switches to looping forward and the linear one to playing
        // forward and stopping.
        Send(global, "PlayAndLoop");
        Send(linear, "PlayAndStop");
        Host.RunFrames(2, 0.2f);
        Assert.Equal(0.6f, global.ratio, 4); // on past 1 to 0.2, then 0.6
        Host.RunFrames(2, 0.2f);
        // Each 0.2 s frame adds 0.4 of a 0.5 s duration, so the linear generator passes 1 and
        // stops. Only one Hit is logged in total across the seesaw bounce and the forward run.
        Assert.Equal(new[] { "Hit from Linear" }, done.calls);
    }

    [Fact]
    public void CurvesGivePositionDerivativeAndArcLength()
    {
        // Control points: P0 (0, 0, 0), P1 (1, 2, 0) from the right handle, P2 (3, 2, 0) from the
        // next node's left handle, P3 (4, 0, 0).
        CubicSpline spline = Make<CubicSpline>("Spline", s => { s.transform.position = new Vector3(10, 0, 0);
            s.nodes = new[] { new BezierNode { pos = Vector3.zero, rhandle = new Vector3(1, 2, 0) },
                new BezierNode { lhandle = new Vector3(3, 2, 0), pos = new Vector3(4, 0, 0) } }; });
        Circle circle = Make<Circle>("Circle", c => { c.turnAmount = 1; c.transform.localScale = Vector3.one * 2; });
        Line first = Make<Line>("First", l => { l.start = At("A", Vector3.zero); l.end = At("B", new Vector3(3, 0, 0)); });
        // The second line starts at the first one's end transform, so the two segments join at (3,
        // 0, 0).
        Line second = Make<Line>("Second", l => { l.start = first.end; l.end = At("C", new Vector3(3, 1, 0)); });
        CompositeSpline path = Make<CompositeSpline>("Path", c => c.segments = new Parametric[] { first, second });
        Host.RunFrame();

        Vector3 pos, deriv;
        // (P0 + 3 P1 + 3 P2 + P3) / 8 and 3/4 (P1 - P0) + 3/2 (P2 - P1) + 3/4 (P3 - P2), moved by (10, 0, 0)
        spline.GetPositionAndDerivAt(0.5f, out pos, out deriv);
        // x: (0 + 3 + 9 + 4) / 8 = 2 and y: (0 + 6 + 6 + 0) / 8 = 1.5, then shifted by 10 in x.
        Near(new Vector3(12, 1.5f, 0), pos);
        // x: 0.75 + 3 + 0.75 = 4.5; y: 1.5 + 0 - 1.5 = 0.
        Near(new Vector3(4.5f, 0, 0), deriv);
        circle.GetPositionAndDerivAt(0.25f, out pos, out deriv);
        Near(new Vector3(0, 2, 0), pos);
        // Scale 2 makes the radius 2, so one full turn is 2 pi × 2 = 4 pi long.
        Assert.InRange(circle.arcLength, 4 * Mathf.PI - 1e-3f, 4 * Mathf.PI + 1e-3f);
        // The first segment takes 3/4 of the way: u = 0.5 is 2/3 along it; past the end stays at the end.
        path.GetPositionAndDerivAt(0.5f, out pos, out deriv);
        // 0.5 / 0.75 = 2/3 of the way from (0, 0, 0) to (3, 0, 0).
        Near(new Vector3(2, 0, 0), pos);
        path.GetPositionAndDerivAt(1.5f, out pos, out deriv);
        Near(new Vector3(3, 1, 0), pos);
    }

    [Fact]
    public void MoversFollowTheirCurvesOnASignal()
    {
        Line line = Make<Line>("Line", l => { l.start = At("A", Vector3.zero); l.end = At("B", new Vector3(4, 0, 0)); });
        ParametricKinematic body = Make<ParametricKinematic>("Body", k => { k.curve = line; k.useMovePosition = true;
            k.gameObject.AddComponent<Rigidbody>(); });
        TransformInterpolator lift = Make<TransformInterpolator>("Lift", t => { t.nodeFrom = At("Down", Vector3.zero);
            t.nodeTo = At("Up", new Vector3(0, 8, 0)); });
        LinearGenerator lever = Make<LinearGenerator>("Lever");
        // The signal multiplies the lever's ratio by 0.25 before calling each sink by name.
        Make<Signal>("Signal", s => { s.isActive = true; s.scale = 0.25f;
            s.source = new Signal.SerializedCallback { target = lever.gameObject, methodName = "ratio" };
            s.sinks = new[] { new Signal.SerializedCallback { target = body.gameObject, methodName = "SetPositionAndOrientation" },
                new Signal.SerializedCallback { target = lift.gameObject, methodName = "Interpolate" } }; });

        // SetToEnd puts the lever's ratio at 1, so both sinks receive 0.25.
        Send(lever, "SetToEnd");
        Host.RunFrame(0.02f);
        // The lift goes a quarter of the way from (0, 0, 0) to (0, 8, 0): y = 2.
        Near(new Vector3(0, 2, 0), lift.transform.position);
        Near(Vector3.zero, body.transform.position); // moved at the next physics step
        Host.RunFrame(0.02f);
        // A quarter of the 4 long line is (1, 0, 0), and the body faces along the line, +x.
        Near(new Vector3(1, 0, 0), body.transform.position);
        Near(Vector3.right, body.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void ParametricTransformAndDynamicFollowTheirCurvesOnASignal()
    {
        Line line = Make<Line>("Line", l => { l.start = At("A", Vector3.zero); l.end = At("B", new Vector3(4, 0, 0)); });
        Transform lift = At("Lift", new Vector3(0, 5, 0));
        // The placer is a child of Lift; the asserts read Lift itself, which ends at the curve
        // point.
        ParametricTransform placer = Make<ParametricTransform>("Placer", p => { p.transform.parent = lift; p.curve = line; });
        ParametricDynamic body = Make<ParametricDynamic>("Body", d => { d.curve = line; d.gameObject.AddComponent<Rigidbody>().useGravity = false; });
        LinearGenerator lever = Make<LinearGenerator>("Lever");
        Make<Signal>("Signal", s => { s.isActive = true; s.scale = 0.25f; s.forceUpdateEveryFrame = true;
            s.source = new Signal.SerializedCallback { target = lever.gameObject, methodName = "ratio" };
            s.sinks = new[] { new Signal.SerializedCallback { target = placer.gameObject, methodName = "SetPositionAndOrientation" },
                new Signal.SerializedCallback { target = body.gameObject, methodName = "SetPosition" } }; });

        Send(lever, "SetToEnd");
        Host.RunFrame(0.02f); // the body's velocity heads for u = 0.25 in one step
        Near(new Vector3(1, 0, 0), lift.position);
        Near(Vector3.right, lift.forward);
        // The velocity is the distance to the target over one step: 1 unit / 0.02 s = 50 in x.
        Near(new Vector3(50, 0, 0), body.GetComponent<Rigidbody>().velocity);
        Host.RunFrame(0.02f);
        // After the step the dynamic body stands at u = 0.25, which is (1, 0, 0).
        Near(new Vector3(1, 0, 0), body.transform.position);
    }

    [Fact]
    public void TreadmillCarriesThePlayerAlongItsPathWhileInside()
    {
        Make<UpdateMgr>("Managers");
        Cordy player = CordyTests.MakePlayer();
        player.gameObject.tag = "Player";
        Receiver done = Make<Receiver>("Done");
        Line belt = Make<Line>("Belt", l => { l.start = At("S", new Vector3(-1, 0, 0)); l.end = At("E", new Vector3(1, 0, 0)); });
        // The trigger's entry and exit are sent to its PlayerTrigger by hand rather than left to
        // physics.
        TreadmillGenerator mill = Make<TreadmillGenerator>("Treadmill", t => { t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.transform.position = new Vector3(0, 50, 0); t.parametricSpeedHint = belt; t.requireGrounded = false;
            t.defaultEvents = new[] { new Dispatcher.Event { name = "onReachEnd", target = done.gameObject, actionName = "Hit" } }; });
        var trigger = mill.GetComponent<PlayerTrigger>();
        Host.RunFrame(0.02f);

        // fixedTime counts physics steps, which need not match the 30 frames, so the expectation
        // is based on steps taken.
        float x = player.transform.position.x, start = Time.fixedTime;
        trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Host.RunFrames(30, 0.02f);
        // 1 unit a second along a belt 2 long: 0.01 of it a physics step
        int steps = Mathf.RoundToInt((Time.fixedTime - start) / 0.02f);
        // Each step moves the player 0.02 in x, 1 unit per second at 0.02 s per step.
        Assert.Equal(x + 0.02f * steps, player.transform.position.x, 3);
        Assert.Same(belt, player.involuntaryParametric);
        Assert.Equal(0.01f * steps, player.involuntaryParametricUV, 3);
        Assert.Empty(done.calls);

        // 130 frames of 0.02 s are 2.6 s in all, past the 2 s the belt takes at 1 unit a second.
        Host.RunFrames(100, 0.02f); // the belt's end: carried 2 in all, reported once
        Assert.Equal(x + 2, player.transform.position.x, 3);
        Assert.Equal(new[] { "Hit from Treadmill" }, done.calls);

        trigger.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Host.RunFrames(2, 0.02f);
        // Two frames after leaving, the player is no longer tied to the belt.
        Assert.Null(player.involuntaryParametric);
    }

    [Fact]
    public void FollowersTrackTheirTargets()
    {
        Transform root = At("Root", new Vector3(10, 0, 0));
        // Root is turned 90 degrees about z, which maps (x, y) to (-y, x).
        root.rotation = Quaternion.AngleAxis(90, Vector3.forward);
        Transform target = At("Target", Vector3.zero);
        target.localPosition = new Vector3(1, 2, 0);
        Follower follower = Make<Follower>("Follower", f => { f.transform.parent = root; f.target = target; });
        FollowerGlobal global = Make<FollowerGlobal>("Global", f => f.target = target);
        Host.RunFrame();
        // The follower copies the target's local position (1, 2, 0) under Root: turned to (-2, 1,
        // 0), plus Root's (10, 0, 0).
        Near(new Vector3(8, 1, 0), follower.transform.position); // (1, 2, 0) turned a quarter about z
        // The global follower copies the world position.
        Near(new Vector3(1, 2, 0), global.transform.position);

        target.localPosition = new Vector3(0, 3, 0);
        target.rotation = Quaternion.AngleAxis(30, Vector3.up);
        Host.RunFrame();
        // (0, 3, 0) turns to (-3, 0, 0), plus 10 in x.
        Near(new Vector3(7, 0, 0), follower.transform.position);
        Near(new Vector3(0, 3, 0), global.transform.position);
        // The global follower also takes the target's 30 degree turn about y.
        Near(target.rotation * Vector3.forward, global.transform.rotation * Vector3.forward);

        Object.Destroy(target.gameObject);
        Host.RunFrames(2);
        // Both followers are expected to destroy themselves once their target is gone; Unity's ==
        // reports a destroyed object as null.
        Assert.True(follower == null && global == null);
    }

    [Fact]
    public void InstancersPlaceTheirInstances()
    {
        Transform bush = At("Bush", Vector3.zero);
        bush.gameObject.AddComponent<Collider>();
        // The bush template carries a collider, an ObscuringMesh and a renderer so the test can
        // see which parts the instantiator strips.
        bush.gameObject.AddComponent<ObscuringMesh>();
        bush.gameObject.AddComponent<Renderer>();
        PlanarInstantiator decor = Make<PlanarInstantiator>("Decor", p => { p.transform.position = new Vector3(0, 5, 0);
            // Under the decor plane at height 5, the bush sits 2 above, at world height 7.
            bush.parent = p.transform; bush.localPosition = new Vector3(0, 2, 0);
            p.isDecoration = true; p.level = 1; p.spawnInfo = new[] { new PlanarStream.SpawnInfo { template = bush } }; });
        PlanarInstantiator far = Make<PlanarInstantiator>("Far", p => { p.level = 2; p.spawnInfo = new PlanarStream.SpawnInfo[0]; });
        Instantiator near = Make<Instantiator>("Near", i => { i.id = 1; i.enabled = false; });
        Instantiator distant = Make<Instantiator>("Distant", i => { i.id = 2; i.enabled = false; });
        // A partner with an active connection, a pause manager, a monster and a Tinkerer complete
        // the scene the instantiators run in.
        Make<Partner>("Partner").synNode.connectionActive = true;
        Make<PauseManager>("Pause");
        Monster monster = Make<Monster>("Monster");
        Make<Tinkerer>("Tinkerer");
        Host.RunFrames(2);

        Assert.Equal("Fake_Bush", bush.name);
        Assert.Equal("FakePrefabs", bush.parent.name);
        Assert.Equal(-8f, bush.localPosition.y); // 10 below the plane's side it was on
        Assert.True(bush.GetComponent<Collider>() == null && bush.GetComponent<ObscuringMesh>() == null);
        Assert.Equal(0f, bush.GetComponent<Renderer>().material.color.a);
        // Only id 1 is on at first; id 2 is enabled later, when plane 2 begins.
        Assert.True(near.enabled && !distant.enabled);

        var stream = decor.GetComponent<PlanarStream>();
        var instances = new PlanarStream.Instances { mask = new byte[3] };
        foreach (var p in new[] { new Vector3(1, 4, 0), new Vector3(2, 6, 0), new Vector3(3, 5, 0) })
        {
            instances.items.Add(new PlanarStream.Instance { worldPoint = p, sourceIndex = instances.count });
        }
        stream.instances = new[] { instances };
        decor.ShowPlane();
        Host.RunFrame();
        // With the plane at height 5, the points at y 4 and 5 show (1) and the one at y 6 is
        // hidden (0).
        Assert.Equal(new byte[] { 1, 0, 1 }, instances.mask); // the one above the plane is hidden
        decor.HidePlane();
        // HidePlane clears every mask entry at once, without a frame.
        Assert.Equal(new byte[] { 0, 0, 0 }, instances.mask);

        Host.RunFrames(60, 0.1f); // the next plane after 5 s
        Assert.True(distant.enabled);
        Assert.Equal(2, monster.satisfyReport.planeNumber);

        var mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up } };
        // An empty list of matrices is passed with an empty target mesh. The source mesh is then
        // expected to have normals and uvs filled.
        MeshExtrusion.ExtrudeMesh(mesh, new Mesh(), new Matrix4x4[0], false);
        Near(Vector3.forward, mesh.normals[2]);
        Assert.Equal(1 / 3f, mesh.uv[0].x, 5);
    }

    [Fact]
    public void TinkererTurnsOffEveryInstantiatorSharingAHiddenOnesId()
    {
        PlanarInstantiator plane = Make<PlanarInstantiator>("Plane", p => { p.level = 1; p.spawnInfo = new PlanarStream.SpawnInfo[0]; });
        // The hidden instantiator belongs to the plane and has its renderer off; the twin shares
        // id 3 but sits outside the plane.
        Make<Instantiator>("Hidden", i => { i.id = 3; i.transform.parent = plane.transform; i.gameObject.AddComponent<Renderer>().enabled = false; });
        Instantiator twin = Make<Instantiator>("Twin", i => i.id = 3);
        Make<Partner>("Partner").synNode.connectionActive = true;
        Make<PauseManager>("Pause");
        Make<Monster>("Monster");
        var box = new Bounds(Vector3.zero, Vector3.one);
        // The current room and its one neighbour share the same unit bounds at the origin.
        Make<Tinkerer>("Tinkerer", t => { t.currentRoom = Make<Room>("Room", r => r.bounds = box).gameObject;
            t.neighbors = new[] { Make<Room>("Next", r => r.bounds = box) }; });
        Host.RunFrames(3);
        // Three frames on, the twin is off because it shares an id with the hidden one.
        Assert.False(twin.enabled);
    }

    [Fact]
    public void PausedLinearGeneratorCarriesOnWhenUnpaused()
    {
        LinearGenerator linear = Make<LinearGenerator>("Linear", g => g.duration = 2f);
        Send(linear, "PlayAndStop");
        // Four 0.25 s frames are 1 s: half of 2 s.
        Host.RunFrames(4, 0.25f);
        Send(linear, "Pause");
        Host.RunFrames(4, 0.25f);
        // A second of paused frames leaves the ratio at 0.5.
        Assert.Equal(0.5f, linear.ratio, 4);
        Send(linear, "Unpause");
        Host.RunFrames(2, 0.25f);
        // Half a second more after Unpause adds 0.25: 0.75.
        Assert.Equal(0.75f, linear.ratio, 4);
    }
}
