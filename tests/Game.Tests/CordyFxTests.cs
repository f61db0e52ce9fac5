/*
 * Tests the player's presentation and the effects around it by building small scenes and stepping
 * frames through Host. The areas covered are rig faces, props and materials, the jump animation,
 * landing dust, sound registration, head turning, facing, springy parts, billboards, shader LOD,
 * the store and the magnet boost. Scenes are built with Make, Child and CordyTests.MakePlayer.
 * Clip supplies clip-state children for the animation test. MakeShop builds the store's managers,
 * stock and player and is internal static, so other test classes can call it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player's rig, its animation effects, sounds and head turning, and the effects beside them.
public class CordyFxTests : GameTest
{
    /// <summary>
    /// Adds a T child to the rig with a fresh clip of the given name and length, the given wrap
    /// mode and speed 1. It returns the base ClipState, so callers that need T cast the result
    /// back.
    /// </summary>
    static ClipState Clip<T>(Component rig, string name, float length, WrapMode wrap) where T : ClipState
    {
        T state = Child<T>(rig, name);
        state.clip = new AnimationClip { name = name, length = length };
        state.wrapMode = wrap;
        state.speed = 1f;
        return state;
    }

    [Fact]
    public void RigShowsFacesPropsAndMaterials()
    {
        Texture2D face = new Texture2D(), sad = new Texture2D();
        Material screenMat = new Material { mainTexture = face }, bodyMat = new Material(), gold = new Material();
        CordyRig rig = Make<CordyRig>("Rig", r =>
        {
            r.screen = Child<MeshRenderer>(r, "Screen");
            // Disabled at first, so the check after the first frame shows the rig turning the
            // screen on.
            r.screen.enabled = false;
            r.screen.sharedMaterial = screenMat;
            r.body = Child<SkinnedMeshRenderer>(r, "Body");
            r.body.sharedMaterial = bodyMat;
            // Worn props are expected under this joint; the test counts its children.
            r.headJoint = new GameObject("Head").transform;
            r.headJoint.parent = r.transform;
            r.sadFaceTexture = sad;
        });
        Host.RunFrame();
        Assert.True(rig.screen.enabled);

        // The face shows on the rig's own copy of the screen material; a face without a texture shows the first image.
        rig.SetFacialExpression(CordyRig.FacialExpression.Sad);
        Assert.Same(sad, rig.screen.material.mainTexture);
        Assert.Same(face, screenMat.mainTexture);
        rig.SetFacialExpression(CordyRig.FacialExpression.Yelling);
        Assert.Same(face, rig.screen.material.mainTexture);

        // A new prop replaces the props worn before, keeping its place on the head.
        GameObject hat = new GameObject("Hat"), bow = new GameObject("Bow"), cap = new GameObject("Cap");
        cap.transform.localPosition = new Vector3(0, 0.5f, 0);
        rig.SetCustomProp(hat);
        rig.AddAuxiliaryCustomProp(bow);
        rig.SetCustomProp(cap);
        // A frame passes before the children are counted, so removals that take effect at frame
        // end are included.
        Host.RunFrame();
        // Of hat, bow and cap only cap remains: the second SetCustomProp also took off the
        // auxiliary bow.
        Assert.Equal(1, rig.headJoint.childCount);
        Assert.Equal(new Vector3(0, 0.5f, 0), rig.headJoint.GetChild(0).localPosition);
        rig.ClearCustomProp();
        Host.RunFrame();
        Assert.Equal(0, rig.headJoint.childCount);

        rig.SetCustomMaterial(gold);
        // SetCustomMaterial swaps the body's shared material, and ClearCustomMaterial puts back
        // the one it had before.
        Assert.Same(gold, rig.body.sharedMaterial);
        rig.ClearCustomMaterial();
        Assert.Same(bodyMat, rig.body.sharedMaterial);
    }

    [Fact]
    public void JumpAnimationStartsFromThePeakAtOnce()
    {
        JumpAnimation jump = null;
        Rig rig = Make<Rig>("Rig", r =>
        {
            r.GetComponent<AnimationPlayer>().defaultAnimation = "idle";
            Clip<ClipState>(r, "idle", 1f, WrapMode.Loop);
            jump = (JumpAnimation)Clip<JumpAnimation>(r, "superjump", 1f, WrapMode.Once);
            jump.defaultBlendTime = 0.2f;
            // A 1 s clip with its peak at 0.4 s.
            jump.peakTime = 0.4f;
        });
        Animation animation = rig.GetComponent<Animation>();

        // As CordyJump's super jump: started, skipped to the peak and run at once.
        var started = rig.StartAnimation(jump) as JumpAnimation;
        Assert.Same(jump, started);
        // Right after starting, the weight is still 0; RunInstantly is what brings it straight to
        // 1 and stops idle.
        Assert.Equal(0f, animation["superjump"].weight);
        started.SkipToPeak();
        started.RunInstantly();
        Assert.Equal(1f, animation["superjump"].weight);
        Assert.False(animation["idle"].enabled);
        Host.RunFrame(0.1f);
        // 0.4 from SkipToPeak plus the 0.1 s frame gives 0.5, checked to three decimals.
        Assert.Equal(0.5f, jump.GetTime(), 3);
    }

    [Fact]
    public void LandingFromAJumpRaisesDust()
    {
        GlobalEmitters emitters = Make<GlobalEmitters>("Emitters", g =>
            g.land = new GlobalEmitters.Emitter { emitterPrefab = new GameObject("Dust").AddComponent<ParticleEmitter>() });
        Cordy cordy = CordyTests.MakePlayer();
        // No dust at the start, so any later count comes from the landing.
        Assert.Equal(0, emitters.land.emitter.particleCount);

        cordy.controller_jump.Jump(true);
        Host.RunFrames(12);
        // Still airborne after 12 frames, so there is no dust yet.
        Assert.Equal(0, emitters.land.emitter.particleCount);
        Host.RunFrames(120);
        Assert.Same(cordy.controller_walk, cordy.controller);
        // The landing emits 30 particles, with the emitter moved to the player's x.
        Assert.Equal(30, emitters.land.emitter.particleCount);
        Assert.Equal(cordy.transform.position.x, emitters.land.transform.position.x, 3);
    }

    [Fact]
    public void PlayerSoundsPlayWhileRegistered()
    {
        // The test finds each sound's player as a jukebox child named by its id.
        Jukebox jukebox = Make<Jukebox>("Jukebox", j => j.sfx = new[] {
            new Jukebox.SoundEffect { id = "jump", clip = new AudioClip { length = 1f } },
            new Jukebox.SoundEffect { id = "double_jump", clip = new AudioClip { length = 1f } } });
        Cordy cordy = CordyTests.MakePlayer();
        cordy.gameObject.AddComponent<CordySFX>();
        cordy.RegisterCordySFX(true);

        cordy.controller_jump.Jump(true);
        Host.RunFrame();
        Assert.True(jukebox.transform.Find("jump").GetComponent<AudioSource>().isPlaying);

        cordy.RegisterCordySFX(false);
        cordy.controller_jump.RenewDoubleJump();
        Host.RunFrames(2);
        // After unregistering, the renewed double jump must not create a "double_jump" child at
        // all, so Find returns null.
        Assert.Null(jukebox.transform.Find("double_jump"));
    }

    [Fact]
    public void HeadTurnsTowardThePointOfTheRegionEntered()
    {
        PoiResponder npc = Make<PoiResponder>("Npc", p =>
        {
            p.headJoint = new GameObject("Head").transform;
            p.headJoint.parent = p.transform;
            p.xAngleMin = -30; p.xAngleMax = 30;
            p.yAngleMin = -20; p.yAngleMax = 20;
        });
        // The region's trigger messages carry this collider to identify the NPC's body.
        BoxCollider body = npc.gameObject.AddComponent<BoxCollider>();
        PoiRegion region = Make<PoiRegion>("Region");
        Transform lamp = new GameObject("Lamp").transform;
        lamp.position = new Vector3(0, 10, 0);
        region.targets = new[] { lamp };
        Host.RunFrame();
        // Before any region is entered, the head keeps the identity rotation.
        Assert.Equal(Quaternion.identity, npc.headJoint.rotation);

        // Straight above: 90 degrees up, clamped to 20, turned about the right axis.
        region.SendMessage("OnTriggerEnter", (Collider)body);
        Host.RunFrame();
        Assert.Equal(Quaternion.AngleAxis(20, Vector3.right), npc.headJoint.rotation);

        region.SendMessage("OnTriggerExit", (Collider)body);
        // Leaving the region clears its points from pointsOfInterest.
        Assert.Empty(npc.pointsOfInterest);
    }

    // Walking right the rig faces right (sign -1), then left (+1); a springy part follows each of the player's moves
    // by its spring over 50.
    [Fact]
    public void RigFacesTheWayThePlayerWalksAndASpringyPartFollowsItsMoves()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = CordyTests.MakePlayer();
        Rig rig = cordy.GetComponentInChildren<Rig>();
        // A factor of 0.5 with the spring of 50 gives 0.5 / 50 = 0.01, which is why the part is
        // expected at the player's x divided by 100.
        var part = Make<SpringyJointsFX>("Antenna", s => s.minFactor = s.maxFactor = 0.5f);
        Host.SetKey(KeyCode.RightArrow, true);
        Host.RunFrames(60);
        Assert.Equal(-1f, rig.sign);
        Assert.True(cordy.transform.position.x > 1f);
        Assert.Equal(cordy.transform.position.x / 100f, part.transform.position.x, 2);
        Host.SetKey(KeyCode.RightArrow, false);
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.RunFrames(10);
        Assert.Equal(1f, rig.sign);
    }

    [Fact]
    public void BillboardTurnsByTheCamerasSnappedAngle()
    {
        // Tagged MainCamera so it is found as the main camera; its y angle of 80 is the one that
        // gets snapped.
        Camera cam = new GameObject("Cam") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.rotation = Quaternion.Euler(0, 80, 0);
        BillboardFX board = Make<BillboardFX>("Board", b => b.gameObject.AddComponent<MeshRenderer>());
        board.cameraFacingAxis = BillboardFX.Axis.Y;

        // 80 snaps to 90; a frame of 1/60 s turns 100/60 degrees toward -90 about y.
        Host.RunFrame();
        board.SendMessage("OnWillRenderObject");
        // One 1/60 s frame turns about 1.67 degrees toward -90, and the euler y wraps into 0 to
        // 360, so the expected value is 360 - 1.67 ≈ 358.33.
        Assert.Equal(360f - 100f / 60f, board.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void ShaderLodSwapsShadersByThePlayersDistance()
    {
        Shader orig = new Shader(), mid = new Shader(), far = new Shader();
        Cordy player = CordyTests.MakePlayer();
        Material material = new Material(orig);
        ShaderLod lod = Make<ShaderLod>("Tree", l =>
        {
            // The unit box centred at x 20.5 spans x 20 to 21, so its nearest point to the player
            // at the origin is 20 away.
            l.transform.position = new Vector3(20.5f, 0.5f, 0);
            l.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
            // The levels at 5 and 10 split distances into three bands: the original shader under
            // 5, mid from 5 to 10, far beyond 10.
            l.lodLevels = new[] { new ShaderLod.ShaderLodLevel(5, mid, false), new ShaderLod.ShaderLodLevel(10, far, false) };
            // Checks are fixed at one per second.
            l.minSecondsBetweenChecks = l.maxSecondsBetweenChecks = 1f;
        });

        // The unit box's nearest point is 20 from the player, beyond both levels: the farthest wins.
        Host.RunFrame();
        Assert.Same(far, lod.renderer.sharedMaterial.shader);
        lod.transform.position = new Vector3(6.5f, 0.5f, 0);
        // Two 0.6 s frames add up to 1.2 s, more than the 1 s between checks, so a check runs
        // after the move. The nearest point is now 6 away, between the levels.
        Host.RunFrames(2, 0.6f);
        Assert.Same(mid, lod.renderer.sharedMaterial.shader);
        lod.transform.position = new Vector3(1.5f, 0.5f, 0);
        Host.RunFrames(2, 0.6f);
        // At x 1.5 the nearest point is 1 away, under both levels, so the original shader returns.
        Assert.Same(orig, lod.renderer.sharedMaterial.shader);
    }

    // The store's managers, a purchase with 100 gears for a hat (40) and a crown (100), each in red,
    // and the player with a head to wear them.
    internal static Purchase MakeShop(out Cordy cordy, out StoreUI2.StoreItem[] items)
    {
        Make<UpdateMgr>("Managers");
        Make<GameEventMgr>("Events");
        Make<BillingMgr>("Billing");
        Purchase purchase = Make<Purchase>("Purchase", p => p.DB = new[] {
            new Purchase.ItemData { ID = "hat", Price = 40 }, new Purchase.ItemData { ID = "crown", Price = 100 } });
        // Purchases spend from this count, and the store test reads it back.
        purchase.savedGearData.sync_gearCount.current = 100;
        cordy = CordyTests.MakePlayer();
        // A head joint is added because the store test checks worn costumes by the head's child
        // count.
        cordy.rig.headJoint = new GameObject("Head").transform;
        // Each item holds one good: a red costume whose transform is a new object named after the
        // item.
        StoreUI2.StoreItem Item(string id) => new StoreUI2.StoreItem { ID = id, theGoods = new[] {
            new StoreUI2.CostumeOrColor { ID = "red", category = StoreUI2.Category.Costume, costume = new GameObject(id).transform } } };
        items = new[] { Item("hat"), Item("crown") };
        return purchase;
    }

    [Fact]
    public void StoreSellsForGearsAndDressesThePlayerInWhatWasBought()
    {
        Purchase purchase = MakeShop(out Cordy cordy, out var items);
        StoreUI2 store = Make<StoreUI2>("Store", s => s.storeItems = items);

        store.EquipByIds("hat", "red");
        // An item not yet bought cannot be equipped, so the head stays empty.
        Assert.Equal(0, cordy.rig.headJoint.childCount);

        // 100 gears buy the hat for 40; the 60 left do not buy the crown.
        store.storeItems[0].Buy(store);
        store.storeItems[1].Buy(store);
        Assert.Equal(60, purchase.savedGearData.sync_gearCount.current);
        store.EquipByIds("hat", "red");
        store.EquipByIds("crown", "red");
        // Only the hat, the one item bought, is worn; equipping the crown has no effect.
        Assert.Equal(1, cordy.rig.headJoint.childCount);
        Assert.Equal("hat", purchase.savedData.equippedCostumeID);
        Assert.Equal("red", purchase.savedData.equippedCostumeSubID);
    }

    [Fact]
    public void MagnetBoostShowsTheChargeInZapsAtThePlayer()
    {
        Make<ButtonMgr>("Buttons");
        Cordy cordy = CordyTests.MakePlayer();
        var magnet = Make<MagnetBot>("Magnet", m => { m.magnetBoostSpeed = 12; m.mBoostCooldown = 0.5f; m.gameObject.AddComponent<MeshRenderer>(); });
        var charge = Child<CordyChargeFX>(magnet, "Charge");
        charge.flashSpeed = 10;
        charge.zapParticleEmitter = new GameObject("Zaps").AddComponent<ParticleEmitter>();
        // Each zap lives 0.2 s, far less than the 60 frames that follow, so none should remain by
        // then.
        charge.zapParticleEmitter.minEnergy = charge.zapParticleEmitter.maxEnergy = 0.2f;
        Host.RunFrames(2);
        magnet.AttachToCordy();
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(10);
        // The zaps play from an instantiated copy, which Unity names with the "(Clone)" suffix,
        // not from the prefab set on the charge.
        var zaps = GameObject.Find("Zaps(Clone)").GetComponent<ParticleEmitter>();
        Assert.True(zaps.particleCount > 0);
        // The copy is expected within 0.5 of the player.
        Assert.True(Vector3.Distance(zaps.transform.position, cordy.transform.position) < 0.5f);
        Host.RunFrames(60);
        Assert.Equal(0, zaps.particleCount);
    }
}
