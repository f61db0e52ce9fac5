/*
 * Persisted player settings held in one static instance, which StaticInitialize loads from
 * PlayerPrefs XML or creates fresh and Save writes back. The control scheme and difficulty setters
 * raise their change events only when the value differs. Setting graphics applies it at once to
 * shader LOD, per-pixel lights, hue tints and the lookup texture. ApplySettingsToScreen applies
 * both graphics and control settings, and ApplySettingsToCamera sets the camera's clear mode and
 * fog for the graphics level.
 */
using UnityEngine;

public partial class Options : IStorable {
	/// <summary>
	/// Shallow copy through MemberwiseClone, so the event subscribers come along with the settings.
	/// </summary>
	public object Clone() { return MemberwiseClone(); }

	/// <summary>
	/// Stays null until StaticInitialize runs.
	/// </summary>
	public static Options Inst;

	public event Delegates.Action onControlSchemeChanged;
	public event Delegates.Action onDifficultyChanged;

	public bool soundOn;
	public bool musicOn;
	public bool purchaseEnabled = true;
	public ControlScheme mControlScheme = ControlScheme.ScreenTiltsSteers;
	public Sensitivity sensitivity = Sensitivity.Normal;
	public bool analogSticksOn = true;
	public bool tutorialOn = true;
	public bool reverseControls = false;

	/// <summary>
	/// Read and written through difficulty, whose setter raises onDifficultyChanged.
	/// </summary>
	Difficulty mDifficulty = Difficulty.Normal;
	public GraphicSetting mGraphicSetting = GraphicSetting.High;
	/// <summary>
	/// Set through infiniteMode and reset by ClearStory.
	/// </summary>
	bool mInfiniteMode = false;

	public bool unlockedVoltInStoryMode = false;
	public int gaveRiggedBonus = 0;

	public bool showedFirstFallCutscene = false;
	public bool showedFirstLoadingTip = false;
	public bool showedOpeningAlready = false;
	public bool showedFirstCutscene = false;
	
	public bool unlockAllCode = false;

	// Screen hue tints for the graphics setting: the default, and those for the opening, the start
	// and the end of a level, each with its blend time.
	public Color DefaultHueColor, OpeningHueColor, StartHueColor, FinalHueColor;
	public float DefaultHueTime, OpeningHueTime, StartHueTime, FinalHueTime;
	
    // The saved options, else fresh ones, cleared.
    public static void StaticInitialize() {
        // A second call keeps the existing instance; if the load gives null, the next line still
        // creates fresh options.
        if (Inst == null && PlayerPrefs.HasKey(kSaveKey)) Inst = new Serializer { doc = PlayerPrefsX.GetXmlDocument(kSaveKey) }.Load<Options>();
        // Clear only turns sound and music on; every other field keeps its initializer.
        if (Inst == null) { Inst = new Options(); Inst.Clear(); }
    }

	/// <summary>
	/// PlayerPrefs key shared by StaticInitialize and Save.
	/// </summary>
	public const string kSaveKey = "Options";
    
	/// <summary>
	/// Write-only, so read mControlScheme instead; it raises the event but doesn't call
	/// ApplyNewControlSetting.
	/// </summary>
	public ControlScheme controlScheme {
		set {
			ControlScheme old = mControlScheme;
			mControlScheme = value;
			if (value != old && onControlSchemeChanged != null) onControlSchemeChanged();
		}
	}

	/// <summary>
	/// The field is updated before the event fires, so handlers see the new value; setting the same
	/// value raises nothing.
	/// </summary>
	public Difficulty difficulty {
		get { return mDifficulty; }
		set {
			Difficulty old = mDifficulty;
			mDifficulty = value;
			if (value != old && onDifficultyChanged != null) onDifficultyChanged();
		}
	}
	
	/// <summary>
	/// Unlike the other setters, this applies the setting even when the value is unchanged.
	/// </summary>
	public GraphicSetting graphicSetting {
		set {
			mGraphicSetting = value;
			ApplyNewGraphicsSetting();
		}
	}

	public bool infiniteMode {
		set {
			mInfiniteMode = value;
		}
	}
	
	/// <summary>
	/// Serializes this object and stores the XML under kSaveKey.
	/// </summary>
	public void Save() {
		Serializer s = new Serializer();
		Store(s);
		PlayerPrefsX.SetXmlDocument(kSaveKey, s.doc);
	}
	
	// Writes the settings into the serializer's document.
	public void Store(Serializer s) {
		s.Store(this);
	}

	/// <summary>
	/// Only turns sound and music back on.
	/// </summary>
	public void Clear() {
        soundOn = true;
		musicOn = true;
	}
	
	/// <summary>
	/// Resets story progress and sound; control, difficulty, graphics and purchase settings are
	/// left as they are.
	/// </summary>
	public void ClearStory() {
		unlockedVoltInStoryMode = false;
		gaveRiggedBonus = 0;
		mInfiniteMode = false;
		showedFirstLoadingTip = false;
		soundOn = true;
		musicOn = true;
		showedOpeningAlready = false;
		showedFirstFallCutscene = false;
		showedFirstCutscene = false;
	}

