/*
 * Sets off breakables through the same entry points the level uses and checks the visible state
 * that results. Trigger and collision handlers are called with SendMessage, and level actions go
 * through Dispatcher.Send. Host steps frames in between. After each step the tests read renderer,
 * collider, DamageArea, layer, parent and rigidbody flags. Each test builds its objects, runs at
 * least one frame so they start up, sends the triggering message, and only then asserts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Breakables set off as the level sets them off: a hook entering a sensor, a breaker touching a
// block, dispatcher actions; the cleanup as the player passes.
public class BreakTests : GameTest
{
    // What the object an AutoBreaker's hook hangs under is told.
    public class Carrier : MonoBehaviour
    {
        /// <summary>
        /// Holds each message the carrier receives, in order of arrival, so the test can check both
        /// which messages came and their sequence.
        /// </summary>
        public List<string> calls = new List<string>();

        /// <summary>
        /// Private and not called anywhere here, so it can only be reached through name-based
        /// message dispatch to the carrier.
        /// </summary>
        void DislodgeBroken() { calls.Add("DislodgeBroken"); }

        void Dropped() { calls.Add("Dropped"); }
    }

    /// <summary>
    /// Builds a Breakable2 at (x, y, 0) with a MeshRenderer, BoxCollider and DamageArea, whose
    /// enabled flags the tests read as broken or unbroken. The optional setup runs after the
    /// position is set, so it can change neighbour effects or startBroken.
    /// </summary>
    static Breakable2 Block(string name, float x, float y, System.Action<Breakable2> setup = null)
    {
        return Make<Breakable2>(name, b =>
        {
            b.gameObject.AddComponent<MeshRenderer>();
            b.gameObject.AddComponent<BoxCollider>();
            b.gameObject.AddComponent<DamageArea>();
            b.transform.position = new Vector3(x, y, 0);
            setup?.Invoke(b);
        });
    }

    [Fact]
    public void AHookInItsSensorBreaksABreakableIntoPiecesThatRewind()
    {
        Make<Core>("Core");
        // Released pieces are expected to be reparented under this world transform, so it must
        // exist before the break.
        Core.WorldTransform = new GameObject("World").transform;
        var crate = new GameObject("Crate", typeof(Whole), typeof(Breakable));
        crate.transform.position = new Vector3(2, 3, 0);
        BreakablePiece[] pieces = new[] { "Left", "Right" }.Select(n => new GameObject(n, typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody), typeof(BreakablePiece)).GetComponent<BreakablePiece>()).ToArray();
        var sensor = new GameObject("Sensor", typeof(BoxCollider), typeof(BreakableSensor));
        foreach (Transform t in pieces.Select(p => p.transform).Append(sensor.transform))
        {
            // Passing false keeps each piece's local position at zero, which is the local position
            // Rewind is later expected to restore.
            t.SetParent(crate.transform, false);
        }
        Carrier carrier = Make<Carrier>("Carrier");
        var hook = new GameObject("Hook", typeof(BoxCollider), typeof(AutoBreaker), typeof(BreakerHook));
        hook.transform.parent = carrier.transform;
        // One frame lets the new components start up before any trigger arrives.
        Host.RunFrame();

        // The trigger message is sent directly rather than through physics, so the break happens
        // at once and the assertions can follow immediately.
        sensor.SendMessage("OnTriggerEnter", hook.GetComponent<Collider>());
        Assert.Equal(new[] { "DislodgeBroken", "Dropped" }, carrier.calls);
        Assert.All(pieces, p => Assert.True(p.transform.parent == Core.WorldTransform && p.gameObject.layer == GameSettings.LAYER_BROKEN_PIECE && !p.rigidbody.isKinematic));
        // The frames give the released pieces time to fall below the crate's y of 3 and come to
        // rest, hidden and kinematic.
        Host.RunFrames(150);
        Assert.All(pieces, p => Assert.True(p.transform.position.y < 3f && p.rigidbody.isKinematic && !p.renderer.enabled));

        // Rewind takes the level-action route through the Dispatcher on the crate and must return
        // every piece to the crate on layer 0.
        Dispatcher.Send(crate, "Rewind", null);
        Assert.All(pieces, p => Assert.True(p.transform.parent == crate.transform && p.transform.localPosition == Vector3.zero && p.renderer.enabled && p.gameObject.layer == 0));
    }

    [Fact]
    public void BlocksBreakUnbreakAndDislodgeTheirNeighbours()
    {
        // Block sits at the origin, Right one unit to its right and Above one unit up. Breaking
        // Block should break Right, and Right unbreaking should unbreak Block.
        Breakable2 block = Block("Block", 0, 0, b => { b.rightEffect = Breakable2.NeighborEffect.Break; b.upEffect = Breakable2.NeighborEffect.Dislodge; });
        Breakable2 right = Block("Right", 1, 0, b => b.leftEffect = Breakable2.NeighborEffect.UnBreak);
        Breakable2 above = Block("Above", 0, 1, b => b.downEffect = Breakable2.NeighborEffect.Dislodge);
        var hook = new GameObject("Hook", typeof(BoxCollider), typeof(BreakerHook));
        // Placed far from the blocks; the hook only serves as the collider carried by the trigger
        // message.
        hook.transform.position = new Vector3(10, 10, 0);
        int breaks = 0;
        // Each handler counts one break, so a total of 2 means Block broke directly and Right
        // broke once through its neighbour.
        block.onBreak += s => breaks++;
        right.onBreak += s => breaks++;
        Host.RunFrames(40);

        block.SendMessage("OnTriggerEnter", hook.GetComponent<Collider>());
        // Broken reads as the renderer still on but the collider and DamageArea off. The unbroken
        // state checked after UnBreak is the reverse, with the renderer hidden.
        Assert.All(new[] { block, right }, b => Assert.True(b.renderer.enabled && !b.collider.enabled && !b.GetComponent<DamageArea>().enabled));
        // Dislodging is not breaking: Above keeps its collider.
        Assert.True(above.collider.enabled);
        Assert.Equal(2, breaks);
        Host.RunFrame();

        Dispatcher.Send(right.gameObject, "UnBreak", null);
        Assert.All(new[] { block, right }, b => Assert.True(!b.renderer.enabled && b.collider.enabled && b.GetComponent<DamageArea>().enabled));

        // Above dislodges the block below it in turn, and the two stop there.
        block.SendMessage("OnCollisionEnter", new Collision());
        // dislodgeTime is private, so it is read by reflection. Equality with Time.time shows
        // Above was dislodged in this same frame.
        Assert.Equal(Time.time, (float)typeof(Breakable2).GetField("dislodgeTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(above));

        // A block beside a wall, unbroken before its first frame, finds no neighbour there.
        new GameObject("Wall", typeof(BoxCollider)).transform.position = new Vector3(4, 0, 0);
        // The wall at x = 4 fills the spot one unit left of Late at x = 5, where a left neighbour
        // would be.
        Breakable2 late = Block("Late", 5, 0, b => b.leftEffect = Breakable2.NeighborEffect.UnBreak);
        Dispatcher.Send(late.gameObject, "UnBreak", null);
        Assert.True(!late.renderer.enabled && late.collider.enabled);
    }

    [Fact]
    public void PassedBreakablesAndLevelPartsAreRemoved()
    {
        Make<Core>("Core");
        new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, 0, 5);
        BreakableManager near = Make<BreakableManager>("Near", m => m.transform.position = new Vector3(3, 0, 5.05f));
        BreakableManager far = Make<BreakableManager>("Far", m => m.transform.position = new Vector3(0, 0, 8));
        Transform level = new GameObject("Level").transform;
        // The x values only set the count of three parts; each part's position is assigned in the
        // loop below.
        Transform[] parts = new[] { -5f, -5f, 5f }.Select(x => new GameObject("Part").transform).ToArray();
        foreach (Transform part in parts)
        {
            part.parent = level;
            // parts[2] goes to x = 5 and the other two to x = -5.
            part.position = Vector3.right * (part == parts[2] ? 5 : -5);
        }
        Transform nested = new GameObject("Nested").transform;
        nested.parent = parts[2];

        // With deleteOnX, parts[0] at x = -5 is expected to go. parts[1] is kept by doNotDeletes,
        // and parts[2] at x = 5 stays. Nested under parts[2] is removed anyway through
        // forceDeletes.
        Make<MegaHackDestructor>("Destructor", d => { d.deleteRoots = new[] { level }; d.doNotDeletes = new[] { parts[1] }; d.deleteOnX = true;
            d.forceDeletes = new[] { nested }; d.forceDeletesAllPlatforms = new Transform[0]; d.texturesToUnload = new Renderer[0]; d.autoDestroyOnAwake = true; });
        Host.RunFrame();

        // Unity's overloaded == reports destroyed objects as null, which is how removal is checked
        // after the single frame.
        Assert.True(near == null && parts[0] == null && nested == null);
        Assert.False(far == null || parts[1] == null || parts[2] == null);
    }

    [Fact]
    public void ABlockSetToStartBrokenStartsBroken()
    {
        Breakable2 block = Block("Block", 0, 0, b => b.startBroken = true);
        Host.RunFrame();
        // Starting broken gives the same renderer-on, collider-off state as a block broken by a
        // hook.
        Assert.True(block.renderer.enabled && !block.collider.enabled);
    }
}
