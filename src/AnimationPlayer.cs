using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A class to ease playing and blending of <c cref="TransitionState" />'s.
/// </summary>
[RequireComponent(typeof(Animation))]
public class AnimationPlayer : Dispatcher, IDynamicActor
{
    public enum Layer
    {
        Base = 0,
        Overlay = 1,
    }

    public enum PlayMode
    {
        StopAll,
    }

    // Holds a state a controller plays, to be told from the player's current one.
    public class StateContainer
    {
        public MonoBehaviour state;
    }

    // Static fields
    private static int kLayerCount = 2;
    
    // Public fields
    public string defaultAnimation;
    public TimeCategory timeType = TimeCategory.Normal;
    
    // Events
    public event Delegates.Action<IAnimationState> onExit;
    
    public event Delegates.Action<IAnimationState> onEnter;

    public event Delegates.Action<IAnimationState> onAnimEnd;

    // Private fields
    private int mPauseCount;
    private IAnimationState[] mCurrentAnimation;
    private Dictionary<string, IAnimationState> mAnimationDict;
    private List<IAnimationState> endingAnimsQueue;
    private IAnimationState mStoredStateAnim;
    private IAnimationState mCurStateAnim;
    private Dictionary<string, ClipState> mClips;
    private Dictionary<ClipState, float> mClipSpeeds;
    private bool mClipsUnknown;
    private AnimationCore.AnimationState mSpriteState;
    private float mSpriteFrame;
    private float mSpriteFps;
    
    
    // IDynamicActor: the names of its states; each blends to its state.
    IEnumerable<string> IDynamicActor.ListDynamicActions()
    {
        return mAnimationDict.Keys;
    }

    void IDynamicActor.DoAction(Dispatcher sender, string action)
    {
        BlendTo(action);
    }
    
    // Methods
    public void Pause(Dispatcher sender)
    {
        Pause();
    }

    public void Unpause(Dispatcher sender)
    {
        Unpause();
    }

    // While paused the states are not updated.
    public void Pause()
    {
        ++mPauseCount;
    }

    public void Unpause()
    {
        --mPauseCount;
    }

    public void BlendTo(string name)
    {
        BlendTo(mAnimationDict[name]);
    }

    public void BlendTo(IAnimationState nextAnimation)
    {
        BlendTo(nextAnimation, Layer.Base);
    }

    // The state starts on the layer; over its blend time from the state the layer played, a
    // TransitionState fades that one out and this one in; with no blend time it takes over at once.
    public void BlendTo(IAnimationState nextAnimation, Layer layer)
    {
        IAnimationState current = mCurrentAnimation[(int)layer];
        BlendTo(nextAnimation, layer, current != null && nextAnimation != current ? nextAnimation.GetBlendTime(current) : 0f);
    }

    void BlendTo(IAnimationState nextAnimation, Layer layer, float blendTime)
    {
        int index = (int)layer;
        IAnimationState current = mCurrentAnimation[index];
        if (nextAnimation == current)
        {
            return;
        }
        nextAnimation.SetLayer(index);
        nextAnimation.SetEnable(true);
        if (current != null && blendTime > 0f)
        {
            nextAnimation.ClearWeight();
            mCurrentAnimation[index] = new TransitionState(current, nextAnimation, blendTime);
        }
        else
        {
            if (current != null)
            {
                current.SetEnable(false);
                current.ClearWeight();
            }
            nextAnimation.SetWeight(1f);
            mCurrentAnimation[index] = nextAnimation;
        }
        if (layer == Layer.Base)
        {
            ChangeStateAnim(nextAnimation);
        }
    }

    public void SetTo(string name)
    {
        SetTo(mAnimationDict[name]);
    }

    public void SetTo(IAnimationState anim)
    {
        Stop(Layer.Base);
        BlendTo(anim, Layer.Base);
    }

    // The clip states by name, as the legacy animation's calls name them.
    public ClipState this[string name]
    {
        get
        {
            ClipState clip;
            mClips.TryGetValue(name, out clip);
            return clip;
        }
    }

    public Dictionary<string, ClipState> clips
    {
        get { return mClips; }
    }

    // The base layer's state (the one blended to).
    public ClipState currentClip
    {
        get { return mCurStateAnim as ClipState; }
    }

    public MonoBehaviour currentState
    {
        get { return mCurStateAnim != null ? mCurStateAnim.GetMonoBehaviour() : null; }
        set
        {
            if (value == null)
            {
                Stop(Layer.Base);
                mCurStateAnim = null;
            }
            else
            {
                BlendTo((IAnimationState)value);
            }
        }
    }

    public float NormalizedTime
    {
        get { return mCurStateAnim != null ? mCurStateAnim.GetNormalizedTime() : 0f; }
    }

    public void Play(string name)
    {
        SetTo(name);
    }

    public void Blend(string name)
    {
        BlendTo(name);
    }

    public void CrossFade(string name, float fadeLength)
    {
        BlendTo(mAnimationDict[name], Layer.Base, fadeLength);
    }

    // Plays the clip from its start, unless it plays already; while the clips are made unknown no
    // clip is found.
    public void selectClip(string name, PlayMode mode)
    {
        if (mClipsUnknown || (mCurStateAnim != null && mCurStateAnim.GetName() == name && mCurStateAnim.IsPlaying()))
        {
            return;
        }
        StopAllAnimation();
        SetTo(name);
    }

