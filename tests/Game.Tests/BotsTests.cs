/*
 * Builds the player and its equippable bots on the test host, drives them with simulated keys and
 * dispatcher messages over whole frames, and checks pickup, each bot's action, the bot ring's
 * lights and the animated bot characters. MakeRig builds an inactive rig so its clip states exist
 * before it wakes. Bot<T> places a bot with a renderer on the x axis. Attaching a bot detaches the
 * one attached before it, and the tests check this at each switch, including the events fired and
 * the bot shown again where it stood.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BotsTests : GameTest
{
    // A rig (Rig, Animation, AnimationPlayer) with clip states of the given names and lengths; loops when the length is negative.
    static GameObject MakeRig(string name, params (string name, float length)[] clips)
    {
        // Left inactive so the Rig and its clip children are in place before the object first
        // wakes; callers add their FX component and then activate it.
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Rig>();
        foreach (var c in clips)
        {
            var s = new GameObject(c.name).AddComponent<ClipState>();
            s.transform.parent = go.transform;
            s.clip = new AnimationClip { name = c.name, length = Mathf.Abs(c.length) };
            // The sign picks the wrap mode: ("idle", -1f) loops with length 1, and ("preIdle",
            // 0.5f) plays once over 0.5 s.
            s.wrapMode = c.length < 0 ? WrapMode.Loop : WrapMode.Once;
            s.speed = 1;
        }
        return go;
    }

    static T Bot<T>(string name, float x, System.Action<T> setup = null) where T : EquippableBot
    {
        // Each bot gets a MeshRenderer, whose enabled flag shows whether it is visible again after
        // detaching, and sits on the x axis at the given x.
        T bot = Make<T>(name, setup);
        bot.gameObject.AddComponent<MeshRenderer>();
        bot.transform.position = new Vector3(x, 0, 0);
        return bot;
    }

    [Fact]
    public void BotsAttachInTurnAndAct()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = CordyTests.MakePlayer();
        // Volt's up forces are 30, and 60 while falling. Its trail and the smash breaker start
        // off, as checked after two frames.
        var volt = Bot<Volt>("Volt", 3, v => { v.upForce = 30; v.upForceWhileFalling = 60; });
        var trail = Child<TrailRenderer>(volt, "Trail");
        var smash = Bot<SmashBot>("Smash", 6);
        smash.breakerRoot = Child<BoxCollider>(smash, "Breaker").transform;
        var magnet = Bot<MagnetBot>("Magnet", 9, m => { m.magnetBoostSpeed = 12; m.mBoostCooldown = 0.5f; m.magnetHeight = 0.25f; });
        var charge = Child<CordyChargeFX>(magnet, "Charge");
        var copter = Bot<CopterBot>("Copter", 12, c => { c.upAcceleration = 30; c.flightSpeed = 4; c.flightDistance = 1; });
        var log = new List<string>();
        // The log records SmashBot's events in order and is checked once MagnetBot replaces it.
        smash.onAttach += s => log.Add("smash on");
        smash.onDetach += s => log.Add("smash off");
        smash.onSmashAction += () => log.Add("smash");
        Host.RunFrames(2);
        Assert.False(trail.enabled);
        Assert.False(smash.breakerRoot.gameObject.activeSelf);

        // Volt: picked up by walking into it; holding the action button boosts the player up.
        volt.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());
        Assert.True(volt.isAttachedToCordy);
        Assert.Same(cordy.rig.transform, volt.transform.parent);
        float y0 = cordy.transform.position.y;
        // X is the action key. Held for 30 frames, it must lift the player more than 0.5 above its
        // start and switch on the trail and the walk-effect flag.
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(30);
        Assert.True(trail.enabled);
        Assert.True(cordy.fx.disableWalkFX);
        Assert.True(cordy.transform.position.y > y0 + 0.5f, "boosted to " + cordy.transform.position.y);
        Host.SetKey(KeyCode.X, false);
        // Four frames after release the trail is off again.
        Host.RunFrames(4);
        Assert.False(trail.enabled);

        // SmashBot (a dispatcher action) takes Volt's place; Volt goes back where it was.
        Dispatcher.Send(smash.gameObject, "AttachToCordy", null);
        Assert.False(volt.isAttachedToCordy);
        Assert.Null(volt.transform.parent);
        // Detached, Volt loses its parent, returns to x 3 where it stood, and is shown again.
        Assert.Equal(3f, volt.transform.position.x, 3);
        Assert.True(volt.GetComponent<MeshRenderer>().enabled);
        Assert.True(cordy.smashOn);
        // Holding X smashes: the breaker shows within 2 frames and is hidden again 10 frames
        // later.
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(2);
        Assert.True(smash.breakerRoot.gameObject.activeSelf);
        Host.RunFrames(10);
        Assert.False(smash.breakerRoot.gameObject.activeSelf);
        Host.SetKey(KeyCode.X, false);
        Host.RunFrames(2);

        // MagnetBot: one press boosts the player the way it faces, fading over the cooldown.
        magnet.AttachToCordy();
        Assert.Equal(new[] { "smash on", "smash", "smash off" }, log);
        Assert.False(cordy.smashOn);
        Assert.True(cordy.magnetOn);
        // The rig is raised to MagnetBot's magnetHeight of 0.25.
        Assert.Equal(0.25f, cordy.rig.transform.localPosition.y, 3);
        float x0 = cordy.transform.position.x;
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(3);
        Assert.True(charge.enabled);
        // Three frames into the press the charge effect is on and the speed along x is above 8,
        // against a boost speed of 12. After 40 more frames the effect is off and the player has
        // gone more than 2 along x.
        Assert.True(cordy.plane.vel.x > 8f, "boost " + cordy.plane.vel.x);
        Host.RunFrames(40);
        Assert.False(charge.enabled);
        Assert.True(cordy.transform.position.x > x0 + 2f);
        Host.SetKey(KeyCode.X, false);

        // CopterBot: holding jump climbs, no higher than its flight distance.
        copter.AttachToCordy();
        // Attaching CopterBot lowers the rig back to 0 and clears the magnet.
        Assert.Equal(0f, cordy.rig.transform.localPosition.y, 3);
        Assert.True(cordy.copterOn && !cordy.magnetOn);
        float h0 = cordy.plane.pos.y;
        Host.SetKey(KeyCode.Space, true);
        // Holding Space for 120 frames climbs between 0.9 and 1.2, around the flight distance of
        // 1.
        Host.RunFrames(120);
        float h = cordy.plane.pos.y;
        Assert.InRange(h, h0 + 0.9f, h0 + 1.2f);
        copter.Detach();
        Assert.False(cordy.copterOn);
        Assert.True(copter.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void VoltDisablerStopsTheBoostAndCopterAccidentsRespawn()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = CordyTests.MakePlayer();
        var volt = Bot<Volt>("Volt", 3, v => v.upForce = 30);
        var disabler = Make<VoltDisabler>("Disabler");
        // The disabler starts inactive so it can be switched on while the boost is already
        // running.
        disabler.gameObject.SetActive(false);
        Host.RunFrames(2);
        // The boost runs from simulateBoostButton, so no key is set in this test.
        volt.simulateBoostButton = true;
        volt.AttachToCordy();
        disabler.gameObject.SetActive(true);
        Host.RunFrames(10);
        // With the disabler active the player stays at height 0; once it is off, the boost lifts
        // the player above 0.1.
        Assert.Equal(0f, cordy.transform.position.y, 1);
        disabler.gameObject.SetActive(false);
        Host.RunFrames(10);
        Assert.True(cordy.transform.position.y > 0.1f);

        var copter = Bot<CopterBot>("Copter", 12, c => c.resetOnAccident = true);
        int accidents = 0;
        copter.onAccident += c => ++accidents;
        copter.AttachToCordy();
        Assert.False(volt.isAttachedToCordy);
        // The player is moved to (5, 3) first, so the reset back to x 0 can be seen.
        cordy.body.position = new Vector3(5, 3, 0);
        ((IBreaker)copter).OnBreak();
        Assert.Equal(1, accidents);
        Assert.False(copter.isAttachedToCordy);
        Assert.Equal(0f, cordy.transform.position.x, 2);
    }

    [Fact]
    public void BotRingLightsForTheAttachedBot()
    {
        Cordy cordy = CordyTests.MakePlayer();
        var volt = Bot<Volt>("Volt", 3);
        var smash = Bot<SmashBot>("Smash", 6);
        // Two distinct materials, so Same and NotSame tell lit from unlit.
        Material unlit = new Material(), lit = new Material();
        Renderer R(string name) { var r = new GameObject(name).AddComponent<MeshRenderer>(); r.sharedMaterial = unlit; return r; }
        var ring = Make<BotRing>("Ring", r =>
        {
            // The ring answers to SmashBot; all three light-up slots share the lit material.
            r.botType = BotRing.BotType.Smash;
            r.screenRenderer = R("Screen"); r.edgeRenderer = R("Edge"); r.sonarRenderer = R("Sonar");
            r.lightUpScreenMat = r.lightUpEdgeMat = r.lightUpSonarMat = lit;
        });
        Host.RunFrames(10);
        // With no bot attached, the screen is unlit and the sonar hidden.
        Assert.NotSame(lit, ring.screenRenderer.sharedMaterial);
        Assert.False(ring.sonarRenderer.enabled);

        smash.AttachToCordy();
        // Attaching sets the ring state in BotLogicMgr at once; the ring's renderers follow within
        // 10 frames.
        Assert.Equal(BotLogicMgr.BotRingState.SmashAttached, BotLogicMgr.GetSelectedBotRingState());
        Host.RunFrames(10);
        Assert.Same(lit, ring.screenRenderer.sharedMaterial);
        Assert.Same(lit, ring.edgeRenderer.sharedMaterial);
        Assert.True(ring.sonarRenderer.enabled);

        volt.AttachToCordy();
        Host.RunFrames(10);
        Assert.Equal(BotLogicMgr.BotRingState.VoltAttached, BotLogicMgr.GetSelectedBotRingState());
        Assert.NotSame(lit, ring.screenRenderer.sharedMaterial);
        Assert.False(ring.sonarRenderer.enabled);

        // Switched off and on again, it still follows the attached bot.
        ring.gameObject.SetActive(false);
        ring.gameObject.SetActive(true);
        smash.AttachToCordy();
        Host.RunFrames(10);
        Assert.Same(lit, ring.screenRenderer.sharedMaterial);
    }

    [Fact]
    public void BotNpcsAnimate()
    {
        Cordy cordy = CordyTests.MakePlayer();
        // The player stands at x -5, so a bot at the origin that faces it looks along negative x.
        cordy.transform.position = new Vector3(-5, 0, 0);

        // Gearbot: pre-idle once, then the idle loops; it turns to look at the player.
        GameObject gear = MakeRig("Gearbot", ("preIdle", 0.5f), ("idle", -1f));
        gear.AddComponent<GearbotFX>();
        gear.SetActive(true);
        var gearAnim = gear.GetComponent<AnimationPlayer>();
        Host.RunFrames(3);
        Assert.True(gearAnim.IsPlaying("preIdle"));
        Host.RunFrames(60);
        Assert.True(gearAnim.IsPlaying("idle"));
        // A forward x of -1 means the gearbot faces the player.
        Assert.Equal(-1f, gear.transform.forward.x, 2);

        // Hoverbot: entering its region plays the activation, then it leans the way it moves; leaving turns it off.
        GameObject hover = MakeRig("Hoverbot", ("activate", 0.5f), ("idle", -1f), ("left", -1f), ("right", -1f));
        var body = hover.AddComponent<Rigidbody>();
        body.useGravity = false;
        // The cylinder holds the jets; it starts hidden and shows only after the activation clip.
        var cylinder = new GameObject("cylinder");
        cylinder.transform.parent = hover.transform;
        var jets = Child<ParticleEmitter>(cylinder.transform, "Jets");
        hover.AddComponent<HoverbotFX>();
        hover.SetActive(true);
        var hoverAnim = hover.GetComponent<AnimationPlayer>();
        Host.RunFrames(2);
        Assert.False(cylinder.activeSelf);
        Dispatcher.Send(hover, "OnEnterRegion", null);
        Assert.True(hoverAnim.IsPlaying("activate"));
        Host.RunFrames(10);
        Assert.True(cylinder.activeSelf);
        Assert.True(jets.emit);
        // Moving right makes the rig play its right clip within 30 frames.
        body.velocity = new Vector3(1, 0, 0);
        Host.RunFrames(30);
        Assert.True(hoverAnim.IsPlaying("right"));
        Dispatcher.Send(hover, "OnExitRegion", null);
        Assert.False(cylinder.activeSelf);
        Assert.False(jets.emit);

        // Springbot: bounces when its AI is on; walks left; a stomp squashes it for a while.
        GameObject spring = MakeRig("Springbot", ("Bounce", -1f), ("Left", -1f), ("Right", -1f), ("Walk", -1f));
        // A base with three joints; the first made, legL_joint, is kept to watch the squash.
        var b = new GameObject("base").transform;
        b.parent = spring.transform;
        Transform legL = null;
        foreach (string joint in new[] { "legL_joint", "legR_joint", "body_joint" })
        {
            var j = new GameObject(joint).transform;
            j.parent = b;
            if (legL == null) legL = j;
        }
        var springBody = spring.AddComponent<Rigidbody>();
        springBody.useGravity = false;
        Child<Anim>(spring.transform, "Face").Initialize(null);
        var fx = spring.AddComponent<SpringbotFX>();
        // With activeAI on, the springbot bounces once it wakes.
        fx.activeAI = true;
        spring.SetActive(true);
        var springAnim = spring.GetComponent<AnimationPlayer>();
        Host.RunFrames(3);
        Assert.True(springAnim.IsPlaying("Bounce"));
        Dispatcher.Send(spring, "WalkLeft", null);
        // WalkLeft turns it at once to a y angle of 270.
        Assert.Equal(270f, spring.transform.eulerAngles.y, 2);
        Host.RunFrames(20);
        Assert.True(springAnim.IsPlaying("Left"));
        Dispatcher.Send(spring, "OnJumpedOn", null);
        // Jumped on, it gets an upward speed of 3.
        Assert.Equal(3f, springBody.velocity.y, 3);
        Make<PauseManager>("Pause");
        // Frames run while paused must not advance the squash; disposing the handle at the end of
        // the using block ends the pause.
        using (PauseManager.Pause())
            Host.RunFrames(3);
        Host.RunFrames(30);
        // Thirty frames on, the leg is still at rest; 70 more and it is turned to 7 degrees about
        // y.
        Assert.Equal(Quaternion.identity, legL.localRotation);
        Host.RunFrames(70);
        Assert.Equal(7f, legL.localEulerAngles.y, 2);
    }
}
