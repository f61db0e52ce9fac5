/*
 * Builds a world map by hand and drives it through a drag, level select, zoom-out and level load,
 * checking the planet angle, which worlds are locked, the camera swap and the scene change. World
 * creates a WorldMapWorld with inactive level-select and unlocked parts, a sprite-batched canvas
 * with a blank 64x64 atlas, and one level node. It then parents the world to the planet at the
 * position that sets its lock angle.
 */
using UnityEngine;
using Xunit;

// The world map as its scene holds it: the sequence with the sky, level and zoomed cameras and the
// planet, and the worlds placed round the planet, each with its canvas, stuff and level nodes.
public class WorldMapTests : GameTest
{
    static Camera Cam(string name, float fov)
    {
        Camera cam = new GameObject(name).AddComponent<Camera>();
        cam.fieldOfView = fov;
        return cam;
    }

    /// <summary>
    /// Creates a child object under the parent. Passing active false lets a part start hidden so a
    /// test can watch it appear.
    /// </summary>
    static Transform Part(Component parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go.transform;
    }

    static WorldMapWorld World(Transform planet, string id, Vector3 at, string level)
    {
        WorldMapWorld world = Make<WorldMapWorld>(id, w =>
        {
            w.worldId = id;
            w.locked = true;
            w.root = Part(w, "root");
            w.levelSelectStuff = Part(w, "stuff", false);
            w.unlocked = Part(w, "unlocked", false);
            Transform canvas = Part(w, "canvas");
            Atlas atlas = canvas.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 64, height = 64 };
            atlas.symbols = new Symbol[0];
            w.worldCanvas = canvas.gameObject.AddComponent<SpriteBatch>();
            Child<WorldMapLevelNode>(w, "node").levelName = level;
        });
        world.transform.parent = planet;
        world.transform.localPosition = at;
        return world;
    }

    [Fact]
    public void DragTurnsThePlanetUnlocksTheNextWorldAndItsLevelLoads()
    {
        // Resets a static that would otherwise carry over from an earlier test in the same run.
        MyLair.locationNumber = 0;
        // The sky camera is tagged MainCamera; level select later turns it off and enables the
        // level camera.
        var sky = new GameObject("Sky", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>();
        Camera level = Cam("LevelCamera", 60), zoomed = Cam("ZoomedCamera", 30);
        zoomed.transform.position = new Vector3(0, 5, -10);
        Transform planet = new GameObject("Planet").AddComponent<PhysXSynchronizer>().transform;
        WorldMapWorld first = World(planet, "w1", new Vector3(1, 0, 0), "level1");     // locks at 90 degrees
        WorldMapWorld second = World(planet, "w2", new Vector3(0, 0, -1), "level2");   // 180
        WorldMapWorld third = World(planet, "w3", new Vector3(-1, 0, 0), "level3");    // 270
        WorldMapWorld fourth = World(planet, "w4", new Vector3(-1, 0, 1), "level4");   // 315
        WorldMapSequence map = Make<WorldMapSequence>("WorldMap", s =>
        {
            s.planetRotor = planet;
            s.worlds = new[] { first, second, third, fourth };
            s.subRotors = new WorldMapSequence.SubRotor[0];
            s.levelCamera = level;
            s.zoomedCameraDisabled = zoomed;
            s.yRotationFactor = 1;
            s.zoomInterpolator = new Interpolator();
            s.fovZoomInterpolator = new Interpolator();
        });
        Host.RunFrames(3);
        // Settles at the first world's angle of 90 degrees. Only that world opens, because the
        // second locks at 180.
        Assert.Equal(90f, map.angle);
        Assert.False(first.locked);
        Assert.True(second.locked);

        // A finger drags 256 pixels (1.6 inches at 160 dpi): the planet turns 1.6 radians, past 180.
        Host.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved });
        var touch = new TouchRef(new Vector3(100, 300, 0));
        touch.MoveTo(new Vector3(356, 300, 0));
        map.SendMessage("OnTouchMove1", touch);
        Host.RunFrames(6);
        // 1.6 rad is about 91.67 degrees, so the angle reaches about 181.67. That passes the
        // second world's 180 but not the third's 270.
        Assert.Equal(90f + 1.6f * Mathf.Rad2Deg, map.angle, 3);
        Assert.False(second.locked);
        Assert.True(second.unlocked.gameObject.activeSelf);
        Assert.True(third.locked);

        Host.SetTouches();
        map.SendMessage("OnTouchRelease1", touch);
        map.SendMessage("OnLevelSelectActiveChanged", true);
        second.ActivateLevelSelect(true);
        Host.RunFrames(2);
        Assert.True(second.worldCanvas.gameObject.activeSelf);
        Assert.False(first.worldCanvas.gameObject.activeSelf);
        Assert.True(second.levelSelectStuff.gameObject.activeSelf);
        Assert.True(level.enabled);
        Assert.False(sky.enabled);
        // In level select, the level camera copies the zoomed camera's position and its 30-degree
        // field of view.
        Assert.Equal(zoomed.transform.position, level.transform.position);
        Assert.Equal(30f, level.fieldOfView);

        // With two worlds up, a locked world far short of its lock angle doesn't pull the planet
        // round, and one that unlocks by spin opens.
        third.unlockBySpin = true;
        first.ActivateLevelSelect(true);
        Host.RunFrames(2);
        Assert.Equal(90f + 1.6f * Mathf.Rad2Deg, map.angle, 3);
        Assert.False(third.locked);
        Assert.True(fourth.locked);

        // Closing the level select zooms back out as it zoomed in, a 60th a frame, not at once.
        map.SendMessage("OnLevelSelectActiveChanged", false);
        Host.RunFrame();
        Assert.InRange(map.zoomInterpolator.interpolant, 0.01f, 0.06f);
        SpinFX.kRotationCameraSpace = false;

        // The scene factory stands in for a built scene, so loading "level2" creates an object
        // named Level2.
        Host.RegisterScene("level2", () => new GameObject("Level2"));
        map.SendMessage("OnLevelWillLoad", second.levels[0]);
        Host.RunFrames(2);
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Level2"));
        // Loading the level removes the world map object.
        Assert.Null(GameObject.Find("WorldMap"));
    }
}
