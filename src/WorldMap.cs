using System.Collections;
using System.Linq;
using UnityEngine;

public class WorldMapLevelNode : ReloadableMonoBehaviour
{
	public string levelName;
	public string themeOverride;
	public Transform root;
	public float tubeRatio;

	// These are only here to workaround an editor problem. Since Unity stores the InstanceID and uses that
	// to identify the serialezed objects, serialized object get lost when the scene is reloading because the
	// UI teardown broke.  we read and write from these in WorldMapSequence.Awake and Ondestroy
	[System.NonSerialized] public bool worldSet_locked;
	[System.NonSerialized] public LevelData worldSet_levelData;
	[System.NonSerialized] public LevelStatusData worldSet_lsd;

	public Texture[] texturesSharedWithWorldMap;

	// The trigger that dispatches what reaches the node to its world.
	public PlayerTrigger indicator;

	// A node without a level name stands for no level.
	public bool isNullLevel
	{
		get { return string.IsNullOrEmpty(levelName); }
	}

	void Awake()
	{
	}
}

public partial class WorldMapSequence : Dispatcher
{
	public static WorldMapSequence Inst;

	public bool autoTrigger;
	public float autoTriggerDelay;
	public Transform planetRotor;
	public Transform cameraRotor;

	Camera skyboxCamera;
	Camera mainCamera;
	public Camera zoomedCameraDisabled;
	public Camera levelCamera;

	public Anim levelSelectFlashPrefab;
	public float yRotationFactor;
	public float skyboxRotationFactor;
	public WorldMapWorld[] worlds;
	float[] lockAngles;
	public float angle;
	float yRotationSpeed;
	int touchDownCount;

	float dragFactor = 0;

	[System.NonSerialized] public bool stop = false;

	[System.Serializable]
	public class SubRotor
	{
		public Transform rotor;
		public float rotationFactor;
	}

	public SubRotor[] subRotors;

	public ParticleEmitter starEmitter;
	ParticleEmitter[] allEmitters;

	public CordyRig worldMapCordyPrefab;
	[System.NonSerialized] public CordyRig worldMapCordy;

	public Transform bridge1a;
	public Transform bridge1b;
	public Transform bridge2a;
	public Transform bridge2b;
	public Transform bridge3a;
	public Transform bridge3b;

	public Interpolator zoomInterpolator;
	public Interpolator fovZoomInterpolator;

	bool hasTargetAngle = false;
	float targetAngle = 0;

	Transform mainCamTransform;
	Transform zoomedCamTransform;

	float unzoomedCamFOV;
	float zoomedCamFOV;

	bool levelSelectActive;		// used for serialization
	float lastLevelSelectActiveChangeTime;
    
	[System.NonSerialized]
	public string musicBefore = "WORLD MAP.mp3";

	float[] recentTouchDeltas = new [] {0f, 0f, 0f, 0f, 0f};
    public static int forceAutoRotateQueuedIndex = -1;

	bool bridgeCutsceneActive = false;
	bool bridgeCutsceneSemiDone = false;

	TextureUnloader textureUnloader;

	public void Trigger(Dispatcher sender)
	{
		enabled = true;
		stop = false;
	}

	public void Stop(Dispatcher sender)
	{
		stop = true;
	}

