using UnityEngine;
using Xunit;

public class FxTests : GameTest
{
    [Fact]
    public void SpinnerTurnsAtItsRateOnGameTimeAndStopsWhenTimeStops()
    {
        SpinFX spinner = Make<SpinFX>("Spinner", s => { s.degreesPerSecond = 90; s.timeType = TimeCategory.Game; });
        Host.RunFrames(30, 1f / 60f);
        Assert.Equal(45f, spinner.transform.localEulerAngles.y, 2);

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
        Make<MaterialChangeList>("Materials", l => l.param = new[] { new MaterialChangeList.SourceMatChangeParam
        {
            sourceMaterial = stone,
            newMatChangeParam = new[] { new MaterialChangeList.MatChangeParam { height = 0, newMaterial = moss }, new MaterialChangeList.MatChangeParam { height = 10, newMaterial = snow } },
        } });

        MaterialChange rock = Make<MaterialChange>("Rock", c =>
        {
            c.transform.position = new Vector3(3, 5, 0);
            c.gameObject.AddComponent<MeshRenderer>().sharedMaterial = stone;
        });
        Assert.Same(moss, rock.GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void EmitterFXBurstsACopyOfItsEmitterUnderItself()
    {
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
        ParticleEmitter burst = fx.GetComponentInChildren<ParticleEmitter>();
        Assert.Equal(12, burst.particleCount);
        Host.RunFrames(61);
        Assert.Equal(0, burst.particleCount);
    }
}
