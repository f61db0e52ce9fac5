using System;
using UnityEngine;


/// <summary>
/// Representation of an animation that can be played by the 
/// <c cref="AnimationPlayer"/>.  It adjusts the weight of its blending animations based on 
/// an aiming vector and each animation clips aiming direction.
/// </summary>
public class AimState : ReloadableMonoBehaviour, IAnimationState
{
    /// <summary>
    /// Storage class for animation clips and their aim directions.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        public string nameOverride;
        public AnimationClip clip;
        public float degrees;

        internal AnimationState state;
    }
    
    // Public Fields
    public string overrideName;
    public float blendTime;
    public float degrees;
    public float speed;
    public float startTime;
    public WrapMode wrapMode;
    public AnimationData[] clips;
 
    // Private Fields
    private AnimationData mBase;
    private AnimationData mNext;
    private float mWeight;
    private int mEnabledCount;
    private float mTime;

    // The clips are in order of their aim: base is the last not above the aim in degrees, next the
    // first not below it (the first or last clip beyond their range).
    private void SetDegrees()
    {
        AnimationData b = clips[0], n = clips[0];
        foreach (AnimationData data in clips)
        {
            n = data;
            if (data.degrees >= degrees)
            {
                break;
            }
            b = data;
        }
        SetBaseNext(b, n);
    }

    // The weight goes to the two clips, each the more the nearer its aim is to the aim.
    private void SetBaseNext(AnimationData b, AnimationData n)
    {
        foreach (AnimationData data in clips)
        {
            data.state.weight = 0f;
        }
        mBase = b;
        mNext = n;
        float blend = Mathf.InverseLerp(b.degrees, n.degrees, degrees);
        mBase.state.weight += (1f - blend) * mWeight;
        mNext.state.weight += blend * mWeight;
    }

    #region IAnimationState Implementation
    // Adds each clip to the animation under its name; the states' times are set from here.
    void IAnimationState.Initialize(Animation animation)
    {
        foreach (AnimationData data in clips)
        {
            string name = string.IsNullOrEmpty(data.nameOverride) ? data.clip.name : data.nameOverride;
            if (animation[name] == null)
            {
                animation.AddClip(data.clip, name);
            }
            data.state = animation[name];
            data.state.wrapMode = wrapMode;
            data.state.speed = 0f;
        }
        ((IAnimationState)this).ClearWeight();
    }

    string IAnimationState.GetName()
    {
        return string.IsNullOrEmpty(overrideName) ? name : overrideName;
    }
    
    void IAnimationState.ClearWeight()
    {
        mWeight = 0f;
        foreach (AnimationData data in clips)
        {
            data.state.weight = 0f;
        }
    }
    
    void IAnimationState.SetWeight(float weight)
    {
        mWeight = weight;
        SetDegrees();
    }

    // The clips run together at the speed, looping or holding at the end by the wrap mode.
    IAnimationState IAnimationState.UpdateState(TimeCategory timeType)
    {
        mTime += speed * (timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime);
        float length = ((IAnimationState)this).GetLength();
        mTime = wrapMode == WrapMode.Loop ? Mathf.Repeat(mTime, length) : Mathf.Min(mTime, length);
        foreach (AnimationData data in clips)
        {
            data.state.time = mTime;
        }
        SetDegrees();
        return this;
    }

    float IAnimationState.GetBlendTime(IAnimationState previousState)
    {
        return blendTime;
    }
    
    // Counted, as a state can be in two blends at once. Starting, it goes back to its start time.
    void IAnimationState.SetEnable(bool enable)
    {
        bool wasEnabled = mEnabledCount > 0;
        mEnabledCount += enable ? 1 : -1;
        if (!wasEnabled && mEnabledCount > 0)
        {
            mTime = startTime;
        }
        foreach (AnimationData data in clips)
        {
            data.state.enabled = mEnabledCount > 0;
            data.state.time = mTime;
        }
    }

    bool IAnimationState.IsPlaying()
    {
        return wrapMode == WrapMode.Loop || mTime < ((IAnimationState)this).GetLength();
    }
    
    void IAnimationState.SetNormalizedTime(float time)
    {
        mTime = time * ((IAnimationState)this).GetLength();
        foreach (AnimationData data in clips)
        {
            data.state.time = mTime;
        }
    }

    float IAnimationState.GetNormalizedTime()
    {
        return mTime / ((IAnimationState)this).GetLength();
    }

    float IAnimationState.GetTime()
    {
        return mTime;
    }

    float IAnimationState.GetLength()
    {
        return clips[0].clip.length;
    }

    IAnimationState IAnimationState.GetNextState()
    {
        return null;
    }
    
    void IAnimationState.SetLayer(int layer)
    {
        foreach (AnimationData data in clips)
        {
            data.state.layer = layer;
        }
    }

    float IAnimationState.GetCurrentWeight()
    {
        return mWeight;
    }

    MonoBehaviour IAnimationState.GetMonoBehaviour()
    {
        return this;
    }
    #endregion
}