	void Update()
	{
#if UNITY_EDITOR
		if (!Extensions.UnityEditorExists || !Extensions.UnityEditorIsPlayingOrAboutToPlay)
		{
			return;
		}
#endif

		if (cameraRotor != null)
		{
			cameraRotor.rotation = mainCamera.transform.rotation;
			Mathlib.SwitchPositionations(cameraRotor, Subspace.World);
		}

		int touchCount = TouchableUI.touchCount;


		bool worldsJustChanged = false;

		for (int i=0; i<worlds.Length; i++) {
            var world = worlds[i];
			bool isActive = world.isActive;
			
			if (world.worldCanvas.gameObject.activeSelf != isActive) {
				world.worldCanvas.gameObject.SetActive(isActive);
				worldsJustChanged = true;
			}
		}
        if (forceAutoRotateQueuedIndex >= 0)
        {
            if (forceAutoRotateQueuedIndex < worlds.Length)
            {
                angle = lockAngles[forceAutoRotateQueuedIndex];
                var world = worlds[forceAutoRotateQueuedIndex];
                world.locked = false;
                
            }
            forceAutoRotateQueuedIndex = -1;
        }
		if (worldsJustChanged) {
			UI.Projector[] ps = FindObjectsOfType(typeof(UI.Projector)) as UI.Projector[];
			int len = ps.Length;
			for (int i=0; i<len; i++) {
				UI.Projector p = ps[i];
				p.Project(p.mCamera.GetComponent<Projection>());
			}
		}

		if (touchCount <= 0)
		{
			dragFactor = Mathf.Clamp01((Mathf.Abs(angle - targetAngle) / 30) / SpinFX.kDegreesToRadians);

			for (int i = 1; i < recentTouchDeltas.Length; i++)
				recentTouchDeltas[i] = 0;
		}

		angle = Mathf.FloorToInt(angle / 360)*360 + Mathf.Repeat(angle, 360);

		if (hasTargetAngle)
		{
			angle = targetAngle;
			targetAngle = targetAngle % 360;

			var spinner = planetRotor.GetComponent<SpinFX>();
			spinner.rotation = new Vector3(0, angle, 0);

			hasTargetAngle = false;
		}

		planetRotor.localEulerAngles = new Vector3(0, angle * yRotationFactor, 0);

		for (int i = 0; i < subRotors.Length; i++)
		{
			var subRotor = subRotors[i];
			var rot = subRotor.rotationFactor;
			subRotor.rotor.localEulerAngles = new Vector3(0, angle * yRotationFactor * rot, 0);
		}

		int activeCount = 0;
		WorldMapWorld firstActiveWorld = null;

		for (int i=0; i<worlds.Length; i++)
		{
			var world = worlds[i];

			if (world.isActive)
			{
				initBg_laziness(world);
				activeCount++;
				if (firstActiveWorld == null)
					firstActiveWorld = world;
			}
        }
        if (RateAppHandle.remindReqJustNow && firstActiveWorld != null)
        {
        	if (FMOD_StudioSystem.InstanceExists)
        	FMOD_StudioSystem.Instance.PlayOneShot("event:/rateapp_popup", Camera.current ? Camera.current.transform.position: Vector3.zero);
            RateAppHandle.remindReqJustNow = false;
            RateAppHandle.ForcePopHit();
        }

		float nearestDistance = float.MaxValue;
		int nearestIndex = -1;

		for (int i = 0; i < lockAngles.Length; i++)
		{
			var lockAngle = lockAngles[i];
			var angleDelta = MathUtil.MinDeltaAngle(lockAngle, angle - 90);
			if (angleDelta < nearestDistance)
			{
				nearestDistance = angleDelta;
				nearestIndex = i;
			}
		}

		for (int i = 0; i < lockAngles.Length; i++)
		{
			var world = worlds[i];
			if (world.locked)
			{
				var lockAngle = lockAngles[i];
				var doLock = activeCount > 1 && (lockAngle == 0 || angle <= lockAngle &&
						(angle > lockAngle - 30));

				// The highest world is handled by the last else in this chain
				if (i < 3 && ( (i == nearestIndex && nearestDistance < 15) || angle > lockAngle * 0.85f || angle > lockAngle - 10))
				{
					var worldAbove = worlds[i + 1];

					if (!worldAbove.isActive)
						doLock = false;
				}

				if (doLock)
				{
					if (world.minLockAngle <= 0 || lockAngle >= world.minLockAngle)
					{
						if (touchCount > 0)
						{
							// clear out the spin momentum if we're at least past the lock angle
							if (!hasTargetAngle && (angle >= lockAngle - 90 || nearestIndex == i))
							{
								angle -= recentTouchDeltas[recentTouchDeltas.Length - 1];

								if (touchCount == 1)
								{
									angle = lockAngle - 90;
									world.UnlockStuff(null);

									if (!world.levels[0].isNullLevel)
									{
										StartCoroutine(SerializeCameraSound(world.cameraClickNoise));
										StartCoroutine(SerializeCameraVibration(world.cameraClickNoise));
									}
								}
							}
						}
						else
						{
							targetAngle = lockAngle - 90;
							hasTargetAngle = true;
						}
					}
				}
				else
				{
					if (angle >= lockAngle || world.unlockBySpin)
						world.UnlockStuff(null);
				}
			}
			else
			{
				initButtons_laziness(world);
				world.UpdateCopyCam();
			}
		}

		if (RateAppHandle.dialogVisible) // Avoid autorotation while the review dialog is up
		{
			yRotationSpeed = 0;
		}
		else if (autoTrigger)
		{
			if (autoTriggerDelay > 0)
				autoTriggerDelay -= Time.deltaTime;
			else
			{
				if (yRotationFactor > 0)
					yRotationSpeed = 3.5f;
				else
					yRotationSpeed = 2.5f;

            RateAppHandle.OnWorldMapInit();
			}
		}

		if (yRotationFactor < 0)
			angle = MathUtil.LoopingMod(angle, 360);

		if (stop)
			return;

		float zoomRate = fovZoomInterpolator.Duration / zoomInterpolator.Duration;

		if (levelSelectActive)
		{
			var ix = zoomInterpolator.interpolant;

			if ((ix + Time.deltaTime) > 1)
			{
				angle = MathUtil.LoopingMod(angle, 360);
			}

			zoomInterpolator.interpolant = Mathf.Min(1, ix + Time.deltaTime * zoomRate);

			mainCamera.fieldOfView = zoomedCamFOV;

			SpinFX.kRotationCameraSpace = true;
			
			skyboxCamera.enabled = false;
			mainCamera.enabled =  true;

			mainCamTransform.position = zoomedCamTransform.position;
			mainCamTransform.rotation = zoomedCamTransform.rotation;
		}
		else
		{
			var ix = zoomInterpolator.interpolant;

			SpinFX.kRotationCameraSpace = false;
			
			skyboxCamera.enabled = true;
			mainCamera.enabled = false;

			if ((ix - Time.deltaTime) < 0)
			{
				zoomInterpolator.interpolant = 0;
				zoomedCameraDisabled.fieldOfView = unzoomedCamFOV;
				zoomedCameraDisabled.transform.position = zoomedCamTransform.position;
				zoomedCameraDisabled.transform.rotation = zoomedCamTransform.rotation;
			}
			else
			{
				zoomInterpolator.interpolant = Mathf.Max(0, ix - Time.deltaTime * zoomRate);
				zoomedCameraDisabled.fieldOfView = fovZoomInterpolator.Get().x;
			}
		}

		if (Timestep.availSubSteps > 0)
			planetRotor.GetComponent<PhysXSynchronizer>().SyncOneTransform(false);
	}

