using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A representation of <c cref="AnimationPlayer">AnimationPlayer's</c> single animation clip that it can manipulate.
/// </summary>
public class ClipState : DynamicDispatcher, IAnimationState
{
    /// <summary>
    /// Storage class for events from a <c cref="ClipState">ClipState's</c> animation clip.
    /// </summary>
    [Serializable]
    public class EventData
    {
        public string eventName;
        public float time;
    }

    // Public fields
    public string overwriteName;
    public AnimationClip clip;
    public WrapMode wrapMode;
    public float speed;
    public Transform mixingTransform;
    public AnimationBlendMode blendMode;
    public float defaultBlendTime;
    public string nextAnimation;
    public BlendData[] blendData;
    public float time;
    public float startTime;
    public EventData[] eventData;

    // Private fields
    private AnimationState mAnimationState;
    private int mEnableCount;
    private Dictionary<string, BlendData> mBlendDict;

    private float mTime;
    private bool mUpdated = false;
    private bool mSkipNotify = false;

    // Events
    public event Delegates.Action<ClipState> onStart;

    public event Delegates.Action<ClipState> onEnd;

    // Methods
    // Adds its clip to the animation under its name. The state's time is set from here, so the
    // animation does not run it on by itself.
    public void Initialize(Animation animation)
    {
        mBlendDict = new Dictionary<string, BlendData>();
        foreach (BlendData data in blendData ?? new BlendData[0])
        {
            mBlendDict[data.from] = data;
        }
        string name = GetName();
        if (animation[name] == null)
        {
            animation.AddClip(clip, name);
        }
        mAnimationState = animation[name];
        mAnimationState.wrapMode = wrapMode;
        mAnimationState.blendMode = blendMode;
        mAnimationState.speed = 0f;
        if (mixingTransform != null)
        {
            mAnimationState.AddMixingTransform(mixingTransform);
        }
        ClearWeight();
    }

    public string GetName()
    {
        return string.IsNullOrEmpty(overwriteName) ? clip.name : overwriteName;
    }

    public void ClearWeight()
    {
        mAnimationState.weight = 0f;
    }

    [NotSignal]
    public void SetWeight(float weight)
    {
        mAnimationState.weight = weight;
    }

    // Runs the time on at its speed, sends the outputs of the events it passes, and loops or holds
    // at the end by its wrap mode. Reaching the end of a clip that does not loop is told once;
    // then the state named next takes over.
    public IAnimationState UpdateState(TimeCategory timeType)
    {
        float previous = mTime;
        mTime += speed * (timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime);
        foreach (EventData data in eventData ?? new EventData[0])
        {
            if (previous < data.time && data.time <= mTime)
            {
                SendOutput(data.eventName);
            }
        }
        if (wrapMode == WrapMode.Loop)
        {
            mTime = Mathf.Repeat(mTime, GetLength());
        }
        else if (wrapMode != WrapMode.PingPong)
        {
            mTime = Mathf.Min(mTime, GetLength());
        }
        mAnimationState.time = mTime;

        if (IsPlaying())
        {
            return this;
        }
        if (!mSkipNotify)
        {
            mSkipNotify = true;
            if (onEnd != null)
            {
                onEnd(this);
            }
            AnimationPlayer player = GetComponentInParent<AnimationPlayer>();
            if (player != null)
            {
                player.NotifyAnimEnded(this);
            }
        }
        IAnimationState next = GetNextState();
        return next != null ? next : this;
    }

    public float GetBlendTime(IAnimationState previousState)
    {
        BlendData data;
        return mBlendDict.TryGetValue(previousState.GetName(), out data) ? data.duration : defaultBlendTime;
    }

    // Counted, as a state can be in two blends at once. Starting, it goes back to its start time.
    public void SetEnable(bool enable)
    {
        bool wasEnabled = mEnableCount > 0;
        mEnableCount += enable ? 1 : -1;
        mAnimationState.enabled = mEnableCount > 0;
        if (!wasEnabled && mEnableCount > 0)
        {
            mTime = startTime;
            mAnimationState.time = mTime;
            mSkipNotify = false;
            if (onStart != null)
            {
                onStart(this);
            }
        }
    }

    public bool IsPlaying()
    {
        return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || mTime < GetLength();
    }

    [NotSignal]
    public void SetNormalizedTime(float time)
    {
        mTime = time * GetLength();
        mAnimationState.time = mTime;
    }

    public float GetNormalizedTime()
    {
        return mTime / GetLength();
    }

    public float GetTime()
    {
        return mTime;
    }

    public float GetLength()
    {
        return clip.length;
    }

    public float length
    {
        get { return GetLength(); }
    }

    public float duration
    {
        get { return GetLength(); }
    }

    // The state named next, among the states of its player.
    public IAnimationState GetNextState()
    {
        if (string.IsNullOrEmpty(nextAnimation))
        {
            return null;
        }
        foreach (IAnimationState state in GetComponentInParent<AnimationPlayer>().GetComponentsInChildren<IAnimationState>(true))
        {
            if (state.GetName() == nextAnimation)
            {
                return state;
            }
        }
        return null;
    }

    public void SetLayer(int layer)
    {
        mAnimationState.layer = layer;
    }

    public float GetCurrentWeight()
    {
        return mAnimationState.weight;
    }

    public MonoBehaviour GetMonoBehaviour()
    {
        return this;
    }
}
