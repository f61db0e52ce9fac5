/*
 * Plays enemies, the spawner, bullets, the lightning arc and the intro effect frame by frame
 * through the shared test host, then checks where things end up. Helper methods build the pieces.
 * MakeLevel lays out ground and a wall, and MakePatrol builds a one-hit patroller. PatrolLegs
 * places a far-off player and samples a patroller's position after each second. Statuses records
 * the private currentStatus field frame by frame and counts upward jumps in velocity. Each test
 * builds its scene in code first and then runs frames, so components have started before the
 * assertions read their state.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemiesTests : GameTest
{
    // Ground whose top is at y = 0 from x = -3 to 3, and a wall standing on it from x = -3 to -2.
    static void MakeLevel()
    {
        // The box is centred half a unit down with height 1 and width 6, so its top face sits at y
        // = 0 and it spans x -3 to 3.
        var ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(6, 1, 10);
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // Height 2 centred at y 1 puts the wall's foot on the ground's top face.
        wall.transform.position = new Vector3(-2.5f, 1, 0);
        wall.size = new Vector3(1, 2, 10);
    }

    // A patrolling enemy standing at x with its model, turn clip and a one-hit weak point.
    static MovementPatrol MakePatrol(float x)
    {
        return Make<MovementPatrol>("Boogie", p =>
        {
            p.transform.position = new Vector3(x, 0, 0);
            p.gameObject.AddComponent<Rigidbody>();
            // The default unit box is raised half a unit, which puts its bottom at the root, so an
            // enemy placed at y 0 rests on the ground's top.
            p.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            new GameObject("Model").transform.parent = p.transform;
            var turn = Child<ClipState>(p, "turnToLeft");
            turn.clip = new AnimationClip { name = "turnToLeft", length = 0.2f };
            turn.speed = 1;
            p.gameObject.AddComponent<AnimationPlayer>();
            var weakPoint = Child<WeakPoint>(p, "WeakPoint");
            weakPoint.transform.localPosition = new Vector3(0, 1, 0);
            // The weak point carries both a 2D collider and a 3D trigger; the tests deliver hits
            // by sending OnTriggerEnter directly, not by physics contact.
            weakPoint.gameObject.AddComponent<BoxCollider2D>();
            weakPoint.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // One hit point and vulnerable from the start; the destroy test raises this to 2 after
            // start-up so that it first sees a hit the enemy survives.
            weakPoint.hitPoints = 1;
            weakPoint.vulnerable = true;
            // springPower 10 is the speed the destroy test reads back from the ball's upward
            // velocity after a hit.
            weakPoint.springPower = 10;
            weakPoint.explodeSfxId = "";
            // An acceleration of 100 units/s² reaches the velocity of 2 units/s in 0.02 s, so each
            // leg runs at full speed almost at once; the idle between legs is 0.1 s.
            p.nextPatrolType = MovementPatrol.PatrolType.LeftRight;
            p.idleTime = 0.1f;
            p.acceleration = 100;
            p.velocity = 2;
        });
    }

    /// <summary>
    /// At 60 frames a second, 300 frames are five seconds, enough for several legs between the wall
    /// and the ledge.
    /// </summary>
    [Fact]
    public void EnemyPatrolsOnTheGroundAndTurnsAtTheWallAndTheLedge()
    {
        MakeLevel();
        MovementPatrol patrol = MakePatrol(0);
        // The extremes start at the spawn point (0, 0), so minX and maxX only grow outward and
        // maxDrop measures any sinking into or bouncing off the ground.
        float minX = 0, maxX = 0, maxDrop = 0;
        for (int i = 0; i < 300; ++i)
        {
            Host.RunFrame();
            float x = patrol.transform.position.x;
            minX = Mathf.Min(minX, x);
            maxX = Mathf.Max(maxX, x);
            maxDrop = Mathf.Max(maxDrop, Mathf.Abs(patrol.transform.position.y));
        }
        // Walking left at 2 units/s it sees the wall (x = -2) within its 0.8 whisker at x <= -1.2,
        // and goes one more step of 0.04 before its stop counts; right, the ground ends at x = 3.
        Assert.InRange(minX, -1.3f, -1.19f);
        // On the right the turn is expected about 0.8 short of the ground's end at x 3.
        Assert.InRange(maxX, 2.19f, 2.3f);
        // After the last frame the enemy must be well away from its rightmost point, which shows
        // it turned back instead of stopping at the ledge.
        Assert.True(patrol.transform.position.x < maxX - 0.5f);
        Assert.True(patrol.IsGrounded);
        // Less than 0.02 of drift in y means it never fell off either end and never sank through
        // the ground.
        Assert.True(maxDrop < 0.02f);
    }

    [Fact]
    public void WeakPointHitByTheBallDestroysTheEnemyWhichSpewsItsGears()
    {
        MakeLevel();
        // The reward is a template placed at x 50; it is excluded by reference when the spewed
        // gears are counted.
        var reward = Make<CollectibleGear>("Reward", g => g.transform.position = new Vector3(50, 0, 0));
        // The destroyed enemy's gears are expected to be copies of this template, three of them
        // for gearRewardCount 3.
        Make<Globals>("Globals", g => g.collectibleGearReward = reward);
        MovementPatrol patrol = MakePatrol(0);
        patrol.destroyByWeakpoint = true;
        patrol.gearRewardCount = 3;
        var died = 0;
        // died counts onDestroyed calls, so the later check for exactly 1 also catches a second
        // firing.
        patrol.onDestroyed += sender => ++died;
        var ball = Make<Ball>("Ball", b =>
        {
            // Without gravity, the ball's y velocity after a hit comes only from the weak point's
            // spring.
            b.gameObject.AddComponent<Rigidbody>().useGravity = false;
            b.gameObject.AddComponent<SphereCollider>();
            b.plane = new Plane(Vector3.back, Vector3.zero);
            b.transform.position = new Vector3(0, 2, 0);
        });
        // Three frames let every component start before the weak point is looked up and changed.
        Host.RunFrames(3);
        var weakPoint = patrol.GetComponentInChildren<WeakPoint>();

        // With two hit points, the first hit only damages the weak point and the second destroys
        // it.
        weakPoint.hitPoints = 2;

        // A hit sends the ball back along the weak point's offset from the enemy's root (up) at
        // springPower; the weak point shrinks away and comes back vulnerable after about 0.35 s.
        weakPoint.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Equal(1, weakPoint.hitPoints);
        Assert.False(weakPoint.vulnerable);
        Host.RunFrames(5);
        // The check is to three decimal places; since the ball has no gravity, five frames leave
        // the spring's 10 unchanged.
        Assert.Equal(10f, ball.body.velocity.y, 3);
        Assert.True(weakPoint.damaged);
        Assert.Equal(1, weakPoint.GetRoundsBlinking());
        // 40 frames are about 0.67 s, comfortably past the roughly 0.35 s recovery.
        Host.RunFrames(40);
        Assert.True(weakPoint.vulnerable);
        Assert.False(weakPoint.damaged);
        Assert.NotNull(patrol);

        // The last hit destroys it, and with it the enemy.
        float at = patrol.transform.position.x;
        weakPoint.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Host.RunFrames(3);
        Assert.True(weakPoint.isDestroyed);
        Assert.Equal(1, died);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the enemy
        // object itself was removed.
        Assert.True(patrol == null);
        var gears = Object.FindObjectsOfType<CollectibleGear>().Where(g => g != reward).ToArray();
        Assert.Equal(3, gears.Length);
        // Each gear is expected within 1.1 of where the enemy stood, on either side.
        Assert.All(gears, g => Assert.InRange(g.transform.position.x - at, -1.1f, 1.1f));
    }

    [Fact]
    public void EnemyTouchingThePlayerStunsItAndEngages()
    {
        Cordy cordy = CordyTests.MakePlayer();
        cordy.gameObject.tag = "Player";
        GameStatusData.Inst = new GameStatusData();
        // One stun level named "hit" lasting 0.5 s; the spikes name it through stunLevel, so the
        // lookup goes by that string.
        cordy.controller_stunned.stunLevels = new[] { new CordyStunned.StunLevelData { name = "hit", duration = 0.5f } };
        StunTrigger stunner = null;
        var basic = Make<BoogieBasic>("Basic", b =>
        {
            b.transform.position = new Vector3(2, 0, 0);
            b.gameObject.AddComponent<Rigidbody>();
            b.gameObject.AddComponent<BoxCollider>();
            b.rootJoint = Child<SpriteSetAnimatior>(b, "Root").transform;
            b.wheelJoint = new GameObject("Wheel").transform;
            b.wheelJoint.parent = b.transform;
            // stunner is captured out of the setup lambda so that the test can fire it after
            // start-up.
            stunner = Child<StunTrigger>(b, "Spikes");
            // The spikes sit at the enemy's origin at x 2, to the player's right, which sets the
            // direction of the knock-back checked below.
            stunner.transform.localPosition = Vector3.zero;
            stunner.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            stunner.stunLevel = "hit";
        });
        Host.RunFrames(3);

        // The trigger is fired by message, so the result does not depend on any collider overlap.
        stunner.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());

        // The enemy hears of the stun through CordyStunned at once and engages, noticing.
        var status = typeof(BoogieBasic).GetField("currentStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(basic);
        Assert.Equal("Engaging", status.ToString());
        Assert.Equal(AnimationCore.AnimationState.NOTICE, basic.rootJoint.GetComponent<AnimationPlayer>().GetState());
        Host.RunFrames(3);
        // Three frames later, the player's active controller must be the stun controller.
        Assert.Same(cordy.controller_stunned, cordy.controller);
        Assert.True(cordy.controller_stunned.IsStunned);
        Assert.True(cordy.transform.position.x < -0.1f, "knocked away from the enemy on its right to " + cordy.transform.position.x + " at " + cordy.plane.vel);
    }

    [Fact]
    public void SpawnerSpawnsUpToItsLimitCountsKillsAndDestroysItsSpawn()
    {
        // The prefab is a live object at x 100 that stays in the scene, which is why one EnemyBody
        // is left at the end.
        var prefab = new GameObject("Boogie").AddComponent<EnemyBody>();
        prefab.transform.position = new Vector3(100, 0, 0);
        var point = new GameObject("Point").transform;
        point.position = new Vector3(4, 1, 0);
        var spawner = Make<Spawner>("Spawner", s =>
        {
            s.prefab = prefab.gameObject;
            s.maxObjects = 2;
            s.parent = point;
        });
        int kills = 0;
        spawner.objectKilledCallbacks.AddCallback(sender => ++kills);

        // Three calls against a limit of 2: the third is expected to do nothing, leaving both
        // counters at 2.
        for (int i = 0; i < 3; ++i)
            spawner.Spawn(null);
        Assert.Equal(2, spawner.numberOfActiveObjects);
        Assert.Equal(2, spawner.numberOfSpawnedObjects);
        // Every spawned copy is expected at the parent's position rather than at the prefab's x
        // 100.
        Assert.All(spawner.activeObjects, go => Assert.Equal(new Vector3(4, 1, 0), go.transform.position));

        // The counts are read after a frame; one death frees room for one more spawn.
        spawner.activeObjects[0].GetComponent<EnemyBody>().Die();
        Host.RunFrame();
        Assert.Equal(1, kills);
        Assert.Equal(1, spawner.numberOfActiveObjects);
        // With one slot free, the next Spawn succeeds and brings the count back to the limit.
        spawner.Spawn(null);
        Assert.Equal(2, spawner.numberOfActiveObjects);

        spawner.DestroyAllInSpawner();
        Host.RunFrame();
        Assert.Equal(0, spawner.numberOfActiveObjects);
        // Only the prefab remains after DestroyAllInSpawner and a frame.
        Assert.Single(Object.FindObjectsOfType<EnemyBody>());
    }

    [Fact]
    public void BulletFliesItsWayAndDiesOnContactOrWhenItsTimeIsUp()
    {
        var bullet = Make<Bullet>("Bullet", b =>
        {
            b.initialSpeed = 4;
            b.duration = 1;
            b.passThroughWalls = true;
            b.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        });
        // dir is not unit length: (-1, 0.5) times speed 4 over 30 frames (0.5 s) gives (-2, 1),
        // which shows dir is used as given, not normalised.
        bullet.dir = new Vector2(-1, 0.5f);
        Host.RunFrames(30);
        Assert.Equal(-2f, bullet.transform.position.x, 1);
        Assert.Equal(1f, bullet.transform.position.y, 1);
        // 31 more frames make 61, just past the 1 s duration; the bullet is then expected to be
        // deactivated, while its object still exists.
        Host.RunFrames(31);
        Assert.False(bullet.gameObject.activeSelf);

        var other = Make<Bullet>("Other", b => b.gameObject.AddComponent<SphereCollider>());
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // A bullet with default settings dies one frame after touching a plain wall.
        other.SendMessage("OnTriggerEnter", wall);
        Host.RunFrame();
        Assert.True(other == null);

        // A bullet that stops at walls, fired left, dies once the wall's face at x -1.5 is half a unit ahead.
        var wall2D = new GameObject("Wall2D").AddComponent<BoxCollider2D>();
        // The 2D box has the default size of 1, so centred at x -2 its right face is at x -1.5; it
        // is put on the Wall layer.
        wall2D.gameObject.layer = Layers.Wall;
        wall2D.transform.position = new Vector3(-2, 0, 0);
        var stopped = Make<Bullet>("Stopped", b => { b.initialSpeed = 4; b.duration = 1; });
        stopped.dir = new Vector2(-1, 0);
        // 20 frames at 4 units/s cover about 1.33 units; the face is half a unit ahead once the
        // bullet passes x -1, so it must be gone by then.
        Host.RunFrames(20);
        Assert.True(stopped == null, "flew on to x " + (stopped == null ? 0 : stopped.transform.position.x));
    }

    [Fact]
    public void LightningArcZigzagsToItsTargetAndEnemyIntroCallsBackWhenPlayed()
    {
        // The target is ten units to the right, so the ten zigs step roughly one unit apart along
        // x.
        var target = new GameObject("Target").transform;
        target.position = new Vector3(10, 0, 0);
        var arc = Make<LightningArc>("Arc", a =>
        {
            a.gameObject.AddComponent<ParticleEmitter>();
            a.target = target;
            a.zigs = 10;
        });
        Host.RunFrames(5);
        Particle[] zigs = arc.particleEmitter.particles;
        Assert.Equal(10, zigs.Length);
        Assert.Equal(Vector3.zero, zigs[0].position);
        // Each zig after the first must lie within a unit of x = i and within a unit of the line y
        // = 0.
        for (int i = 1; i < zigs.Length; ++i)
        {
            Assert.InRange(zigs[i].position.x, i - 1f, i + 1f);
            Assert.InRange(zigs[i].position.y, -1f, 1f);
        }
        // At least one zig must leave the line, so a straight arc fails the test.
        Assert.Contains(zigs, z => z.position.y != 0);

        EnemyIntroFX intro = EnemyIntroFX.Create(new Vector3(1, 2, 0));
        Assert.Equal(new Vector3(1, 2, 0), intro.transform.position);
        bool ended = false;
        // The callback is expected after a single frame.
        intro.PlayEnemyIntro(() => ended = true);
        Host.RunFrame();
        Assert.True(ended);
    }

    // Where a patroller (1 s legs, velocity 1, the player far on its right) stands (x, or y if vertical) after 1, 2 and 3 s.
    static float[] PatrolLegs<T>(System.Action<T> setup, bool vertical = false) where T : EnemyBody
    {
        // The player is placed at x 8 and tagged before the enemy is made, outside the alert
        // ranges the patrol tests use.
        CordyTests.MakePlayer().transform.position = new Vector3(8, 0, 0);
        Cordy.Inst.gameObject.tag = "Player";
        T enemy = Make<T>("Patroller", e =>
        {
            e.gameObject.AddComponent<Rigidbody>();
            e.gameObject.AddComponent<BoxCollider>();
            setup(e);
        });
        // Select is lazy, so ToArray is what runs the three batches of 60 frames, each followed by
        // one position sample.
        return new[] { 1, 2, 3 }.Select(_ => { Host.RunFrames(60); return vertical ? enemy.transform.position.y : enemy.transform.position.x; }).ToArray();
    }

    // Runs the frames and lists the statuses the enemy goes through; hops counts its jumps.
    static string[] Statuses(EnemyBody enemy, int frames, out int hops)
    {
        // With these flags, GetField finds a private field declared on the runtime type itself,
        // not a private one inherited from a base class.
        var field = enemy.GetType().GetField("currentStatus", BindingFlags.NonPublic | BindingFlags.Instance);
        var seen = new System.Collections.Generic.List<string> { field.GetValue(enemy).ToString() };
        hops = 0;
        for (int i = 0; i < frames; i++)
        {
            // A hop counts when the y velocity rises by more than 0.1 across one frame, measured
            // from the value read just before it.
            float vy = enemy.body.velocity.y;
            Host.RunFrame();
            hops += enemy.body.velocity.y > vy + 0.1f ? 1 : 0;
            // Only changes are recorded, so a status held for many frames appears once, and a
            // return to an earlier status appends it again.
            if (seen.Last() != field.GetValue(enemy).ToString())
                seen.Add(field.GetValue(enemy).ToString());
        }
        return seen.ToArray();
    }

    [Fact]
    public void BasicPatrolsLeftThenRightAndRushesAtThePlayer()
    {
        // Velocity, patrol time and return speed are all 1, so each leg covers about one unit.
        float[] x = PatrolLegs<BoogieBasic>(b =>
        {
            b.rootJoint = Child<SpriteSetAnimatior>(b, "Root").transform;
            b.wheelJoint = b.transform;
            b.nextPatrolType = BoogieBasic.PatrolType.LeftRight;
            b.velocity = b.patrolTime = b.returnToPostVelocity = 1;
        });
        // After the first second it still stands at 0, after the second it has gone about a unit
        // left, and after the third it is back near 0.
        Assert.Equal(0f, x[0], 2);
        Assert.InRange(x[1], -1.3f, -1f);
        Assert.InRange(x[2], -0.2f, 0.1f);

        // The player comes within 5 on its right: alerted, it engages with one hop and at once rushes right
        // toward it, engaging again on arrival.
        var basic = Object.FindObjectOfType<BoogieBasic>();
        // Statuses is called after the player has moved, so its first entry is still the patrol
        // status.
        Cordy.Inst.transform.position = new Vector3(3, 0, 0);
        int hops;
        // Take(4) ignores any statuses that follow the fourth within the 90 frames.
        Assert.Equal(new[] { "Patrol", "Alert", "ReturnToPost", "Engaging" }, Statuses(basic, 90, out hops).Take(4));
        Assert.InRange(basic.transform.position.x, 0.8f, 2.8f);
        Assert.Equal(1, hops);
    }

    [Fact]
    public void BallPatrolsEngagesCalmsAndKeepsItsPost()
    {
        float[] x = PatrolLegs<BoogieBall>(b =>
        {
            b.wheelJoint = b.transform;
            b.nextPatrolType = BoogieBall.PatrolType.LeftRight;
            b.velocity = b.patrolTime = 1;
            b.alertRange = 3;
            b.alertVelocity = b.returnToPostVelocity = 2;
            b.alertCheckFrequency = b.timeToCalm = 0.5f;
            b.idleTime = 0.2f;
        });
        Assert.Equal(0f, x[0], 2);
        Assert.InRange(x[1], -1.3f, -1f);
        Assert.InRange(x[2], -0.2f, 0.1f);

        // Rolling right again, it meets the player at x 1: it engages with a hop and rolls on right
        // at 2.5 units/s past the player, calms down half a second after leaving it and stays there.
        var ball = Object.FindObjectOfType<BoogieBall>();
        // 90 more frames put it on its way right again before the player is set at x 1.
        Host.RunFrames(90);
        Cordy.Inst.transform.position = new Vector3(1, 0, 0);
        int hops;
        Assert.Equal(new[] { "Patrol", "Alert", "Engaging", "Calm", "ReturnToPost" }, Statuses(ball, 150, out hops));
        Assert.Equal(1, hops);
        float post = ball.transform.position.x;
        // The post is where it calmed, between 3 and 4.5, not its starting point at 0.
        Assert.InRange(post, 3f, 4.5f);

        // Pushed a unit left of its post, it rolls back.
        ball.transform.position += Vector3.left;
        Host.RunFrames(60);
        // Within one decimal place of the post after a second.
        Assert.Equal(post, ball.transform.position.x, 1);
    }

    [Fact]
    public void BeePatrolsLeftThenRight()
    {
        float[] x = PatrolLegs<BoogieBee>(b =>
        {
            b.gameObject.AddComponent<SpriteSetAnimatior>();
            b.leftSideTransforms = b.rightSideTransforms = new Transform[0];
            b.nextPatrolType = BoogieBee.PatrolType.LeftRight;
            b.velocity = b.patrolTime = 1;
        });
        Assert.Equal(0f, x[0], 2);
        Assert.InRange(x[1], -1f, -0.8f);
        Assert.InRange(x[2], -0.2f, 0.1f);
    }

    [Fact]
    public void BeePatrolsDownThenUp()
    {
        float[] y = PatrolLegs<BoogieBee>(b =>
        {
            b.gameObject.AddComponent<SpriteSetAnimatior>();
            // With gravity off and is2d on for the vertical patrol, it starts at y 5 so that the
            // down leg of about a unit has room.
            b.GetComponent<Rigidbody>().useGravity = false;
            b.transform.position = new Vector3(0, 5, 0);
            b.is2d = true;
            b.leftSideTransforms = b.rightSideTransforms = new Transform[0];
            b.nextPatrolType = BoogieBee.PatrolType.UpDown;
            b.velocity = b.patrolTime = 1;
        }, true);
        Assert.Equal(5f, y[0], 2);
        Assert.InRange(y[1], 3.9f, 4.1f);
        Assert.InRange(y[2], 4.9f, 5.1f);
    }
}
