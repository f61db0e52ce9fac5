/*
 * Turns screen touches into presses of the game's left, right, jump, action and screen buttons.
 * Awake builds one Button entry per ButtonName and binds it to the arrow anim's child layer of the
 * same name. Start links the entries to ButtonMgr's game buttons, decides which accept touch input
 * and registers OnTouchBegin with InputMgr. OnTouchBegin gives a touch to a button and OnTouchEnd
 * takes it back; Update compares each button's touch with its last reported state to simulate
 * press or release, then aims the jump charge. Pausing and disabling move held touches into
 * mCanceledTouch.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlUI : ReloadableMonoBehaviour {

	/// <summary>
	/// Passed to InputUtil.KeepInputPressedWithinRange in every range test in this class.
	/// </summary>
	public const float extraTouchRangeFactor = 0.5f;

	private const bool SHOW = true;
	private const bool HIDE = false;

	public enum State {
		Disabled,
		Standard,
		StandardNoAction,
		StandardNoMovement,

		StandardJumpOnly,
		RaceStart,
	}

	public Anim prefab;

	private static ControlUI sInst;
	public static ControlUI Inst { get { return sInst; } }

	private Anim mArrows;
	private Cordy mCordy;
	private CordyInput mCordyInput;
	private CordyJump mJump;

	public enum ButtonName {
		NullButton,

		WalkL,
		WalkR,
		JumpJ,
		ActionA,

		HighlightL,
		HighlightR,
		HighlightA,
		HighlightJ,

		Screen,
	}

	private enum JumpSprite {
		Unknown,
		Jump,
		Volt,
	}

	private enum ActionSprite {
		Unknown,
		Cord,
		Throw,
		Smash,
		Boost,
		Spend,
		GetHint,
	}

	private JumpSprite jumpSprite;
	private ActionSprite actionSprite;

	/// <summary>
	/// One slot per ButtonName, so (int)ButtonName indexes mButtons directly and a new enum name
	/// gets its slot automatically.
	/// </summary>
	static int cTypeCount = System.Enum.GetNames(typeof(ControlUI.ButtonName)).Length;

	public bool canBuyLevel;
	public bool forceHideControlUI;
	public bool semiHideControlUI;

	/// <summary>
	/// An array of structs: change entries through mButtons[i] or a ref, because copying one into a
	/// local edits only the copy.
	/// </summary>
	private Button[] mButtons;

	/// <summary>
	/// Filled by ReleaseButton, CleanupSliderInput, OnDisable and OnSystemPaused;
	/// HandleCanceledInput removes an entry only when a button still holds that same touch within
	/// range.
	/// </summary>
	private List<TouchRef> mCanceledTouch;
	private List<TouchRef> mSliderTouches;

	public State mState;
	private bool mBadMultiTouch;
	private bool mNoAutoHideMode;

	private static bool mOpenPhoneHiddenButtons;
	private static bool SHOW_UNLESS_OPEN = false;
	private static bool UpdatePhysicalPhoneStatus_isFirstTime = true;

	/// <summary>
	/// The static flag makes the subscription happen once per process. On pause it saves SlideOpen
	/// and forces it false. On resume it restores the saved value only if it differs from the
	/// current one, and copies it into mOpenPhoneHiddenButtons.
	/// </summary>
	private void UpdatePhysicalPhoneStatus_InitIfFirstTime () {
		if (UpdatePhysicalPhoneStatus_isFirstTime) {
			UpdatePhysicalPhoneStatus_isFirstTime  = false;
			AppPauser.onPauseToggle += (bool paused) => {
				if (paused) {
					wasSlideOpen = GameData.Inst.GlobalState.settings.SlideOpen;
					mOpenPhoneHiddenButtons = false;
					GameData.Inst.GlobalState.settings.SlideOpen = false;
				} else {
					if (wasSlideOpen != GameData.Inst.GlobalState.settings.SlideOpen) {
						GameData.Inst.GlobalState.settings.SlideOpen = wasSlideOpen;
						mOpenPhoneHiddenButtons = GameData.Inst.GlobalState.settings.SlideOpen;
					}
				}
			};
		}
	}

	public bool DBG_IsSlideOpen;
	private static bool DBG_savedIsSlideOpen = false;

	private static bool wasSlideOpen;
	

	/// <summary>
	/// Takes a held touch off the button. The touch goes into mSliderTouches while that list is
	/// empty, and otherwise into mCanceledTouch. The parameter is a ref because Button is a struct.
	/// </summary>
	private void ReleaseButton (ref Button btn) {
		if (btn.mInputPressable) {
			if (btn.mTouch != null) {
				(mSliderTouches.Count > 0 ? mCanceledTouch : mSliderTouches).Add (btn.mTouch);
				btn.mTouch = null;
			}
		}
	}

	private void OnTouchEnd (TouchRef touch) {
		// mBadMultiTouch is set when any current touch is in a phase other than Ended. The
		// coroutine clears it again after 0.2 s.
		mBadMultiTouch = false;
		Touch[] touches = Input.touches;
		for (int i = touches.Length; i-- > 0;) {
			if (touches[i].phase != TouchPhase.Ended) {
				mBadMultiTouch = true;
				break;
			}
		}
		StartCoroutine (ClearBadMultiTouch (0.2f));

		// Every button held by this touch is released; Update reports that as SimulateRelease on
		// its next run.
		for (int i = mButtons.Length; i-- > 0;) {
			if (mButtons[i].mTouch == touch) {
				mButtons[i].mTouch = null;
			}
		}
		for (int i = mSliderTouches.Count; i-- > 0;) {
			if (mSliderTouches[i] == touch) {
				mSliderTouches.RemoveAt (i);
			}
		}
	}
	private System.Collections.IEnumerator ClearBadMultiTouch (float delay) {
		yield return new WaitForSeconds (delay);
		mBadMultiTouch = false;
	}

	// A new touch presses the nearest pressable button in the buttons' range, else the screen.
	private bool OnTouchBegin (TouchRef touch) {
		int hit = (int)ButtonName.Screen;
		// Turns this object's world y into a pixel offset for the range test. Example: y = -2,
		// Screen.height 1080 and height 10 give an offset of 216.
		float height = ScreenUtil.portMode ? ScreenUtil.realHeight : ScreenUtil.realWidth;
		float offset = -this.transform.position.y * (UnityEngine.Screen.height / height);
		if (InputUtil.KeepInputPressedWithinRange (ref touch, extraTouchRangeFactor, offset)) {
			float best = float.MaxValue;
			// Only WalkL to ActionA (indices 1 to 4) compete, nearest by squared x/y distance.
			// Because the comparison is strict and the loop goes downward, ties go to the higher
			// index. If the range test fails, hit stays Screen.
			for (int i = (int)ButtonName.ActionA + 1; i-- > (int)ButtonName.WalkL;) {
				if (!mButtons[i].mInputPressable || mButtons[i].mLayer == null) { continue; }
				float d = ((Vector2)(mButtons[i].mLayer.transform.position - touch.position)).sqrMagnitude;
				if (d < best) { best = d; hit = i; }
			}
		}
		// A button that takes no touch input or is already held refuses the touch, so a second
		// finger never takes over a held button.
		if (!mButtons[hit].mInputPressable || mButtons[hit].mTouch != null) { return false; }
		mButtons[hit].mTouch = touch;
		// OnTouchEnd is hooked only for touches that were accepted here.
		touch.onRelease += OnTouchEnd;
		return true;
	}

	public AnimLayer GetButtonLayer (ButtonName name) {
		return mButtons[(int)name].mLayer;
	}

	private void OnTouchMove (TouchRef touch) {
		Debug.LogError ("Don't apply to Control UI!");
	}

	/// <summary>
	/// First pass: a canceled touch leaves the list when a button still holds that same reference
	/// within range. Second pass: any held touch now out of range is dropped, and Update then
	/// simulates that button's release.
	/// </summary>
	private void HandleCanceledInput () {
		if (mCanceledTouch.Count == 0 ) { return; }

		float height = ScreenUtil.portMode ? ScreenUtil.realHeight : ScreenUtil.realWidth;
		float offset = -this.transform.position.y * (UnityEngine.Screen.height / height);
		for (int i = mCanceledTouch.Count; i-- > 0;) {
			TouchRef touch = mCanceledTouch [i];
			for (int j = mButtons.Length; j-- > 0;) {
				if (mButtons [j].mTouch == touch
					&& InputUtil.KeepInputPressedWithinRange (ref mButtons [j].mTouch, extraTouchRangeFactor, offset))
				{
					mCanceledTouch.RemoveAt (i);
					mButtons[j].mTouch = touch;
					break;
				}
			}
		}

		// force release button
		for (int i = mButtons.Length; i-- > 0;) {
			if (mButtons [i].mTouch != null
				&& !InputUtil.KeepInputPressedWithinRange (ref mButtons [i].mTouch, extraTouchRangeFactor, offset))
			{
				mButtons [i].mTouch = null;
			}
		}
	}
	/// <summary>
	/// Slider touches that leave the range move to mCanceledTouch. The ref points at the local
	/// copy, so whatever the call assigns to it never reaches the list.
	/// </summary>
	private void CleanupSliderInput () {
		if (mSliderTouches.Count == 0) { return; }
		float height = ScreenUtil.portMode ? ScreenUtil.realHeight : ScreenUtil.realWidth;
		float offset = -this.transform.position.y * (UnityEngine.Screen.height / height);
		for (int i = mSliderTouches.Count; i-- > 0;) {
			TouchRef touch = mSliderTouches [i];
			if (!InputUtil.KeepInputPressedWithinRange (ref touch, extraTouchRangeFactor, offset)) {
				mCanceledTouch.Add (touch);
				mSliderTouches.RemoveAt (i);
			}
		}
	}

	/// <summary>
	/// Press and release are simulated only when the state changes, so a button held for many
	/// frames gets one SimulatePress. mPressed tracks the state even for entries without a game
	/// button.
	/// </summary>
	private void Update () {
		for (int i = mButtons.Length; i-- > 0;) {
			bool pressed = mButtons[i].mTouch != null;
			if (mButtons[i].mGameButton != null && pressed != mButtons[i].mPressed) {
				if (pressed) { mButtons[i].mGameButton.SimulatePress (); } else { mButtons[i].mGameButton.SimulateRelease (); }
			}
			mButtons[i].mPressed = pressed;
		}
		// While either walk button is held, the jump charges with a zero vector. Otherwise it aims
		// at the jump touch in Cordy's local space, or at the midpoint when action is held too.
		// Example: jump at (2,0) and action at (0,2) give (1,1).
		if (mButtons[(int)ButtonName.WalkL].mTouch != null || mButtons[(int)ButtonName.WalkR].mTouch != null) {
			mJump.Charge (Vector2.zero);
		} else {
			Vector2 vec = mButtons[(int)ButtonName.JumpJ].mTouch != null ? Cordy.ConvertPointToLocalSpace (mCordy.cam.ScreenToWorldPoint (mButtons[(int)ButtonName.JumpJ].mTouch.position)) : Vector2.zero;
			if (mButtons[(int)ButtonName.JumpJ].mTouch != null && mButtons[(int)ButtonName.ActionA].mTouch != null) {
				Vector2 vecA = Cordy.ConvertPointToLocalSpace (mCordy.cam.ScreenToWorldPoint (mButtons[(int)ButtonName.ActionA].mTouch.position));
				vec = (vec + vecA) * 0.5f;
			}
			mJump.Charge (vec);
		}
	}

	/// <summary>
	/// Update does not run while disabled, so mPressed stays true; the first Update after
	/// re-enabling sees no touch and simulates the release.
	/// </summary>
	private void OnDisable () {
		for (int i = mButtons.Length; i-- > 0;) {
			if (mButtons[i].mTouch != null) {
				mCanceledTouch.Add (mButtons[i].mTouch);
				mButtons[i].mTouch = null;
			}
		}
	}
	/// <summary>
	/// Takes sprites from the gamepad or mobile table: jump under the given outlet, action under
	/// CordyButtonOutlet. A found sprite goes to both the game button and the entry; canInput
	/// becomes false for gamepad and true for mobile. Start calls this before it reads canInput.
	/// </summary>
	private void SwapButtonSpritesIfNecessary (Outlet outlet) {

		Sprite sprite;
		if (PlatformUtil.IsGamePadEnabled) {
			if (GameData.Inst.GlobalState.gamepadMode.ButtonSprites.TryGetValue (outlet, out sprite)) {
				mButtons [(int)ButtonName.JumpJ].mGameButton.sprite = mButtons [(int)ButtonName.JumpJ].mSprite = sprite;
				mButtons [(int)ButtonName.JumpJ].mGameButton.canInput = false;
			}
			if (GameData.Inst.GlobalState.gamepadMode.ButtonSprites.TryGetValue (DefaultMap.CordyButtonOutlet.Inst, out sprite)) {
				mButtons [(int)ButtonName.ActionA].mGameButton.sprite = mButtons [(int)ButtonName.ActionA].mSprite = sprite;
				mButtons [(int)ButtonName.ActionA].mGameButton.canInput = false;
			}
		} else {
			if (GameData.Inst.GlobalState.mobileMode.ButtonSprites.TryGetValue (outlet, out sprite)) {
				mButtons [(int)ButtonName.JumpJ].mGameButton.sprite = mButtons [(int)ButtonName.JumpJ].mSprite = sprite;
				mButtons [(int)ButtonName.JumpJ].mGameButton.canInput = true;
			}
			if (GameData.Inst.GlobalState.mobileMode.ButtonSprites.TryGetValue (DefaultMap.CordyButtonOutlet.Inst, out sprite)) {
				mButtons [(int)ButtonName.ActionA].mGameButton.sprite = mButtons [(int)ButtonName.ActionA].mSprite = sprite;
				mButtons [(int)ButtonName.ActionA].mGameButton.canInput = true;
			}
		}
	}
	
	private void Awake () {
		sInst = this;
		mArrows = AnimUtil.AddChild (gameObject, prefab);
		mCanceledTouch = new List<TouchRef> ();
		mSliderTouches = new List<TouchRef> ();
		mButtons = new Button[cTypeCount];
		AnimLayer[] layers = mArrows.GetComponentsInChildren<AnimLayer> (true);
		for (int i = cTypeCount; i-- > 0;) {
			mButtons[i].mName = (ButtonName)i;
			string layerName = mButtons[i].mName.ToString ();
			// Array.Find yields null when no layer has the enum's name (e.g. "WalkL"), and
			// OnTouchBegin then skips that button.
			mButtons[i].mLayer = System.Array.Find (layers, l => l.name == layerName);
		}
		AppPauser.onPauseToggle += OnSystemPaused;
	}

	private void Start () {
		mCordy = Cordy.Inst;
		mJump = mCordy.controller_jump;
		mCordyInput = CordyInput.Inst;
		ButtonMgr buttons = ButtonMgr.Inst;
		mButtons[(int)ButtonName.WalkL].mGameButton = buttons.leftButton;
		mButtons[(int)ButtonName.WalkR].mGameButton = buttons.rightButton;
		mButtons[(int)ButtonName.JumpJ].mGameButton = buttons.jumpButton;
		mButtons[(int)ButtonName.ActionA].mGameButton = buttons.actionButton;
		mButtons[(int)ButtonName.Screen].mGameButton = buttons.screenButton;
		SwapButtonSpritesIfNecessary (DefaultMap.JumpButtonOutlet.Inst);
		for (int i = cTypeCount; i-- > 0;) {
			// NullButton and the Highlight entries get no game button, so they are never
			// pressable.
			mButtons[i].mInputPressable = mButtons[i].mGameButton != null && mButtons[i].mGameButton.canInput;
		}
		InputMgr.Inst.onTouchBegin.Add (OnTouchBegin);
	}
	
	private void OnDestroy () {
		if (sInst == this) {
			sInst = null;
		}

		AppPauser.onPauseToggle -= OnSystemPaused;
		if (InputMgr.Inst != null) {
			InputMgr.Inst.onTouchBegin.Remove (OnTouchBegin);
		}
	}

	/// <summary>
	/// Same release as OnDisable; resuming does not give the touches back.
	/// </summary>
	private void OnSystemPaused (bool paused)
	{
		if(paused)
		{
			// disable all touches
			for (int i = mButtons.Length; i-- > 0;) {
				if (mButtons[i].mTouch != null) {
					mCanceledTouch.Add(mButtons[i].mTouch);
					mButtons[i].mTouch = null;
				}
			}
		}
	}

	private void StateStandard (State current) {

	}
	private void StateStandardNoAction (State current) {

	}
	private void StateStandardNoMovement (State current) {

	}

	private void StateStandardJumpOnly (State current) {

	}
	private void StateRaceStart (State current) {

	}

	private void StateDisabled (State current) {

	}

	public void SetControlsHiddenState(bool hideControls)
	{
		
	}

	private class PlayParam {
		public ButtonName mName;
		public bool mShow;
		public bool mBlend;
		public int mOrder;
		public float mDelay;
		public PlayParam (ButtonName name, bool show, bool blend, int order) {
			mName = name;
			mShow = show;
			mBlend = blend;
			mOrder = order;
		}
		public PlayParam (ButtonName name, bool show, bool blend, int order, float delay) {
			mName = name;
			mShow = show;
			mBlend = blend;
			mOrder = order;
			mDelay = delay;
		}
	}

	private class HighlightStatus {
		private bool active;
		private bool doneAnimating;

		public ButtonName button;
		public ButtonName gameButton;

		public HighlightStatus (ButtonName buttonName, ButtonName gameButtonName) {
			button = buttonName;
			gameButton = gameButtonName;
		}
		public bool Active { set {
				if (active != value) {
					active = value;
					DoneAnimating = true;
				}
			} }
		public bool DoneAnimating { set {
				doneAnimating = value;
			} }
	}

	/// <summary>
	/// mTouch is the touch holding the button, or null when it is released; mPressed is what Update
	/// last reported to mGameButton.
	/// </summary>
	private struct Button {
		public ButtonName mName;
		public AnimLayer mLayer;
		public Sprite mSprite;
		public GameButton mGameButton;
		public PressAnimationState mPressAnimationState;
		public bool mInputPressable;
		public bool mPressed;
		public TouchRef mTouch;
		public bool mHackForNexusOne;
		public bool mWasVisible;
		public bool mDisallowPressOnAppearance;
	}
	public enum PressAnimationState {
		Released,
		Pressing,
		Pressed,
		Releasing,
	}
}
