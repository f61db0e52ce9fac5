/*
 * Tests for four enemy kinds, each built through Make's setup so its joints, prefabs and tuning
 * are in place before Awake. Small helpers build a tagged player, a bullet prefab, child nodes and
 * an animation player with half-second clamped clips. Bullets fired during a run are found by
 * their clone name. Each test runs fixed numbers of frames, then checks the bullets' positions and
 * directions, the enemy's status sequence, its blackboard confidence or what is left of it after
 * its weak point dies. An enemy's private status is read through reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Enemies2Tests : GameTest
{
    static Cordy Player(float x)
    {
        // Built by CordyTests, then tagged and given a 2D box collider; the x argument places it
        // on the ground line at y 0.
        Cordy cordy = CordyTests.MakePlayer();
        cordy.gameObject.tag = "Player";
        cordy.gameObject.AddComponent<BoxCollider2D>();
        cordy.transform.position = new Vector3(x, 0, 0);
        return cordy;
    }

    static Bullet BulletPrefab()
    {
        var prefab = new GameObject("Bullet").AddComponent<Bullet>();
        // Parked far from the action, so its own position never mixes with the shots.
        prefab.transform.position = new Vector3(-100, 0, 0);
        prefab.initialSpeed = 6;
        prefab.duration = 3;
        prefab.passThroughWalls = true;
        return prefab;
    }

    static Bullet[] Fired()
    {
        // Instantiate names each copy "Bullet(Clone)", so this filter excludes the prefab itself.
        return Object.FindObjectsOfType<Bullet>().Where(b => b.name == "Bullet(Clone)").ToArray();
    }

    static Transform Node(Component parent, string name)
    {
        var t = new GameObject(name).transform;
        t.parent = parent.transform;
        return t;
    }

    // An animation player on the object, with a half-second clip of each name.
    static AnimationPlayer Anim(Component on, params string[] names)
    {
        // The Animation and the clip children exist before AnimationPlayer is added last, so its
        // setup finds them.
        on.gameObject.AddComponent<Animation>();
        foreach (string name in names)
        {
            var state = Child<ClipState>(on, name);
            state.clip = new AnimationClip { name = name, length = 0.5f };
            // ClampForever holds each clip on its last frame once it has played.
            state.wrapMode = WrapMode.ClampForever;
            state.speed = 1;
        }
        return on.gameObject.AddComponent<AnimationPlayer>();
    }

    static T Status<T>(object enemy) where T : class
    {
        // The status's ToString gives its name; as T yields null unless T is string or object.
        return enemy.GetType().GetField("currentStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(enemy).ToString() as T;
    }

    [Fact]
    public void ShooterSpotsThePlayerAndShootsAtIt()
    {
        Cordy cordy = Player(4);
        var shooter = Make<BoogieShooter>("Shooter", s =>
        {
            Anim(s, "move", "eyeOpending", "shootPose", "eyeClosing", "turnToLeft", "turnToRight");
            s.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            s.transform.position = Vector3.zero;
            s.target = cordy.transform;
            s.rootJoint = new GameObject("root_joint").transform;
            s.rootJoint.parent = s.transform;
            s.wheelJoint = s.rootJoint;
            s.bodyJoint = Node(s, "body_joint");
            s.bodyJoint.gameObject.AddComponent<WeakPoint>();
            s.bulletPrefab = BulletPrefab();
            // Both sides share one empty array.
            s.leftSideTransforms = s.rightSideTransforms = new Transform[0];
            s.alertRange = 10;
            s.alertCheckFrequency = 0.2f;
            s.shootCooldown = 0.5f;
            s.calmTime = s.timeToCalm = 1;
            s.idleTime = 100;
        });

        Host.RunFrames(180);

        // Spotted after half a second, it fires at ~0.75 s, then again after shooting, calming and engaging (~2.5 s).
        Bullet[] fired = Fired().OrderByDescending(b => b.transform.position.x).ToArray();
        Assert.Equal(2, fired.Length);
        Assert.InRange(fired[0].transform.position.x, 12f, 15f);
        Assert.InRange(fired[1].transform.position.x, 1f, 5f);
        // A right vector with x near 1 means both shots head right, toward the player.
        Assert.All(fired, b => Assert.InRange(b.transform.right.x, 0.99f, 1f));
        // It saw the player 4 away in its range of 10.
        Assert.Equal(0.6f, shooter.blackboard.confidence, 2);

        // Engaging for 2 s at a time with a free body, it rolls toward the player on its right.
        shooter.alertCheckFrequency = 2;
        shooter.alertVelocity = 2;
        shooter.alertAcceleration = 10;
        shooter.GetComponent<Rigidbody2D>().isKinematic = false;
        shooter.GetComponent<Rigidbody2D>().gravityScale = 0;
        // Non-kinematic with no gravity, the body can roll; it ends right of its start but not
        // past x 4, where the player is.
        Host.RunFrames(180);
        Assert.InRange(shooter.transform.position.x, 0.5f, 4f);
    }

    [Fact]
    public void BlasterOpensItsMouthAndFires()
    {
        Cordy cordy = Player(3);
        var blaster = Make<BoogieBlaster>("Blaster", b =>
        {
            b.gameObject.AddComponent<Rigidbody>().useGravity = false;
            b.transform.position = new Vector3(0, 0.5f, 0);
            b.rootJoint = new GameObject("root_joint").transform;
            b.rootJoint.parent = b.transform;
            Child<SpriteSetAnimatior>(b.rootJoint, "sprites");
            b.bodyJoint = b.rootJoint;
            b.bulletPrefab = BulletPrefab();
            b.leftSideTransforms = b.rightSideTransforms = new Transform[0];
            // One-element arrays: horizontal speed 6 and no vertical speed, so the shots fly
            // level.
            b.bulletHorSpeed = new[] { 6f };
            b.bulletVerSpeed = new[] { 0f };
            b.alertRange = 5;
            b.firingDelay = 0.5f;
            b.shootCooldown = 1;
            b.engagingSequenceTime = 1;
        });

        float squash = 1;
        for (int i = 0; i < 150; i++)
        {
            Host.RunFrame();
            // Keeps the smallest y scale the body reaches across the 150 frames.
            squash = Mathf.Min(squash, blaster.bodyJoint.localScale.y);
        }

        // The player in range opens its mouth at once: it fires firingDelay later (~0.5 s), then again after the cooldown (~1.6 s).
        Bullet[] fired = Fired().OrderByDescending(b => b.transform.position.x).ToArray();
        Assert.Equal(2, fired.Length);
        Assert.InRange(fired[0].transform.position.x, 10.5f, 12.5f);
        Assert.InRange(fired[1].transform.position.x, 4.5f, 6.5f);
        // Its body squashes a little while it shoots and is back to its size after.
        Assert.Equal(1f - 17f / 255f, squash, 3);
        Assert.Equal(Vector3.one, blaster.bodyJoint.localScale);
    }

    [Fact]
    public void BonkerThumpsOnThePlayerAndRetracts()
    {
        Cordy cordy = Player(1);
        AnimationPlayer anim = null;
        var bonker = Make<BoogieBonker>("BonkerRoot", b =>
        {
            b.gameObject.AddComponent<Rigidbody>().useGravity = false;
            b.gameObject.AddComponent<SphereCollider>();
            b.gameObject.AddComponent<DamageOutput>();
            b.transform.position = new Vector3(0, 0.5f, 0);
            var model = Node(b, "Bonker");
            Node(model, "body_joint");
            // The clips live on the "Bonker" model under the root, not on the root itself.
            anim = Anim(model, "alert", "thump", "retract");
            b.spikeL = Child<DamageOutput>(b, "spikeL").transform;
            b.spikeR = Child<DamageOutput>(b, "spikeR").transform;
            b.enemyIntro = true;
            b.alertRange = 2;
            b.bonkYRange = 2;
            b.alertVelocity = 2;
            b.preThumpTime = 0.3f;
            b.thumpVelocity = 1;
            b.retractVelocity = 0.5f;
        });

        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 240; i++)
        {
            // Each status change is recorded once, in order.
            Host.RunFrame();
            string status = Status<string>(bonker);
            if (seen.LastOrDefault() != status)
                seen.Add(status);
            if (status == "Thump")
                Assert.Equal(1f, bonker.transform.position.x, 3);
        }

        // Take(5) lets later states follow without failing the test.
        Assert.Equal(new[] { "Alert", "PreThump", "Thump", "Retract", "ReturnToPost" }, seen.Take(5));

        // Pushed up at 5 units/s, each tick it is put back at its height before the push moves it 0.1 again.
        bonker.GetComponent<Rigidbody>().velocity = Vector3.up * 5;
        Host.RunFrames(30);
        Assert.InRange(bonker.transform.position.y, 0.5f, 0.61f);

        // Its spikes hurt the player that touches them.
        var health = cordy.gameObject.AddComponent<Health>();
        health.hitPoints = 3;
        // The trigger is sent as a message with the player's collider, and one hit costs one hit
        // point.
        bonker.spikeL.SendMessage("OnTriggerEnter", cordy.GetComponent<Collider>());
        Assert.Equal(2, health.hitPoints);
    }

    [Fact]
    public void BuddyPatrolsAndGoesWhenItsWeakPointDies()
    {
        Cordy cordy = Player(-4);
        Ball ball = Make<Ball>("BuddyBall", b =>
        {
            b.gameObject.AddComponent<Rigidbody>().useGravity = false;
            b.gameObject.AddComponent<SphereCollider>();
            b.plane = new Plane(Vector3.back, Vector3.zero);
        });
        WeakPoint weakPoint = null;
        var buddy = Make<BoogieBuddy>("Buddy", b =>
        {
            b.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            b.transform.position = Vector3.zero;
            b.target = cordy.transform;
            b.rootJoint = Node(b, "root_joint");
            Anim(b.rootJoint, "idle", "move", "turn", "alert");
            b.bodyJoint = Node(b, "body_joint");
            b.bodyJoint.gameObject.AddComponent<BoxCollider2D>();
            weakPoint = b.bodyJoint.gameObject.AddComponent<WeakPoint>();
            weakPoint.hitPoints = 1;
            weakPoint.vulnerable = true;
            weakPoint.hitSfxId = weakPoint.explodeSfxId = "";
            b.buddyBall = ball;
            // Starts with a left-right patrol.
            b.nextPatrolType = BoogieBuddy.PatrolType.LeftRight;
            b.idleTime = 0.5f;
            b.acceleration = 10;
            b.velocity = 2;
            b.alertRange = 5;
            b.lightningArcInactiveTime = 100;
        });

        Host.RunFrames(30);
        // Still idle at its start after 30 frames.
        Assert.Equal(0f, buddy.transform.position.x, 3);
        Host.RunFrames(60);
        Assert.True(buddy.transform.position.x < -0.5f);
        // Walking left, it has the player 4 left of its start in sight: its confidence grows as it closes in.
        Assert.InRange(buddy.blackboard.confidence, 0.2f, 0.8f);

        // A thrown ball hits its last hit point: its own ball deflates in half a second and the buddy goes.
        var thrown = Make<Ball>("ThrownBall", b =>
        {
            b.gameObject.AddComponent<Rigidbody>().useGravity = false;
            b.plane = new Plane(Vector3.back, Vector3.zero);
        });
        // A trigger message with the thrown ball's collider counts as the hit on its single hit
        // point.
        weakPoint.SendMessage("OnTriggerEnter", thrown.gameObject.AddComponent<SphereCollider>());
        Host.RunFrames(10);
        Assert.True(weakPoint.isDestroyed);
        Assert.True(ball.transform.localScale.x < 1f);
        // Right after the hit it still exists while its ball deflates.
        Assert.NotNull(buddy);
        Host.RunFrames(40);
        Assert.Equal(Vector3.zero, ball.transform.localScale);
        // == null is true once Unity has destroyed it.
        Assert.True(buddy == null);
    }

    [Fact]
    public void BlastersShootTowardThePlayerOnEitherSide()
    {
        Player(-2);
        // Each pass builds a blaster at a different x around the player at -2.
        foreach (float x in new[] { 1f, -5f })
            Make<BoogieBlaster>("Blaster", b =>
            {
                b.gameObject.AddComponent<Rigidbody>().useGravity = false;
                b.transform.position = new Vector3(x, 0.5f, 0);
                b.rootJoint = b.bodyJoint = Node(b, "root_joint");
                Child<SpriteSetAnimatior>(b.rootJoint, "sprites");
                b.bulletPrefab = BulletPrefab();
                b.leftSideTransforms = b.rightSideTransforms = new Transform[0];
                b.bulletVerSpeed = new[] { 0.2f };
                b.alertRange = 5;
                // The chained assignment sets both to 0.5.
                b.alertVelocity = b.firingDelay = 0.5f;
                b.shootCooldown = 1;
            });

        Host.RunFrames(60);

        // The one at x 1 fires left, the one at x -5 right: both shots close in on the player at x -2.
        Bullet[] fired = Fired().OrderBy(b => b.dir.x).ToArray();
        // Sorted by direction, the left-flying shot comes first.
        Assert.Equal(new[] { -1f, 1f }, fired.Select(b => b.dir.x));
        Assert.InRange(fired[0].transform.position.x, -2f, 0f);
        Assert.InRange(fired[1].transform.position.x, -4f, -2f);
    }
}
