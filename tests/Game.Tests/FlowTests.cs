using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level flow: the iris transition and demo playback, started as a level starts them.
public class FlowTests : GameTest
{
    // The opening's radius, read back from the first ring vertex: x is stretched by the aspect 1.7777.
    static float OpeningRadius(Iris iris)
    {
        Vector3 v = iris.GetComponent<MeshFilter>().mesh.vertices[1] - new Vector3(0, (1.6667f - 1f) / 2, 0);
        return new Vector2(v.x / 1.7777f, v.y).magnitude;
    }

    [Fact]
    public void IrisOpensAndCloses()
    {
        Iris open = Make<Iris>("Open", i => { i.type = IrisType.Out; i.duration = 1; i.waitBefore = 0.5f; i.destroyOnComplete = true;
            i.gameObject.AddComponent<MeshFilter>(); i.gameObject.AddComponent<MeshRenderer>(); });
        Iris close = Make<Iris>("Close", i => { i.type = IrisType.In; i.duration = 0.5f; i.waitBefore = 0;
            i.gameObject.AddComponent<MeshFilter>(); });

        Host.RunFrames(4, 0.25f); // 1 s: the opening is half way, 0.5 s into its second
        Assert.Equal(0.75f, OpeningRadius(open), 4);
        Assert.False(open.done);
        Assert.True(close.done); // closed after its 0.5 s
        Assert.Equal(0f, OpeningRadius(close), 4);
        Assert.NotNull(open.renderer.material);

        Host.RunFrames(2, 0.25f); // 1.5 s: open, and gone at the end of that frame
        Assert.True(open == null);
        Assert.True(close != null);
    }

    [Fact]
    public void DemoRecorderReplaysItsFramesOnTheButtonsAndEndsTheLevel()
    {
        Make<LevelDatabase>("Levels", db => db.data = new LevelData[0]);
        Make<Game>("Game");
        Make<ButtonMgr>("Buttons");
        int ended = 0;
        Game.Inst.at_LevelEnds += g => ++ended;
        DemoRecorder demo = Make<DemoRecorder>("Demo", d => { d.recordMaxFPS = 10; d.playbackTimeScale = 2;
            d.hideHUD = d.hideControls = d.snapCamera = false;
            d.frameData = new[] { new DemoRecorder.FrameData(), new DemoRecorder.FrameData { right = true, time = 0.1f },
                new DemoRecorder.FrameData { right = true, jump = true, time = 0.5f }, new DemoRecorder.FrameData { time = 0.7f } }; });
        Make<Dispatcher>("Start", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "go", target = demo.gameObject, actionName = "StartPlaying" } }).DispatchAction();
        GameButton right = ButtonMgr.Inst.rightButton, jump = ButtonMgr.Inst.jumpButton;

        // Each frame is 1/10 s at twice the speed: 0.2 s of demo time.
        Host.RunFrame();
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(1, DemoRecorder.playbackOrRecordingActive);
        Assert.True(right.pressed && !jump.pressed);
        Host.RunFrames(2); // 0.6 s
        Assert.True(right.pressed && jump.pressed);
        Host.RunFrame(); // 0.8 s: past the last frame
        Assert.False(right.pressed || jump.pressed);
        Assert.Equal(1, ended);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, DemoRecorder.playbackOrRecordingActive);
        Host.RunFrame();
        Assert.Equal(1, ended);
    }
}
