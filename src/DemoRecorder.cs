/*
 * Replays a run of button inputs stored as timed frames; with debugRecordOnStart it instead fixes
 * the time step and spawns the player at the spawn point. StartPlaying locks Time.captureFramerate
 * and timeScale, may rebuild the level hierarchy, and adds one to the static
 * playbackOrRecordingActive count. Each Update then moves frameIndex to the newest frame whose
 * time has passed and pushes that frame's buttons into the Control buttons as touch begin or end
 * events. Once elapsed time passes the last frame, StopPlaying releases every button, restores the
 * game time scale, frees the time step and lowers the count, and the level end event fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemoRecorder : ReloadableMonoBehaviour 
{
	public bool debugRecordOnStart = false;
	public bool debugPlayOnStart = false;
	public bool debugDeleteRestOfLevel = false;

	public float recordMaxFPS = 30f;
	public float recordTimeScale = 1f;

	public bool autoPlayOnStart = true;
	public bool skipIrisIn = false;
	public float playbackTimeScale = 1f;
	public EquippableBot startWithBot = EquippableBot.mini;
	public bool hideHUD = true;
	public bool hideControls = true;
	public bool snapCamera = true;
	public bool shouldActivateScene = false;
	
	public float distanceTolerance = 3f;
	public float velocityTolerance = 15f;
	
	public FrameData[] frameData;
	private float baseTime;
	private int frameIndex;
	private bool playing;
	
	/// <summary>
	/// Last state pushed to each button. ApplyButton compares against these so that only changes
	/// fire touch events.
	/// </summary>
	private bool left_on, right_on, jump_on, action_on;
	
	private bool resetPlane;
	
	/// <summary>
	/// Shared by all recorders. StartPlaying adds one and StopPlaying subtracts one only while
	/// playing, so a value above zero means some StartPlaying is still unmatched.
	/// </summary>
	public static int playbackOrRecordingActive = 0;
	
	// ----------------------------------------------
	[System.Serializable]
	public class FrameData
	{
		public bool left;
		public bool right;
		public bool jump;
		public bool action;
		/// <summary>
		/// Seconds after playback start at which this frame takes effect. Frames must be in
		/// ascending time order, because Update's scan stops at the first frame not yet reached and
		/// the last frame marks the end.
		/// </summary>
		public float time;
	}	
	
	// ----------------------------------------------
	void Awake()
	{
		// Throws away the recorded frames as soon as the object wakes.
		if(debugDeleteRestOfLevel)
			frameData = new FrameData[0];
	}	
	
	// ----------------------------------------------
	void Start()
	{
		// An empty object name is replaced by the name of the loaded level.
		if( string.IsNullOrEmpty(name) )
		{
			name = Application.loadedLevelName;
		}
		
		if( debugRecordOnStart )
		{
			// captureFramerate makes Unity advance game time by a fixed 1/n second per frame,
			// whatever the real frame cost. A value of 29.6 rounds to 30, giving steps of about
			// 0.033 s.
			Time.captureFramerate = Mathf.RoundToInt( recordMaxFPS );
			
			Time.timeScale = recordTimeScale;
			
			DebugUtils.EditorLog("--------------------");
			DebugUtils.EditorLog("Start recording at " + recordMaxFPS );
			StartCoroutine
			(
				Game.Inst.ed_oopsSpawner.CreateInstance
				(
					Game.Inst.playerSpawnPoint.position, 
					Game.Inst.playerSpawnPoint.rotation, 
					Time.time
				)
			);
		}

		if( debugPlayOnStart )
		{
			StartPlaying();
		}
	}
	
	// ----------------------------------------------
	public void StartPlaying(Dispatcher sender=null)
	{
		playing = true;
		// All frame times are measured from this moment.
		baseTime = Time.time;
		frameIndex = 0;
		
		// Uses the same fixed step as recording, so frame times are stepped through in the same
		// way.
		Time.captureFramerate = Mathf.RoundToInt( recordMaxFPS );
		
		Time.timeScale = playbackTimeScale;
		
		// Prudently assume that the graphics for the level are already loaded, because we're in the level
		if( shouldActivateScene ) 
			ActivateRoot();		

		playbackOrRecordingActive++;
	}
	
	
	void Update()
	{
		// The end check runs before the playing guard. Once elapsed time exceeds the last frame's
		// time, playback stops and the level end event fires. Playback needs at least one frame in
		// frameData.
		if( playing && Time.time - baseTime > frameData[ frameData.Length - 1 ].time )
		{
			DebugUtils.Log("ENDING DEMO PLAYBACK");			
			// Hide the controls, don't leave them spazzed down
			Messenger<bool,bool>.Invoke("HideControls",false,hideControls);
			StopPlaying();

			// Trigger the ending sequence
			Game.Inst.at_LevelEnds.Invoke( Game.Inst );
			
		}

		if( !playing ) return;
		
		bool frameAdvanced = false;
		
		
		// Example: with times 0, 0.1 and 0.2 at index 0, an elapsed time of 0.15 moves the index
		// to 1 and stops there, because 0.15 is not above 0.2. After a long frame, several steps
		// can pass in one Update.
		while ( frameIndex+1 < frameData.Length && Time.time - baseTime > frameData[frameIndex+1].time )
		{
			frameIndex++;
			frameAdvanced = true;
		}

		// We don't just do action on every frame, because it would be laggy and gets wiped out by the control board all the time.
		if(frameAdvanced || Time.frameCount==1)
		{
			// Only the newest frame reached is applied, so frames skipped in one update never
			// reach the buttons. Frame count 1 forces the first frame on the app's very first
			// frame.
			ApplyFrame(frameData[frameIndex]);
		}
	}

	
	// ----------------------------------------------
	protected void OnDisable()
	{
		// Stopping here releases held buttons and keeps the active count balanced when the
		// component is disabled mid-playback.
		if( playing )
			StopPlaying();
	}
	
	// ----------------------------------------------
	public void StopPlaying(Dispatcher sender=null)
	{
		if(playing)
		{
			DebugUtils.EditorLog("StopPlaying()");
			playing = false;
		
			// Restores the time scale from the game options, not the value that was in effect
			// before playback, and lets game time follow real frame time again.
			Time.timeScale = GameOptionsLoader.Inst.gameOptions.timeScale;
			Time.captureFramerate = 0;
			
			// Release dude.
			UnApplyInput();
			
			playbackOrRecordingActive--;
		}
	}
	
	// ----------------------------------------------
	private void ApplyFrame(FrameData data)
	{
		// These bot, HUD and control messages are sent again on every applied frame, not just the
		// first one.
		Messenger<EquippableBot>.Invoke("BotChanged",null,EquippableBot.SpawnWithExitDoor(startWithBot) );
		
		if(hideHUD)
			Messenger<bool>.Invoke("HideHUD",null,false);
		
		if(hideControls) Messenger.Invoke(Delegates.DisableInput);		
		if(!hideControls) Messenger.Invoke(Delegates.RefreshControls);
		
		ApplyInput(data);
		
		// ActivateRootRoutine sets this flag; the plane reset waits for the next applied frame and
		// runs once.
		if(resetPlane)
		{
			Game.Inst.infiniplane.ResetTransform();
			resetPlane = false;
		}
		
		if(snapCamera)
		{
			// Puts the main camera 29 units above the recorder on y, then moves the plane to
			// follow the recorder's position.
			Camera.main.transform.position = transform.position + new Vector3(0,29f,0);
			Game.Inst.infiniplane.AdvanceTop(-transform.position);
			Game.Inst.infiniplane.SnapXTo( transform.position.x );
		}
	}
	
	// ----------------------------------------------
	private void ApplyInput(FrameData data)
	{
		ApplyButton( ButtonMgr.Inst.leftButton, 	data.left, ref left_on );
		ApplyButton( ButtonMgr.Inst.rightButton, 	data.right, ref right_on );
		ApplyButton( ButtonMgr.Inst.jumpButton, 	data.jump, ref jump_on );
		ApplyButton( ButtonMgr.Inst.actionButton, data.action, ref action_on );
	}
	
	// ----------------------------------------------
	private void UnApplyInput()
	{
		ApplyButton( ButtonMgr.Inst.leftButton, 	false, ref left_on );
		ApplyButton( ButtonMgr.Inst.rightButton,	false, ref right_on );
		ApplyButton( ButtonMgr.Inst.jumpButton, 	false, ref jump_on );
		ApplyButton( ButtonMgr.Inst.actionButton, false, ref action_on );
	}
	
	// ----------------------------------------------
	private void ApplyButton(GameButton button, bool on, ref bool wasOn)
	{
		// A missing button is skipped and wasOn is left unchanged.
		if( button==null ) return;
	
		// Only a change fires. False to true sets pressed and sends Touch.Begin; a second true
		// does nothing; true to false sends Touch.End.
		if(wasOn != on)
		{
			button.pressed = on;
			button.InvokeOnTouch(null,button.pressed?TouchPhase.Began:TouchPhase.Ended);
			wasOn = on;
		}
	}
	
	// ----------------------------------------------
	IEnumerator ActivateRootRoutine() 
	{
		// In the editor, the main loop may be suspended
		bool alreadyActive = Game.Inst.levelRoot.activeInHierarchy;

		// The root is switched off and a frame passes before descendants are deactivated. Then the
		// root comes back on before they are activated, so children wake under an active root.
		Game.Inst.levelRoot.SetActive(false);
		
		yield return 0;
		
		ActivateRootInternal( Game.Inst.levelRoot.transform, false );

		yield return 0;
		
		// Now turn on the game objects we want
		Game.Inst.levelRoot.SetActive(true);
		// The next ApplyFrame resets the plane once the level is active again.
		resetPlane = true;

		ActivateRootInternal( Game.Inst.levelRoot.transform, true );
		
		yield return 0;

		// HideControls is sent only when the root started out inactive.
		if(!alreadyActive)
			Messenger<bool,bool>.Invoke("HideControls",false,hideControls);
	}
	
	// ----------------------------------------------
	public void ActivateRoot()
	{
		// Held buttons are released before the hierarchy is toggled.
		UnApplyInput();
		StartCoroutine(ActivateRootRoutine());
	}
	
	// ----------------------------------------------
	private void ActivateRootInternal(Transform t, bool active)
	{	
		foreach(Transform child in t)
		{
			// A child carrying LazyLevel is toggled itself but its subtree is left as it is. Every
			// other child is toggled and then recursed into.
			if( child.GetComponent<LazyLevel>() != null)
			{
				child.gameObject.SetActive(active);
			}
			else
			{
				child.gameObject.SetActive(active);
				ActivateRootInternal(child, active);
			}
		}
	}
}
