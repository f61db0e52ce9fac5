/*
 * Exercises the store, gear economy, analytics, platform services, remote config, merchant, hint
 * bot and achievements. Each test builds the components it needs with Make, advances the game with
 * Host frame calls, and checks state both live and after Restart, when saved data is read back.
 * The store tests share MakeStore, which creates the update, event and billing managers ahead of
 * the Purchase they drive.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Builds a store whose catalog holds a single item, "hat", priced at 40, so BuyPurchase("hat")
    /// has something to find.
    /// </summary>
    static Purchase MakeStore()
    {
        Make<UpdateMgr>("Managers");
        Make<GameEventMgr>("Events");
        Make<BillingMgr>("Billing");
        return Make<Purchase>("Purchase", p => p.DB = new[] { new Purchase.ItemData { ID = "hat", Price = 40 } });
    }

    [Fact]
    public void GearsAreSpentSavedAndReported()
    {
        Purchase purchase = MakeStore();
        purchase.savedGearData.sync_gearCount.current = 100;
        purchase.savedGearData.sync_lifetimeGearCount.current = 100;
        var reported = new List<int>();
        purchase.onEarnedGears += (gears, announcing) => reported.Add(gears);
        var bought = new List<string>();
        GameEventMgr.Inst.ListenForEvent(GameEventType.GearPurchased, (type, data, listener) => bought.Add(data));

        // Starting from 100 gears, spending 30 reports -30 to onEarnedGears, and the saved count
        // read after Restart is 70, that is 100 minus 30.
        purchase.SpendMoney(30);
        purchase.BuyPurchase("hat");
        Host.RunFrames(2);
        // The equipped costume goes to two places: the setting keyed "plush" is written to Config
        // at once, and the saved equippedCostumeID is checked after Restart.
        purchase.NotifyEquippedCostume("plush", "e");
        purchase.ApplyEquipped();

        Assert.Equal(new[] { -30 }, reported);
        Assert.Equal(new[] { "40" }, bought);
        Assert.Equal("e", Config.Inst.settings["plush"]);
        // After Restart the values come from GamePrefs, so they show what was saved rather than
        // what the live object still holds.
        Restart();
        Assert.Equal(70, GamePrefs.Get<Purchase.GearData>(Purchase.KEY_GEAR).sync_gearCount.current);
        Assert.Equal("plush", GamePrefs.Get<Purchase.Data>(Purchase.KEY).equippedCostumeID);
    }

    [Fact]
    public void BuyingAndRestoringEndUnpaidAndTheGameStaysLocked()
    {
        Purchase purchase = MakeStore();
        var results = new List<bool>();
        // Billing never completes a sale here. Buy and restore each report false after five
        // frames, and none of the saved purchase flags or counts change.
        purchase.BuyFullGame(true, results.Add);
        Host.RunFrames(5);
        purchase.RestoreTransaction(results.Add);
        Host.RunFrames(5);

        Assert.Equal(new[] { false, false }, results);
        Assert.False(purchase.savedData.previousFullGame);
        Assert.False(purchase.savedData.hasPurchasedAnything);
        Assert.Equal(0, purchase.savedData.timesPurchased);
    }

    [Fact]
    public void AnalyticsRecordEventsAndSaveTallies()
    {
        // Each logged event becomes one line in analytics.log, with keys and values joined and a
        // timed flag: 0 for logEvent, 1 for flurryLogEventTimed.
        Make<Flurry>("Flurry").logEvent("LevelStart", new Dictionary<string, string> { { "level", "1" } });
        FlurryHelper.StaticInitialize();
        FlurryHelper.Inst.flurryLogEventTimed("Store", new KeyValuePair<string, string>("item", "hat"));
        // Recording this pack raises its saved tally, which reads back as 1 only because Save runs
        // before Restart.
        FlurryHelper.Inst.RecordGearPackPurchase("com.velrebex.zapfast_pack2");
        FlurryHelper.Inst.Save();

        string log = File.ReadAllText(Path.Combine(dataDir, "analytics.log"));
        Assert.Contains("event LevelStart keys=level values=1 timed=0", log);
        Assert.Contains("event Store keys=item values=hat timed=1", log);
        Restart();
        Assert.Equal(1, SaveLoad.Load<FlurryHelper.SavedData>(FlurryHelper.KEY).timesGearPack2Purchased);
    }

    [Fact]
    public void PlatformServicesAnswerLocallyAndConfigComesFromThisMachine()
    {
        // Sign-in and rating both answer false without contacting any service.
        Assert.False(GameCenter.GC_SignIn());
        RateMe.Initialize();
        Assert.False(RateMe.RM_DidSignificantEvent());
        Assert.False(RateMe.RM_IsRating());
        Make<PlatformDialog>("Dialogs");

        string config = Path.Combine(dataDir, "config.json");
        File.WriteAllText(config, "{\"Version\": 3, \"Twitter\": \"https://twitter.com/ours\"}");
        WWWConfig www = Make<WWWConfig>("Config", c => { c.url = "file://" + config; c.MaxWaitSec = 5; });
        // Polls for at most 300 frames, so a fetch that never leaves Pending ends the loop instead
        // of hanging the test.
        for (int i = 0; i < 300 && www.status == WWWConfig.Status.Pending; ++i)
        {
            Host.RunFrame();
        }
        Assert.Equal(WWWConfig.Status.Success, www.status);
        // Whole JSON numbers come back boxed as long, so the expected value is 3L rather than 3.
        Assert.Equal(3L, www.data["Version"]);
        // The written config has no market entry, so this value must come from WWWConfig's
        // built-in defaults.
        Assert.StartsWith("market://", (string)www.data[WWWConfig.kMarketKey]);
        Assert.Equal("https://twitter.com/ours", www.data[WWWConfig.kTwitterKey]); // fetched values win over the defaults

        // An http URL to a host nothing serves reaches Failure within two frames, well inside
        // MaxWaitSec.
        WWWConfig remote = Make<WWWConfig>("Remote", c => { c.url = "http://config.example/config.json"; c.MaxWaitSec = 5; });
        Host.RunFrames(2);
        Assert.Equal(WWWConfig.Status.Failure, remote.status);
    }

    [Fact]
    public void MerchantTakesGearsUntilPaidOff()
    {
        Purchase purchase = MakeStore();
        purchase.savedGearData.sync_gearCount.current = 25;
        GearbotMerchant merchant = Make<GearbotMerchant>("Merchant", m => { m.cost = 10; m.maxPayments = 3; });
        int payments = 0;
        merchant.onPaymentReceived += d => ++payments;
        SpendTarget target = merchant;

        // The purse holds 25 gears and each payment costs 10. Two presses pay, leaving 5, which is
        // below the cost, so the third and fourth presses take nothing even though maxPayments
        // allows three.
        for (int i = 0; i < 4; ++i)
        {
            target.OnSpendButton();
        }
        Assert.Equal(2, payments);
        Assert.Equal(5, purchase.savedGearData.sync_gearCount.current);
        Assert.False(target.CanPay());
        Assert.Equal(SpendTargetType.SpendGears, target.GetSpendType());
    }

    [Fact]
    public void HintBotPlaysItsDemoOnceForTheSpendButtonAndPutsTheLevelBack()
    {
        Make<LevelDatabase>("Levels", db => db.data = new LevelData[0]);
        Make<Game>("Game");
        Make<ButtonMgr>("Buttons");
        Cordy player = CordyTests.MakePlayer();
        // At 10 frames a second, the recording presses right at 0.05 s and ends with a frame at
        // 0.45 s, about four to five game frames in all.
        DemoRecorder demo = Make<DemoRecorder>("Demo", d => { d.recordMaxFPS = 10; d.hideHUD = d.hideControls = d.snapCamera = false;
            d.frameData = new[] { new DemoRecorder.FrameData(), new DemoRecorder.FrameData { right = true, time = 0.05f },
                new DemoRecorder.FrameData { time = 0.45f } }; });
        var block = new GameObject("Block");
        block.transform.position = new Vector3(1, 2, 3);
        var shown = new GameObject("Shown");
        // The demo restores preserveRoots afterwards and hides hideRoots while it plays, so the
        // test moves "Block" and watches "Shown".
        HintBot bot = Make<HintBot>("HintBot", h => { h.recordings = new[] { demo };
            h.preserveRoots = new[] { block.transform }; h.hideRoots = new[] { shown.transform }; });
        var log = new List<string>();
        bot.onHintStart += d => log.Add("start " + HintBot.hintbotActive);
        bot.onHintEnd += d => log.Add("end " + HintBot.hintbotActive);
        SpendTarget target = bot;
        Assert.Equal(SpendTargetType.GetHint, target.GetSpendType());
        // Dispatching the zone's "entered" event calls HintActivate on the bot, which arms it for
        // the spend button.
        Make<Dispatcher>("Zone", d => d.defaultEvents = new[] {
            new Dispatcher.Event { name = "entered", target = bot.gameObject, actionName = "HintActivate" } }).DispatchAction();

        float x = player.transform.position.x;
        Host.SetKey(KeyCode.X, true); // the action button spends on the hint
        Host.RunFrame();
        Host.SetKey(KeyCode.X, false);
        // The start handler sees hintbotActive already true, and the end handler sees it false
        // again.
        Assert.Equal(new[] { "start True" }, log);
        Host.RunFrames(2); // 0.2 s of the demo at 10 frames a second
        Assert.True(ButtonMgr.Inst.rightButton.pressed);
        Assert.False(shown.activeSelf || target.CanPay());
        block.transform.position = Vector3.zero; // the demo pushed it
        Host.RunFrames(4);

        Assert.True(player.transform.position.x > x + 0.1f); // the demo walked the player right
        Assert.False(ButtonMgr.Inst.rightButton.pressed);
        // The moved block has been destroyed and a fresh "Block" stands at the original position,
        // so preserved objects are rebuilt rather than moved back.
        Assert.True(block == null && shown.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Block").transform.position);
        Assert.Equal(new[] { "start True", "end False" }, log);
        // Holding the button for five more frames adds no log entries, because the hint plays only
        // once.
        Host.SetKey(KeyCode.X, true);
        Host.RunFrames(5);
        Assert.Equal(2, log.Count);
    }

    [Fact]
    public void AchievementsUnlockOnEventsPopUpAndAreSaved()
    {
        Make<GameEventMgr>("Events");
        System.Func<Achievement> make = () => Make<Achievement>("Achievements", a => a.DB = new[] { new Achievement.Data { ID = "gear" }, new Achievement.Data { ID = "jump" } });
        Achievement achievements = make();
        // The gear count rides on the event data as a string, and it reads back after reload as
        // mStats.gearCount 5.
        GameEventMgr.Inst.TriggerEvent(GameEventType.CollectedGear, "5");
        GameEventMgr.Inst.TriggerEvent(GameEventType.Achievement, "gear");
        // The same achievement is triggered twice, yet mPopped lists it only once.
        GameEventMgr.Inst.TriggerEvent(GameEventType.Achievement, "gear");
        // A hundred frames of 0.02 s each make 2 s, enough to unlock; another 1.2 s lets the
        // pop-up finish.
        Host.RunFrames(100, 0.02f);
        Assert.Equal(Achievement.State.Unlocked, achievements.DB[0].state);
        Host.RunFrames(60, 0.02f);
        Assert.Equal(new[] { "gear" }, achievements.mPopped.ConvertAll(d => d.ID));

        // Destroy is deferred until the frame ends, so one frame runs before Restart and the
        // reload.
        Object.Destroy(achievements.gameObject);
        Host.RunFrame();
        Restart();
        Achievement reloaded = make();
        Assert.Equal(Achievement.State.Popped, reloaded.DB[0].state);
        Assert.Equal(Achievement.State.Locked, reloaded.DB[1].state);
        Assert.Equal(5, reloaded.mStats.gearCount);
    }
}