	void Start()
	{
		forceAutoRotateQueuedIndex = MyLair.locationNumber;

		// Each world locks at its angle around the planet's axis.
		lockAngles = new float[worlds.Length];
		for (int i = 0; i < worlds.Length; i++)
		{
			var p = planetRotor.InverseTransformPoint(worlds[i].transform.position);
			lockAngles[i] = Mathf.Repeat(Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg, 360);
		}
	}

	// Each physics step the planet turns by the drag of the touches (a radian to the inch, as a globe
	// of an inch radius rolls under the finger) and the auto rotation; the older drags are kept
	// for the spin momentum, and the snap handlers run once.
	void FixedUpdate()
	{
		if (stop)
			return;
		angle += recentTouchDeltas[0] / SpinFX.kDegreesToRadians + yRotationSpeed * Time.deltaTime;
		CycleTouchDelta();
		recentTouchDeltas[0] = 0;

		if (snapUpdate != null)
		{
			snapUpdate();
			snapUpdate = null;
		}
	}

	Delegates.Action snapUpdate;
	readonly System.Collections.Generic.HashSet<WorldMapWorld> bgInited = new System.Collections.Generic.HashSet<WorldMapWorld>();
	readonly System.Collections.Generic.HashSet<WorldMapWorld> stuffInited = new System.Collections.Generic.HashSet<WorldMapWorld>();

