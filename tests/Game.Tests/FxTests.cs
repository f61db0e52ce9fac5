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
}
