/*
 * Drives per-frame work and persists across scenes: the first instance becomes Inst, registered
 * StaggeredUpdaters are kept by name, and each Update runs the real-time updaters, then the
 * game-time ones only while Time.timeScale is non-zero. It keeps one Sequence per SequenceType for
 * coroutine handles, rebuilds the main camera projection when the screen size changes, and exposes
 * static quitting flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

public class UpdateMgr : ReloadableMonoBehaviour 
{


    public static UpdateMgr Inst = null;

    /// <summary>
    /// Keyed by updaterName, so a later updater with the same name replaces the earlier one here
    /// and in the arrays rebuilt from it.
    /// </summary>
    private Dictionary<string, StaggeredUpdater> mStaggeredUpdaterMap = new Dictionary<string, StaggeredUpdater>();

    /// <summary>
    /// Filtered copies of the map's values, rebuilt on each registration so Update only walks
    /// arrays.
    /// </summary>
    private StaggeredUpdater[] mGameTimeStaggeredUpdaters = new StaggeredUpdater[0];
    private StaggeredUpdater[] mRealTimeStaggeredUpdaters = new StaggeredUpdater[0];

    public static bool isQuitting = false;
    public static bool isQuittingOrExitingLevel = false;

    #region CoroutineHandle

    /// <summary>
    /// Always replaces the caller's handle with a new one; with syncStart it also ticks that type's
    /// sequence once with zero delta, which needs mSequences from Start.
    /// </summary>
    public void StartSequence(ref CoroutineHandle coroutineHandle, GameObject target, IEnumerator function, SequenceType type = SequenceType.Normal, bool syncStart = false)
    {
        coroutineHandle = new CoroutineHandle(target, function, type);
        mSequences[(int)type].mHandles.Add(coroutineHandle);
        if (syncStart)
        {
            mSequences[(int)type].Update(0);
        }
    }

    public void StopSequence(CoroutineHandle handle)
    {
        handle.Cancel();
    }

    #endregion

    /// <summary>
    /// A struct, so Initialize must be called on the array element itself; calling it on a copy
    /// would leave the element's list null.
    /// </summary>
    struct Sequence
    {
        public List<CoroutineHandle> mHandles;
        public bool mCleanUpZombies;

        public void Initialize()
		{

			mHandles = new List<CoroutineHandle>();

		}

        /// <summary>
        /// Steps each handle that is not paused, waiting or on an inactive target; a float yielded
        /// waits that many seconds of this sequence's time, a handle yielded waits for it to end.
        /// Finished handles and zombies, such as those whose target was destroyed, are dropped.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < mHandles.Count; ++i)
            {
                CoroutineHandle handle = mHandles[i];
                if (handle.mHasTarget && handle.mTarget == null)
                {
                    handle.Cancel();
                }
                if (handle.mFunction == null)
                {
                    handle.mFinished = true;
                }
                if (handle.mZombie || handle.mFinished)
                {
                    mCleanUpZombies = true;
                    continue;
                }
                if (handle.mPaused || (handle.mHasTarget && !handle.mTarget.activeInHierarchy))
                {
                    continue;
                }
                if (handle.mWaitingForTime)
                {
                    handle.mWaitTime -= delta;
                    if (handle.mWaitTime > 0.0f)
                    {
                        continue;
                    }
                }
                if (handle.mWaitingForSequence && handle.mWaitSequence.IsValid)
                {
                    continue;
                }
                handle.Continue();

                if (!handle.mFunction.MoveNext())
                {
                    handle.mFinished = true;
                    mCleanUpZombies = true;
                    continue;
                }
                object current = handle.mFunction.Current;
                if (current is float)
                {
                    handle.mWaitTime = (float)current;
                    handle.mWaiting = handle.mWaitingForTime = true;
                }
                else if (current is CoroutineHandle)
                {
                    handle.mWaitSequence = (CoroutineHandle)current;
                    handle.mWaiting = handle.mWaitingForSequence = true;
                }
            }

            if (mCleanUpZombies)
            {
                mHandles.RemoveAll(handle => handle.mZombie || handle.mFinished);
                mCleanUpZombies = false;
            }
        }
    }

    private Sequence[] mSequences;

    private float pausedTime = 0;
    private int mScreenWidth;
    private int mScreenHeight;
    private float mNearClip;
    private float mFarClip;

	void Awake()
	{
        Screen.showCursor = false;

        // Every instance survives scene loads, but only the first becomes Inst.
        GameObject.DontDestroyOnLoad(this);
		if (Inst == null)
		{
			Inst = this;
		}
	}
	
	void OnDestroy()
	{
		Inst = null;

        UpdateMgr.isQuittingOrExitingLevel = false;
        mStaggeredUpdaterMap.Clear();
        mGameTimeStaggeredUpdaters = new StaggeredUpdater[0];
        mRealTimeStaggeredUpdaters = new StaggeredUpdater[0];
    }

    void Start()
    {
        // One slot per SequenceType name, indexed by the enum's integer value as StartSequence
        // does.
        mSequences = new Sequence[System.Enum.GetNames(typeof(SequenceType)).Length];

        for (int i = 0; i < mSequences.Length; ++i)
        {
            mSequences[i].Initialize();
        }
    }
	// Update is called once per frame
	void Update ()
	{
        CheckScreenSizeHack();

        mSequences[(int)SequenceType.RealTime].Update(Time.unscaledDeltaTime);
        mSequences[(int)SequenceType.Normal].Update(Time.deltaTime);

        for ( int i = 0; i < mRealTimeStaggeredUpdaters.Length; ++i )
        {
            if ( mRealTimeStaggeredUpdaters[ i ].updateWhilePaused )
            {
                mRealTimeStaggeredUpdaters[i].PerformUpdates();
            }
        }

        // While frozen, game-time updaters are skipped entirely; the first running frame resets
        // pausedTime.
        if ( Time.timeScale != 0 )
        {
            // only if the pause is not a quest pause
            //
            if ( pausedTime != 0 )
            {
                pausedTime = 0;
            }

            for ( int i = 0; i < mGameTimeStaggeredUpdaters.Length; ++i )
            {
                if ( !mGameTimeStaggeredUpdaters[ i ].updateWhilePaused )
                {
                    mGameTimeStaggeredUpdaters[i].PerformUpdates();
                }
            }
        }
	}

    private void CheckScreenSizeHack()
    {
        // Screen size fields start at 0, so this also runs on the first Update; near and far are
        // saved, set to 0.1 and 1 for the fixed -1 to 1 orthographic matrix, then restored.
        if ( mScreenWidth != Screen.width ||
            mScreenHeight != Screen.height )
        {
            mScreenWidth = Screen.width;
            mScreenHeight = Screen.height;

            if ( Camera.mainCamera != null )
            {
                mNearClip = Camera.mainCamera.near;
                mFarClip = Camera.mainCamera.far;
                Camera.mainCamera.near = 0.1f;
                Camera.mainCamera.far = 1.0f;
                Camera.mainCamera.projectionMatrix = Matrix4x4.Ortho( -1.0f, 1.0f, -1.0f, 1.0f, -1.0f, 1.0f );
                Camera.mainCamera.near = mNearClip;
                Camera.mainCamera.far = mFarClip;
            }
        }
    }

    public void RegisterStaggeredUpdater( StaggeredUpdater su )
    {
        if ( su == null )
        {
            Debug.LogError( "Attempting to register a null staggered updater!" );
        }

        if ( NGUITools.GetActive( su.gameObject ) )
        {
            Debug.LogError( "Staggered Updaters should not start in active state!" );
        }

        // An empty name falls back to the GameObject's name before becoming the map key; only the
        // array matching the new updater's flag is rebuilt.
        if ( String.IsNullOrEmpty( su.updaterName ) )
        {
            su.updaterName = su.gameObject.name;
        }

        mStaggeredUpdaterMap[ su.updaterName ] = su;

        if ( su.updateWhilePaused )
        {
            mRealTimeStaggeredUpdaters = mStaggeredUpdaterMap.Values.Where( ( StaggeredUpdater obj ) => obj.updateWhilePaused ).ToArray<StaggeredUpdater>();
        }
        else
        {
            mGameTimeStaggeredUpdaters = mStaggeredUpdaterMap.Values.Where( ( StaggeredUpdater obj ) => !obj.updateWhilePaused ).ToArray<StaggeredUpdater>();
        }
    }

	void OnApplicationQuit()
	{
        isQuitting = true;
	}
}
