using System.Collections.Generic;
using UnityEngine;

public class StoreUI2 : MonoBehaviour {
    private const int kTrackAppear = 0;
    private const int kTrackPulse = 1;
    private const int kTrackPress = 2;
    private const int kTrackRelease = 3;
    private const int kTrackVanish = 4;
    public Anim costumeFlashPrefab;
    public CordyRig cordyRigPrefab;
    public CostumePair[] permissiblePairs;
    public StoreItem[] storeItems;
    private int focusedIndex;
    private int focusedSubIndex;
    private CordyRig leftRig;
    private CordyRig rightRig;
    private List<CordyRig> focusRigs;
    private List<ParticleEmitter> allEmitters;
    private Anim anim;
    [System.NonSerialized]
    public bool waitForStoreItem;
    [System.NonSerialized]
    public bool backedOut;
    private bool mVisible;
    private bool mHideRequested;
    private static StoreUI2 sInst;
    private int[] reorder;
    private StoreItem pendingClickedItem;
    private int pendingClickedSubItem;
    private SelectableButtonInfo select_btn_buy;
    private SelectableButtonInfo select_btn_buyFullGame;
    private SelectableButtonInfo select_btn_continue;
    private SelectableButtonInfo select_btn_arrowPrevious;
    private SelectableButtonInfo select_btn_arrowNext;

    public void Hide(Dispatcher sender = null) {
    }

    public void ToggleShowMenu(Dispatcher sender = null) {
    }

    public void EquipByIds(string id, string subId) {
    }

    [System.Serializable]
    public class CostumePair {
        public Transform prefabA, prefabB;
    }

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
        public CordyRig.FacialExpression expression = CordyRig.FacialExpression.Max;
    }

    [System.Serializable]
    public class StoreItem {
        public string ID;
        public CostumeOrColor[] theGoods;
        [System.NonSerialized]
        public bool purchased;
        public int recursionGuard;

        public void Buy(StoreUI2 owner) {
        }

        public void EquipOnCordy(StoreUI2 owner, int focusedSubIndex = 0) {
        }
    }

    void Awake () {
	}
	
	void Start () {
	}

    private void OnDestroy() {
    }

    private void OnLevelWasLoaded(int level) {
    }

    private void UnloadTextures(Transform excludeRoot = null) {
    }

    private void EquipRig(CordyRig rig, CostumeOrColor coc, StoreItem item, bool allowCustomAnim, bool isReal) {
    }

    private void EquipRigs(bool allowAnims = true) {
    }

    private void IndicateTap() {
    }

    private void UpdateStuff() {
    }

    private void SetPreviewRigPositions(UIButtonInfo btn_arrowPrevious, UIButtonInfo btn_arrowNext) {
    }
}
