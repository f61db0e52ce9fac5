/*
 * Simulated touches, keys and tilt are set on the host, whole frames are run, and the tests then
 * read the input managers, the player's CordyInput and the camera. The helpers build a level's
 * pieces in code: touch records, an Anim with one positioned layer per name, and the managers plus
 * player plus a ControlUI whose button layers sit at fixed screen pixels. Host settings take
 * effect only once frames run, so each Set call here is followed by RunFrame or RunFrames before
 * an assert.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The input as a level holds it: InputMgr and ButtonMgr as managers, CordyInput on the player, the
// on-screen controls (an Anim prefab with a layer per button, placed in screen pixels) and the camera.
public class InputTests : GameTest
{
    static Touch Finger(int id, TouchPhase phase, float x, float y)
    {
        return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) };
    }

    // An anim below a sprite batch with one layer per name at its (x, y), playing the tracks given.
    static Anim AnimPrefab(AnimTrack[] tracks, params (string name, float x, float y)[] layers)
    {
        return Make<SpriteBatch>("Prefab", b =>
        {
            Atlas atlas = b.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 64, height = 64 };
            atlas.symbols = new Symbol[0];
            b.gameObject.AddComponent<Anim>();
            foreach (var l in layers)
            {
                AnimLayer layer = Child<AnimLayer>(b, l.name);
                // All layers share the same tracks array; Controls passes null, so its buttons
                // carry no tracks.
                layer.tracks = tracks;
                layer.transform.localPosition = new Vector3(l.x, l.y, 0);
            }
        }).GetComponent<Anim>();
    }

    // The player with its managers and the on-screen controls: walk buttons at the bottom left,
    // action and jump at the bottom right.
    static ControlUI Controls(out Cordy cordy)
    {
        Make<InputMgr>("Input");
        Make<ButtonMgr>("Buttons");
        cordy = CordyTests.MakePlayer();
        Anim prefab = AnimPrefab(null, ("WalkL", 100, 100), ("WalkR", 250, 100), ("ActionA", 700, 100), ("JumpJ", 850, 100));
        ControlUI controls = Make<ControlUI>("Controls", c => c.prefab = prefab);
        // Two frames let the controls build from the prefab before a test touches them.
        Host.RunFrames(2);
        return controls;
    }

    [Fact]
    public void TouchesGoDownTheChainOfCommandThenMoveAndRelease()
    {
        InputMgr input = Make<InputMgr>("Input");
        Host.RunFrame();
        var log = new List<string>();
        // The first handler claims only touches right of x 100. A false return passes the touch
        // down to the second handler, which always claims it.
        input.onTouchBegin.Add(t => { log.Add("first " + t.position.x); return t.position.x > 100; });
        input.onTouchBegin.Add(t =>
        {
            log.Add("second " + t.position.x);
            t.onMove += m => log.Add("move " + m.position.y);
            t.onRelease += r => log.Add("release " + r.active);
            return true;
        });

        Host.SetTouches(Finger(1, TouchPhase.Began, 50, 20), Finger(2, TouchPhase.Began, 200, 20));
        Host.RunFrame();
        Host.SetTouches(Finger(1, TouchPhase.Moved, 50, 80), Finger(2, TouchPhase.Stationary, 200, 20));
        Host.RunFrame();
        Host.SetTouches(Finger(1, TouchPhase.Ended, 50, 80));
        Host.RunFrame();
        // Finger 1 at x 50 is refused by the first handler and claimed by the second, while finger
        // 2 at x 200 is claimed by the first. So only finger 1's move to y 80 and its release are
        // logged, and finger 2's stationary frame and disappearance log nothing.
        Assert.Equal(new[] { "first 50", "second 50", "first 200", "move 80", "release False" }, log);
    }

    [Fact]
    public void KeysPressButtonsAndSetTheAxesAndTheBackKeyCallsBack()
    {
        ButtonMgr buttons = Make<ButtonMgr>("Buttons");
        AndroidSystemCallHandler android = Make<AndroidSystemCallHandler>("Android");
        int backs = 0;
        android.onBackButton = () => ++backs;

        Host.SetKey(KeyCode.LeftArrow, true);
        // Escape is held through four frames, but the back callback is expected to count once.
        Host.SetKey(KeyCode.Escape, true);
        Host.RunFrame();
        Assert.True(buttons.leftButton.held && buttons.leftButton.down && buttons.cancelButton.held);
        Assert.Equal(-1f, buttons.xAxis);
        Host.SetKey(KeyCode.RightArrow, true);
        Host.RunFrames(3);
        // down holds only on the press frame, and with both arrows held the axis cancels to 0.
        Assert.False(buttons.leftButton.down);
        Assert.Equal(0f, buttons.xAxis);
        Assert.Equal(1, backs);

        Host.SetKey(KeyCode.LeftArrow, false);
        buttons.jumpButton.SimulatePress();
        Host.RunFrame();
        // Releasing left leaves right held, so the axis reads 1.
        Assert.Equal(1f, buttons.xAxis);
        Assert.True(buttons.jumpButton.held);
        buttons.Dummy();
        // After Dummy the next frame reads the axis as 0 though RightArrow is still held, while
        // the simulated jump stays held.
        Host.RunFrame();
        Assert.Equal(0f, buttons.xAxis);
        Assert.True(buttons.jumpButton.held);
    }

    [Fact]
    public void TiltKeysAndSpendTargetsBecomeThePlayersInput()
    {
        Make<ButtonMgr>("Buttons");
        Make<BillingMgr>("Billing");
        Purchase purchase = Make<Purchase>("Purchase", p => p.DB = new Purchase.ItemData[0]);
        purchase.savedGearData.sync_gearCount.current = 12;
        Cordy cordy = CordyTests.MakePlayer();
        CordyInput input = cordy.input;
        input.accelerometerFactor = 2;
        input.accelerometerDeadzone = 0.1f;
        input.accelerometerCurve = 1;
        input.accelerometerMax = 1;

        // Landscape: tilting right lowers y; past the dead zone, 0.2 of tilt doubled.
        Host.SetAcceleration(new Vector3(-1, -0.3f, 0));
        // Sixty frames give the player time to run right before its position is checked.
        Host.RunFrames(60);
        Assert.Equal(0.4f, input.power, 3);
        Assert.True(cordy.inputDirectionIsRight);
        Assert.True(cordy.transform.position.x > 0.5f, "ran to " + cordy.transform.position.x);

        Host.SetKey(KeyCode.Space, true);
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.RunFrames(2);
        // Held keys override the tilt: left gives full -1 power, and space holds the jump.
        Assert.Equal(-1f, input.power);
        Assert.True(input.sustainJump && input.ButtonStay(Cordy.InputButtons.jump));
        input.DisableInput(null);
        Host.RunFrame();
        // While disabled the player is made to slow down, and power and jump read as released even
        // with the keys still down.
        Assert.True(input.forceDecelerate);
        Assert.Equal(0f, input.power);
        Assert.False(input.sustainJump);
        input.EnableInput(null);

        // The player has 12 gears; the merchant charges 5 and takes at most one payment.
        GearbotMerchant merchant = Make<GearbotMerchant>("Merchant", m => { m.cost = 5; m.maxPayments = 1; });
        merchant.MerchantActivate(null);
        for (int i = 0; i < 2; ++i)
        {
            Host.SetKey(KeyCode.X, true);
            Host.RunFrames(2);
            // While the merchant is active the grab key goes to it and never reaches the player.
            Assert.False(input.ButtonStay(Cordy.InputButtons.grab));
            Host.SetKey(KeyCode.X, false);
            Host.RunFrames(2);
        }
        // Two presses but only one payment allowed: 12 - 5 leaves 7.
        Assert.Equal(7, purchase.savedGearData.sync_gearCount.current);
        merchant.MerchantDeactivate(null);
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(2);
        // Once the merchant is deactivated, X reaches the player as grab again.
        Assert.True(input.ButtonStay(Cordy.InputButtons.grab));
    }

    [Fact]
    public void TheNearestTouchableIsMarkedAndTheActionButtonThrowsTheCordAtIt()
    {
        Make<ButtonMgr>("Buttons");
        TouchableManager touchables = Make<TouchableManager>("Touchables");
        Cordy cordy = CordyTests.MakePlayer();
        CordyThrow thrower = cordy.GetComponent<CordyThrow>();
        int shots = 0;
        thrower.onShoot += () => ++shots;
        // Each outlet stands at height 2 and is registered with the manager so the player can
        // consider it.
        Outlet Place(string name, float x, bool on)
        {
            Outlet outlet = Make<Outlet>(name, o => o.isEnabled = on);
            outlet.transform.position = new Vector3(x, 2, 0);
            touchables.RegisterTouchable(outlet);
            return outlet;
        }
        Place("Off", 1, false);
        Outlet near = Place("Near", 3, true);
        Place("Far", 8, true);
        TouchableUI ui = Make<TouchableUI>("TouchUI", u => u.touchableAnim = AnimPrefab(null, ("ring", 0, 0)));
        Host.RunFrames(2);
        // Off at x 1 is disabled, and the test expects Near at x 3 to be marked rather than Far at
        // x 8.
        Assert.Same(near, cordy.input.mCurrentTouchable);
        // The ring anim from TouchableUI is placed on the marked outlet.
        Assert.Equal(near.transform.position, ui.GetComponentInChildren<Anim>().transform.position);

        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(2);
        // Pressing the action key makes one throw.
        Assert.Equal(1, shots);
    }

    [Fact]
    public void CameraFollowsThePlayerThroughItsAttribsStack()
    {
        CordyCamera cam = Make<CordyCamera>("Camera");
        cam.transform.position = new Vector3(0, 2, -10);
        Cordy cordy = CordyTests.MakePlayer();
        Host.RunFrames(5);
        Vector3 arm = cam.transform.position - cordy.transform.position;
        // arm is the camera's offset from the player and is reused by the later checks.
        Assert.Equal(-10f, arm.z, 3);

        var limited = new CordyCamera.Attribs();
        limited.limitY = new CordyCamera.Bound { limit = true, min = 3, max = 5 };
        CameraSetter setter = Make<CameraSetter>("Setter", s => s.attribs = limited);
        setter.PushCamera(null);
        Host.RunFrame();
        // The pushed attribs limit camera height to between 3 and 5, and the test expects the
        // lower edge, 3.
        Assert.Equal(3f, cam.transform.position.y, 3);
        setter.PopCamera(null);
        // After the pop, SnapCamera moves straight back to the player's offset with no frame run.
        cam.SnapCamera(null);
        Assert.Equal(cordy.transform.position.y + arm.y, cam.transform.position.y, 3);

        Transform spot = new GameObject("Spot").transform;
        spot.position = new Vector3(20, 0, 0);
        var watch = new CordyCamera.Attribs { target = spot, blendDuration = 1 };
        Make<CameraFX>("FX", f => f.attribs = watch).ApplyAttribs(null);
        Host.RunFrames(5, 0.1f);
        // 0.5 s into the 1 s blend the camera is expected halfway between its player-following x
        // and the spot's x plus the same offset.
        Assert.Equal((cordy.transform.position.x + arm.x + 20 + arm.x) / 2, cam.transform.position.x, 2);
        Host.RunFrames(6, 0.1f);
        // After 1.1 s the blend is done. The camera sits at the spot plus the offset, and at the
        // spot's height 0 plus arm.y.
        Assert.Equal(20 + arm.x, cam.transform.position.x, 3);
        Assert.Equal(arm.y, cam.transform.position.y, 3);
    }

    [Fact]
    public void TouchesOnTheControlsPressThePlayersButtons()
    {
        Cordy cordy;
        Controls(out cordy);
        Host.SetTouches(Finger(1, TouchPhase.Began, 260, 90));
        Host.RunFrames(30);
        // The finger at (260, 90) lands near the WalkR layer at (250, 100), giving full power to
        // the right.
        Assert.Equal(1f, cordy.input.power);
        Assert.True(cordy.transform.position.x > 0.5f, "ran to " + cordy.transform.position.x);
        Assert.False(cordy.input.sustainJump);

        Host.SetTouches(Finger(1, TouchPhase.Stationary, 260, 90), Finger(2, TouchPhase.Began, 500, 500));
        Host.RunFrames(2);
        // A second finger at (500, 500), away from every button layer, is expected to set
        // sustainJump.
        Assert.True(cordy.input.sustainJump);
        Host.SetTouches(Finger(1, TouchPhase.Ended, 260, 90), Finger(2, TouchPhase.Ended, 500, 500));
        Host.RunFrames(2);
        // Ending both touches releases walking and jumping.
        Assert.Equal(0f, cordy.input.power);
        Assert.False(cordy.input.sustainJump);
    }

    static IndicatorUI Indicators()
    {
        // One Tap track of 0.5 s, placed twice in the layer's track array.
        var tap = new AnimTrack { name = "Tap", length = 0.5f };
        return Make<IndicatorUI>("Indicators", i => i.prefab = AnimPrefab(new[] { tap, tap }, ("hand", 0, 0)));
    }

    [Fact]
    public void TapIndicatorShowsOnTheButtonForItsTaps()
    {
        Cordy cordy;
        ControlUI controls = Controls(out cordy);
        IndicatorUI indicators = Indicators();
        Host.RunFrame();
        IndicatorFX tap = indicators[IndicatorUI.Index.Tap];
        Assert.Equal(IndicatorFX.State.Gone, tap.state);

        indicators.ShowButtonTap(ControlUI.ButtonName.JumpJ, 3);
        Host.RunFrames(14, 0.1f);
        // Three taps of the 0.5 s track make 1.5 s. At 1.4 s the indicator still shows, on the
        // JumpJ layer's x of 850.
        Assert.Equal(IndicatorFX.State.Idle, tap.state);
        Assert.Equal(850f, tap.transform.position.x);
        Host.RunFrames(2, 0.1f);
        // By 1.6 s the taps are over and it is gone again.
        Assert.Equal(IndicatorFX.State.Gone, tap.state);
    }

    [Fact]
    public void TapIndicatorTriggerPointsAtItsButtonOnceThePlayerStays()
    {
        Cordy cordy;
        Controls(out cordy);
        IndicatorUI indicators = Indicators();
        TapIndicatorTrigger trigger = Make<TapIndicatorTrigger>("Hint", t => { t.target = TapIndicatorTrigger.Target.LeftButton; t.tapCount = 2; t.holdTime = 1; });
        var player = new GameObject("PlayerCollider") { tag = "Player" }.AddComponent<BoxCollider>();
        // The trigger is fired by hand with a collider tagged Player, in place of a physics
        // contact.
        trigger.GetComponent<PlayerTrigger>().SendMessage("OnTriggerEnter", player);
        Host.RunFrames(5, 0.1f);
        IndicatorFX tap = indicators[IndicatorUI.Index.Tap];
        // At 0.5 s the 1 s hold time has not passed, so nothing shows.
        Assert.Equal(IndicatorFX.State.Gone, tap.state);
        Host.RunFrames(6, 0.1f);
        Assert.Equal(IndicatorFX.State.Idle, tap.state);
        // Past the hold time it points at the WalkL layer's x of 100, and the trigger is disabled.
        Assert.Equal(100f, tap.transform.position.x);
        Assert.False(trigger.enabled);
    }
}
