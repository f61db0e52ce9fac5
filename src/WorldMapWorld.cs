/*
 * Controls one world on the world map. Awake gathers its level nodes, inactive ones included, and
 * hides the title. The visibility methods read the world's status from WorldMapLoader.worldMap and
 * switch the UIDefault layer on its children and the title animation. ActivateLevelSelect enters
 * or leaves the level select view: it raises onActiveChanged on a change, scales the root, toggles
 * levelSelectStuff, and adds a pulsing blue tint or plays a disappear overlay. Level icons pulse
 * through coroutines run on UpdateMgr.Inst, and OnLevelWillUnload discards a coroutine handle and
 * destroys cloned leftovers.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapWorld : ReloadableMonoBehaviour
{
    private const int kTrackAppear = 0;
    private const int kTrackPulse = 1;
    private const int kTrackIdle = 2;
    private const int kTrackUnlock = 3;
    private const int kTrackTap = 4;
    private const int kTrackRelease = 5;
    private const int kTrackVanish = 6;

    public Anim levelSelectFlashPrefab;

    public Transform root;
    public Transform unlocked;

    public Transform levelSelectStuff;
    public Transform titleRoot;

    public bool isGrayed;
    public float radius;  // Used to calculate distance between two worlds, for example.
    public string worldId;
    /// <summary>
    /// Changed only by ActivateLevelSelect, which raises onActiveChanged when it changes.
    /// </summary>
    [System.NonSerialized] public bool isActive;

    public SpriteBatch worldCanvas;
    public bool locked;
    public float minLockAngle;
    public bool unlockBySpin;
    public string cameraClickNoise;
    public Camera copyCamera;
    [System.NonSerialized] public Vector3 aerialTranslation;
    [System.NonSerialized] public WorldMapLevelNode[] levels;

    private bool skipIntroWait;

    public event Delegates.Action<bool> onActiveChanged = delegate {};
    public event Delegates.Action onLevelSelectShow = delegate {};

    [System.NonSerialized]
    public WorldMapSequence worldMapSequence;
    [System.NonSerialized]
    public Anim titleAnim;

    /// <summary>
    /// Filled by Anim.AddOverlayLayerWithJunkBucket when the world leaves level select.
    /// </summary>
    GameObject animGoToKill;

    void Awake()
    {
        // Passing true includes inactive children.
        levels = GetComponentsInChildren<WorldMapLevelNode>(true);
        TitleAnimInit();
    }

    // The world opens: its unlocked things show.
    public void UnlockStuff(Dispatcher sender)
    {
        locked = false;
        if (unlocked != null)
            unlocked.gameObject.SetActive(true);
    }

    // The copy camera follows the main camera, lifted by the aerial translation.
    public void UpdateCopyCam()
    {
        if (copyCamera == null || Camera.main == null)
            return;
        var main = Camera.main.transform;
        copyCamera.transform.position = main.position + aerialTranslation;
        copyCamera.transform.rotation = main.rotation;
        copyCamera.fieldOfView = Camera.main.fieldOfView;
    }

    void TitleAnimInit()
    {
        if (this.titleRoot != null)
        {
            var titleRenderer = titleRoot.GetComponentInChildren<Renderer>();
            titleAnim = titleRoot.GetComponentInChildren<Anim>();

            // Expects a Renderer and an Anim under titleRoot; the title starts hidden and still
            // until a visibility method runs.
            titleRenderer.enabled = false;
			titleAnim.enabled = false;
        }
    }

    public void SetTitleVisibleState()
    {	
        // used to be worldItem.isVisited
		var worldMap = WorldMapLoader.worldMap;
		var worldItem = worldMap.GetWorld(worldId);
		// Any status but Locked counts as visited here, yet the title animation starts only for
		// status Unlocked, not for Completed or Imperfect.
		bool isVisited = (worldItem.status != LevelListItem.Status.Locked);

        this.gameObject.GetComponentsInChildren<Transform>(true, Util.FindJunk.Temp).EnableLayer(
            LayerNum.UIDefault, isVisited, LayerNum.None); 
        
        if(titleAnim != null && worldItem.status == LevelListItem.Status.Unlocked)
        {
            titleAnim.enabled = true;
        }
    }

    public void SetVisibleState()
    {	
        // Used to be worldItem.isVisited .
		// Show only when complete. when incomplete, Hide thew titles.
		var worldMap = WorldMapLoader.worldMap;
		var worldItem = worldMap.GetWorld(worldId);
		// Stricter than SetTitleVisibleState: only Completed or Imperfect counts, and the title
		// animation is stopped as well as started to match.
		bool isVisited = (worldItem.status == LevelListItem.Status.Completed || worldItem.status == LevelListItem.Status.Imperfect);
		
		this.gameObject.GetComponentsInChildren<Transform>(true, Util.FindJunk.Temp).EnableLayer(
            LayerNum.UIDefault, isVisited, LayerNum.None); 
        
        if(titleAnim != null)
        {
            titleAnim.enabled = isVisited; // set anims running
        }
    }

  	public void ActivateLevelSelect(bool active)
  	{
		// The title animation stops on both entering and leaving.
		if (titleAnim != null)
		{
			titleAnim.enabled = false;
		}

        // The event fires only on a real change, but the scale, panel and effects below run on
        // every call.
        if (this.isActive != active)
        {
            this.isActive = active;
            onActiveChanged(active);
        }

        // The active root is shown at full size and the inactive one at 0.3.
        root.localScale = isActive ? Vector3.one * 1.0f : Vector3.one * 0.3f;

		levelSelectStuff.gameObject.SetActive(this.isActive);

		if(active == true)
		{
            // Each call with true adds another generator; resolution 24 with 1/1.5 oscillations
            // per second gives one pulse every 1.5 seconds, in 24 steps.
            var pulse = gameObject.AddComponent<FastOscillationGenerator>();
            pulse.resolution = 24;
            pulse.oscillationsPerSecond = 1 / 1.5f;

            TintFX.Make(gameObject, new [] { 
				Delegates.GetMember(pulse, "value") },
                new NamedColor(NamedColors.blue));
		}

        if (active == false )
		{
        	// Leaving plays the flash prefab as an overlay whose callback always asks for
        	// Anim_Disappear; the created object is kept in animGoToKill.
        	Anim.AddOverlayLayerWithJunkBucket(levelSelectFlashPrefab, transform, ref animGoToKill, null, 
		                                       (evt, o) => { 
														return new List<string> { "Anim_Disappear" };},  
			                                           LayerNum.UIDefault);
		}

        if (active == true && isGrayed == false)
        {
            // If you don't do this you get double clicks on the transition to the level select view.
            NavigationBackstop.Obtain(false, false);
        }
  	}

    void OnLevelWillUnload(Dispatcher sender)
    {
        // Only the first CoroutineHandle found under this object is discarded.
        var coro = gameObject.GetComponentInChildren<CoroutineHandle>();
        if (coro != null)
        {
            coro.Discard();
        }

        // Destroy X in "X(Clone)" (the instance)
        if (this.gameObject != null && this.gameObject.name.EndsWith("(Clone)")) // This is here because it was accidentally instance of InstaceWorld had a local transform set in the Editor. We no longer instance it aanymore, but after LoadLevel we need to destroy it as before. So we detect it has suffix "(Clone)".
        {
            GameObject.Destroy(this.gameObject); 
            Debug.LogError("This Comnent found a (Clone). We destroy it so it's like before instancing.", this);
        }
        else if (this.gameObject != null && root.localPosition.sqrMagnitude > 0.1f)
        {
            Debug.LogError("Should now be at origin.", this);
        }
    }

    private void MiniCordyLookAt(int focusIndex, bool doPoint, WorldMapLevelNode[] levels, List<AnimLayer>[] levelAllLayers, Transform cordyRoot)
    {
        var levelNode = levels[focusIndex];

        // Links the dispatch chain: the indicator to root, and the first gem's scratch stream to
        // the indicator.
        levelNode.indicator.dispatchParent = root;

        PlanarParticleGem[] levelGem = levelNode.GetComponentsInChildren<PlanarParticleGem>();
        if (levelGem.Length > 0)
        {
            levelGem[0].scratchStream.dispatchParent = levelNode.indicator;
        }

        // Focus indexes 0 to 4 pulse entry 2 of their level's layer list with no delay; any other
        // index gets no pulse.
        switch (focusIndex)
        {
            case 0: { IndicateIcon(levelAllLayers[0][2], 0.0f); } break;
            case 1: { IndicateIcon(levelAllLayers[1][2], 0.0f); } break;
            case 2: { IndicateIcon(levelAllLayers[2][2], 0.0f); } break;
            case 3: { IndicateIcon(levelAllLayers[3][2], 0.0f); } break;
            case 4: { IndicateIcon(levelAllLayers[4][2], 0.0f); } break;
        }
    }

    void IndicateIcon(AnimLayer animLayer, float delay)
    {
        // Started on UpdateMgr.Inst, so the coroutine belongs to that object rather than to this
        // one.
        UpdateMgr.Inst.StartCoroutine(IndicateIconCoro(animLayer, delay));
    }

    System.Collections.IEnumerator IndicateIconCoro(AnimLayer animLayer, float delay)
    {
        // Pulses only while this world is the active one, a check made once at the start, not
        // after the wait.
        if (WorldMapLoader.worldMap.activeWorldId == this.worldId)
        {
            // Waits by summing frame times, so a zero delay plays at once.
            for (float t = 0.0f; t < delay; t += Time.deltaTime)
            {
                yield return null;
            }

            float pulseTimer = 0.01f; // NOTE: Used to be '0.0f', but you can't have 'AnimSprite' DirectSetIndex() 0 past the first frame time
            animLayer.PlayOverlay("Anim_Pulse1", pulseTimer, null);
            // The second pulse comes 0.5 after the first, at 0.51.
            animLayer.PlayOverlay("Anim_Pulse2", pulseTimer + 0.5f, null);
        }
    }

    public void CalculateGrayed()
    {
        // Grayed exactly when the status is Locked; ActivateLevelSelect reads this to decide
        // whether to call NavigationBackstop.
        this.isGrayed = WorldMapLoader.worldMap.GetWorld(worldId).status == LevelListItem.Status.Locked;
    }
}
