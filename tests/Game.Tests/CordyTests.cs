/*
 * Tests the player's controllers end to end. MakePlayer assembles a player on a ground box, and it
 * is public static, so the effects tests build the same player. Each test drives the player with
 * controller calls, messages or Host keys, steps frames, and checks position, velocity, grounded
 * state, the active controller and animations. Peak steps 240 frames and reports the highest y.
 * Callers use it both to measure a jump and to wait for the landing before the next checks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CordyTests : GameTest
{
    // The player as a scene holds it, on a wide ground box whose top is at y = 0: the body
    // (Rigidbody, box collider, Cordy, its controllers, CordyInput, MoveWithPlatforms) and a rig child
    // (Animation, AnimationPlayer, CordyRig, CordyFX) holding the clip states Cordy plays.
    public static Cordy MakePlayer()
    {
        var ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // The box is 1 high and centred at y = -0.5, so its top is y = 0. It spans x -100 to 100.
        ground.size = new Vector3(200, 1, 10);

        var go = new GameObject("Player");
        // Kept inactive while assembling: Unity defers the components' Awake and OnEnable until
        // SetActive(true), when every component and clip state below is already in place.
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        var cordy = go.AddComponent<Cordy>();
        var walk = go.AddComponent<CordyWalk>();
        // Top speed of 6, the velocity the run test expects.
        walk.naturalMaxSpeed = walk.slopeMaxSpeed = 6;
        walk.forceXAccelerate = 30;
        walk.forceXDecelerateFast = 40;
        // Break speeds of 100, far above the top speed of 6; the super jump test lowers the enter
        // speed to 5.
        walk.breakObjectEnterSpeed = walk.breakObjectExitSpeed = 100;
        var jump = go.AddComponent<CordyJump>();
        jump.jumpForce = 10;
        jump.jumpAssistParticles = new Transform[0];
        go.AddComponent<CordyFreefall>();
        go.AddComponent<CordyFreezed>();
        go.AddComponent<CordyPuppet>();
        go.AddComponent<CordyStomp>();
        go.AddComponent<CordyStunned>();
        go.AddComponent<CordySwing>();
        var cord = go.AddComponent<CordyThrow>();
        cord.plugSpeed = 30;
        cord.plugPrefab = new GameObject("Plug").AddComponent<Plug>();
        go.AddComponent<MoveWithPlatforms>();
        go.AddComponent<CordyInput>();

        var rig = new GameObject("Rig");
        rig.transform.parent = go.transform;
        rig.AddComponent<Animation>();
        rig.AddComponent<AnimationPlayer>();
        // The rig's own MeshRenderer serves as its screen.
        rig.AddComponent<CordyRig>().screen = rig.AddComponent<MeshRenderer>();
        rig.AddComponent<CordyFX>();
        // Makes a looping 1 s clip state under the rig; every state assigned to Cordy below is
        // built this way.
        IAnimationState State(string name)
        {
            var state = new GameObject(name).AddComponent<ClipState>();
            state.transform.parent = rig.transform;
            state.clip = new AnimationClip { name = name, length = 1 };
            state.wrapMode = WrapMode.Loop;
            state.speed = 1;
            return state;
        }
        cordy.idleState = State("idle");
        cordy.walkState = State("walk");
        cordy.runState = State("run");
        cordy.turn = State("turn");
        cordy.decelerate = State("decelerate");
        cordy.jumpState = State("jump");
        cordy.superJumpState = State("superJump");
        cordy.superJumpSpecialState = State("superJumpSpecial");

        go.SetActive(true);
        // The player starts out from these frames with the walk controller, which the first test
        // checks.
        Host.RunFrames(3);
        return cordy;
    }

    [Fact]
    public void PlayerSwitchesControllersTakesInputDirectionRespawnsHidesAndShows()
    {
        Cordy cordy = MakePlayer();
        Assert.Same(cordy, Cordy.Inst);
        Assert.Same(cordy.controller_walk, cordy.controller);

        var changes = new List<string>();
        // Records each controller change as "Prev>Next", so the single expected entry shows
        // exactly one switch.
        cordy.onControllerDidChange += (prev, next) => changes.Add(prev.GetType().Name + ">" + next.GetType().Name);
        cordy.RequestController<CordyPuppet>();
        Host.RunFrames(3);
        Assert.Same(cordy.controller_puppet, cordy.controller);
        Assert.False(cordy.controller_walk.enabled);
        Assert.Equal(new[] { "CordyWalk>CordyPuppet" }, changes);

        // The direction flags follow each call at once; the Dispatcher argument is null.
        cordy.RunToTheLeft(null);
        Assert.False(cordy.direction);
        Assert.False(cordy.inputDirectionIsRight);
        cordy.RunToTheRight(null);
        Assert.True(cordy.inputDirectionIsRight);

        cordy.body.position = new Vector3(5, 3, 0);
        // Respawning from (5, 3) brings the player back to x 0 with the walk controller.
        cordy.Respawn();
        Host.RunFrames(3);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.Equal(0f, cordy.transform.position.x, 2);

        // A renderer added to the rig after startup still follows Hide and Show.
        var look = cordy.GetComponentInChildren<CordyRig>().gameObject.AddComponent<MeshRenderer>();
        cordy.Hide();
        Assert.False(look.enabled);
        cordy.Show();
        Assert.True(look.enabled);
    }

    [Fact]
    public void PlayerRunsWhereTheInputPointsTurnsAndBrakesWithInputOff()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = MakePlayer();
        Host.SetKey(KeyCode.RightArrow, true);
        Host.RunFrames(60);
        Assert.True(cordy.inputDirectionIsRight);
        Assert.True(cordy.transform.position.x > 3f, "ran to " + cordy.transform.position.x);
        // The velocity settles at the naturalMaxSpeed of 6 set in MakePlayer.
        Assert.Equal(6f, cordy.plane.vel.x, 1);
        Assert.True(cordy.IsGrounded);
        Assert.Equal(0f, cordy.transform.position.y, 1);
        Assert.True(cordy.anim.IsPlaying("run"));

        Host.SetKey(KeyCode.RightArrow, false);
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.RunFrames(30);
        Assert.False(cordy.direction);
        Assert.True(cordy.plane.vel.x < -3f, "runs back at " + cordy.plane.vel.x);

        // With the input off the player brakes (40 units/s² * 1.15) to a stand and idles.
        cordy.input.DisableInput(null);
        Host.RunFrames(30);
        // 40 * 1.15 = 46 units/s² takes about 0.13 s to stop a speed of 6, well inside 30 frames,
        // and the velocity must end at exactly 0.
        Assert.Equal(0f, cordy.plane.vel.x);
        Assert.True(cordy.anim.IsPlaying("idle"));
    }

    [Fact]
    public void PlayerJumpsRisesAndLands()
    {
        Cordy cordy = MakePlayer();
        cordy.controller_jump.Jump(true);
        Host.RunFrames(12);
        // 12 frames after the jump the player is above y = 1 and off the ground.
        Assert.True(cordy.transform.position.y > 1f, "rose to " + cordy.transform.position.y);
        Assert.False(cordy.IsGrounded);
        // A checked jump while airborne adds no lift: the peak stays below 10² / 2g = 5.1.
        cordy.controller_jump.Jump(true);
        float peak = Peak(cordy);
        // The bound of 5.2 leaves a little room above 100 / 19.62 ≈ 5.1.
        Assert.True(peak < 5.2f, "peak " + peak);
        Assert.True(cordy.IsGrounded);
        Assert.Equal(0f, cordy.transform.position.y, 1);
        Assert.Same(cordy.controller_walk, cordy.controller);
    }

    /// <summary>
    /// Records y before each step, so the starting height counts, then steps 240 frames and returns
    /// the highest. A player that stays below y = 0 reports 0.
    /// </summary>
    static float Peak(Cordy cordy)
    {
        float peak = 0f;
        for (int i = 0; i < 240; ++i, Host.RunFrame())
            peak = Mathf.Max(peak, cordy.transform.position.y);
        return peak;
    }

    [Fact]
    public void PlayerFreezesIsStunnedLosingGearsFallsFreeAndStomps()
    {
        Cordy cordy = MakePlayer();
        // Ten gears, so the "hit" stun costing 3 leaves 7.
        GameStatusData.Inst = new GameStatusData { gearCount = 10 };
        Make<GameStatus>("Status");
        cordy.controller_stunned.stunLevels = new[] { new CordyStunned.StunLevelData { name = "hit", cost = 3, duration = 0.5f } };

        Make<ButtonMgr>("Buttons");
        cordy.SendMessage("Freeze", (Dispatcher)null);
        Host.SetKey(KeyCode.RightArrow, true);
        Host.RunFrames(10);
        Assert.IsType<CordyFreezed>(cordy.controller);
        // Frozen, the held right arrow moves nothing: x stays at 0.
        Assert.Equal(0f, cordy.transform.position.x, 2);
        cordy.SendMessage("Unfreeze", (Dispatcher)null);
        Host.RunFrames(10);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.True(cordy.transform.position.x > 0.1f, "walks on to " + cordy.transform.position.x);
        Host.SetKey(KeyCode.RightArrow, false);

        cordy.controller_stunned.Stun("hit", null);
        Host.RunFrames(3);
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Assert.Equal(7, GameStatusData.Inst.gearCount);
        // The 90 frames outlast the 0.5 s stun, after which walking returns.
        Host.RunFrames(90);
        Assert.Same(cordy.controller_walk, cordy.controller);

        // Lifted to y 4 and put in freefall, the player must land back on the ground at y 0.
        cordy.body.position = new Vector3(0, 4, 0);
        cordy.RequestController(cordy.controller_freefall, true);
        Host.RunFrames(3);
        Assert.Same(cordy.controller_freefall, cordy.controller);
        Host.RunFrames(120);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.Equal(0f, cordy.transform.position.y, 1);

        // The stomp drives the player straight down at 23 units/s: 3 units in about 7 steps.
        cordy.body.position = new Vector3(0, 3, 0);
        cordy.RequestController<CordyStomp>(true);
        Host.RunFrames(6);
        Assert.IsType<CordyStomp>(cordy.controller);
        // Six steps at 23 units/s, about 0.38 units per 1/60 s step, take y from 3 to about 0.7,
        // below 1.5.
        Assert.True(cordy.transform.position.y < 1.5f, "stomped to " + cordy.transform.position.y);
        Host.RunFrames(6);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.Equal(0f, cordy.transform.position.y, 1);
    }

    [Fact]
    public void PlayerSwingsOnTheCordToAnOutletAndLandsAfterLettingGo()
    {
        Cordy cordy = MakePlayer();
        // With PullCordyToThis and the outlet at (4, 4), the plugged cord draws the player toward
        // it.
        Outlet outlet = Make<Outlet>("Outlet", o => { o.moveType = Outlet.MoveType.PullCordyToThis; o.transform.position = new Vector3(4, 4, 0); });
        outlet.gameObject.AddComponent<SphereCollider>();
        cordy.controller_swing.plugHookeWhenHorizontal = cordy.controller_swing.plugHookeWhenVertical = 40;
        var plugged = new List<Dispatcher>();
        // Collecting each Dispatcher handed to onPlugged shows the plug landed exactly once.
        outlet.onPlugged += plugged.Add;

        cordy.GetComponent<CordyThrow>().ThrowTo(outlet);
        Host.RunFrames(14);
        Assert.Single(plugged);
        Assert.Same(cordy.controller_swing, cordy.controller);

        float top = 0;
        for (int i = 0; i < 60; ++i)
        {
            Host.RunFrame();
            top = Mathf.Max(top, cordy.transform.position.y);
        }
        // A top above 3 shows the pull toward the outlet at y 4.
        Assert.True(top > 3f, "pulled up to " + top);
        // The player is then expected to let go and land walking.
        Host.RunFrames(120);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.True(cordy.IsGrounded);
    }

    [Fact]
    public void PlayerRunningAtBreakSpeedWithJumpHeldSuperJumpsOnTheNextJump()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = MakePlayer();
        // Break speed 5 and top speed 7: running at 7 exceeds 5.
        cordy.controller_walk.breakObjectEnterSpeed = 5;
        cordy.controller_walk.naturalMaxSpeed = cordy.controller_walk.slopeMaxSpeed = 7;
        // Held jump hops once and runs on at 7; the breaker arms with jump held, so the next press
        // leaves at the ultra jump force.
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.SetKey(KeyCode.Space, true);
        // Peak also serves as a wait: 240 frames with jump and left held give the hop and time to
        // reach top speed.
        float hop = Peak(cordy);
        Host.SetKey(KeyCode.Space, false);
        // A frame with Space up, so the next press counts as a new press.
        Host.RunFrame();
        Host.SetKey(KeyCode.Space, true);
        float peak = Peak(cordy);
        Assert.True(peak > 4 * hop, "super jump peak " + peak + " vs " + hop);
    }

    [Fact]
    public void PlayerDoubleJumpsOnASecondPressInTheAir()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = MakePlayer();
        cordy.controller_jump.doubleJumpPeak = 8;
        int doubles = 0;
        cordy.controller_jump.onDoubleJump += () => ++doubles;
        // The second press, held, lifts at doubleJumpPeak until let go; the player lands walking.
        Host.SetKey(KeyCode.Space, true);
        Host.RunFrames(10);
        Host.SetKey(KeyCode.Space, false);
        // One frame with Space up, so the second press is a new press in the air.
        Host.RunFrame();
        Host.SetKey(KeyCode.Space, true);
        Host.RunFrames(20);
        Host.SetKey(KeyCode.Space, false);
        float peak = Peak(cordy);
        // onDoubleJump fired exactly once, for the second press.
        Assert.Equal(1, doubles);
        Assert.True(peak > 4f, "double jump peak " + peak);
        Assert.Same(cordy.controller_walk, cordy.controller);
    }

    [Fact]
    public void PlayerHoldingGrabAtABlockPullsItAlongAndLetsGoOnRelease()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = MakePlayer();
        cordy.gameObject.AddComponent<PullHook>();
        CordyPull pull = cordy.gameObject.AddComponent<CordyPull>();
        pull.forceX = 2;
        pull.idleDrag = 50;
        // CordyPull is added after MakePlayer has run, so it is initialized with the player here.
        pull.InitializeController(cordy);
        // The cart sits at x 1.5 beside the player, with gravity off so it stays at y 0.5.
        PullableBlock block = Make<PullableBlock>("Cart", b => { b.transform.position = new Vector3(1.5f, 0.5f, 0); b.gameObject.AddComponent<Rigidbody>().useGravity = false; });
        var touch = block.gameObject.AddComponent<BoxCollider>();
        // Standing beside the cart, the sensor reports it every step: the grab takes hold, and the
        // grab with a direction key pulls it along at forceX.
        void Touching(int frames) { for (int i = 0; i < frames; ++i) { cordy.SendMessage("OnSensorEnterOrStay", touch); Host.RunFrame(); } }
        Host.SetKey(KeyCode.X, true);
        Touching(10);
        Assert.IsType<CordyPull>(cordy.controller);
        Host.SetKey(KeyCode.LeftArrow, true);
        Touching(60);
        Assert.True(cordy.transform.position.x < -1f, "player at " + cordy.transform.position.x);
        // The starting gap of 1.5 holds to two decimals, so the cart moved along with the player.
        Assert.Equal(1.5f, block.transform.position.x - cordy.transform.position.x, 2);

        Host.SetKey(KeyCode.X, false);
        Touching(5);
        Assert.Same(cordy.controller_walk, cordy.controller);
        // Letting go returns walk control and leaves the cart's body kinematic.
        Assert.True(block.body.isKinematic);
    }

    [Fact]
    public void PlayerLiftsABallWithTheActionKeyAndThrowsItWithTheNext()
    {
        Make<ButtonMgr>("Buttons");
        Make<TouchableManager>("Touchables");
        Cordy cordy = MakePlayer();
        Ball ball = Make<Ball>("Ball", b => { b.gameObject.AddComponent<Rigidbody>(); b.transform.position = new Vector3(5, 0.5f, 0); });
        // The PullThisToCordy outlet under the ball lets the action key pull the ball to the
        // player.
        Make<Outlet>("Outlet", o => { o.moveType = Outlet.MoveType.PullThisToCordy; o.transform.parent = ball.transform; });
        Host.RunFrame();
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(40);
        Assert.True(cordy.LiftingSomething);
        // Lifted, the ball is held at (0, 1, 0), one unit above the ground top.
        Assert.Equal(0f, Vector3.Distance(new Vector3(0, 1, 0), ball.transform.position), 2);
        Host.SetKey(KeyCode.X, false);
        // A frame with X up, so the next press counts as a new one, which throws.
        Host.RunFrame();
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(10);
        Assert.False(cordy.LiftingSomething);
        // The throw carries the ball past x 3.
        Assert.True(ball.transform.position.x > 3f, "thrown to " + ball.transform.position.x);
    }
}
