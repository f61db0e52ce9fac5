/*
 * Virtual buttons that merge keyboard keys, custom key flags and simulated presses. Each
 * GameButton counts how many of its sources are held. ButtonMgr.Awake builds twelve buttons with
 * their bindings, and ButtonMgr.Update refreshes each of them once per frame. It then derives the
 * axes from the arrow buttons unless a caller set an axis since the last Update. held and down
 * read the counts from the latest Update, so down is true for exactly one frame after a press.
 */
using UnityEngine;

[System.Serializable]
public class GameButton
{
	/// <summary>
	/// The previous frame's heldCount, which down compares against.
	/// </summary>
	internal int prevHeldCount = 0;
    internal int heldCount = 0;
    /// <summary>
    /// 1 while a simulated press is held and 0 after release. It is added to the key count each
    /// Update.
    /// </summary>
    internal int queuedHeldCount = 0;
    internal int unheldKeyCount = 0;
    internal int queuedPrevHeldCount = 0;

	internal KeyCode[] keyCodes = null;
	internal CustomKeyCode[] customKeyCodes = null;

	// Set by whoever presses the button as a touch (the demo player); the on-screen sprite and
	// whether touches may press it.
	public bool pressed;
	public Sprite sprite;
	public bool canInput = true;
	
	internal GameButton(KeyCode[] keyCodes, CustomKeyCode[] customKeyCodes = null)
	{		
		this.keyCodes = keyCodes;
		this.customKeyCodes = customKeyCodes;
	}

    public void SimulatePress() {
        queuedHeldCount = 1;
    }

    public void SimulateRelease() {
        queuedHeldCount = 0;
    }

    /// <summary>
    /// Moved and Stationary touches change nothing.
    /// </summary>
    public void InvokeOnTouch(TouchRef touch, TouchPhase phase) {
        if (phase == TouchPhase.Began) SimulatePress();
        else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) SimulateRelease();
    }

    public bool held { get { return heldCount > 0; } }
    /// <summary>
    /// A press begins: prev 0 and held 1 make down true. On the next Update prev becomes 1, so down
    /// is false while the button stays held.
    /// </summary>
    public bool down { get { return heldCount > 0 && prevHeldCount == 0; } }

    internal void Update(bool[] customKeysHeld, bool realInput) {
        prevHeldCount = heldCount;
        int keys = 0;
        if (realInput) {
            // Each held key counts once. With LeftArrow and A both down the count is 2, and
            // releasing one keeps the button held.
            foreach (KeyCode k in keyCodes) if (Input.GetKey(k)) ++keys;
            // customKeysHeld is indexed by the CustomKeyCode value. Buttons with no custom codes
            // skip this step.
            if (customKeyCodes != null) foreach (CustomKeyCode k in customKeyCodes) if (customKeysHeld[(int)k]) ++keys;
        }
        // When real input is off, only a simulated press counts.
        heldCount = keys + queuedHeldCount;
    }
}

public class ButtonMgr : ReloadableMonoBehaviour 
{
	static ButtonMgr sInst;
	public static ButtonMgr Inst { get { return sInst; } }
	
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

    /// <summary>
    /// Set by the axis setters and cleared at the end of Update, so a value set by a caller
    /// survives one Update before the buttons drive the axis again.
    /// </summary>
    bool mUseCustomXAxisThisFrame = false;
    bool mUseCustomYAxisThisFrame = false;

	float mXAxis = 0f;
	float mYAxis = 0f;

    public float xAxis {
        get { return mXAxis; }
        set {
            mXAxis = value;
            mUseCustomXAxisThisFrame = true;
        }
    }

    public float yAxis {
        get { return mYAxis; }
        set {
            mYAxis = value;
            mUseCustomYAxisThisFrame = true;
        }
    }
	
	[System.NonSerialized]
	public bool[] mCustomKeysHeld = new bool[(int)CustomKeyCode.Max];
	
	[System.NonSerialized]
	public bool disableRealInput = false;

    bool mIsDummy;

    /// <summary>
    /// Turns real input off for good. Simulated presses still work.
    /// </summary>
    public void Dummy() {
        mIsDummy = true;
    }

    void Awake() {
        sInst = this;
        leftButton = new GameButton(new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { CustomKeyCode.LeftStickLeft });
        rightButton = new GameButton(new[] { KeyCode.RightArrow, KeyCode.D }, new[] { CustomKeyCode.LeftStickRight });
        upButton = new GameButton(new[] { KeyCode.UpArrow, KeyCode.W }, new[] { CustomKeyCode.LeftStickUp });
        downButton = new GameButton(new[] { KeyCode.DownArrow, KeyCode.S }, new[] { CustomKeyCode.LeftStickDown });
        jumpButton = new GameButton(new[] { KeyCode.Space, KeyCode.Z });
        actionButton = new GameButton(new[] { KeyCode.X, KeyCode.LeftControl }, new[] { CustomKeyCode.RightStickAnywhere });
        // Has no keys, so it is pressed only by simulation.
        screenButton = new GameButton(new KeyCode[0]);
        menuButton = new GameButton(new[] { KeyCode.Menu });
        // Escape is bound to pause, cancel and skip, so one press holds all three.
        pauseButton = new GameButton(new[] { KeyCode.P, KeyCode.Escape });
        confirmButton = new GameButton(new[] { KeyCode.Return });
        cancelButton = new GameButton(new[] { KeyCode.Escape, KeyCode.Backspace });
        skipButton = new GameButton(new[] { KeyCode.Escape });
        buttonsArray = new[] { leftButton, rightButton, upButton, downButton, jumpButton, actionButton, screenButton, menuButton, pauseButton, confirmButton, cancelButton, skipButton };
    }

    void OnDestroy() {
        if (sInst == this) sInst = null;
    }

    void Update() {
        foreach (GameButton b in buttonsArray) b.Update(mCustomKeysHeld, !mIsDummy && !disableRealInput);
        // Right held gives 1, left held gives -1, and both or neither give 0.
        if (!mUseCustomXAxisThisFrame) mXAxis = (rightButton.held ? 1f : 0f) - (leftButton.held ? 1f : 0f);
        if (!mUseCustomYAxisThisFrame) mYAxis = (upButton.held ? 1f : 0f) - (downButton.held ? 1f : 0f);
        mUseCustomXAxisThisFrame = mUseCustomYAxisThisFrame = false;
    }

    void CheckInputHack() {
    }

	static bool mConfirmedHasNavigationKeyboard = false;
	static bool mIsUnbuggedXperia;
}
