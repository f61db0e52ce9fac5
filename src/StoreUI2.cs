/*
 * Runs a store menu that previews store goods on a spawned rig and lets the player buy them with
 * gears and wear them. Awake sets the static instance and creates the lists. Start adds the
 * animation child and builds the five buttons; Hide and ToggleShowMenu both use anim, so they need
 * Start to have run. focusedIndex and focusedSubIndex pick the item and the goods on show; the
 * arrow buttons change the first, and ShowFocusedItem wraps it and redresses the preview rigs.
 * Buying and wearing go through Purchase.Inst and the rig of Cordy.Inst.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreUI2 : MonoBehaviour {
    /// <summary>
    /// Track indices into the animation held in anim; PlayTrack takes these numbers.
    /// </summary>
    private const int kTrackAppear = 0;
    private const int kTrackPulse = 1;
    private const int kTrackPress = 2;
    private const int kTrackRelease = 3;
    private const int kTrackVanish = 4;
    /// <summary>
    /// Instantiated as a child in Start; the buttons are built from the layers of that instance.
    /// </summary>
    public Anim costumeFlashPrefab;
    /// <summary>
    /// Cloned by ToggleShowMenu when there is no preview rig yet; if it is null, no preview rig
    /// appears.
    /// </summary>
    public CordyRig cordyRigPrefab;
    public CostumePair[] permissiblePairs;
    public StoreItem[] storeItems;
    /// <summary>
    /// Index into storeItems of the item on show; the arrows change it and ShowFocusedItem wraps it
    /// into range.
    /// </summary>
    private int focusedIndex;
    /// <summary>
    /// Index into the focused item's theGoods; ShowFocusedItem resets it to 0 on every move.
    /// </summary>
    private int focusedSubIndex;
    private CordyRig leftRig;
    private CordyRig rightRig;
    /// <summary>
    /// The preview rigs that EquipRigs dresses; they become active with the menu and inactive in
    /// Hide.
    /// </summary>
    private List<CordyRig> focusRigs;
    private List<ParticleEmitter> allEmitters;
    private Anim anim;
    [System.NonSerialized]
    public bool waitForStoreItem;
    [System.NonSerialized]
    public bool backedOut;
    /// <summary>
    /// Read by ToggleShowMenu to choose between hiding and showing.
    /// </summary>
    private bool mVisible;
    private bool mHideRequested;
    /// <summary>
    /// The instance that woke last; OnDestroy clears it only while it still refers to this one.
    /// </summary>
    private static StoreUI2 sInst;
    private int[] reorder;
    private StoreItem pendingClickedItem;
    private int pendingClickedSubItem;
    private SelectableButtonInfo select_btn_buy;
    private SelectableButtonInfo select_btn_buyFullGame;
    private SelectableButtonInfo select_btn_continue;
    private SelectableButtonInfo select_btn_arrowPrevious;
    private SelectableButtonInfo select_btn_arrowNext;

    /// <summary>
    /// Also runs from the continue button, and from ToggleShowMenu while visible. Without a
    /// SelectionUI instance the menu-selection step is skipped.
    /// </summary>
    public void Hide(Dispatcher sender = null) {
        mHideRequested = true;
        mVisible = false;
        foreach (CordyRig rig in focusRigs)
            rig.gameObject.SetActive(false);
        anim.PlayTrack(kTrackVanish);
        if (SelectionUI.Inst != null)
            SelectionUI.Inst[SelectionUI.Index.Menu].DeactivateMenuSelection();
    }

    // Showing puts the focused item on a preview rig.
    public void ToggleShowMenu(Dispatcher sender = null) {
        // Toggling again while visible hides the menu instead.
        if (mVisible) {
            Hide(sender);
            return;
        }
        mVisible = true;
        mHideRequested = false;
        // A rig is added only while the list is empty, so later shows reuse the same rig.
        if (focusRigs.Count == 0 && cordyRigPrefab != null)
            focusRigs.Add((CordyRig)Instantiate(cordyRigPrefab));
        foreach (CordyRig rig in focusRigs)
            rig.gameObject.SetActive(true);
        EquipRigs();
        anim.PlayTrack(kTrackAppear);
        if (SelectionUI.Inst != null)
            SelectionUI.Inst[SelectionUI.Index.Menu].ActivateMenuSelection(selectInfos, select_btn_buy);
    }

    /// <summary>
    /// Equips every goods entry whose item ID and goods ID both match, through EquipOnCordy, which
    /// skips unpurchased items. Unknown IDs do nothing. Example: id "A" with subId "x" equips index
    /// i of item "A" where theGoods[i].ID is "x".
    /// </summary>
    public void EquipByIds(string id, string subId) {
        foreach (StoreItem item in storeItems) {
            // The ID test sits in the loop condition, so an item with another ID runs no
            // iterations.
            for (int i = 0; item.ID == id && i < item.theGoods.Length; ++i) {
                if (item.theGoods[i].ID == subId)
                    item.EquipOnCordy(this, i);
            }
        }
    }

    [System.Serializable]
    public class CostumePair {
        public Transform prefabA, prefabB;
    }

    /// <summary>
    /// Decides what EquipRig changes: Color sets only the material, CostumeAndColor sets the prop
    /// and the material, and Costume and CombinedCostume set only the prop.
    /// </summary>
    public enum Category {
        Costume, Color, CostumeAndColor, CombinedCostume
    }

    [System.Serializable]
    public class CostumeOrColor {
        public string ID;
        public Category category;
        public Transform costume;
        public Material color;
        public string animName;
        /// <summary>
        /// Max marks no expression; EquipRig changes the face only for other values.
        /// </summary>
        public CordyRig.FacialExpression expression = CordyRig.FacialExpression.Max;
    }

    [System.Serializable]
    public class StoreItem {
        public string ID;
        public CostumeOrColor[] theGoods;
        /// <summary>
        /// Unity does not save this field, so it starts false on each instance; Buy sets it.
        /// </summary>
        [System.NonSerialized]
        public bool purchased;
        public int recursionGuard;

        // Paid in gears, at the price the purchase list gives; too few gears buy nothing.
        public void Buy(StoreUI2 owner) {
            Purchase purchase = Purchase.Inst;
            // An item already purchased returns here, so a second Buy charges nothing.
            if (purchased || purchase == null)
                return;
            int price = purchase[ID].Price;
            // Example: a price of 50 with 40 gears returns without spending. With 50 gears,
            // SpendMoney(50) and BuyPurchase run, and then the flag is set.
            if (purchase.savedGearData.sync_gearCount.current < price)
                return;
            purchase.SpendMoney(price);
            purchase.BuyPurchase(ID);
            purchased = true;
        }

        // Only what was bought is worn.
        public void EquipOnCordy(StoreUI2 owner, int focusedSubIndex = 0) {
            // theGoods[focusedSubIndex] must be in range, or the array access throws.
            if (!purchased || Cordy.Inst == null)
                return;
            owner.EquipRig(Cordy.Inst.rig, theGoods[focusedSubIndex], this, false, true);
        }
    }

    /// <summary>
    /// Hide, ToggleShowMenu and EquipRigs iterate these lists, so they cannot run before Awake.
    /// </summary>
    void Awake () {
        sInst = this;
        focusRigs = new List<CordyRig>();
        allEmitters = new List<ParticleEmitter>();
	}
	
    // The screen from its prefab: buy (and wear) the focused item, buy the full game, continue, and
    // the arrows page through the items.
	void Start () {
        // Button reads layers from anim, so anim has to exist before selectInfos is built.
        anim = AnimUtil.AddChild(gameObject, costumeFlashPrefab);
        // If Buy returns early, the following EquipOnCordy finds purchased false and equips
        // nothing. The arrows step focusedIndex by one and leave the wrapping to ShowFocusedItem.
        selectInfos = new SelectableButtonInfo[] {
            select_btn_buy = Button("buy", delegate { storeItems[focusedIndex].Buy(this); storeItems[focusedIndex].EquipOnCordy(this, focusedSubIndex); }),
            select_btn_buyFullGame = Button("buyFullGame", delegate { Purchase.Inst.BuyFullGame(true, delegate { ShowFocusedItem(); }); }),
            select_btn_continue = Button("continue", delegate { Hide(); }),
            select_btn_arrowPrevious = Button("arrowPrevious", delegate { focusedIndex--; ShowFocusedItem(); }),
            select_btn_arrowNext = Button("arrowNext", delegate { focusedIndex++; ShowFocusedItem(); }),
        };
        SelectableButtonInfo.AutoConnectSelectables(selectInfos);
	}

    /// <summary>
    /// Built in Start and handed to the menu selection on show; it is null until Start has run.
    /// </summary>
    private SelectableButtonInfo[] selectInfos;

    /// <summary>
    /// Example: "buy" gives the anim layer "buy" with the paths "collision/buy" and "exclude/buy".
    /// </summary>
    private SelectableButtonInfo Button(string name, Delegates.Action onClicked) {
        return new SelectableButtonInfo(anim.GetLayer(name), "collision/" + name, "exclude/" + name, onClicked);
    }

    private void OnDestroy() {
        if (sInst == this)
            sInst = null;
    }

    private void OnLevelWasLoaded(int level) {
    }

    private void UnloadTextures(Transform excludeRoot = null) {
    }

    // Wears the costume and colour the goods have and shows their face; what the player wears is
    // remembered as equipped.
    private void EquipRig(CordyRig rig, CostumeOrColor coc, StoreItem item, bool allowCustomAnim, bool isReal) {
        // Every category except Color sets the prop, and a null costume passes null.
        if (coc.category != Category.Color)
            rig.SetCustomProp(coc.costume != null ? coc.costume.gameObject : null);
        if (coc.category == Category.Color || coc.category == Category.CostumeAndColor) {
            if (coc.color != null)
                rig.SetCustomMaterial(coc.color);
            else
                rig.ClearCustomMaterial();
        }
        if (coc.expression != CordyRig.FacialExpression.Max)
            rig.SetFacialExpression(coc.expression);
        // Previews pass isReal false, so only equipping on the player is reported to Purchase.
        if (isReal && Purchase.Inst != null) {
            // Color goods are reported as the equipped colour; every other category is reported as
            // the costume.
            if (coc.category == Category.Color)
                Purchase.Inst.NotifyEquippedColor(item.ID, coc.ID);
            else
                Purchase.Inst.NotifyEquippedCostume(item.ID, coc.ID);
        }
    }

    /// <summary>
    /// Dresses each preview rig with the focused goods without reporting to Purchase, and returns
    /// without change when there are no store items.
    /// </summary>
    private void EquipRigs(bool allowAnims = true) {
        if (storeItems == null || storeItems.Length == 0)
            return;
        StoreItem item = storeItems[focusedIndex];
        foreach (CordyRig rig in focusRigs)
            EquipRig(rig, item.theGoods[focusedSubIndex], item, allowAnims, false);
    }

    private void IndicateTap() {
    }

    // The focused item, wrapped round the ends, on the preview rigs.
    private void ShowFocusedItem() {
        // Adding the length first keeps a step of one non-negative. With length 4, index -1 gives
        // 3/4 = 3 (that is, (-1 + 4) % 4), and index 4 gives 8 % 4 = 0.
        focusedIndex = (focusedIndex + storeItems.Length) % storeItems.Length;
        // Each move starts at the first goods of the new item.
        focusedSubIndex = 0;
        EquipRigs();
    }

    private void SetPreviewRigPositions(UIButtonInfo btn_arrowPrevious, UIButtonInfo btn_arrowNext) {
    }
}