    public void unknownizeAllClips()
    {
        mClipsUnknown = true;
    }

    public void knownizeAllClips()
    {
        mClipsUnknown = false;
    }

    public void PlayAndHoldAnimation(string name)
    {
        SetTo(name);
    }

    public void StopAllAnimation()
    {
        for (int i = 0; i < kLayerCount; ++i)
        {
            Stop((Layer)i);
        }
    }

    // Runs every clip at its own speed times this.
    public void SetPlaybackSpeed(float speed)
    {
        foreach (KeyValuePair<ClipState, float> pair in mClipSpeeds)
        {
            pair.Key.speed = pair.Value * speed;
        }
    }

    // The player of a sprite set: its state's frame runs on at the frames per second it was set with.
    public static AnimationPlayer Create(SpriteSetAnimatior sprites)
    {
        AnimationPlayer player = sprites.GetComponent<AnimationPlayer>();
        return player != null ? player : sprites.gameObject.AddComponent<AnimationPlayer>();
    }

    public void SetState(AnimationCore.AnimationState state, float fps = 1f)
    {
        if (state != mSpriteState)
        {
            SetFrame(state, 0);
        }
        mSpriteFps = fps;
    }

    public AnimationCore.AnimationState GetState()
    {
        return mSpriteState;
    }

    public int GetAnimeFrame()
    {
        return (int)mSpriteFrame;
    }

    public void SetFrame(AnimationCore.AnimationState state, int frame)
    {
        mSpriteState = state;
        mSpriteFrame = frame;
    }

    public void Stop(Layer layer)
    {
        IAnimationState current = mCurrentAnimation[(int)layer];
        if (current == null)
        {
            return;
        }
        current.SetEnable(false);
        current.ClearWeight();
        mCurrentAnimation[(int)layer] = null;
    }

    // How many layers play a state; Stop() stops the highest of them.
    public int playCount
    {
        get
        {
            int count = 0;
            foreach (IAnimationState state in mCurrentAnimation)
            {
                if (state != null)
                {
                    ++count;
                }
            }
            return count;
        }
    }

    public void Stop()
    {
        for (int i = kLayerCount; i-- > 0;)
        {
            if (mCurrentAnimation[i] != null)
            {
                Stop((Layer)i);
                return;
            }
        }
    }

    public bool IsPlaying(string name)
    {
        foreach (IAnimationState state in mCurrentAnimation)
        {
            if (state != null && state.GetName() == name)
            {
                return true;
            }
        }
        return false;
    }

    // The base state is kept while disabled and played again when enabled; the first time, the
    // default animation plays.
    private void OnDisable()
    {
        mStoredStateAnim = mCurStateAnim;
        for (int i = 0; i < kLayerCount; ++i)
        {
            Stop((Layer)i);
        }
    }
    
    private void OnEnable()
    {
        if (mStoredStateAnim != null)
        {
            SetTo(mStoredStateAnim);
        }
        else if (!string.IsNullOrEmpty(defaultAnimation))
        {
            SetTo(defaultAnimation);
        }
    }

    private void InitializeState(Animation anim, IAnimationState state)
    {
        state.Initialize(anim);
        mAnimationDict[state.GetName()] = state;
        ClipState clip = state as ClipState;
        if (clip != null)
        {
            mClips[state.GetName()] = clip;
            mClipSpeeds[clip] = clip.speed;
        }
    }

    // Takes the states on it and below it by their names.
    protected override void Awake()
    {
        base.Awake();
        mCurrentAnimation = new IAnimationState[kLayerCount];
        mAnimationDict = new Dictionary<string, IAnimationState>();
        endingAnimsQueue = new List<IAnimationState>();
        mClips = new Dictionary<string, ClipState>();
        mClipSpeeds = new Dictionary<ClipState, float>();
        Animation anim = GetComponent<Animation>();
        foreach (IAnimationState state in GetComponentsInChildren<IAnimationState>(true))
        {
            InitializeState(anim, state);
        }
    }

    // Updates each layer's state; a finished transition leaves its target playing, a state that
    // names another next blends to it. Then the states that ended are announced.
    void Update()
    {
        if (mPauseCount > 0)
        {
            return;
        }
        mSpriteFrame += mSpriteFps * (timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime);
        for (int i = 0; i < kLayerCount; ++i)
        {
            IAnimationState current = mCurrentAnimation[i];
            if (current == null)
            {
                continue;
            }
            IAnimationState next = current.UpdateState(timeType);
            if (next == current)
            {
                continue;
            }
            if (current is TransitionState)
            {
                mCurrentAnimation[i] = next;
            }
            else
            {
                BlendTo(next, (Layer)i);
            }
        }
        foreach (IAnimationState anim in endingAnimsQueue.ToArray())
        {
            if (onAnimEnd != null)
            {
                onAnimEnd(anim);
            }
        }
        endingAnimsQueue.Clear();
    }

    void ChangeStateAnim(IAnimationState newAnim)
    {
        if (mCurStateAnim != null && onExit != null)
        {
            onExit(mCurStateAnim);
        }
        mCurStateAnim = newAnim;
        if (onEnter != null)
        {
            onEnter(newAnim);
        }
    }

    internal void NotifyAnimEnded(IAnimationState anim)
    {
        endingAnimsQueue.Add(anim);
    }
}
