/*
 * Bridges the game to the native in-app purchase functions. Awake loads the saved flags,
 * initializes the native side and records whether purchases are available. Update drains the
 * native message queue. Each JSON message becomes a Result that is appended to mResults, and
 * callers take results oldest first with PopResult. A PURCHASED state change sets
 * hasBoughtSomething, saves, and confirms the transaction before its result is queued.
 * IAP_CheckFullGame starts a restore and runs the caller's coroutine on this object, where that
 * coroutine can poll PopResult. The static members go through sInst, so Awake must have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class BillingMgr : ReloadableMonoBehaviour {

    const float WAIT_FOR_NEW_MESSAGE_TIME = 20f;
    public const string KEY = "BillingMgr";

    public bool DBGBillingSupported = true;
    public float DBGResponseDelayInSec = 5f;
    public float DBGPurchaseStateChangeDelayInSec = 5f;
    public ResultCode DBGResponseCode = ResultCode.RESULT_OK;
    public ResultCode DBGPurchaseState = ResultCode.PURCHASED;
    public string DBGProductID =  "dat_gems_500";  /* Stubbed testing for errors and Latent responses */
	
	/// <summary>
	/// Set in Awake. OnDestroy clears it only if it still points to this object.
	/// </summary>
	private static BillingMgr sInst;

    /// <summary>
    /// Who asked the store for the earlier purchases: the player (a restore) or the game itself.
    /// </summary>
    public enum Source {
        CHECK,
        RESTORE,
    }
	
	/// <summary>
	/// Set from IAP_IsAvailable in Awake. It is UNKNOWN only before Awake.
	/// </summary>
	Status mStatus;
	
	public enum Status {
		UNKNOWN,
		SUPPORTED,
		UNSUPPORTED,		
	}

    /// <summary>
    /// The kind of message that made a Result. NONE marks the empty result that PopResult returns.
    /// </summary>
    public enum ResultType
    {
        PURCHASE_REQUEST_RECEIVED,
        RESTORE_REQUEST_RECEIVED,
        PURCHASE_STATE_CHANGED,
        NONE
    }

    /// <summary>
    /// Store responses and purchase states share this one enum. The Result constructor maps the
    /// store's strings onto it.
    /// </summary>
    public enum ResultCode
    {
        RESULT_ERROR,    /* Trivially Local Failure */
        RESULT_SILENT,
        RESULT_OK,
        RESULT_USER_CANCELED,
        RESULT_SERVICE_UNAVAILABLE,
        RESULT_BILLING_UNAVAILABLE,
        RESULT_ITEM_UNAVAILABLE,
        RESULT_DEVELOPER_ERROR,
        PURCHASED,
        CANCELED,
        REFUNDED
    }

    public class ProductPrice {
        public string title;
        public string description;
        public string price;
        public string id;
        
        public void Print() {
        }
    }

    /// <summary>
    /// Saved through SaveLoad under KEY.
    /// </summary>
    public class SavedData : IStorable
    {
        public object Clone() { return MemberwiseClone(); }

        public int pendingCount = 0; // save these
        public bool hasBoughtSomething = false;    // save these        
        public bool isFirstTime = true;
    }

    public class Result {
        /// <summary>
        /// What the store reports when the full game was bought.
        /// </summary>
        public static readonly Result SUCCESS_FULLGAME = new Result(ResultType.PURCHASE_STATE_CHANGED, Purchase.PID, "", "PURCHASED");

        public ResultType mType;
        public ResultCode mCode;
        public string mId;
        public string mTransactionId;

        /// <summary>
        /// The code is a store response ("Success", "UserCancelled"...) or a purchase state
        /// ("PURCHASED"...); anything else is an error.
        /// </summary>
        public Result(ResultType type, string id, string transactionId, string code) {
            mType = type;
            mId = id;
            mTransactionId = transactionId;
            int response;
            // The response-name table is tried first, then the enum names. "UserCancelled" becomes
            // RESULT_USER_CANCELED through the table, and "PURCHASED" becomes PURCHASED by name.
            if (sResponseCodes.TryGetValue(code, out response)) {
                mCode = (ResultCode)response;
            } else if (!System.Enum.TryParse(code, out mCode)) {
                mCode = ResultCode.RESULT_ERROR;
            }
        }

        /// <summary>
        /// Ignores the transaction ID, so two results for the same product and code match.
        /// </summary>
        public bool Matches(Result other) {
            return mType == other.mType && mId == other.mId && mCode == other.mCode;
        }

        public void Print() {
        }
    }
	
	/// <summary>
	/// The same object is returned every time the queue is empty.
	/// </summary>
	Result mNone = new Result( ResultType.NONE, "", "", "");
    List<Result> mResults = new List<Result>();

    #region externC
    /// <summary>
    /// Resolved from native code linked into the app itself.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void IAP_Initialize();

    [DllImport("__Internal")]
    public static extern void IAP_Destroy();

    [DllImport("__Internal")]
    public static extern bool IAP_IsAvailable();

    [DllImport("__Internal")]
    public static extern void IAP_RequestProductList(string jsonString);

    [DllImport("__Internal")]
    public static extern string IAP_GetProductList();

    [DllImport("__Internal")]
    public static extern bool IAP_Buy(string productID);

    [DllImport("__Internal")]
    public static extern bool IAP_RestoreTransactions();

    [DllImport("__Internal")]
    public static extern string IAP_PopMessage();

    [DllImport("__Internal")]
    public static extern void IAP_NotifyTransaction(string transactionID);

    [DllImport("__Internal")]
    public static extern bool IAP_IsRestoring();
    #endregion

    /// <summary>
    /// Maps the store's response names to codes. Values are stored as int and cast back in Result.
    /// </summary>
    static Dictionary<string, int> sResponseCodes = new Dictionary<string, int>() { { "Success", (int)ResultCode.RESULT_OK },
                                      { "Error", (int) ResultCode.RESULT_ERROR },
                                      { "UserCancelled", (int) ResultCode.RESULT_USER_CANCELED },
                                      { "StoreProblem", (int) ResultCode.RESULT_SERVICE_UNAVAILABLE },
                                      { "PaymentInvalid", (int) ResultCode.RESULT_BILLING_UNAVAILABLE },
                                      { "ItemUnavailable", (int) ResultCode.RESULT_ITEM_UNAVAILABLE }
    };

    static void DebugLog(string msg) {
    }

    public void Dummy() {
    }

    public void Shutdown() {
    }

    public void RequestProductPrices(ArrayList productIDs) {
    }

    void Awake() {
        sInst = this;
        // With no saved data the defaults are used, so isFirstTime starts true.
        mSavedData = SaveLoad.Load<SavedData>(KEY) ?? new SavedData();
        IAP_Initialize();
        // Availability is asked only after the native side is initialized.
        mStatus = IAP_IsAvailable() ? Status.SUPPORTED : Status.UNSUPPORTED;
    }

    void OnDestroy() {
        IAP_Destroy();
        if (sInst == this) sInst = null;
    }

    public void Save() {
        SaveLoad.Save(KEY, mSavedData);
    }

    /// <summary>
    /// Asks the store again for the purchases made before, and runs the process that waits for the
    /// full game among them. A restore the player asked for is counted.
    /// </summary>
    public static void IAP_CheckFullGame(IEnumerator process, Source source = Source.CHECK) {
        // Only restores the player asks for are counted.
        if (source == Source.RESTORE) sInst.mRestoreCount++;
        // Cleared again when a RestoreResponse message arrives.
        sInst.mIsRestoring = IAP_RestoreTransactions();
        // The coroutine runs on this MonoBehaviour, so Unity stops it if this object is destroyed
        // or deactivated.
        sInst.StartCoroutine(process);
    }

    /// <summary>
    /// The oldest store result not yet taken, or a NONE result when there is none.
    /// </summary>
    public static Result PopResult() {
        if (sInst.mResults.Count == 0) return sInst.mNone;
        Result result = sInst.mResults[0];
        sInst.mResults.RemoveAt(0);
        return result;
    }
	
    private SavedData mSavedData;
	
	void HandlePurchaseResponse(string productID, string responseCode) {
        AddPSC(new Result(ResultType.PURCHASE_REQUEST_RECEIVED, productID, "", responseCode));
    }

    void HandleRestoreResponse(string responseCode) {
        mIsRestoring = false;
        AddPSC(new Result(ResultType.RESTORE_REQUEST_RECEIVED, "", "", responseCode));
    }

    /// <summary>
    /// A purchased item is recorded and its transaction confirmed to the store.
    /// </summary>
    public void HandlePurchaseStateChange(string productID, string notificationID, string purchaseState) {
        Result result = new Result(ResultType.PURCHASE_STATE_CHANGED, productID, notificationID, purchaseState);
        // CANCELED and REFUNDED are only queued. The flag is saved before the store is told about
        // the transaction.
        if (result.mCode == ResultCode.PURCHASED) {
            mSavedData.hasBoughtSomething = true;
            Save();
            ConfirmTransaction(notificationID);
        }
        AddPSC(result);
    }

    private void AddPSC(Result result) {
        mResults.Add(result);
    }

	float mLastCheckedTime = 0f;
    bool mIsRestoring = false;
    int mRestoreCount;
    /// <summary>
    /// Takes the store's messages, each a JSON object with its type ("PurchaseResponse",
    /// "RestoreResponse" or "PurchaseStateChange"), product id, transaction id and code.
    /// </summary>
    void Update() {
        // Takes messages until the native side returns null or empty, so all pending messages are
        // handled in one frame.
        for (string message = IAP_PopMessage(); !string.IsNullOrEmpty(message); message = IAP_PopMessage()) {
            Hashtable m = (Hashtable)JSON.Input.Json.fromJson(new System.IO.StringReader(message));
            // Messages of any other type are ignored.
            switch ((string)m["type"]) {
            case "PurchaseResponse":
                HandlePurchaseResponse((string)m["id"], (string)m["code"]);
                break;
            case "RestoreResponse":
                HandleRestoreResponse((string)m["code"]);
                break;
            case "PurchaseStateChange":
                HandlePurchaseStateChange((string)m["id"], (string)m["transaction"], (string)m["code"]);
                break;
            }
        }
    }
    
    public void ConfirmTransaction(string transactionID) {
        IAP_NotifyTransaction(transactionID);
    }

    private bool mIsDummy;
}
