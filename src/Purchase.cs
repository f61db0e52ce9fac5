/*
 * Holds in-app purchase state: the item catalogue, a persisted purchase record, gear counters and
 * equipped cosmetics. Awake loads the record and gear data from GamePrefs, falling back to fresh
 * defaults; setters and Notify methods change the record, while spending and earning go through
 * the gear data and SaveGear. Once mIsReady is set, Update reports each change in the gear count
 * through onEarnedGears. Buying and restoring hand Process coroutines to StartCoroutine,
 * BillingMgr or an UpdateMgr sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Purchase : LocalizableText
{
    public enum Level
    {
        None = 0,
        lvl1 = 1,
        lvl2 = 2,
        lvl3 = 3
    }

    private enum State
    {
        IDLE,
        WAITING,
        SUCESS,
        CANCEL,
        FAIL
    }

    private int mPause = 0;
    private string mCurrentPID;
    private State mState = State.IDLE;
    private Dictionary<string, string> mPurchasesDict = null;
    private Dictionary<string, ItemData> mItemDataDict = null;
    private bool mGotProductList = false;

    const string URL = "http://purchase.example/cordy2";

    public const string PID_PREFIX = "com.alleren.cordy2.";
    public const string PID = "com.alleren.cordy2.fullgame";

    /// <summary>
    /// KEY holds Data and KEY_GEAR holds GearData, read in Awake and written by Save and SaveGear.
    /// </summary>
    public const string KEY = "PurchasedData";
    public const string KEY_GEAR = "PurchasedDataGear";
    public const string KEY_PRICE_LIST = "PriceList";
    public const string KEY_RESTORE = "RestoreCount";

    const float kPurchaseTimeoutSeconds = 60.0f;
    private const string IOS_SUFFIX = "_ios";

    [System.Serializable]
    public class ItemData
    {
        public string ID;
        public int Price;
        public string TitleEnglish;
        public string DescriptionEnglish;
        public string TitleJapanese;
        public string DescriptionJapanese;
        public string TitleKorean;
        public string DescriptionKorean;
        public string TitleChinese;
        public string DescriptionChinese;
        public string TitleFrench;
        public string DescriptionFrench;
        public string TitleGerman;
        public string DescriptionGerman;
        public string TitleItalian;
        public string DescriptionItalian;
        public string TitleSpanish;
        public string DescriptionSpanish;

        private ItemData _nextLevel;
        public ItemData NextLevel
        {
            set { _nextLevel = value; }
        }

        private string realPrice;
        public string RealPrice
        {
            set { realPrice = value; }
        }
    }

    [System.Serializable]
    public class GearData : IStorable {
        public object Clone() { return MemberwiseClone(); }

        public SyncedInt sync_gearCount = new SyncedInt();
        public SyncedInt sync_lifetimeGearCount = new SyncedInt();
    }

    [System.Serializable]
    public class Data : IStorable
    {
        public object Clone() { return MemberwiseClone(); }

        public bool previousFullGame = false;
        public bool likeUsOnFacebook = false;

        public bool hasPurchasedAnything = false;
        public int timesPurchased = 0;
        public int moneySpent = 0;
        /// <summary>
        /// These IDs are looked up in PlayerSkin.Configs and PlayerColor.Configs by ApplyEquipped,
        /// so the defaults need entries there.
        /// </summary>
        public string equippedCostumeID = "plush";
        public string equippedCostumeSubID = "e";
        public string equippedColorID = "top";
        public string equippedColorSubID = "y";
        public string[] purchases;
    }

    public ItemData[] DB;
    public Data savedData;
    public GearData savedGearData;
    private static Purchase sInst = null;
    public static Purchase Inst { get { return sInst; } }
    bool mIsReady = false;
    bool mIsAnnouncing = false;
    bool mIsDummy = false;
    /// <summary>
    /// When set, the next ready Update clears it and mIsAnnouncing together.
    /// </summary>
    bool announceDeadlockHack = false;

    /// <summary>
    /// After this, Buy reports success at once without starting a purchase; the record gets one
    /// purchase, 3000 spent and the Facebook like, but is not saved here.
    /// </summary>
    public void Dummy()
    {
        mIsDummy = true;
        savedData.hasPurchasedAnything = true;
        savedData.timesPurchased = 1;
        savedData.moneySpent = 3000;
        savedData.likeUsOnFacebook = true;
    }

    // Give developer a way to set this, so we can all Initialize instead of having to do the code twice
    public bool hasPurchasedAnything
    {
        set { savedData.hasPurchasedAnything = value; }
    }

    public int timesPurchased
    {
        set { savedData.timesPurchased = value; }
    }

    public int moneySpent
    {
        set { savedData.moneySpent = value; }
    }

    /// <summary>
    /// Finds the item by ID and fires GearPurchased with its Price as the event string; an unknown
    /// ID does nothing, and no gears are deducted here.
    /// </summary>
    public void BuyPurchase(string id)
    {
        foreach (ItemData data in DB)
        {
            if (data.ID == id)
            {
                GameEventMgr.Inst.TriggerEvent(GameEventType.GearPurchased, data.Price.ToString());
                return;
            }
        }
    }

    public bool DidLikeUsOnFacebook
    {
        set { savedData.likeUsOnFacebook = value; }
    }

	/// <summary>
	/// Only current changes, so the next ready Update reports the drop through onEarnedGears: with
	/// 100 gears, spending 30 reports -30 and then sets the lifetime count to 70.
	/// </summary>
	public void SpendMoney(int amount)
	{
		savedGearData.sync_gearCount.current -= amount;
		SaveGear();
	}

    /// <summary>
    /// Counter, not flag: each PauseNotification(true) needs a matching false.
    /// </summary>
    public void PauseNotification(bool pause)
    {
        if (pause) mPause++;
        else mPause--;
    }

    public event Delegates.Action<int, bool> onEarnedGears;
    public event Delegates.Action<int, bool> onEarnSessionGear;

    public void BuyFullGame(bool showDialog, Delegates.Action<bool> onResult)
    {
        Buy(PID, onResult);
    }

    /// <summary>
    /// In dummy mode onResult(true) runs synchronously; otherwise Process runs as a coroutine on
    /// this object.
    /// </summary>
    public void Buy(string id, Delegates.Action<bool> onResult)
    {
        if (mIsDummy)
        {
            onResult(true);
            return;
        }
        StartCoroutine(Process(id, true, onResult));
    }

    /// <summary>
    /// When ready, BillingMgr gets the restore check with the RESTORE source; otherwise the same
    /// Process is queued as a targetless UpdateMgr sequence.
    /// </summary>
    public void RestoreTransaction(Delegates.Action<bool> onResult)
    {
        if (mIsReady)
        {
            BillingMgr.IAP_CheckFullGame(Process(BillingMgr.Result.SUCCESS_FULLGAME, onResult), BillingMgr.Source.RESTORE);
        }
        else
        {
            CoroutineHandle restoreHandle = null;
            UpdateMgr.Inst.StartSequence(ref restoreHandle, null, Process(BillingMgr.Result.SUCCESS_FULLGAME, onResult));
        }
    }

    private void Awake()
    {
        // ?? gives a fresh record when nothing is stored, so both fields are non-null after Awake.
        savedData = GamePrefs.Get<Data>(KEY) ?? new Data();
        savedGearData = GamePrefs.Get<GearData>(KEY_GEAR) ?? new GearData();

        sInst = this;
        mItemDataDict = new Dictionary<string, ItemData>();
        foreach (ItemData item in DB ?? new ItemData[0])
        {
            mItemDataDict[item.ID] = item;
        }
        mIsReady = true;
    }

    /// <summary>
    /// Buys the item through the store and waits, up to the purchase timeout, for its answer. A
    /// purchase the store reports is added to the record, which is saved when recordPurchase is
    /// set, before onResult hears whether the item was bought.
    /// </summary>
    IEnumerator Process(string id, bool recordPurchase, Delegates.Action<bool> onResult)
    {
        mCurrentPID = id;
        mState = BillingMgr.IAP_Buy(id) ? State.WAITING : State.FAIL;
        float deadline = Time.realtimeSinceStartup + kPurchaseTimeoutSeconds;
        while (mState == State.WAITING && Time.realtimeSinceStartup < deadline)
        {
            yield return null;
            BillingMgr.Result result = BillingMgr.PopResult();
            if (result.mId != id)
            {
                continue;
            }
            if (result.mType == BillingMgr.ResultType.PURCHASE_STATE_CHANGED)
            {
                mState = result.mCode == BillingMgr.ResultCode.PURCHASED ? State.SUCESS : State.FAIL;
            }
            else if (result.mCode != BillingMgr.ResultCode.RESULT_OK)
            {
                mState = result.mCode == BillingMgr.ResultCode.RESULT_USER_CANCELED ? State.CANCEL : State.FAIL;
            }
        }

        bool bought = mState == State.SUCESS;
        mState = State.IDLE;
        if (bought)
        {
            savedData.hasPurchasedAnything = true;
            savedData.timesPurchased++;
            savedData.purchases = new List<string>(savedData.purchases ?? new string[0]) { id }.ToArray();
            if (recordPurchase)
            {
                Save(true);
            }
        }
        if (onResult != null)
        {
            onResult(bought);
        }
    }

    /// <summary>
    /// Waits, up to the purchase timeout, for the store's earlier purchases to end with its restore
    /// answer, looking for the expected result among them; the full game found is recorded and
    /// saved before onResult hears whether it was.
    /// </summary>
    IEnumerator Process(BillingMgr.Result expected, Delegates.Action<bool> onResult)
    {
        bool found = false;
        float deadline = Time.realtimeSinceStartup + kPurchaseTimeoutSeconds;
        while (!found && Time.realtimeSinceStartup < deadline)
        {
            yield return null;
            BillingMgr.Result result = BillingMgr.PopResult();
            if (result.mType == BillingMgr.ResultType.RESTORE_REQUEST_RECEIVED)
            {
                break;
            }
            found = result.Matches(expected);
        }

        if (found)
        {
            savedData.previousFullGame = true;
            Save(true);
        }
        if (onResult != null)
        {
            onResult(found);
        }
    }

    private void OnDestroy()
    {
        sInst = null;
    }

    public void CheckPreviousPurchase()
    {
        // Asks BillingMgr about an earlier full-game purchase only when ready, not announcing and
        // not already recorded; no result callback is passed.
        if (mIsReady && !mIsAnnouncing && !savedData.previousFullGame)
            BillingMgr.IAP_CheckFullGame(Process(BillingMgr.Result.SUCCESS_FULLGAME, null));
    }

    private void Update()
    {
        if (!mIsReady)
            return;

        // Any gap between the two counts is reported once, then lifetime is set equal and saved,
        // so a later frame sees no change.
        if (!savedGearData.sync_gearCount.current.Equals(savedGearData.sync_lifetimeGearCount.current))
        {
            if (onEarnedGears != null)
				onEarnedGears(savedGearData.sync_gearCount.current - savedGearData.sync_lifetimeGearCount.current, mIsAnnouncing);

			savedGearData.sync_lifetimeGearCount.current = savedGearData.sync_gearCount.current;
            SaveGear();
        }

        if ( announceDeadlockHack)
		{
			announceDeadlockHack = false;
			mIsAnnouncing = false;
		}
	}
    
	public void SaveGear(bool forceNow = false)
	{
		GamePrefs.Set(KEY_GEAR, savedGearData, forceNow);
	}

	public void Save(bool forceNow = false)
	{
		GamePrefs.Set(KEY, savedData, forceNow);
	}

    public override void SetDataFromGoogleDoc(object[] data)
    {
    }

    /// <summary>
    /// Records the choice and saves at once; ApplyEquipped reads these IDs back.
    /// </summary>
    public void NotifyEquippedCostume(string id, string subId)
    {
        savedData.equippedCostumeID = id;
        savedData.equippedCostumeSubID = subId;
        Save();
    }

    public void NotifyEquippedColor(string id, string subId)
    {
        savedData.equippedColorID = id;
        savedData.equippedColorSubID = subId;
        Save();
    }

    public void ApplyEquipped()
    {   
        var costume = PlayerSkin.Configs[savedData.equippedCostumeID];
        Config.Inst.Set(costume["CHARACTER"], costume["SUB"] );
        var color = PlayerColor.Configs[savedData.equippedColorID];
        Config.Inst.Set(color["COLOR"], color["SUB"]);
    }

    /// <summary>
    /// Dictionary indexer: an unknown key throws KeyNotFoundException.
    /// </summary>
    public ItemData this[string key]
    {
        get { return mItemDataDict[key]; }
    }

    #region Guns, Baby.
	[System.Serializable]
	public class AssetMapEntry {
		public string name;
		public Object asset;
	}
	
    public AssetMapEntry[] assetMap;
    /// <summary>
    /// NonSerialized, so it is never saved with the object and has to be filled at runtime.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string, Object> assetMapMap;
    #endregion
}
