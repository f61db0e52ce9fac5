/*
 * Drives the boss stages through whole frames on the test host and checks what each stage does to
 * the player, its shield, its spawner and its own position. Small helpers build the scene pieces:
 * named spots, a kinematic body, a weak-point shield, a spawner of boogies, the stunnable player
 * and the stun field. Boogaloo<T> wires a stage by reflection and runs its intro before handing it
 * back. Private boss state is read and written through Get and Set, so a renamed boss field breaks
 * these tests at run time, not at compile time. Tests reset the shared statics they rely on
 * (GameStatusData.Inst in Player, iTween.tweens in the stage two and three tests) before building.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The boss stages as a level holds them: the player, the boss with its shield and spawner, and the Boogaloo stun field.
public class BossesTests : GameTest
{
    /// <summary>
    /// Instance fields of any visibility, so Get and Set can reach the private state of boss
    /// components.
    /// </summary>
    const BindingFlags kAll = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Looks the field up by name on the object's runtime type; a misspelled name makes GetField
    /// return null, and the GetValue call then throws, failing the test.
    /// </summary>
    static object Get(object o, string name) { return o.GetType().GetField(name, kAll).GetValue(o); }
    /// <summary>
    /// Writes a field found the same way, so tests can configure bosses through fields they could
    /// not otherwise reach.
    /// </summary>
    static void Set(object o, string name, object value) { o.GetType().GetField(name, kAll).SetValue(o, value); }

    /// <summary>
    /// The object is parented before its position is set, so the given x and y stay its world
    /// position under any parent, always at z 0.
    /// </summary>
    static Transform Spot(string name, float x, float y, Transform parent = null)
    {
        var t = new GameObject(name).transform;
        t.parent = parent;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    // The battle's final summons trigger, off until the boss loses its shield.
    static Collider Final(Transform battle)
    {
        // Disabled from the start; the stage two and three shield tests expect it enabled once the
        // shield is destroyed.
        var final = Spot("SummonsTriggerFinal", 0, 0, battle).gameObject.AddComponent<BoxCollider>();
        final.enabled = false;
        return final;
    }

    // Bosses stand at x 0, y 6, high above the ground, and move as their code moves them.
    static void Body(Component boss)
    {
        boss.transform.position = new Vector3(0, 6, 0);
        boss.gameObject.AddComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Fakes a trigger contact by sending OnTriggerEnter to the target with the other object's
    /// collider, then returns the target's own collider so callers can watch it switch off and on.
    /// </summary>
    static Collider Touch(Component target, Component by)
    {
        target.SendMessage("OnTriggerEnter", by.GetComponent<Collider>());
        return target.GetComponent<Collider>();
    }

    // A thrown ball enters the weak point.
    static void Hit(WeakPoint shield)
    {
        // The ball gets a rigidbody, a sphere collider and a plane through the origin facing back,
        // and sits at x 50. Only the sent message reaches the weak point.
        Touch(shield, Make<Ball>("Ball", b =>
        {
            b.gameObject.AddComponent<Rigidbody>();
            b.gameObject.AddComponent<SphereCollider>();
            b.plane = new Plane(Vector3.back, Vector3.zero);
            b.transform.position = new Vector3(50, 0, 0);
        }));
    }

    static WeakPoint Shield(Component boss, int hitPoints)
    {
        // A child of the boss at the boss's own place, with a textured material, a 2D box collider
        // and a weak point that is vulnerable from the start with the given hit points.
        Transform shield = Spot("Shield", 0, 6, boss.transform);
        shield.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = new Texture2D() };
        shield.gameObject.AddComponent<BoxCollider2D>();
        var wp = shield.gameObject.AddComponent<WeakPoint>();
        wp.hitPoints = hitPoints;
        wp.vulnerable = true;
        wp.explodeSfxId = "";
        return wp;
    }

    static Spawner Spawner()
    {
        // The prefab is a kinematic enemy body with a character, placed far off at (100, 50). The
        // spawner keeps at most 4 copies out, with a respawn delay of 0.2 s.
        var boogie = new GameObject("Boogie");
        boogie.AddComponent<Rigidbody>().isKinematic = true;
        boogie.AddComponent<EnemyBody>();
        boogie.AddComponent<Character>();
        boogie.transform.position = new Vector3(100, 50, 0);
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.prefab = boogie;
        spawner.maxObjects = 4;
        spawner.respawnDelay = 0.2f;
        return spawner;
    }

    /// <summary>
    /// ToArray copies the active list first, so the loop does not walk a list that dying boogies
    /// might change. Three frames later the shield must be vulnerable again, and the helper asserts
    /// it.
    /// </summary>
    static void KillTheBoogies(Spawner spawner, WeakPoint shield)
    {
        foreach (GameObject boogie in spawner.activeObjects.ToArray())
            boogie.GetComponent<EnemyBody>().Die();
        Host.RunFrames(3);
        Assert.True(shield.vulnerable);
    }

    /// <summary>
    /// The player from CordyTests, with fresh game status data, a status object and the two stun
    /// levels the fields name: zap lasts 0.5 s and big lasts 1 s.
    /// </summary>
    static Cordy Player()
    {
        Cordy cordy = CordyTests.MakePlayer();
        GameStatusData.Inst = new GameStatusData();
        Make<GameStatus>("Status");
        cordy.controller_stunned.stunLevels = new[] {
            new CordyStunned.StunLevelData { name = "zap", duration = 0.5f },
            new CordyStunned.StunLevelData { name = "big", duration = 1f } };
        return cordy;
    }

    /// <summary>
    /// Given a boss, the field goes on the boss itself and uses the boss's collider. Without one it
    /// is its own object with a box collider. Either way a plain stun uses zap and the special stun
    /// uses big.
    /// </summary>
    static BoogalooTrigger Field(Component boss = null)
    {
        var field = boss != null ? boss.gameObject.AddComponent<BoogalooTrigger>() : Make<BoogalooTrigger>("BoogalooTrigger", t => t.gameObject.AddComponent<BoxCollider>());
        field.stunLevel = "zap";
        field.specialStunLevel = "big";
        return field;
    }

    // A Boogaloo stage at x 0 and its idle depth (y 6; it summons at y 8), with its shield (2 hits), its states and
    // a spawner of up to 4 boogies at x -4 and 4; the intro summons 2, then 2 more as it rises to its summoning depth.
    static T Boogaloo<T>(Cordy cordy, Transform battle, Action<T> setup) where T : EnemyBody
    {
        Spawner spawner = Spawner();
        T boss = Make<T>("Boogaloo", b =>
        {
            Body(b);
            b.gameObject.AddComponent<MeshRenderer>();
            b.gameObject.AddComponent<Animation>();
            b.gameObject.AddComponent<AnimationPlayer>();
            Child<ClipState>(b, "boogaloo_idle").clip = new AnimationClip { name = "boogaloo_idle", length = 1 };
            foreach (string state in new[] { "ShieldLeft", "ShieldRight", "DefenseRoundCompleted", "BoogalooDefenseRemoved", "BoogalooDefenseBroken" })
                Child<State>(b, state);
            // RoundVariables is looked up as a nested type of T, so each stage class passed here
            // must declare one. Five rounds are filled alike: spawnBoogieCount 2, maxBoogieCount
            // 4, hoverSpeed 4 and hoverIdleTime 0.5.
            Type roundType = typeof(T).GetNestedType("RoundVariables");
            Array rounds = Array.CreateInstance(roundType, 5);
            for (int i = 0; i < 5; i++)
            {
                object r = System.Activator.CreateInstance(roundType);
                foreach (var (name, value) in new (string, object)[] { ("spawnBoogieCount", 2), ("maxBoogieCount", 4), ("hoverSpeed", 4f), ("hoverIdleTime", 0.5f) })
                    Set(r, name, value);
                rounds.SetValue(r, i);
            }
            // Fields set by name: hover markers at x -6 and 6, the spawn effect far off at y 50, 3
            // full hit points, velocity 10, idle depth 6 and summon depth 8, a short flash and
            // stun wait, and the battle object.
            foreach (var (name, value) in new (string, object)[] { ("target", cordy.transform), ("shield", Shield(b, 2).transform),
                ("spawner", spawner.transform), ("spawnPoint1", Spot("Spawn1", -4, 6)), ("spawnPoint2", Spot("Spawn2", 4, 6)),
                ("leftHoverMarker", Spot("Left", -6, 6)), ("rightHoverMarker", Spot("Right", 6, 6)), ("spawnFXPrefab", Spot("SpawnFX", 0, 50)),
                ("RoundVar", rounds), ("fullHitPoint", 3), ("velocity", 10f), ("idleDepthZ", 6f), ("summonDepthZ", 8f),
                ("damageFlashCount", 2), ("damageFlashSpeed", 0.05f), ("cordyStunnedWaitTime", 0.05f), ("battleObjects", battle) })
                Set(b, name, value);
            setup(b);
        });
        // Three frames let the scene start before the intro message. The 150 frames after it cover
        // both summons and the climb from y 6 to 8, after which 4 boogies are out and the shield
        // is not vulnerable.
        Host.RunFrames(3);
        Dispatcher.Send(boss.gameObject, "Intro", null);
        Host.RunFrames(150);
        Assert.Equal(4, spawner.numberOfActiveObjects);
        Assert.Equal(8f, boss.transform.position.y);
        Assert.False(((Transform)Get(boss, "shield")).GetComponent<WeakPoint>().vulnerable);
        return boss;
    }

    [Fact]
    public void BossEngagesWhileThePlayerIsStunnedAndTurnsWhenItsHealthRunsOut()
    {
        Cordy cordy = Player();
        BoogalooTrigger field = Field();
        // The boss has 2 hit points and patrols right to left first. The stunner sits under the
        // battle's StunnerGroup child.
        BoogieBoss boss = Make<BoogieBoss>("Boss", b =>
        {
            Body(b);
            b.gameObject.AddComponent<PathedController>();
            b.gameObject.AddComponent<Health>().hitPoints = 2;
            b.battleObjects = new GameObject("Battle").transform;
            Child<StunTrigger>(Child<Transform>(b.battleObjects, "StunnerGroup"), "Stunner");
            b.cordyStunnedWaitTime = 0.5f;
            b.nextPatrolType = BoogieBoss.PatrolType.RightLeft;
        });
        Host.RunFrames(3);

        // The free-standing field stuns the player. The boss reacts by engaging, and 60 frames
        // later it is back on patrol with the player walking again.
        Touch(field, cordy);
        Host.RunFrames(3);
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Assert.Equal("Engaging", Get(boss, "currentStatus").ToString());
        Host.RunFrames(60);
        Assert.Equal("Patrol", Get(boss, "currentStatus").ToString());
        Assert.Same(cordy.controller_walk, cordy.controller);

        // The first point of damage leaves the patrol direction alone; the second, which empties
        // the health, flips it to left to right.
        boss.GetComponent<Health>().Damage(1);
        Assert.Equal(BoogieBoss.PatrolType.RightLeft, boss.nextPatrolType);
        boss.GetComponent<Health>().Damage(1);
        Assert.Equal(BoogieBoss.PatrolType.LeftRight, boss.nextPatrolType);
    }

    [Fact]
    public void StageOneSummonsStunsThePlayerBreaksItsShieldAndDies()
    {
        Cordy cordy = Player();
        // Options and an effect listener are set up so the stage's effects can be counted by id,
        // and the island records which boss is being shown.
        Options.Inst = new Options();
        var effects = new List<int>();
        KeyChain.EffectDispatcher.onEffect += effects.Add;
        Make<TempleIsland>("Island");
        // One CoordinateCalculator point serves as both spawn points and both hover markers.
        var point = new GameObject("SpawnPoint").AddComponent<CoordinateCalculator>().transform;
        GameObject pointer = null;
        var one = Make<BoogieBoogalooStageOne>("BoogieBoogaloo", b =>
        {
            Body(b);
            b.gameObject.AddComponent<BoxCollider>();
            // The mover starts disabled; the test expects it turned on when the boss dies.
            b.gameObject.AddComponent<AutoMoveAndRotateBetween>().enabled = false;
            // The stun field sits on the boss itself, so touching the boss stuns the player.
            Field(b);
            b.shield = Shield(b, 10).transform;
            // A shield with 10 hit points and a Protection of 1; the boss's own 5 hit points are
            // what the hits below count down.
            b.shield.GetComponent<WeakPoint>().Protection = 1;
            b.damageOutput = Spot("Damage", 0, 6, b.transform).gameObject.AddComponent<DamageOutput>();
            pointer = Spot("Pointer", 0, 6, b.damageOutput.transform).gameObject;
            pointer.AddComponent<DamagePointer>();
            // The damage pointer starts hidden and must show once the damage part is touched.
            pointer.SetActive(false);
            b.spawner = Spawner().transform;
            b.spawnPoint1 = b.spawnPoint2 = point;
            b.leftHoverMarker = b.rightHoverMarker = point;
            b.fullHitPoint = 5;
            b.damageFlashCount = 2;
            b.damageFlashSpeed = 0.05f;
        });
        Host.RunFrames(3);
        // Three frames after the intro the first summons has 2 boogies out.
        Dispatcher.Send(one.gameObject, "Intro", null);
        Host.RunFrames(3);
        Spawner spawner = one.spawner.GetComponent<Spawner>();
        Assert.Equal(2, spawner.numberOfActiveObjects);

        // The boss's field stuns the player and is off until the stun is over.
        Collider field = Touch(one, cordy);
        Host.RunFrames(3);
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Assert.False(field.enabled);
        // After 40 frames the stun has worn off, the player walks again and the field is back on.
        Host.RunFrames(40);
        Assert.Same(cordy.controller_walk, cordy.controller);
        Assert.True(field.enabled);

        // Its damage part touched with the hit points above half, the shield breaks: the player is stunned hard, the boogies die, the boss is shown.
        Touch(one.damageOutput, cordy);
        Host.RunFrames(3);
        Assert.True(pointer.activeSelf);
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Assert.Equal(0, spawner.numberOfActiveObjects);
        Assert.Same(one.transform, TempleIsland.boogiebonker);
        Assert.Equal(new[] { 14 }, effects);

        // Each hit takes one of the 5 hit points a quarter second later; the fourth, at 2 (0.4 x 5), kills it.
        WeakPoint shield = one.shield.GetComponent<WeakPoint>();
        // The loop's step runs the 40 frames after each hit, so each delayed hit lands before the
        // next one and before the check of 2.
        for (int i = 0; i < 3; i++, Host.RunFrames(40))
            Hit(shield);
        Assert.Equal(2, (int)Get(one, "currentHitPoint"));
        Hit(shield);
        Host.RunFrames(3);
        Assert.Equal(0, (int)Get(one, "currentHitPoint"));
        Assert.Equal(7, effects[effects.Count - 1]);
        // At death the field is off and the mover runs; 620 frames later the boss object is
        // destroyed, which Unity's overloaded == reports as null.
        Assert.False(field.enabled);
        Assert.True(one.GetComponent<AutoMoveAndRotateBetween>().enabled);
        Host.RunFrames(620);
        Assert.True(one == null);
    }

    [Fact]
    public void StageTwoSummonsLosesItsShieldAndLeavesWhenThePlayerIsStunned()
    {
        Cordy cordy = Player();
        // The running tween list is static and would keep tweens from earlier tests, so it is
        // emptied first.
        iTween.tweens.Clear();
        BoogalooTrigger field = Field();
        Transform battle = new GameObject("Battle").transform;
        Collider final = Final(battle);
        // Three kinematic rings on the boss; the test expects every one to turn non-kinematic when
        // the boss drops them.
        var rings = new Rigidbody[3];
        var two = Boogaloo<BoogieBoogalooStageTwo>(cordy, battle, b =>
        {
            for (int i = 0; i < 3; i++)
                (rings[i] = Spot("Ring" + i, 0, 6, b.transform).gameObject.AddComponent<Rigidbody>()).isKinematic = true;
            b.BreakableRingTop = rings[0].transform;
            b.BreakableRingMid = rings[1].transform;
            b.BreakableRingLow = rings[2].transform;
        });
        WeakPoint shield = two.shield.GetComponent<WeakPoint>();
        // The intro's boogies are killed so the shield turns vulnerable to the ball.
        KillTheBoogies(two.spawner.GetComponent<Spawner>(), shield);

        // Each hit takes a third of its hit points off its opacity.
        Hit(shield);
        Host.RunFrame();
        // With 3 full hit points, one hit leaves 2, so the boss's material alpha reads 2/3.
        Assert.Equal(2f / 3f, two.GetComponent<Renderer>().material.color.a, 3);
        Host.RunFrames(40);
        Hit(shield);
        // The second hit, 90 frames on, leaves the shield destroyed and the final summons trigger
        // enabled.
        Host.RunFrames(90);
        Assert.True(shield.isDestroyed);
        Assert.True(final.enabled);

        // Its shield gone, it drops its rings at the player's stun, spins 3 s and flies off at twice its speed.
        Touch(field, cordy);
        Host.RunFrames(30);
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Host.RunFrames(360);
        Assert.All(rings, r => Assert.False(r.isKinematic));
        Assert.Equal(new Vector3(-30.5f, 40, 0), two.transform.position);
        Assert.Equal(1f, two.GetComponent<Renderer>().material.color.a);
    }

    // Started at its left marker, the intro hovers once toward the other and then summons; the player's stun makes it
    // hold, then hover and drop its rings.
    [Fact]
    public void StageTwoStartedAtAMarkerHoversThenSummonsAndHoldsAtTheStun()
    {
        Cordy cordy = Player();
        iTween.tweens.Clear();
        BoogalooTrigger field = Field();
        var rings = new Rigidbody[3];
        var two = Boogaloo<BoogieBoogalooStageTwo>(cordy, new GameObject("Battle").transform, b =>
        {
            // Placed on the left marker at (-6, 6) inside setup, before the intro runs.
            b.transform.position = new Vector3(-6, 6, 0);
            for (int i = 0; i < 3; i++)
                (rings[i] = Spot("Ring" + i, 0, 6, b.transform).gameObject.AddComponent<Rigidbody>()).isKinematic = true;
            b.BreakableRingTop = rings[0].transform;
            b.BreakableRingMid = rings[1].transform;
            b.BreakableRingLow = rings[2].transform;
        });
        // The position after the intro; 60 more frames must leave it exactly there.
        Vector3 summoning = two.transform.position;
        Host.RunFrames(60);
        Assert.Equal(summoning, two.transform.position);
        Touch(field, cordy);
        // Up to 30 frames, stopping once the boss is at y 6 or below, so the check comes at the
        // end of its descent without depending on its exact frame count.
        for (int i = 0; i < 30 && two.transform.position.y > 6f; i++)
            Host.RunFrame();
        // cordyStunnedWait is the private flag the stage holds on while the player is stunned.
        Assert.True((bool)Get(two, "cordyStunnedWait"));
        Host.RunFrames(60);
        Assert.All(rings, r => Assert.False(r.isKinematic));
    }

    // The same from its marker; stunned, it holds, and a new round reached in the hold brings that round's boogies out.
    [Fact]
    public void StageThreeStartedAtAMarkerSummonsANewRoundReachedWhileItHolds()
    {
        Cordy cordy = Player();
        iTween.tweens.Clear();
        BoogalooTrigger field = Field();
        // The free-standing field is made a child of the battle object that the stage also
        // receives.
        Transform battle = field.transform.parent = new GameObject("Battle").transform;
        var three = Boogaloo<BoogieBoogalooStageThree>(cordy, battle, b =>
        {
            b.transform.position = new Vector3(-6, 6, 0);
            b.spawnExtraWaveDelay = 0.2f;
            b.transitionMulti = 1;
        });
        Vector3 summoning = three.transform.position;
        Host.RunFrames(60);
        Assert.Equal(summoning, three.transform.position);
        Spawner spawner = three.spawner.GetComponent<Spawner>();
        WeakPoint shield = three.shield.GetComponent<WeakPoint>();
        Touch(field, cordy);
        // After the stun, the boogies are killed and the shield is hit once. That hit reaches a
        // new round while the boss holds, and within 30 frames that round's 2 boogies are out.
        Host.RunFrames(3);
        KillTheBoogies(spawner, shield);
        Hit(shield);
        Host.RunFrames(30);
        Assert.Equal(2, spawner.numberOfActiveObjects);
    }

    [Fact]
    public void StageThreeSummonsAttacksTheStunnedPlayerAndBreaksDownWithItsShield()
    {
        Cordy cordy = Player();
        iTween.tweens.Clear();
        BoogalooTrigger field = Field();
        Transform battle = field.transform.parent = new GameObject("Battle").transform;
        Collider final = Final(battle);
        Animation chest = null;
        var three = Boogaloo<BoogieBoogalooStageThree>(cordy, battle, b =>
        {
            // The chest gets a one-second chest_destroyed clip, which must be playing once the
            // shield breaks.
            chest = (b.chest = Spot("Chest", 0, 6, b.transform)).gameObject.AddComponent<Animation>();
            chest.AddClip(new AnimationClip { length = 1 }, "chest_destroyed");
            b.explosionFXPrefab = Spot("Explosion", 0, 50);
            b.spawnExtraWaveDelay = 0.2f;
            b.transitionMulti = 1;
        });
        WeakPoint shield = three.shield.GetComponent<WeakPoint>();

        // Stunned, the player is attacked: the boss holds (20 x 0.05 s), then comes down and over to a spawn point.
        Touch(field, cordy);
        Host.RunFrame();
        // One frame after the stun the boss already holds.
        Assert.True((bool)Get(three, "cordyStunnedWait"));
        Host.RunFrames(120);
        // After 120 frames it stands at the x of spawn point 1, -4.
        Assert.Equal(-4f, three.transform.position.x);
        KillTheBoogies(three.spawner.GetComponent<Spawner>(), shield);

        Hit(shield);
        Host.RunFrames(40);
        Hit(shield);
        Host.RunFrames(60);
        Assert.True(shield.isDestroyed);
        Assert.True(final.enabled);
        Assert.True(chest["chest_destroyed"].enabled);
        // State.Current names the active state. The defense-removed state comes first; 300 frames
        // later the defense-broken state follows, with the boss back at idle depth and time at
        // normal scale.
        Assert.Equal("BoogalooDefenseRemoved", State.Current().name);
        Host.RunFrames(300);
        Assert.Equal("BoogalooDefenseBroken", State.Current().name);
        Assert.Equal(6f, three.transform.position.y);
        Assert.Equal(1f, Time.timeScale);
    }
}