	// The first time a world is active its titles show by its status.
	void initBg_laziness(WorldMapWorld world)
	{
		if (bgInited.Add(world))
			world.SetVisibleState();
	}

	// The first time a world is unlocked its title and buttons are readied by its status.
	void initButtons_laziness(WorldMapWorld world)
	{
		if (stuffInited.Add(world))
		{
			world.SetTitleVisibleState();
			world.CalculateGrayed();
		}
	}

	IEnumerator SerializeCameraSound(string noise)
	{
		yield return null;
		SFX.Play(noise);
	}

	IEnumerator SerializeCameraVibration(string noise)
	{
		yield return null;
		Handheld.Vibrate();
	}

	// The buttons are the map's arrows: App and X go to the next and the previous world, Y and B
	// raise and lower the aerial view.
	void OnButtonPressed(int button)
	{
		if (button == ControlMap.bYButton || button == ControlMap.bBButton)
			AddTouchDeltaY(button == ControlMap.bYButton ? 0.25f : -0.25f);
		else
			MyLair.locationNumber = forceAutoRotateQueuedIndex = Mathf.Clamp(MyLair.locationNumber + (button == ControlMap.bAppButton ? 1 : -1), 0, worlds.Length - 1);
	}

	// Leaves the map for the chosen level: the map stops turning and the level loads.
	void PopOutLevelLocked(string levelName)
	{
		stop = true;
		Application.LoadLevel(levelName);
	}

	// The object's path in the scene, from its root.
	public string GetFullName()
	{
		string fullName = gameObject.name;
		for (var t = transform.parent; t != null; t = t.parent)
			fullName = t.name + "/" + fullName;
		return fullName;
	}

	void Awake()
	{
		Inst = this;
		foreach (var world in worlds)
			world.worldMapSequence = this;
		skyboxCamera = Camera.main;
		mainCamera = levelCamera;
		mainCamTransform = mainCamera.transform;
		zoomedCamTransform = zoomedCameraDisabled.transform;
		zoomedCamFOV = zoomedCameraDisabled.fieldOfView;
		unzoomedCamFOV = mainCamera.fieldOfView;
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}

	void OnLevelSelectActiveChanged(bool active)
	{
		levelSelectActive = active;
		lastLevelSelectActiveChangeTime = Time.realtimeSinceStartup;
	}

#region Bridge Cutscenes
	void OnLevelSelectShow()
	{
		if (MyLair.locationNumber == 2 || MyLair.locationNumber == 4 || MyLair.locationNumber == 6)
		{
			if (!bridgeCutsceneActive)
			{
				StartCoroutine(CoroutineMgr.WaitForUnscaleableFixedFrames(1));
				return;
			}

			ControlMap.release[Entitlements.n ? ControlMap.bXButton : ControlMap.bAppButton] = true;

			bridgeCutsceneActive = false;
			bridgeCutsceneSemiDone = false;
			Anim.speedScale = 1;

			MyLair.tree[MyLair.locationNumber - 1].complete = true;
			LairAgent.commandPosition = (byte)MyLair.locationNumber;
			LairAgent.goLocationNumber = (byte)(MyLair.locationNumber + 1);
		}
	}

    #endregion

    void CheckButtonInput()
	{
		if (LairAgent.goLocationNumber > 0)
			return;

		// NOTE: not sure if the debug inputs are even still used; just
		// having the same buttons map to the same arrows even if they're
		// disabled in certain cases
		if (Input.GetButton("Fire1"))
			OnButtonPressed(ControlMap.bAppButton);
		else if (Input.GetButton("Fire2"))
			OnButtonPressed(ControlMap.bXButton);
		else if (Input.GetButton("Fire3"))
			OnButtonPressed(ControlMap.bYButton);
		else if (Input.GetButton("Fire4"))
			OnButtonPressed(ControlMap.bBButton);

		if ((MyLair.locationNumber != 2 && MyLair.locationNumber != 4 && MyLair.locationNumber != 6) || !bridgeCutsceneActive)
		{
			if (!LairInit.atLair)
				return;

			if (hasTargetAngle)
				return;
		}
	}