	/// <summary>
	/// Does nothing until Monster.instance exists, so it has to run again once it does
	/// (ApplySettingsToScreen calls it). A lookup material is picked first, then LOD, per-pixel
	/// light count, hue tints and lookup texture are set for the level.
	/// </summary>
	private void ApplyNewGraphicsSetting() {
        if (Monster.instance != null) {
            Material lookupMaterial = null;
            MaterialGroup mg = Monster.instance.GetComponentInChildren<MaterialGroup>();
            if (mg != null) {
                // Checked before standard materials, so a standard material, when there is one,
                // overwrites this choice.
                if (mg.sceneryMaterials.Count > 0) lookupMaterial = mg.sceneryMaterials[0];
                if (mg.standardMaterials.Count > 0) lookupMaterial = mg.standardMaterials[0];
            }

            switch (mGraphicSetting) {
            case GraphicSetting.High:
                Shader.globalMaximumLOD = 1000;
                LightManager.SetIdealLightMaxPerPixel(2);
                DefaultHueColor = new Color(1f, 1f, 1f, 0f);
                DefaultHueTime = 1f;
                OpeningHueColor = new Color(1f, 1f, 1f, 0f);
                OpeningHueTime = 1f;
                StartHueColor = DefaultHueColor;
                StartHueTime = DefaultHueTime;
                FinalHueColor = DefaultHueColor;
                FinalHueTime = DefaultHueTime;
                // The texture is null when the material has no shader; when no material was found,
                // nothing is set.
                if (lookupMaterial != null) LookupShader.SetTexture("_LookupTable", lookupMaterial.shader == null ? null : lookupMaterial.GetTexture("_MainTex"));
                break;
            // Medium and Low share their tints and texture name and differ only in LOD (300 vs 0)
            // and per-pixel lights (1 vs 0).
            case GraphicSetting.Medium:
                Shader.globalMaximumLOD = 300;
                LightManager.SetIdealLightMaxPerPixel(1);
                DefaultHueColor = new Color(0.7f, 0.4f, 0.2f, 3f);
                DefaultHueTime = 0.3f;
                OpeningHueColor = new Color(0.5f, 0f, 0f, 0f);
                OpeningHueTime = 2.1f;
                StartHueColor = DefaultHueColor;
                StartHueTime = DefaultHueTime;
                FinalHueColor = new Color(0.2f, 0.2f, 0.4f, 0.1f);
                FinalHueTime = DefaultHueTime;
                if (lookupMaterial != null) LookupShader.SetTexture("_LookupTable", lookupMaterial.shader == null ? null : lookupMaterial.GetTexture("_Low"));
                break;
            case GraphicSetting.Low:
                Shader.globalMaximumLOD = 0;
                LightManager.SetIdealLightMaxPerPixel(0);
                DefaultHueColor = new Color(0.7f, 0.4f, 0.2f, 3f);
                DefaultHueTime = 0.3f;
                OpeningHueColor = new Color(0.5f, 0f, 0f, 0f);
                OpeningHueTime = 2.1f;
                StartHueColor = DefaultHueColor;
                StartHueTime = DefaultHueTime;
                FinalHueColor = new Color(0.2f, 0.2f, 0.4f, 0.1f);
                FinalHueTime = DefaultHueTime;
                if (lookupMaterial != null) LookupShader.SetTexture("_LookupTable", lookupMaterial.shader == null ? null : lookupMaterial.GetTexture("_Low"));
                break;
            }
        }
	}
	
	/// <summary>
	/// Defaults to Camera.main and, unlike ApplyNewGraphicsSetting, needs no Monster; High clears
	/// to the skybox, while Medium and Low clear to a flat colour with quality fog.
	/// </summary>
	public void ApplySettingsToCamera(Camera cam = null) {
		if (cam == null) cam = Camera.main;
		switch (mGraphicSetting) {
		case GraphicSetting.High:
			cam.clearFlags = CameraClearFlags.Skybox;
			RenderDistance.NormalFog();
			break;
		case GraphicSetting.Medium:
			cam.clearFlags = CameraClearFlags.Color;
			cam.backgroundColor = new Color(0.3f, 0.3f, 0.6f, 1.0f);
			RenderDistance.QualityFog();
			break;
		case GraphicSetting.Low:
			cam.clearFlags = CameraClearFlags.Color;
			cam.backgroundColor = new Color(0.3f, 0.3f, 0.6f, 1.0f);
			RenderDistance.QualityFog();
			break;
		}
	}
	
	/// <summary>
	/// Only the tilt scheme needs work: it resets the accelerometer through RawInputMgr.Inst, which
	/// must exist.
	/// </summary>
	private void ApplyNewControlSetting() {
		switch (mControlScheme) {
		case ControlScheme.ScreenTiltsSteers:
			RawInputMgr.Inst.ResetAccelerometer();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Init comes first so that RawInputMgr.Inst exists before ApplyNewControlSetting uses it.
	/// </summary>
	public void ApplySettingsToScreen() {
		RawInputMgr.Init();
		ApplyNewGraphicsSetting();
		ApplyNewControlSetting();
	}
}
