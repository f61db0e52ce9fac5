using UnityEngine;

[System.Serializable]
public class GameButton
{
	internal int prevHeldCount = 0;
    internal int heldCount = 0;
    internal int queuedHeldCount = 0;
    internal int unheldKeyCount = 0;
    internal int queuedPrevHeldCount = 0;

	internal KeyCode[] keyCodes = null;
	internal CustomKeyCode[] customKeyCodes = null;
	
	internal GameButton(KeyCode[] keyCodes, CustomKeyCode[] customKeyCodes = null)
	{		
		this.keyCodes = keyCodes;
		this.customKeyCodes = customKeyCodes;
	}

    public void SimulatePress() {
    }

    public void SimulateRelease() {
    }
}

public class ButtonMgr : ReloadableMonoBehaviour 
{
	static ButtonMgr sInst;
	
	internal GameButton[] buttonsArray;
	
	[System.NonSerialized]
	public GameButton leftButton;
	[System.NonSerialized]
	public GameButton rightButton;
	[System.NonSerialized]
	public GameButton upButton;
	[System.NonSerialized]
	public GameButton downButton;
	[System.NonSerialized]
	public GameButton jumpButton;
	[System.NonSerialized]
	public GameButton actionButton;
	[System.NonSerialized]
	public GameButton screenButton;
	[System.NonSerialized]
	public GameButton menuButton;
	[System.NonSerialized]
	public GameButton pauseButton;
	[System.NonSerialized]
    public GameButton confirmButton;
	[System.NonSerialized]
    public GameButton cancelButton;
    [System.NonSerialized]
    public GameButton skipButton;

    bool mUseCustomXAxisThisFrame = false;
    bool mUseCustomYAxisThisFrame = false;

	float mXAxis = 0f;
	float mYAxis = 0f;

    public float xAxis {
        set {
            mXAxis = value;
            mUseCustomXAxisThisFrame = true;
        }
    }

    public float yAxis {
        set {
            mYAxis = value;
            mUseCustomYAxisThisFrame = true;
        }
    }
	
	[System.NonSerialized]
	public bool[] mCustomKeysHeld = new bool[(int)CustomKeyCode.COUNT];
	
	[System.NonSerialized]
	public bool disableRealInput = false;

    bool mIsDummy;

    public void Dummy() {
    }

    void Awake() {
    }

    void OnDestroy() {
    }

    void Update() {
    }

    void CheckInputHack() {
    }

	static bool mConfirmedHasNavigationKeyboard = false;
	static bool mIsUnbuggedXperia;
}
