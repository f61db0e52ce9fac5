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
	
	private static BillingMgr sInst;
	
	Status mStatus;
	
	public enum Status {
		UNKNOWN,
		SUPPORTED,
		UNSUPPORTED,		
	}

    public enum ResultType
    {
        PURCHASE_REQUEST_RECEIVED,
        RESTORE_REQUEST_RECEIVED,
        PURCHASE_STATE_CHANGED,
        NONE
    }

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

    public class SavedData : IStorable
    {
        public int pendingCount = 0; // save these
        public bool hasBoughtSomething = false;    // save these        
        public bool isFirstTime = true;
    }

    public class Result {
        public ResultType mType;
        public ResultCode mCode;
        public string mId;
        public string mTransactionId;

        public Result(ResultType type, string id, string transactionId, string code) {
        }

        public void Print() {
        }
    }
	
	Result mNone = new Result( ResultType.NONE, "", "", "");
    List<Result> mResults = new List<Result>();

    #region externC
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
    }

    void OnDestroy() {
    }

    public void Save() {
    }
	
    private SavedData mSavedData;
	
	void HandlePurchaseResponse(string productID, string responseCode) {
    }

    void HandleRestoreResponse(string responseCode) {
    }

    public void HandlePurchaseStateChange(string productID, string notificationID, string purchaseState) {
    }

    private void AddPSC(Result result) {
    }

	float mLastCheckedTime = 0f;
    bool mIsRestoring = false;
    int mRestoreCount;
    void Update() {
    }
    
    public void ConfirmTransaction(string transactionID) {
    }

    private bool mIsDummy;
}
