/*
 * Tests for the UI screens (HUD, loading screen, pointer arrow, options menu with its cursor,
 * pause menu, store and hint-bot dialog), each fed an Anim prefab that AnimPrefab or MenuPrefab
 * builds in code. The screens are driven by Host frames, simulated keys and actions sent through
 * Dispatcher events; Press and Sends wrap the last two. Each test then reads back text fields,
 * track indexes, positions, sprite visibility or saved data.
 */
using UnityEngine;
using Xunit;

// The screens as a scene holds them: each built from an Anim prefab of layers with their sprites
// and text fields below a sprite batch.
public class ScreensTests : GameTest
{
    // An anim with one layer per name, each holding a text field and playing the tracks given.
    static Anim AnimPrefab(AnimTrack[] tracks, params string[] layers)
    {
        // The atlas has a 64 by 64 sheet and no symbols, which is enough for layers that only show
        // text.
        return Make<SpriteBatch>("Prefab", b =>
        {
            Atlas atlas = b.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 64, height = 64 };
            atlas.symbols = new Symbol[0];
            b.gameObject.AddComponent<Anim>();
            foreach (string name in layers)
            {
                AnimLayer layer = Child<AnimLayer>(b, name);
                // Every layer shares the same tracks array, which may be null, as the HUD and
                // hint-bot tests pass.
                layer.tracks = tracks;
                Child<TextField>(layer, name + "Text");
            }
        }).GetComponent<Anim>();
    }

    static string Text(Component ui, string layer)
    {
        // Finds the first Anim under the screen, takes its layer by name, and returns the current
        // text of the first TextField inside that layer.
        return ui.GetComponentInChildren<Anim>()[layer].GetComponentInChildren<TextField>().currentText;
    }

    [Fact]
    public void HudShowsGearsTimeAndZaps()
    {
        Make<UpdateMgr>("Managers");
        Make<GameEventMgr>("Events");
        Make<BillingMgr>("Billing");
        Purchase purchase = Make<Purchase>("Purchase", p => p.DB = new Purchase.ItemData[0]);
        // Both the current and the lifetime gear counts start at 100.
        purchase.savedGearData.sync_gearCount.current = 100;
        purchase.savedGearData.sync_lifetimeGearCount.current = 100;
        GameStatus status = Make<GameStatus>("Status");
        Anim prefab = AnimPrefab(null, "gear", "time", "zaps");
        HUD hud = Make<HUD>("HUD", h => { h.hudPrefab = prefab; h.maxZaps = 3; });
        // Two short frames let the HUD build from its prefab before its text is read.
        Host.RunFrames(2, 0.01f);
        Assert.Equal("100", Text(hud, "gear"));

        purchase.SpendMoney(30);
        status.EarnZap(1);
        // 65 frames of 1 s give a time of 65 s, shown as minutes and seconds, "1:05". The single
        // zap is shown against maxZaps 3 as "1/3".
        Host.RunFrames(65, 1f);
        Assert.Equal("70", Text(hud, "gear"));
        Assert.Equal("1:05", Text(hud, "time"));
        Assert.Equal("1/3", Text(hud, "zaps"));
    }

    [Fact]
    public void LoadingScreenAppearsLoopsAndHidesOnItsAction()
    {
        // Track 0, Appear, moves y from -100 to 0 over 1 s. Track 1, Loop, moves it from 0 to 10
        // over 2 s.
        Anim anim = AnimPrefab(new[] {
            new AnimTrack { name = "Appear", positionY = new AnimationCurve(new Keyframe(0, -100), new Keyframe(1, 0)) },
            new AnimTrack { name = "Loop", positionY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 10)) } }, "tip");
        LoadingUI loading = Make<LoadingUI>("Loading");
        loading.InitializeAnim(anim, true);
        // 15 frames of 0.1 s (1.5 s) run past the 1 s Appear track, so the anim is expected to be
        // on Loop, track 1.
        Host.RunFrames(15, 0.1f);
        Assert.Equal(1, anim.currentTrackIndex);

        Make<Dispatcher>("Loaded", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "done", target = loading.gameObject, actionName = "Hide" } }).DispatchAction();
        Host.RunFrames(15, 0.1f);
        Assert.Equal(0, anim.currentTrackIndex);
        // After Hide and another 1.5 s, the anim is expected back on track 0 with the tip layer at
        // -100, the Appear curve's start value.
        Assert.Equal(-100f, anim["tip"].transform.localPosition.y, 3);
    }

    [Fact]
    public void ArrowMovesToItsSenderAndHides()
    {
        ArrowFX arrow = Make<ArrowFX>("Arrow");
        GameObject pointer = new GameObject("Pointer");
        // The pointer child is what Hide switches off, so its activeSelf shows whether the arrow
        // is visible.
        pointer.transform.parent = arrow.transform;
        Dispatcher there = Make<Dispatcher>("There", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "show", target = arrow.gameObject, actionName = "MoveTo" } });
        there.transform.position = new Vector3(3, 4, 0);
        Host.RunFrame();

        there.DispatchAction();
        // MoveTo is expected to place the arrow at the position of the dispatcher that sent the
        // event.
        Assert.Equal(new Vector3(3, 4, 0), arrow.transform.position);
        Make<Dispatcher>("Done", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "hide", target = arrow.gameObject, actionName = "Hide" } }).DispatchAction();
        Assert.False(pointer.activeSelf);
        there.DispatchAction();                 // sent again: shown again
        Assert.True(pointer.activeSelf);
        arrow.Push(there.transform);
        arrow.Pop(there.transform);             // the stack emptied hides it, the next push shows it
        Assert.False(pointer.activeSelf);
        arrow.Push(there.transform);
        Assert.True(pointer.activeSelf);
    }

    // An anim whose layers stand at (0, y) one below another, each with one sprite per name given
    // (a 20 by 10 box about its middle), and loose sprites with the other names.
    static Anim MenuPrefab(string name, string[] layers, string[] layerSprites, params string[] sprites)
    {
        return Make<SpriteBatch>(name, b =>
        {
            Atlas atlas = b.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 64, height = 64 };
            // "box" is the only symbol, a 20 by 10 region of the sheet.
            atlas.symbols = new[] { new Symbol { name = "box", textureBounds = new Rect(0, 0, 20, 10) } };
            b.gameObject.AddComponent<Anim>();
            for (int i = 0; i < layers.Length; i++)
            {
                AnimLayer layer = Child<AnimLayer>(b, layers[i]);
                foreach (string s in layerSprites)
                    Child<Sprite>(layer, s).collisionBounds = new Rect(-10, -5, 20, 10);
                // Layer i stands at y = 100 - 20 * i, so layer 0 is at 100, layer 1 at 80 and
                // layer 2 at 60.
                layer.transform.localPosition = new Vector3(0, 100 - 20 * i, 0);
            }
            foreach (string s in sprites)
                Child<Sprite>(b, s);
        }).GetComponent<Anim>();
    }

    [Fact]
    public void OptionsMenuCursorFollowsTheArrowsAndReturnTogglesAndSavesSound()
    {
        Make<UpdateMgr>("Managers");
        // A fresh, cleared Options instance starts with sound on, so the Return press later turns
        // it off.
        Options.Inst = new Options();
        Options.Inst.Clear();
        var names = new System.Collections.Generic.List<string>();
        // Each button gets a plain layer and an "_over" layer, making 20 layers. That is why a
        // button's layers alternate in height, 20 units apart.
        foreach (string b in new[] { "audio", "music", "tutorials", "graphics", "controls", "sensitivity", "back", "continue", "quit", "more" })
        {
            names.Add(b);
            names.Add(b + "_over");
        }
        Anim options = MenuPrefab("OptionsPrefab", names.ToArray(), new[] { "icon_on", "icon_off" });
        // The cursor prefab has one "frame" layer holding the box sprite, plus the four corner
        // bracket sprites.
        Anim cursor = MenuPrefab("CursorPrefab", new[] { "frame" }, new[] { "box" }, "bracketdownright", "bracketdownleft", "bracketupright", "bracketupleft");
        SelectionUI selection = Make<SelectionUI>("Selection", s => s.prefab = cursor);
        OptionsUI menu = Make<OptionsUI>("Options", o => o.optionsPrefab = options);
        Host.RunFrame();

        menu.ForceShowMenu();
        Host.RunFrames(10);
        // The Menu entry of the selection UI is the cursor that moves over the options buttons.
        Transform mover = selection[SelectionUI.Index.Menu].transform;
        Assert.Equal(new Vector2(0, 100), (Vector2)mover.position);     // x and y of the button; in front of it

        Host.SetKey(KeyCode.DownArrow, true);
        Host.RunFrames(10);
        Assert.Equal(new Vector2(0, 60), (Vector2)mover.position);      // music is the third layer: audio, audio_over, music

        Host.SetKey(KeyCode.DownArrow, false);
        Host.SetKey(KeyCode.UpArrow, true);
        Host.RunFrames(10);
        Assert.Equal(new Vector2(0, 100), (Vector2)mover.position);

        Host.SetKey(KeyCode.Return, true);
        // Return on the audio entry is expected to turn sound off and save it at once.
        Host.RunFrames(2);
        Assert.False(Options.Inst.soundOn);
        Assert.Contains("<soundOn>false</soundOn>", PlayerPrefs.GetString(Options.kSaveKey));
        AnimLayer audio = menu.GetComponentInChildren<Anim>()["audio"];
        Assert.False(audio.GetComponentsInChildren<Sprite>()[0].mVisible);    // icon_on hidden, icon_off shown
        Assert.True(audio.GetComponentsInChildren<Sprite>()[1].mVisible);

        // A selection closed on its clicked entry leaves that entry hidden and the others shown.
        Anim anim = menu.GetComponentInChildren<Anim>();
        // The two entries are the "back" and "quit" layers. Closing the selection on "back" is
        // expected to clear its sprite and leave the one on "quit".
        var entries = new[] { new SelectableButtonInfo { layer = anim["back"] }, new SelectableButtonInfo { layer = anim["quit"] } };
        selection[SelectionUI.Index.Menu].ActivateMenuSelection(entries);
        Host.RunFrames(2);
        selection[SelectionUI.Index.Menu].DeactivateMenuSelection(entries[0]);
        Assert.Null(anim["back"].sprite);
        Assert.NotNull(anim["quit"].sprite);
    }
    /// <summary>
    /// Builds the same cursor prefab as the options-menu test.
    /// </summary>
    static Anim Cursor() => MenuPrefab("CursorPrefab", new[] { "frame" }, new[] { "box" }, "bracketdownright", "bracketdownleft", "bracketupright", "bracketupleft");

    /// <summary>
    /// The key is held for two frames and then released, so the next Press starts again from key
    /// up.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.RunFrames(2);
        Host.SetKey(key, false);
    }

    /// <summary>
    /// The dispatcher, its event and the action it calls on the target all share one name.
    /// </summary>
    static Dispatcher Sends(GameObject target, string action) => Make<Dispatcher>(action, d => d.defaultEvents = new[] {
        new Dispatcher.Event { name = action, target = target, actionName = action } });

    [Fact]
    public void PauseMenuTogglesThroughItsActionAndReloadsTheLevel()
    {
        int loads = 0;
        Host.RegisterScene("Level", () => ++loads);
        // This first load brings the counter to 1, so a count of 2 at the end means the menu
        // reloaded the level once.
        Application.LoadLevel("Level");
        Make<UpdateMgr>("Managers");
        Make<SelectionUI>("Selection", s => s.prefab = Cursor());
        AnimTrack[] tracks = new AnimTrack[6];
        for (int i = 0; i < 6; i++)
            tracks[i] = new AnimTrack { positionY = new AnimationCurve(new Keyframe(0, i), new Keyframe(0.5f, i)) };
        Anim prefab = MenuPrefab("PausePrefab", new[] { "hud_reload_button", "hud_more_button", "hud_skip_button", "hud_undo_button",
            "win_text", "menu_text", "star1", "star2", "star3" }, new[] { "box" });
        prefab.transform.Find("hud_reload_button").GetComponent<AnimLayer>().tracks = tracks;
        PauseUI pause = Make<PauseUI>("Pause", p => p.pausePrefab = prefab);
        Dispatcher toggle = Sends(pause.gameObject, "ToggleShowMenu");
        Host.RunFrame();

        toggle.DispatchAction();
        Host.RunFrames(2);
        Anim anim = pause.GetComponentInChildren<Anim>();
        Assert.Equal(0, anim.currentTrackIndex);                 // appear
        toggle.DispatchAction();
        Assert.Equal(5, anim.currentTrackIndex);                 // vanish
        // 40 frames let the vanish track finish, so the next toggle shows the menu again.
        Host.RunFrames(40);
        toggle.DispatchAction();
        Assert.Equal(0, anim.currentTrackIndex);                 // shown again
        Host.RunFrames(2);
        // Return on the reload button is expected to load the level again.
        Press(KeyCode.Return);
        Host.RunFrames(2);
        Assert.Equal(2, loads);
    }

    [Fact]
    public void StorePagesToAnItemBuysItWithGearsWearsItAndLeavesTheFullGameUnpaid()
    {
        // MakeShop from the Cordy effect tests supplies the purchase manager, the Cordy character
        // and the store items.
        Purchase purchase = CordyFxTests.MakeShop(out Cordy cordy, out var items);
        Make<SelectionUI>("Selection", s => s.prefab = Cursor());
        Anim prefab = MenuPrefab("StorePrefab", new[] { "buy", "buyFullGame", "continue", "arrowPrevious", "arrowNext" }, new[] { "box" });
        StoreUI2 store = Make<StoreUI2>("Store", s => { s.storeItems = items; s.costumeFlashPrefab = prefab; });
        Host.RunFrame();

        Sends(store.gameObject, "ToggleShowMenu").DispatchAction();
        Host.RunFrames(2);
        Press(KeyCode.LeftArrow);       // from buy round to the next arrow
        Press(KeyCode.Return);          // the crown
        Press(KeyCode.RightArrow);      // back to buy
        Press(KeyCode.Return);
        // Buying the crown is expected to take all the gears, equip the crown and add one object
        // under Cordy's head joint.
        Assert.Equal(0, purchase.savedGearData.sync_gearCount.current);
        Assert.Equal("crown", purchase.savedData.equippedCostumeID);
        Assert.Equal(1, cordy.rig.headJoint.childCount);

        Press(KeyCode.RightArrow);      // buy full game
        Press(KeyCode.Return);
        Host.RunFrames(5);
        // Choosing the full game is expected to leave both purchase flags false.
        Assert.False(purchase.savedData.previousFullGame || purchase.savedData.hasPurchasedAnything);
    }

    [Fact]
    public void HintBotShowsItsDialogWithItsTextUntilTheDialogIsDisabled()
    {
        Make<CordyInput>("Input");
        HintBot bot = Make<HintBot>("HintBot", h => h.textKey = "hint_jump");
        Anim bubbles = AnimPrefab(null, "bubble1", "bubble2");
        // The bubbles anim sits under the dialog, which sits under the bot, so showing or
        // disabling the dialog shows or hides the bubbles.
        Make<DialogFX>("Dialog", d => bubbles.transform.parent = d.transform).transform.parent = bot.transform;
        Host.RunFrame();
        Assert.False(bubbles.gameObject.activeInHierarchy);

        Sends(bot.gameObject, "HintActivate").DispatchAction();
        Host.RunFrame();
        // dialogShowingCount is static, so it counts the dialogs shown across every instance.
        Assert.Equal(1, DialogFX.dialogShowingCount);
        Assert.True(bubbles.gameObject.activeInHierarchy);
        // The text key is expected to appear in the first bubble as it stands.
        Assert.Equal("hint_jump", Text(bubbles, "bubble1"));

        Sends(bubbles.transform.parent.gameObject, "Disable").DispatchAction();
        // 100 frames of 0.2 s (20 s) give the disabled dialog time to finish hiding and lower the
        // count to 0.
        Host.RunFrames(100, 0.2f);
        Assert.Equal(0, DialogFX.dialogShowingCount);
        Assert.False(bubbles.gameObject.activeInHierarchy);
    }
}