	void SnapUpdateBridges()
	{
		if (LairInit.atLair)
		{
			if (bridge1a != null && bridge1a.position.y > 150)
				bridge1a.rigidbody.velocity *= 0.25f;

			if (bridge1b != null && bridge1b.position.y > 150)
				bridge1b.rigidbody.velocity *= 0.25f;

			if (bridge2a != null && bridge2a.position.y > 150)
				bridge2a.rigidbody.velocity *= 0.25f;

			if (bridge2b != null && bridge2b.position.y > 150)
				bridge2b.rigidbody.velocity *= 0.25f;

			if (bridge3a != null && bridge3a.position.y > 150)
				bridge3a.rigidbody.velocity *= 0.25f;

			if (bridge3b != null && bridge3b.position.y > 150)
				bridge3b.rigidbody.velocity *= 0.25f;
		}
	}

	void OnDisable()
	{
		mainCamera.enabled = false;
		skyboxCamera.enabled = false;

		var inMapDesire = (ushort) Lair.Desires.InMap;
		Lair.DeactivateDesire(ref inMapDesire);


		if (textureUnloader != null)
			textureUnloader.Kill();
		textureUnloader = null;
	}

	void OnEnable()
	{
#if UNITY_EDITOR
		if(!Extensions.UnityEditorExists || !Extensions.UnityEditorIsPlayingOrAboutToPlay)
		{
			return;
		}
#endif   
		var inMapDesire = (ushort) Lair.Desires.InMap;
		Lair.ActivateDesire(ref inMapDesire);

		mainCamera.enabled = true;
		skyboxCamera.enabled = true;

		SoundMgr.music.player.Param("WorldMapZoom", 0);
	}

	public void OnLevelWillLoad(WorldMapLevelNode levelNode)
	{
        Debug.Log(levelNode.levelName);
		PopOutLevelLocked(levelNode.levelName);
	}

	public static void ForceReloadTextures()
	{
		if (Inst != null && Inst.textureUnloader != null)
			Inst.textureUnloader.ReloadNow();
	}

	void OnLevelWasLoadedEvenIfIAmDisabled()
	{
		if (Inst != this)
		{
			Debug.LogError("singleton issue with WorldMapSequence");
			Debug.LogError("Inst: " + (Inst != null ? Inst.GetFullName() : "null"));
			Debug.LogError("this: " + GetFullName());
		}

		Inst = null;
	}

	void OnTouchMove1(TouchRef touch)
	{
		if (touch.hitUI == null)
		{
			var delta = (touch.tl.position.x - touch.deltaPoint.x) / MyGUI.inchesToPixels;
			AddTouchDelta(delta);

			delta = (touch.tl.position.y - touch.deltaPoint.y) / MyGUI.inchesToPixels;
			AddTouchDeltaY(delta);
		}

		CheckButtonInput();
		snapUpdate += SnapUpdateBridges;
	}

	void OnTouchRelease1(TouchRef touch)
	{
		CheckButtonInput();
		snapUpdate += SnapUpdateBridges;
	}

	void AddTouchDelta(float dx)
	{
        if (RateAppHandle.h.dialog_spawned)
            return;
		recentTouchDeltas[0] += dx;
	}

	void AddTouchDeltaY(float dy)
	{
		for (int i=0; i < worlds.Length; ++i)
		{
			var w = worlds[i];
			if ( w.worldCanvas.enabled)
			{
				w.aerialTranslation.y += dy;

				if (w.aerialTranslation.y < 0)
					w.aerialTranslation.y = 0;
				else if (w.aerialTranslation.y > 1.25)
					w.aerialTranslation.y = 1.25f;
			}
		}
	}

	void CycleTouchDelta()
	{
		for (int i = recentTouchDeltas.Length - 1; i >= 1; i--)
		{
			recentTouchDeltas[i] = recentTouchDeltas[i - 1];
		}
	}
}
