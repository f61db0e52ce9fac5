using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The 2D UI built as a scene holds it: a batch with its atlas, font and anim, layers and sprites
// below it; and a rig whose animation player blends the clip and move states below it.
public class AnimTests : GameTest
{
    // A 128x64 sheet with one 16x8 symbol at (32, 0) from its top left.
    static SpriteBatch Menu(System.Action<SpriteBatch> setup)
    {
        return Make<SpriteBatch>("Menu", b =>
        {
            Atlas atlas = b.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 128, height = 64 };
            atlas.symbols = new[] { new Symbol { name = "star", textureBounds = new Rect(32, 0, 16, 8) } };
            setup(b);
        });
    }

    [Fact]
    public void SpriteBatchBuildsOneMeshFromItsSpritesAndTextFields()
    {
        TextField label = null;
        SpriteBatch batch = Menu(b =>
        {
            FontAtlas font = b.gameObject.AddComponent<FontAtlas>();
            font.fontSize = 36;
            font.glyphs = new[] {
                new Glyph { letter = "A", u0 = 0f, u1 = 0.25f, v0 = 0.5f, v1 = 1f, pixelOffsetX = 1, pixelOffsetY = 2, pixelWidth = 10, pixelHeight = 12, actualWidth = 12 },
                new Glyph { letter = "B", u0 = 0.25f, u1 = 0.5f, v0 = 0.5f, v1 = 1f, pixelOffsetY = 2, pixelWidth = 11, pixelHeight = 12, actualWidth = 12 } };
            Sprite star = Child<Sprite>(b, "Star");
            star.transform.localPosition = new Vector3(10, 20, 0);
            star.alpha = 0.5f;
            label = Child<TextField>(b, "Label");
            label.text = "AB";
            label.alignment = TextField.Alignment.Center;
        });
        Host.RunFrame();

        // The star's quad is centred on it, 16x8, mapped on its place in the sheet, at half alpha.
        Mesh mesh = batch.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(new[] { new Vector3(2, 16, 0), new Vector3(2, 24, 0), new Vector3(18, 24, 0), new Vector3(18, 16, 0) }, mesh.vertices);
        Assert.Equal(new[] { new Vector2(0.25f, 0.875f), new Vector2(0.25f, 1f), new Vector2(0.375f, 1f), new Vector2(0.375f, 0.875f) }, mesh.uv);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.Equal(0.5f, mesh.colors[0].a);

        // "AB" is 24 pixels wide, centred: A's box from x -12+1, B's from 0, both 2 to 14 below the top.
        Mesh text = label.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(8, text.vertices.Length);
        Assert.Equal(new Vector3(-11, -14, 0), text.vertices[0]);
        Assert.Equal(new Vector3(-1, -2, 0), text.vertices[2]);
        Assert.Equal(new Vector3(0, -14, 0), text.vertices[4]);
        Assert.Equal(new Vector3(11, -2, 0), text.vertices[6]);
        Assert.Equal(new Vector2(0.5f, 1f), text.uv[6]);
    }

    [Fact]
    public void AnimPlaysTheTrackItsLayersTakeFromTheLibrary()
    {
        AnimLayerLibrary library = Make<AnimLayerLibrary>("Library", l => l.data = new[] { new AnimLayerLibrary.Entry { data = new[] {
            new AnimTrack { name = "Idle" },
            new AnimTrack { name = "Appear", positionX = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 100)),
                alpha = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 1)) } } } });
        AnimLayer panel = null;
        Sprite box = null;
        SpriteBatch batch = Menu(b =>
        {
            b.gameObject.AddComponent<Anim>();
            panel = Child<AnimLayer>(b, "Panel");
            panel.tracksRef = library;
            box = Child<Sprite>(panel, "Box");
        });
        Host.RunFrame();

        // A button's default event names the track.
        Make<Dispatcher>("Button", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "pressed", target = batch.gameObject, actionName = "Appear" } }).DispatchAction();
        Assert.Equal(0f, box.alpha);

        // Halfway through its 2 seconds; then held at its end.
        Host.RunFrames(10, 0.1f);
        Assert.Equal(50f, panel.transform.localPosition.x, 3);
        Assert.Equal(0.5f, box.alpha, 3);
        Host.RunFrames(15, 0.1f);
        Assert.Equal(100f, panel.transform.localPosition.x, 3);
        Assert.Equal(1f, box.alpha, 3);
    }

    // The first override used to cancel a handle it never had; a later one stops the one before.
    [Fact]
    public void LayerOverridesRunTheLayersOwnTimeOneAtATime()
    {
        Make<UpdateMgr>("Managers");
        AnimLayer panel = null;
        Menu(b =>
        {
            b.gameObject.AddComponent<Anim>();
            panel = Child<AnimLayer>(b, "Panel");
            panel.tracks = new[] { new AnimTrack { name = "Slide", positionX = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 100)) } };
        });
        Host.RunFrame();

        panel.OverridePlay();
        Host.RunFrames(5, 0.1f);
        Assert.Equal(0.5f, panel.timeOverride.Value, 3);
        panel.OverrideRewind();
        Host.RunFrames(20, 0.1f);
        Assert.Equal(0f, panel.timeOverride.Value);
    }

    [Fact]
    public void PlayerBlendsFromItsClipToItsMoveStateAndTheRigEasesItsRotor()
    {
        var entered = new List<string>();
        Rig rig = Make<Rig>("Robot", r =>
        {
            r.GetComponent<AnimationPlayer>().defaultAnimation = "idle";
            new GameObject("base").transform.parent = r.transform;
            new GameObject("rotor").transform.parent = r.transform;
            ClipState idle = Child<ClipState>(r, "Idle");
            idle.clip = new AnimationClip { name = "idle", length = 1f };
            idle.wrapMode = WrapMode.Loop;
            idle.speed = 1f;
            MoveState move = Child<MoveState>(r, "Move");
            move.stateName = "move";
            move.speed = 2f;
            move.blendData = new[] { new BlendData { from = "idle", duration = 0.4f } };
            move.animations = new[] {
                new MoveState.AnimationData { clip = new AnimationClip { name = "walk", length = 1f }, speed = 1f },
                new MoveState.AnimationData { clip = new AnimationClip { name = "run", length = 0.5f }, speed = 3f } };
        });
        AnimationPlayer player = rig.GetComponent<AnimationPlayer>();
        Animation animation = rig.GetComponent<Animation>();
        player.onEnter += state => entered.Add(state.GetName());
        Assert.Equal(1f, animation["idle"].weight);

        // Halfway through the 0.4 s blend; speed 2 lies halfway between walk's 1 and run's 3.
        player.BlendTo("move");
        Host.RunFrames(2, 0.1f);
        Assert.Equal(0.5f, animation["idle"].weight, 3);
        Assert.Equal(0.25f, animation["walk"].weight, 3);
        Assert.Equal(0.25f, animation["run"].weight, 3);
        Host.RunFrames(3, 0.1f);
        Assert.False(animation["idle"].enabled);
        Assert.Equal(0.5f, animation["walk"].weight, 3);
        Assert.Equal(0.5f, animation["run"].weight, 3);
        Assert.Equal(new[] { "move" }, entered);

        // Blending 75 % of the way a second, half a second goes half the way to the target.
        Transform rotor = rig.transform.Find("rotor");
        rig.SetRotorBlend(0.75f);
        rig.SetRotorTarget(new Vector3(2, 0, 0), Quaternion.Euler(0, 0, 90));
        Host.RunFrame(0.5f);
        rig.EaseRotor();
        Assert.Equal(1f, rotor.position.x, 3);
        Assert.Equal(45f, rotor.eulerAngles.z, 3);
    }
}
