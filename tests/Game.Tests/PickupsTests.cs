/*
 * Drives the pickups and interactive props (collectible gear, drop, throwable ball, gravity
 * socket, push button, outlet and plug, launch pad, teleport pair and Globals). Each test builds
 * its objects with Make, delivers the trigger and collision messages they react to through
 * SendMessage rather than real overlaps, advances time with Host, and asserts on transforms,
 * rigidbody state and counters. Route wires a named output in a component's defaultEvents to a
 * Receiver, so that receiver's calls list records each firing, as in "Hit from Gear". MakeBody
 * supplies a minimal tagged player where the full Cordy is not needed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PickupsTests : GameTest
{
    /// <summary>
    /// Names the output to listen for and targets the receiver's game object with its Hit action;
    /// the assertions on calls rely on each firing appearing there as a Hit entry naming the
    /// sender's object.
    /// </summary>
    static Dispatcher.Event Route(string output, Receiver receiver)
    {
        return new Dispatcher.Event { name = output, target = receiver.gameObject, actionName = "Hit" };
    }

    // A plain player: tagged, with a body and a collider.
    static Rigidbody MakeBody(Vector3 at)
    {
        var player = new GameObject("Player", typeof(Rigidbody), typeof(SphereCollider)) { tag = "Player" };
        player.transform.position = at;
        // Gravity is off so the body stays where it was placed while frames run; the launch pad
        // test turns it back on.
        player.GetComponent<Rigidbody>().useGravity = false;
        return player.GetComponent<Rigidbody>();
    }

    [Fact]
    public void GearFliesToThePlayerAndAwardsItsGearsOnce()
    {
        Make<UpdateMgr>("Managers");
        Make<GameEventMgr>("Events");
        Make<BillingMgr>("Billing");
        // An empty item table is enough, since only the purchase's gear bookkeeping and
        // onEarnedGears are checked.
        Purchase purchase = Make<Purchase>("Purchase", p => p.DB = new Purchase.ItemData[0]);
        FlurryHelper.StaticInitialize();
        // The count starts at 10, so one award of 5 must leave 15.
        GameStatusData.Inst = new GameStatusData { gearCount = 10 };
        Make<GameStatus>("Status");
        var reported = new List<int>();
        purchase.onEarnedGears += (gears, announcing) => reported.Add(gears);
        // Both the purchase's onEarnedGears and the CollectedGear game event append to one list,
        // so a single collection is expected to add exactly two entries of 5.
        GameEventMgr.Inst.ListenForEvent(GameEventType.CollectedGear, (type, data, listener) => reported.Add(int.Parse(data)));
        Cordy cordy = CordyTests.MakePlayer();
        cordy.tag = "Player";
        var awards = Make<Receiver>("Awards");
        var gear = Make<CollectibleGear>("Gear", g =>
        {
            g.gearEarnAmount = 5;
            g.defaultEvents = new[] { Route("gearEarnAward", awards) };
            g.gameObject.AddComponent<SphereCollider>();
            // The base child has a renderer and, after the first frame, must carry a RotorMotor.
            new GameObject("base", typeof(MeshRenderer)).transform.parent = g.transform;
        });
        var snap = gear.gameObject.AddComponent<SpringSnapFX>();
        snap.autoAddSnappers = true;
        snap.springStiffness = 100;
        snap.dampening = 10;
        // The tooth is added under base before the first frame; the last steps of this test check
        // that the snap effect scales it.
        new GameObject("tooth").transform.parent = gear.transform.Find("base");
        gear.transform.position = cordy.transform.position + new Vector3(3, 0, 0);
        Host.RunFrame();
        Assert.NotNull(gear.transform.Find("base").GetComponent<RotorMotor>());

        // The player's collider entering the gear's trigger is what starts the gear's flight.
        gear.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());
        // Steps of 0.48, 0.96 and 1.44 bring it from 3 away to 0.12, inside radius 0.5.
        Host.RunFrames(2);
        Assert.True(gear.gameObject.activeSelf);
        // Two frames in, the gear has taken only the first two steps: 3 − 0.48 − 0.96 = 1.56 from
        // the player, matched to one decimal place.
        Assert.Equal(3 - 0.48f - 0.96f, (gear.transform.position - cordy.transform.position).magnitude, 1);
        Host.RunFrames(5);

        // By now the gear has been collected: its object is inactive, the award output fired once,
        // both the status and saved counts grew by 5, and both listeners heard 5.
        Assert.False(gear.gameObject.activeSelf);
        Assert.Equal(new[] { "Hit from Gear" }, awards.calls);
        Assert.Equal(15, GameStatusData.Inst.gearCount);
        Assert.Equal(5, purchase.savedGearData.sync_gearCount.current);
        Assert.Equal(new[] { 5, 5 }, reported);

        // The snap is triggered by hand and the gear is reactivated for one frame, which must
        // leave the tooth's x scale below 1.
        snap.Snap(null);
        Transform tooth = gear.transform.Find("base/tooth");
        gear.gameObject.SetActive(true);
        Host.RunFrames(1);
        Assert.True(tooth.localScale.x < 1);
    }

    [Fact]
    public void DropIsCollectedByThePlayerOnce()
    {
        Cordy cordy = CordyTests.MakePlayer();
        var log = Make<Receiver>("Log");
        var effect = new GameObject("Sparkle").transform;
        var drop = Make<AppDrop>("Drop", d =>
        {
            d.collectionEffectPrefab = effect;
            d.analyticsData = "drop1";
            // Both routes go to the log, which must end with two hits even though onCollected is
            // raised only once.
            d.defaultEvents = new[] { Route("onCollected", log), Route("drop1", log) };
        });
        drop.transform.position = new Vector3(2, 1, 0);
        int raised = 0;
        drop.onCollected += sender => raised++;
        Host.RunFrame();

        // A plain tagged body enters first, then the player twice; only one collection may result,
        // and a copy of the sparkle effect must appear at the drop's position (2, 1, 0).
        drop.SendMessage("OnTriggerEnter", MakeBody(Vector3.zero).GetComponent<Collider>());
        drop.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());
        drop.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());
        Host.RunFrame();

        Assert.Equal(new[] { "Hit from Drop", "Hit from Drop" }, log.calls);
        Assert.Equal(1, raised);
        Assert.False(drop.enabled);
        Assert.Equal(new Vector3(2, 1, 0), GameObject.Find("Sparkle(Clone)").transform.position);
    }

    static Ball MakeBall()
    {
        return Make<Ball>("Ball", b =>
        {
            b.gameObject.AddComponent<Rigidbody>();
            b.gameObject.AddComponent<SphereCollider>();
            // The pull plane is z = 0, with its normal pointing back.
            b.plane = new Plane(Vector3.back, Vector3.zero);
        });
    }

    [Fact]
    public void BallIsPulledThrownAndReportsBreaks()
    {
        Ball ball = MakeBall();
        Plug plug = Make<Plug>("Plug");
        // Held above the origin, so its pull plane does not pass through it.
        ball.transform.position = new Vector3(0, 3, 0);
        Host.RunFrame();
        // Left alone for its first frame, the ball is kinematic.
        Assert.True(ball.rigidbody.isKinematic);

        IThrowable throwable = ball;
        Assert.True(throwable.CanPull());
        throwable.BeginPull(plug);
        // BeginPull followed by BeganPull must leave the ball dynamic and pullable.
        throwable.BeganPull();
        Assert.False(ball.rigidbody.isKinematic);
        Assert.True(((IGravitySocketPullee)ball).IsPullable());
        // The plug moves 0.5 in a 1/60 s frame: 30 units/s, half the full pull speed of 60.
        plug.SetPosition(Vector3.zero, new Vector3(0.5f, 0, 0));
        Assert.Equal(0.5f, plug.GetPullSpeed(), 3);
        throwable.Throw(new Vector3(1, 1, 0));
        Host.RunFrames(2);

        // The direction snaps into the ball's horizontal pull plane: 0.5 x 3000 over one 0.02 s step.
        Assert.Equal(30f, ball.rigidbody.velocity.x, 2);
        // After the throw the ball no longer counts as pullable, and its private justBrokeObject
        // field, read by reflection, must be set.
        Assert.False(((IGravitySocketPullee)ball).IsPullable());
        Assert.True((bool)typeof(Ball).GetField("justBrokeObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ball));
    }

    [Fact]
    public void SocketPullsItsPulleeInFreezesItAndFreesIt()
    {
        Ball ball = MakeBall();
        ball.gameObject.AddComponent<GravitySocketHook>();
        Host.RunFrame();
        ((IThrowable)ball).BeganPull();
        // Facing down, the socket's cone holds what lies below it.
        var socket = Make<GravitySocket>("Socket", s =>
        {
            s.gameObject.AddComponent<SphereCollider>();
            s.power = 500;
            s.minDistance = 0.3f;
            s.coneAngle = 30;
            s.isFreezing = true;
        });
        // The socket sits 3 units straight above the ball, which is left at the origin.
        socket.transform.position = new Vector3(0, 3, 0);
        socket.transform.rotation = Quaternion.AngleAxis(180, Vector3.right);
        int snapped = 0, unsnapped = 0;
        socket.onSnapped += s => snapped++;
        socket.onUnsnapped += s => unsnapped++;
        Host.RunFrame();

        socket.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // Sixty frames are allowed for the pull: the socket must snap once, freeze the ball as
        // kinematic and hold it exactly at the socket's position.
        Host.RunFrames(60);
        Assert.Equal(1, snapped);
        Assert.True(ball.rigidbody.isKinematic);
        Assert.Equal(new Vector3(0, 3, 0), ball.transform.position);

        // Switching the socket off must unsnap once, make the ball dynamic again and let it drop
        // below the socket's height within ten frames.
        socket.SetEnable(false);
        Host.RunFrames(10);
        Assert.Equal(1, unsnapped);
        Assert.False(ball.rigidbody.isKinematic);
        Assert.True(ball.transform.position.y < 3);
    }

    [Fact]
    public void ButtonsPlugsAndOutletsSendTheirEvents()
    {
        var log = Make<Receiver>("Log");
        var lit = new Texture2D();
        var button = Make<PushButton>("Button", b =>
        {
            b.gameObject.AddComponent<MeshRenderer>();
            b.gameObject.AddComponent<MeshFilter>().mesh = new Mesh { uv = new Vector2[4] };
            b.autoReset = true;
            b.resetDelay = 0.5f;
            b.defaultEvents = new[] { Route("onPressed", log), Route("onReset", log) };
            // The child named Button is where the PushButtonPlug is looked up after the first
            // frame.
            new GameObject("Button").transform.parent = b.transform;
        });
        var outlet = Make<Outlet>("Outlet", o => o.defaultEvents = new[] { Route("onPlugged", log), Route("onUnplugged", log) });
        outlet.gameObject.AddComponent<MeshRenderer>();
        var fx = outlet.gameObject.AddComponent<OutletFX>();
        fx.litUpTexture = lit;
        Plug plug = Make<Plug>("Plug");
        Host.RunFrame();

        var buttonPlug = button.transform.Find("Button").GetComponent<PushButtonPlug>();
        buttonPlug.transform.localPosition = new Vector3(0, 0.1f, 0);
        // The same collision, from a plain tagged body, is reused for every press.
        var presser = new Collision { collider = MakeBody(Vector3.zero).GetComponent<Collider>() };
        buttonPlug.SendMessage("OnCollisionEnter", presser);
        Assert.True(button.pressed);
        // Toggled off and pressed again at 0.33 s: only the new press's reset, at 0.83 s, counts.
        Host.RunFrames(20);
        buttonPlug.SendMessage("OnCollisionEnter", presser);
        buttonPlug.SendMessage("OnCollisionEnter", presser);
        // At 0.67 s the first press's reset, which would have fallen at 0.5 s, has not released
        // the button; at 1.0 s the new press's reset has.
        Host.RunFrames(20);
        Assert.True(button.pressed);
        Host.RunFrames(20);
        Assert.False(button.pressed);

        plug.OnConnectTo(outlet);
        outlet.transform.position = new Vector3(1, 2, 0);
        Host.RunFrame();
        // Once connected to the outlet, the plug follows it to (1, 2, 0) within a frame.
        Assert.Equal(new Vector3(1, 2, 0), plug.transform.position);
        outlet.ChargeThisBabyUp(null);
        plug.OnRetract();
        Assert.Same(lit, outlet.renderer.material.mainTexture);
        // Four hits from the button's two routes and two from the outlet's are expected, in that
        // order.
        Assert.Equal(new[] { "Hit from Button", "Hit from Button", "Hit from Button", "Hit from Button", "Hit from Outlet", "Hit from Outlet" }, log.calls);
    }

    [Fact]
    public void LaunchPadLaunchesThePlayerOntoItsTarget()
    {
        Rigidbody player = MakeBody(Vector3.zero);
        player.useGravity = true;
        // The player starts kinematic, with gravity already enabled for the flight after the
        // launch.
        player.isKinematic = true;
        var target = new GameObject("Target").transform;
        target.position = new Vector3(4, 0, 0);
        var pad = Make<LauncherButton>("Pad", l =>
        {
            l.launchTarget = target;
            l.launchHeight = 2;
            l.buttonCap = new GameObject("Cap").transform;
            l.extendDistance = 0.5f;
            l.extendTime = 0.1f;
            l.retractDelay = 5;
        });
        Host.RunFrame();
        Assert.True(pad.CanPress(null));
        pad.Press(null);
        Host.RunFrames(9);
        // Nine frames after a press, the pad refuses another.
        Assert.False(pad.CanPress(null));

        // Up at sqrt(2 g 2) = 6.26, for 2 x 0.64 s, so 4 / 1.28 = 3.13 across.
        Assert.Equal(3.13f, player.velocity.x, 2);
        // Frames run one at a time until the player has peaked and come back down to height 0,
        // where it must land within 0.1 of the target's x of 4.
        while (player.velocity.y > 0 || player.position.y > 0)
        {
            Host.RunFrame();
        }
        Assert.InRange(player.position.x, 3.9f, 4.1f);
    }

    [Fact]
    public void TeleportPairSendsThePlayerFromOneOutletToTheOther()
    {
        Rigidbody player = MakeBody(Vector3.zero);
        var pair = Make<TeleportPair>("Pair", t =>
        {
            // At 60 units/s and 1/60 s frames the player covers one unit per frame, so it is
            // halfway, at x 5, five frames after connecting; a 0.1 s zap lasts six frames, so its
            // spark is halfway after three.
            t.travelSpeed = 60;
            t.timeScale = 1;
            t.ejectionSpeed = 5;
            t.initialEjectDistance = 1;
        });
        var a = Child<Outlet>(pair, "A");
        var b = Child<Outlet>(pair, "B");
        b.transform.position = new Vector3(10, 0, 0);
        var rig = new GameObject("Rig").transform;
        new GameObject("(0, 0, 0, 1) (10, 0, 0, 1)").transform.parent = rig;
        var zap = Child<ZapFX>(pair, "Zap");
        zap.alternateRoot = rig;
        zap.duration = 0.1f;
        zap.travelObjectPrefab = new GameObject("Spark").transform;
        int zapped = 0;
        zap.onComplete += sender => zapped++;
        Plug plug = Make<Plug>("Plug");
        // With teleportToTarget set, the teleporter moves itself onto B after one frame.
        var teleporter = Make<AutoTeleporter>("Teleporter", t => { t.teleportToTarget = b.transform; t.stopMoving = true; });
        Host.RunFrame();
        Assert.Equal(new Vector3(10, 0, 0), teleporter.transform.position);

        plug.OnConnectTo(a);
        Host.RunFrames(3);
        // The zap's spark runs along the rig's curve from (0,0,0) to (10,0,0) as the player travels.
        Assert.Equal(5f, GameObject.Find("Spark(Clone)").transform.position.x, 0);
        Host.RunFrames(2);
        Assert.True(player.isKinematic);
        Assert.Equal(5f, player.position.x, 0);
        Host.RunFrames(7);

        // Out along B's up axis 1 beyond it, leaving at 5 units/s.
        Assert.Equal(10f, player.position.x);
        Assert.True(player.position.y >= 1);
        Assert.Equal(new Vector3(0, 5, 0), player.velocity);
        // By then the player is dynamic again and the zap has reported completion once.
        Assert.False(player.isKinematic);
        Assert.Equal(1, zapped);
    }

    [Fact]
    public void GlobalsHoldsTheSharedGearPrefabsWhileItLives()
    {
        var reward = Make<CollectibleGear>("Reward", g => g.gearEarnAmount = 10);
        Globals globals = Make<Globals>("Globals", g => g.collectibleGearReward = reward);
        Assert.Same(globals, Globals.Inst);
        // An instantiated copy of the shared reward keeps its gearEarnAmount of 10.
        var copy = (CollectibleGear)Object.Instantiate(Globals.Inst.collectibleGearReward);
        Assert.Equal(10, copy.gearEarnAmount);

        // Destroying the Globals object clears Globals.Inst once a frame has run.
        Object.Destroy(globals.gameObject);
        Host.RunFrame();
        Assert.Null(Globals.Inst);
    }
}
