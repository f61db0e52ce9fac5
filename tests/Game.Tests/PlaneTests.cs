/*
 * Covers bodies held to a plane and the physics props around them: plane switching at toggles,
 * blocks returning to their plane, pullable carts, conveyors, water, traps, moving platforms, a
 * rolling surface, velocity and spin tuning, the velocity linearizer, spring pads, the
 * PlaneWrapper's plane-space view, the player's pull controller, one-way platforms and a player
 * turning at a corner. Each test builds objects with Make or MakeBody, delivers trigger and
 * collision messages with Touch or SendMessage, advances frames with Host (often at a fixed 0.02 s
 * step), then asserts on rigidbody state and transforms. MakeBody leaves every body it makes with
 * gravity off, and Touch makes sure the touching object has a collider to pass.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlaneTests : GameTest
{
    // The body a plane toggle switches when it asks to, as the character does on a corner.
    public class TogglingBody : PlaneBody
    {
        /// <summary>
        /// Raises the inherited mWantsToggle flag, which a toggle the body is touching is then
        /// expected to act on within two frames.
        /// </summary>
        public void AskToToggle()
        {
            mWantsToggle = 1;
        }
    }

    // A body with its rigidbody, free of gravity (there is no ground to stand on here).
    static T MakeBody<T>(string name, Vector3 position) where T : Component
    {
        // Reuses a Rigidbody the component already has (for T = Rigidbody, the component itself)
        // and adds one otherwise, so the returned body always has a rigidbody with gravity off,
        // placed at the given position.
        return Make<T>(name, c =>
        {
            c.transform.position = position;
            (c.GetComponent<Rigidbody>() ?? c.gameObject.AddComponent<Rigidbody>()).useGravity = false;
        });
    }

    static void Touch(Component receiver, Component other, string message = "OnTriggerEnter")
    {
        // Messages go out with DontRequireReceiver, so a receiver without the handler raises no
        // error; the other object's own collider is passed if it has one, otherwise a BoxCollider
        // is added to it first and stays on it.
        receiver.SendMessage(message, other.GetComponent<Collider>() ?? other.gameObject.AddComponent<BoxCollider>(), SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void BodyKeepsToItsPlaneSwitchesAtTogglesAndIgnoresOnRequest()
    {
        TogglingBody body = MakeBody<TogglingBody>("Body", new Vector3(1, 2, 0.5f));
        body.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.forward));
        // Snap moves the body onto its plane, dropping the 0.5 it sat off z = 0.
        body.Snap();
        Assert.Equal(new Vector3(1, 2, 0), body.body.position);

        PlaneToggle corner = Make<PlaneToggle>("Corner", t => { t.degrees1 = 0; t.degrees2 = 90; });
        Host.RunFrame();
        Touch(corner, body);
        body.AskToToggle();
        Host.RunFrames(2);
        // Vector3 == compares within Unity's small tolerance, so the rotated normal and facing
        // match despite rounding; after the switch the body's forward points opposite the new
        // plane's normal.
        Assert.True(Vector3.right == body.plane.normal);
        Assert.True(Vector3.right == -body.transform.forward);

        body.IgnorePlane(null);
        body.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));
        Plane kept;
        // While the plane is ignored, GetPlane reports none, and the plane set in the meantime is
        // not kept: restoring brings back the right-facing plane from the corner.
        Assert.False(body.GetPlane(out kept));
        body.RestorePlane(null);
        Assert.True(body.GetPlane(out kept));
        Assert.True(Vector3.right == kept.normal);

        // The arc centre (1, 2, −5) is 5 from the body; after touching the turn and snapping, the
        // body must lie on the radius-4 circle, and leaving the turn leaves it with a
        // forward-facing plane.
        PlaneArcToggle turn = Make<PlaneArcToggle>("Turn", t => { t.radius = 4; t.transform.position = new Vector3(1, 2, -5); });
        Host.RunFrame();
        Touch(turn, body);
        body.Snap();
        Assert.Equal(4f, Vector3.Distance(body.body.position, new Vector3(1, 2, -5)), 3);
        Touch(turn, body, "OnTriggerExit");
        Assert.True(Vector3.forward == body.plane.normal);
    }

    [Fact]
    public void BlockReturnsToItsPlaneUnlessPushed()
    {
        // The block starts 10 units off its plane, which is z = 0.
        Block block = MakeBody<Block>("Block", new Vector3(0, 0, 10));
        block.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));
        var rotor = new GameObject("Rotor");
        rotor.transform.parent = block.transform;

        AutoPusher pusher = Make<AutoPusher>("Pusher");
        // While the pusher touches it, the block holds at z 10 for 30 frames.
        Touch(pusher, block);
        Host.RunFrames(30);
        Assert.Equal(10f, block.body.position.z, 3);

        block.RemovePusher();
        // Once released, it starts back slowly, still within half a unit after ten frames, and is
        // on its plane after 200 more, by which time a RotorShockWave copy exists.
        Host.RunFrames(10);
        Assert.InRange(block.body.position.z, 9.5f, 10f);
        Host.RunFrames(200);
        Assert.Equal(0f, block.body.position.z, 3);
        Assert.NotNull(GameObject.Find("RotorShockWave(Clone)"));

        var player = MakeBody<CordyPlaneMan>("Player", new Vector3(0, 0, 5));
        // The same pusher gives the player an upward speed of 10 within two frames.
        Touch(pusher, player);
        Host.RunFrames(2);
        Assert.Equal(10f, player.GetComponent<Rigidbody>().velocity.y, 3);
    }

    class Hand : IPuller
    {
        public Vector3 LinearVelocity { get { return new Vector3(2, 0, 0); } }
    }

    [Fact]
    public void PullableBlockFollowsItsPullerOnItsWheels()
    {
        var ground = new GameObject("Ground", typeof(BoxCollider));
        ground.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        PullableBlock block = MakeBody<PullableBlock>("Cart", new Vector3(0, 1, 0));
        // The ground's top is at y 0.5 and the wheel sits at y 0.7, with the cart's own box a
        // trigger; after three frames the cart must report itself grounded.
        block.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        var wheel = new GameObject("Wheel", typeof(WheelCollider));
        wheel.transform.parent = block.transform;
        wheel.transform.localPosition = new Vector3(0, -0.3f, 0);
        block.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));
        block.transform.rotation = Quaternion.Euler(0, 20, 0);
        Host.RunFrames(3);
        Assert.True(((IPullable)block).IsGrounded);
        // Turned from 20 degrees back to face its plane, the block's tracked yaw follows it down.
        Host.RunFrames(10, 0.02f);
        // Re-applying its own plane must then leave the cart facing +z.
        block.SetPlane(block.Plane);
        Assert.True(Vector3.forward == block.transform.forward);

        block.EnablePull(true, new Hand());
        Host.RunFrames(60);
        // Pulled at the hand's 2 units/s for 60 frames of 1/60 s, the cart moves 2 along x; once
        // released it turns kinematic and stays there.
        Assert.Equal(2f, block.body.position.x, 1);
        block.EnablePull(false, null);
        Host.RunFrames(10);
        Assert.True(block.body.isKinematic);
        Assert.Equal(2f, block.body.position.x, 1);
    }

    [Fact]
    public void SurfacesCarryScrollFloatAndTrapBodies()
    {
        Conveyor belt = Make<Conveyor>("Belt", c => c.gameObject.AddComponent<MeshRenderer>());
        Host.RunFrames(50, 0.02f);
        // Fifty 0.02 s frames make one second, after which the belt's texture offset must read −4
        // on y.
        Assert.Equal(-4f, belt.GetComponent<MeshRenderer>().material.mainTextureOffset.y, 3);

        Make<UpdateMgr>("Managers");
        Host.RunFrame();
        WaterRegion water = Make<WaterRegion>("Water", w =>
        {
            w.gameObject.AddComponent<BoxCollider>().size = new Vector3(10, 4, 10);
            w.gameObject.AddComponent<CollisionListener>();
        });
        Block floater = MakeBody<Block>("Floater", new Vector3(0, -1, 0));
        floater.body.useGravity = true;
        // The floater starts 1 below the water's centre, inside its 10 × 4 × 10 box, with gravity
        // on; after the touch it must be rising within 0.6 s.
        Touch(water, floater);
        Host.RunFrames(30, 0.02f);
        Assert.True(floater.body.velocity.y > 0);
        // Switched off, the water no longer lifts; switched on again, it does.
        water.enabled = false;
        float rising = floater.body.velocity.y;
        Host.RunFrames(10, 0.02f);
        Assert.True(floater.body.velocity.y < rising);
        water.enabled = true;
        rising = floater.body.velocity.y;
        Host.RunFrames(10, 0.02f);
        Assert.True(floater.body.velocity.y > rising);

        CircleTrapRegion trap = Make<CircleTrapRegion>("Trap", t => t.radius = 2);
        Block caught = MakeBody<Block>("Caught", new Vector3(1, 0, 0));
        caught.body.useGravity = true;
        caught.body.velocity = new Vector3(10, 0, 0);
        // The trap is sent OnEnter rather than a trigger message; the body, moving at 10 along x
        // from 1 unit out, must end gravity-free on the radius-2 circle, and Clear gives it
        // gravity back.
        trap.SendMessage("OnEnter", caught.gameObject.AddComponent<SphereCollider>());
        Host.RunFrames(30, 0.02f);
        Assert.False(caught.body.useGravity);
        Assert.InRange(caught.body.position.magnitude, 1.9f, 2.01f);
        trap.Clear();
        Assert.True(caught.body.useGravity);

        var lift = new GameObject("Lift", typeof(BoxCollider));
        MoveWithPlatforms rider = MakeBody<MoveWithPlatforms>("Rider", new Vector3(0, 1, 0));
        Host.RunFrame();
        rider.SendMessage("OnCollisionEnter", new Collision { collider = lift.GetComponent<Collider>() });
        Host.RunFrame();
        lift.transform.position = new Vector3(2, 3, 0);
        Host.RunFrame();
        // Once the rider has touched the lift, moving the lift by (2, 3, 0) must carry the rider
        // by the same offset, from (0, 1, 0) to (2, 4, 0).
        Assert.True(new Vector3(2, 4, 0) == rider.transform.position);

        var sine = new RollingSineSurface { halfWidth = 10, flatDist = 1, magnitude = 2, limit = 1.5f, frequency = 1, speed = 0, contactBodies = new List<ContactBody>() };
        // The expected height at π/2 equals the limit 1.5, below the magnitude 2; 9.5 lies within
        // flatDist 1 of the half width 10, where the height is expected to be 0.
        Assert.Equal(1.5f, sine.GetLocalYAt(Mathf.PI / 2), 4);
        Assert.Equal(0f, sine.GetLocalYAt(9.5f));
    }

    [Fact]
    public void TuningLimitsSpinsAndSetsTheCentreOfMass()
    {
        VelocityLimiter limiter = MakeBody<VelocityLimiter>("Limited", Vector3.zero);
        limiter.maxSpeed = 3;
        // A speed of 10 (a 6-8-10 triangle) must be cut to the limit 3, while a limiter on a
        // resting body leaves its zero velocity alone.
        limiter.rigidbody.velocity = new Vector3(6, 8, 0);
        VelocityLimiter resting = MakeBody<VelocityLimiter>("Resting", Vector3.zero);
        InitialVelocity thrown = MakeBody<InitialVelocity>("Thrown", Vector3.zero);
        thrown.velocity = new Vector3(1, 2, 0);
        SimpleSpin spin = MakeBody<SimpleSpin>("Spinner", Vector3.zero);
        // Fifty 0.02 s frames are one second, so the plain spinner must end at 90 degrees of yaw.
        spin.rotationDegreesPerSecond = 90;
        // Turns for 0.5 s after a first 0.5 s, pausing 0.25 s before each turn.
        SimpleSpin pausing = MakeBody<SimpleSpin>("Pausing", Vector3.zero);
        pausing.rotationDegreesPerSecond = 90;
        pausing.degreesBetweenPauses = 45;
        pausing.pauseTime = 0.25f;
        CenterOfMass com = Make<CenterOfMass>("Weighted", c =>
        {
            c.gameObject.AddComponent<Rigidbody>();
            c.overrideCenterOfMass = true;
            c.center = new GameObject("Low").transform;
            // Low is at (0, −1, 0) and the weighted body at the origin, so the expected centre of
            // mass is (0, −1, 0).
            c.center.localPosition = new Vector3(0, -1, 0);
        });
        Physicsifier lego = Make<Physicsifier>("Lego", p => { p.mass = 2; p.constrainToPlane = true; p.addSphereCollider = true; });
        lego.Physicsify(null);
        // Its z velocity of 1 must not move it off z = 0, since it is constrained to its plane.
        lego.rigidbody.velocity = new Vector3(1, 0, 1);
        ExplodeOnContact bomb = Make<ExplodeOnContact>("Bomb", b => { b.delete = true; b.explosionParticlePrefab = new GameObject("Boom").transform; });
        // An empty collision is enough to make the bomb deactivate and leave a Boom copy.
        bomb.SendMessage("OnCollisionEnter", new Collision());
        HingeLocker leg = Make<HingeLocker>("Leg", h =>
        {
            h.lockAtMax = true;
            h.gameObject.AddComponent<Rigidbody>().angularVelocity = new Vector3(Mathf.PI / 2, 0, 0);
            // Spinning at π/2 rad/s, which is 90 degrees a second, the hinge passes its 30 degree
            // maximum within the second; there it must lock once, turn kinematic and read 30 to 32
            // degrees.
            h.gameObject.AddComponent<HingeJoint>().limits = new JointLimits { min = -10, max = 30 };
        });
        int locks = 0;
        leg.onLocked += d => ++locks;
        var host = new GameObject("Host");
        var hanging = new GameObject("Hanging", typeof(Rigidbody));
        hanging.transform.parent = host.transform;
        hanging.transform.localPosition = new Vector3(0, -1, 0);
        hanging.AddComponent<FakeHingeJoint>();
        // Moving the host after setup must bring the hanging child along, keeping it 1 below.
        host.transform.position = new Vector3(5, 0, 0);
        Host.RunFrames(50, 0.02f);

        Assert.Equal(1, locks);
        Assert.True(leg.rigidbody.isKinematic);
        Assert.InRange(leg.GetComponent<HingeJoint>().angle, 30f, 32f);
        Assert.True(new Vector3(5, -1, 0) == hanging.transform.position);
        Assert.Equal(3f, limiter.rigidbody.velocity.magnitude, 3);
        Assert.True(Vector3.zero == resting.rigidbody.velocity);
        Assert.True(new Vector3(1, 2, 0) == thrown.rigidbody.velocity);
        Assert.Equal(2f, lego.rigidbody.mass);
        Assert.Equal(0f, lego.transform.position.z);
        Assert.NotNull(lego.GetComponent<SphereCollider>());
        Assert.False(bomb.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.Equal(90f, spin.transform.eulerAngles.y, 0);
        Assert.InRange(pausing.transform.eulerAngles.y, 15f, 30f);
        Assert.True(new Vector3(0, -1, 0) == com.rigidbody.centerOfMass);
    }

    [Fact]
    public void LinearizerLimitsWhatItPushesByItsMass()
    {
        VelocityLinearizer pusher = MakeBody<VelocityLinearizer>("Pusher", Vector3.zero);
        pusher.factor = 0.5f;
        pusher.rigidbody.mass = 2.8f;
        VelocityLimiter crateA = MakeBody<VelocityLimiter>("CrateA", Vector3.right);
        VelocityLimiter crateB = MakeBody<VelocityLimiter>("CrateB", Vector3.left);
        Transform ground = new GameObject("Ground").transform;
        // Delivers a collision message to the pusher, adding a BoxCollider to the other object if
        // it has none; the ground is touched the same way as the crates.
        System.Action<string, Component> touch = (message, other) => pusher.SendMessage(message, new Collision { collider = other.GetComponent<Collider>() ?? other.gameObject.AddComponent<BoxCollider>() });
        touch("OnCollisionEnter", crateA);
        touch("OnCollisionEnter", crateB);
        touch("OnCollisionEnter", ground);
        Host.RunFrame();
        // With both crates and the ground in contact and mass 2.8, crate B's limit must read
        // 17.15; once the ground is left and the mass is 1.8, it must read 5.
        Assert.Equal(17.15f, crateB.maxSpeed, 3);

        // Leaving the ground keeps the limit, which follows the pusher's mass.
        touch("OnCollisionExit", ground);
        pusher.rigidbody.mass = 1.8f;
        Host.RunFrame();
        Assert.Equal(5f, crateB.maxSpeed, 3);

        // Once it has left both crates, touching one again limits nothing.
        touch("OnCollisionExit", crateB);
        touch("OnCollisionExit", crateA);
        touch("OnCollisionEnter", crateA);
        Host.RunFrame();
        Assert.Equal(-1f, crateA.maxSpeed);
    }

    [Fact]
    public void SpringPadLaunchesWhatLandsOnIt()
    {
        Jukebox jukebox = Make<Jukebox>("Jukebox");
        var platform = new GameObject("Platform", typeof(Rigidbody));
        platform.GetComponent<Rigidbody>().useGravity = false;
        SpringPad pad = Make<SpringPad>("Pad", p =>
        {
            p.transform.parent = platform.transform;
            p.power = 12;
            p.triggerOnlyOnFall = true;
            p.retractDelay = 0.1f;
            p.extendTime = 0.1f;
            p.retractTime = 0.1f;
            p.effect = SpringPad.EffectType.Spring;
            p.gameObject.AddComponent<BoxCollider>();
            new GameObject("plunger").transform.parent = p.transform;
        });
        int sproings = 0;
        pad.onSproing += d => ++sproings;
        Host.RunFrame();
        // The ball touches with its trigger; its solid feet below are what the pad's cast finds.
        Rigidbody ball = MakeBody<Rigidbody>("Ball", new Vector3(0, 1.2f, 0));
        var feet = new GameObject("Feet", typeof(BoxCollider));
        feet.GetComponent<BoxCollider>().size = Vector3.one * 0.4f;
        feet.transform.parent = ball.transform;
        // With the pad's unit box top at 0.5, the 0.4-unit feet centred at 1.2 − 0.5 = 0.7 have
        // their bottom exactly on it.
        feet.transform.localPosition = new Vector3(0, -0.5f, 0);
        var touch = ball.gameObject.AddComponent<SphereCollider>();
        touch.isTrigger = true;
        Touch(pad, touch);
        Host.RunFrames(30, 0.02f);

        Assert.Equal(1, sproings);
        // Gravity is off on the ball, so after one launch its upward speed stays at the pad's
        // power of 12.
        Assert.Equal(12f, ball.velocity.y, 3);
        // Back from the launch, the player collides with blocks again.
        var ignored = (HashSet<int>)typeof(Physics).GetField("sIgnoredLayerPairs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // A layer pair is keyed as the lower layer times 32 plus the higher; the character–blocks
        // key must be absent from the private ignored set, which is read by reflection.
        Assert.DoesNotContain(System.Math.Min(Layers.Character, Layers.Blocks) * 32 + System.Math.Max(Layers.Character, Layers.Blocks), ignored);
    }

    [Fact]
    public void PlaneWrapperMovesItsBodyInPlaneSpace()
    {
        PlaneBody body = MakeBody<PlaneBody>("Body", new Vector3(3, 1, 0));
        body.SetPlane(PlaneUtil.Normal_Plane(new Vector3(5, 0, 0), Vector3.right));
        PlaneWrapper plane = body.wrapper;
        // The plane passes through x 5 facing +x, so the body at (3, 1, 0) reads as plane position
        // (0, 1, −2), the last component matching its signed offset from the plane.
        Assert.True(new Vector3(0, 1, -2) == plane.pos);
        plane.pos = new Vector3(0, 1, 0);
        // Plane x runs along world z here; ax adds 1/s² along it and gravity counts twice.
        body.body.useGravity = true;
        plane.vel = new Vector3(2, 0, 0);
        plane.body.ax = 1;
        plane.body.gravityMultiplier = 2;
        Host.RunFrames(50, 0.02f);
        // After one second: 2 + 1 × 1 = 3 along plane x, and −9.81 × 2 × 1 = −19.62 on y.
        Assert.Equal(3f, plane.vel.x, 3);
        Assert.Equal(-19.62f, plane.vel.y, 2);
        // The expected point fits velocity being advanced before position each 0.02 s step: over n
        // = 1…50 the body travels 0.02 × Σ(2 + 0.02n) = 2.51 along z and 19.62 × 0.0004 × Σn =
        // 10.006 down, from y 1 to −9.006, staying at x 5.
        Assert.InRange(Vector3.Distance(new Vector3(5, -9.006f, 2.51f), body.body.position), 0f, 0.001f);
    }

    [Fact]
    public void PlayerTakesHoldOfABlockAndLetsGo()
    {
        Make<ButtonMgr>("Buttons");
        Host.SetKey(KeyCode.X, true);
        Cordy cordy = CordyTests.MakePlayer();
        // The pull hook is added but disabled, and the pull controller is initialised and
        // requested before any block is near, with X held down throughout.
        cordy.gameObject.AddComponent<PullHook>().enabled = false;
        CordyPull pull = cordy.gameObject.AddComponent<CordyPull>();
        pull.InitializeController(cordy);
        cordy.RequestController(pull, true);
        PullableBlock block = MakeBody<PullableBlock>("Cart", new Vector3(1, 0.5f, 0));
        block.pullMass = block.body.mass = 3;
        var blockCollider = block.gameObject.AddComponent<BoxCollider>();
        blockCollider.isTrigger = true;
        Child<WheelCollider>(block, "Wheel").transform.localPosition = new Vector3(0, -0.3f, 0);
        block.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));
        Host.RunFrames(5, 0.02f);
        cordy.SendMessage("OnSensorEnterOrStay", blockCollider);
        // Sensing the cart raises the player's stress mass to 9 and, five frames on, the cart is
        // dynamic; losing it returns the cart to kinematic and the stress mass to 1.
        Assert.Equal(9f, cordy.plane.body.stressMass);
        Host.RunFrames(5, 0.02f);
        Assert.False(block.body.isKinematic);

        cordy.SendMessage("OnSensorExit", blockCollider);
        Host.RunFrames(5, 0.02f);
        Assert.True(block.body.isKinematic);
        Assert.Equal(1f, cordy.plane.body.stressMass);

        ConstrainedPushBlock slab = Make<ConstrainedPushBlock>("Slab", b => b.pushMovement = new Interpolator { finalValue = new Vector3(0, 0, 3), Duration = 0.5f });
        int ends = 0;
        slab.onPushEnded += d => ++ends;
        Host.RunFrame();
        slab.SendMessage("OnCollisionEnter", new Collision { collider = cordy.GetComponent<Collider>() });
        // Forty 0.02 s frames are 0.8 s, past the 0.5 s push, so the slab must sit at its final
        // offset with one push ended.
        Host.RunFrames(40, 0.02f);
        Assert.True(new Vector3(0, 0, 3) == slab.transform.localPosition);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void OneWayPlatformLetsARisingBodyThroughAndHoldsItAfter()
    {
        var solid = new GameObject("Platform", typeof(BoxCollider)).GetComponent<BoxCollider>();
        // A unit box centred at 1.5 spans y 1 to 2.
        solid.transform.position = new Vector3(0, 1.5f, 0);
        OneWay oneWay = Make<OneWay>("OneWay", o =>
        {
            o.solidCollider = solid;
            o.passSensor = Child<TagTrigger>(o, "Pass");
            o.stopSensor = Child<TagTrigger>(o, "Stop");
            o.thruSpeed = 1;
        });
        CharacterBody jumper = MakeBody<CharacterBody>("Jumper", Vector3.zero);
        var feet = jumper.gameObject.AddComponent<SphereCollider>();
        jumper.body.useGravity = true;
        jumper.body.velocity = new Vector3(0, 9, 0);
        Host.RunFrame();

        Touch(oneWay.passSensor, feet);
        // Entering the pass sensor must switch the solid collider off at once.
        Assert.False(solid.enabled);
        Host.RunFrames(30, 0.02f);
        Touch(oneWay.stopSensor, feet);
        Touch(oneWay.passSensor, feet, "OnTriggerExit");
        // After 0.6 s, reaching the stop sensor and leaving the pass sensor switch the collider
        // back on; sixty frames later the jumper must be grounded at y 2, the box's top.
        Assert.True(solid.enabled);
        Host.RunFrames(60, 0.02f);
        Assert.True(jumper.IsGrounded);
        Assert.Equal(2f, jumper.transform.position.y, 2);
    }

    [Fact]
    public void PlayerRunningThroughAPlaneToggleTurnsOntoItsOtherPlane()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = CordyTests.MakePlayer();
        cordy.SetPlane(PlaneUtil.Normal_Plane(Vector3.zero, Vector3.back));
        PlaneToggle corner = Make<PlaneToggle>("Corner", t => { t.degrees1 = 180; t.degrees2 = 90; t.transform.position = new Vector3(1, 0, 0); });
        Host.SetKey(KeyCode.RightArrow, true);
        Host.RunFrames(20);
        Touch(corner, cordy);
        Host.RunFrames(2);
        // x is recorded two frames after the touch; from then on the player's normal must be +x, x
        // must stay where it was, and the run must carry the player past z 1.
        float x = cordy.transform.position.x;
        Host.RunFrames(20);
        Assert.True(Vector3.right == cordy.GetNormal());
        Assert.Equal(x, cordy.transform.position.x, 3);
        Assert.True(cordy.transform.position.z > 1f, "ran on to z " + cordy.transform.position.z);
    }
}
