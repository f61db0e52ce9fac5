/*
 * Builds each effect with the shared Make helper, lets frames pass on the host, and checks what
 * the effect did to transforms, materials, meshes, particles or children. Setup happens in the
 * Make callback. Most tests then run a frame so the component can prepare itself before they drive
 * it with Dispatcher.Send or a direct call. Time advances only through Host.RunFrames, so expected
 * angles and alphas are worked from frame count times step.
 */
using UnityEngine;
using Xunit;

public class FxTests : GameTest
{
    [Fact]
    public void SpinnerTurnsAtItsRateOnGameTimeAndStopsWhenTimeStops()
    {
        SpinFX spinner = Make<SpinFX>("Spinner", s => { s.degreesPerSecond = 90; s.timeType = TimeCategory.Game; });
        SimpleFloatFX floater = Make<SimpleFloatFX>("Floater", f => { f.rate = 0.25f; f.factor = 90; f.phase = 90; });
        // 30 frames of 1/60 s are half a second of game time, so the spinner at 90 degrees a
        // second reaches 45.
        Host.RunFrames(30, 1f / 60f);
        Assert.Equal(45f, spinner.transform.localEulerAngles.y, 2);
        Assert.InRange(floater.transform.localEulerAngles.y, 30, 50); // a quarter wave ahead: about 40

        // A zero time scale stops game time, so after another 30 frames the spinner's angle must
        // still read 45. That shows it turns only on game time.
        Time.timeScale = 0;
        Host.RunFrames(30, 1f / 60f);
        Assert.Equal(45f, spinner.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void MaterialChangeTakesTheListsMaterialForItsHeight()
    {
        var stone = new Material { name = "Stone" };
        var moss = new Material { name = "Moss" };
        var snow = new Material { name = "Snow" };
        // Stone is swapped by height: moss from height 0 and snow from height 10.
        Make<MaterialChangeList>("Materials", l => l.param = new[] { new MaterialChangeList.SourceMatChangeParam
        {
            sourceMaterial = stone,
            newMatChangeParam = new[] { new MaterialChangeList.MatChangeParam { height = 0, newMaterial = moss }, new MaterialChangeList.MatChangeParam { height = 10, newMaterial = snow } },
        } });

        MaterialChange rock = Make<MaterialChange>("Rock", c =>
        {
            // The rock sits at height 5, at or above 0 but under 10, so the list's answer is moss.
            c.transform.position = new Vector3(3, 5, 0);
            c.gameObject.AddComponent<MeshRenderer>().sharedMaterial = stone;
        });
        // Checked with no frame run, so the swap takes place as the rock is made.
        Assert.Same(moss, rock.GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void EmitterFXBurstsACopyOfItsEmitterUnderItself()
    {
        // With emit off the prefab sprays nothing by itself; min and max are equal, so a burst is
        // exactly 12 particles of 1 second each.
        var prefab = new GameObject("Sparks").AddComponent<ParticleEmitter>();
        prefab.emit = false;
        prefab.minEmission = prefab.maxEmission = 12;
        prefab.minEnergy = prefab.maxEnergy = 1;
        EmitterFX fx = Make<EmitterFX>("Hit", e =>
        {
            e.parented = true;
            e.emitterPrefabs = new[] { new EmitterId { emitterPrefab = prefab } };
        });
        Host.RunFrame();

        fx.Emit(null);
        // The burst is looked up among the effect's children, where parented places the copy.
        ParticleEmitter burst = fx.GetComponentInChildren<ParticleEmitter>();
        Assert.Equal(12, burst.particleCount);
        // The 61 further frames are expected to outlast the 1 second energy, leaving no particles.
        Host.RunFrames(61);
        Assert.Equal(0, burst.particleCount);
    }

    [Fact]
    public void ZapLightsItsRigsTubesAsItTravelsAndPutsThemOut()
    {
        var rig = new GameObject("Rig").transform;
        var glow = new Material { name = "Glow" };
        TubeFX tube = Make<TubeFX>("(0, 0, 0, 1) (10, 0, 0, 1)", t => { t.transform.parent = rig; t.resolutionAlong = 4; t.resolutionAround = 6;
            t.innerRadius = 1; t.outerRadius = 2; t.innerMaterial = glow; });
        ZapFX zap = Make<ZapFX>("Zap", z => { z.alternateRoot = rig; z.duration = 1; });
        Host.RunFrame();
        Material inner = tube.transform.Find("Inner").GetComponent<Renderer>().sharedMaterial;
        // 30 equals (4 + 1) × 6, the outer mesh's expected size for 4 along and 6 around. The
        // inner tube starts unlit at alpha 0.
        Assert.Equal(30, tube.transform.Find("Outer").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        Assert.Equal(0f, inner.color.a);

        Dispatcher.Send(zap.gameObject, "TravelForwardAndLight", null);
        // After 30 frames the test expects half of the 1 s duration to have passed, so the alpha
        // reads about 0.5 to one decimal.
        Host.RunFrames(30);
        Assert.Equal(0.5f, inner.color.a, 1);
        Dispatcher.Send(zap.gameObject, "SetOff", null);
        // SetOff puts the tube out at once, with no frame in between.
        Assert.Equal(0f, inner.color.a);
        // The Glow asset keeps alpha 1, so the inner renderer fades a material of its own rather
        // than the asset itself.
        Assert.Equal(1f, glow.color.a);
    }

    [Fact]
    public void RenderQueueBoostRaisesEachRenderersOwnMaterialsOnce()
    {
        var shared = new Material { renderQueue = 2450 };
        RenderQueueBoostFX boost = Make<RenderQueueBoostFX>("Boost", b => b.renderQueue = 10);
        Renderer[] renderers = { Child<MeshRenderer>(boost, "A"), Child<MeshRenderer>(boost, "B") };
        foreach (Renderer r in renderers)
        {
            r.sharedMaterial = shared;
        }
        Host.RunFrame();
        // 2450 from the shared material plus the boost of 10 gives 2460 on each renderer; a second
        // raise of one material would read 2470.
        Assert.Equal(2460, renderers[0].sharedMaterial.renderQueue);
        Assert.Equal(2460, renderers[1].sharedMaterial.renderQueue);
        // The shared asset stays at 2450, so each renderer got its own material before the raise.
        Assert.Equal(2450, shared.renderQueue);
    }

    [Fact]
    public void EachLightningFromAPrefabFadesItsOwnMaterial()
    {
        var bolt = Make<LightningFX>("Bolt", b => b.lightningMaterial = new Material { name = "Bolt" });
        var prefab = new GameObject("Lightning");
        bolt.transform.parent = prefab.transform;
        prefab.AddComponent<LightningController>().coolDownTime = 0.25f;
        ZapFX zap = Make<ZapFX>("Zap", z => { z.lightningPrefab = prefab.GetComponent<LightningController>(); z.duration = 0.1f; z.doDamp = true; });
        Host.RunFrame();
        Dispatcher.Send(zap.gameObject, "Zap", null);
        Host.RunFrames(30);

        // The second zap, 30 frames after the first, makes the clone that is checked. Its material
        // must start fully opaque and reach alpha 0 or below within another 30 frames.
        Dispatcher.Send(zap.gameObject, "Zap", null);
        LineRenderer line = GameObject.Find("Lightning(Clone)").GetComponentInChildren<LineRenderer>();
        Assert.Equal(1f, line.sharedMaterial.color.a);
        Host.RunFrames(30);
        Assert.True(line.sharedMaterial.color.a <= 0);
    }

    [Fact]
    public void ManualRenderSwapsInABlankMeshUntilStoppedAndLeavesItLive()
    {
        Make<UpdateMgr>("Managers");
        var root = new GameObject("Root");
        MeshFilter part = Child<MeshFilter>(root.transform, "Part");
        part.sharedMesh = new Mesh();
        Mesh own = part.sharedMesh;
        part.gameObject.AddComponent<MeshRenderer>();
        Host.RunFrame();
        var render = new ManualRender();
        render.Start(root.transform);
        Host.RunFrames(2);
        // While rendering, the part's own mesh is swapped out for another.
        Assert.NotSame(own, part.sharedMesh);
        render.Stop();
        Host.RunFrames(2);
        // After Stop the part still holds a mesh and its renderer stays on.
        Assert.True(part.sharedMesh != null);
        Assert.True(part.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void ConfettiPutsItsPiecesUnderItselfAndLeavesNoneBehind()
    {
        var piece = new GameObject("Piece");
        ConfettiFX confetti = Make<ConfettiFX>("Confetti", c => { c.numPieces = 3; c.piecePrefabs = new[] { piece }; });
        Host.RunFrame();
        Dispatcher.Send(confetti.gameObject, "Enable", null);
        Host.RunFrame();
        // All three pieces end up as children of the confetti.
        Assert.Equal(3, confetti.transform.childCount);
        // GameObject.Find sees only active objects by name, so no active piece is left anywhere
        // under the default clone name.
        Assert.True(GameObject.Find("Piece(Clone)") == null);
    }

    [Fact]
    public void DepthOfFieldPanelWithoutItsCameraStillShowsItsQuad()
    {
        FakeDoFPanelFX panel = Make<FakeDoFPanelFX>("Panel");
        Host.RunFrame();
        Assert.IsType<RenderTexture>(panel.GetComponent<Renderer>().sharedMaterial.mainTexture);
    }
}
