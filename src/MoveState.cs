using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Representation of an animation that can be played by the <c cref="AnimationPlayer" />.
/// </summary>
public class MoveState : ReloadableMonoBehaviour, IAnimationState
{
    /// <summary>
    /// Storage class for animation clips and their speeds and completion quotients.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        public string nameOverride;
        public AnimationClip clip;
        public float speed;

        [HideInInspector]
        public float normalizedSpeed;
    }


    // Public Fields
    public string stateName;
    public float speed;
    public float defaultBlendtime;
    public BlendData[] blendData;
    public AnimationData[] animations;

    // Private Fields
    private AnimationState[] mAnimationStates;
    private int mAnimationCount;
    private float mWeight;
    private bool mEnabled;
    private int mEnableCount;
    private int mLow;
    private int mHigh;
    private float mNormalizedTime;
    private Dictionary<string, BlendData> mBlendDict;

    #region IAnimationState Implementation
    // Adds each clip to the animation under its name, looping; the states' times are set from
    // here. A clip's normalized speed is how much of it plays in a second.
    public void Initialize(Animation animation)
    {
        mBlendDict = new Dictionary<string, BlendData>();
        foreach (BlendData data in blendData ?? new BlendData[0])
        {
            mBlendDict[data.from] = data;
        }
        mAnimationCount = animations.Length;
        mAnimationStates = new AnimationState[mAnimationCount];
        for (int i = 0; i < mAnimationCount; ++i)
        {
            AnimationData data = animations[i];
            string name = string.IsNullOrEmpty(data.nameOverride) ? data.clip.name : data.nameOverride;
            if (animation[name] == null)
            {
                animation.AddClip(data.clip, name);
            }
            mAnimationStates[i] = animation[name];
            mAnimationStates[i].wrapMode = WrapMode.Loop;
            mAnimationStates[i].speed = 0f;
            data.normalizedSpeed = 1f / data.clip.length;
        }
        ClearWeight();
    }

    public string GetName()
    {
        return stateName;
    }

    public void ClearWeight()
    {
        mWeight = 0f;
        foreach (AnimationState state in mAnimationStates)
        {
            state.weight = 0f;
        }
    }

    // The weight goes to the two clips whose speeds are either side of the state's speed, each the
    // more the nearer its speed.
    [NotSignal]
    public void SetWeight(float weight)
    {
        mWeight = weight;
        foreach (AnimationState state in mAnimationStates)
        {
            state.weight = 0f;
        }
        GetNextLowAndHigh(out mLow, out mHigh);
        float blend = Mathf.InverseLerp(animations[mLow].speed, animations[mHigh].speed, speed);
        mAnimationStates[mLow].weight += (1f - blend) * weight;
        mAnimationStates[mHigh].weight += blend * weight;
    }

    // The clips are in order of speed: low is the last not faster than the state's speed, high the
    // first not slower (the slowest or fastest clip beyond their range).
    private void GetNextLowAndHigh(out int low, out int high)
    {
        low = 0;
        high = 0;
        for (int i = 0; i < mAnimationCount; ++i)
        {
            high = i;
            if (animations[i].speed >= speed)
            {
                break;
            }
            low = i;
        }
    }

    // The clips run in step, as fast as the blend of the two weighted ones.
    public IAnimationState UpdateState(TimeCategory timeType)
    {
        SetWeight(mWeight);
        float blend = Mathf.InverseLerp(animations[mLow].speed, animations[mHigh].speed, speed);
        float rate = Mathf.Lerp(animations[mLow].normalizedSpeed, animations[mHigh].normalizedSpeed, blend);
        SetNormalizedTime(Mathf.Repeat(mNormalizedTime + rate * (timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime), 1f));
        return this;
    }

    public float GetBlendTime(IAnimationState previousState)
    {
        BlendData data;
        return mBlendDict.TryGetValue(previousState.GetName(), out data) ? data.duration : defaultBlendtime;
    }

    public void SetEnable(bool enable)
    {
        mEnableCount += enable ? 1 : -1;
        mEnabled = mEnableCount > 0;
        foreach (AnimationState state in mAnimationStates)
        {
            state.enabled = mEnabled;
        }
    }

    public bool IsPlaying()
    {
        return mEnabled;
    }

    [NotSignal]
    public void SetNormalizedTime(float time)
    {
        mNormalizedTime = time;
        foreach (AnimationState state in mAnimationStates)
        {
            state.normalizedTime = time;
        }
    }

    public float GetNormalizedTime()
    {
        return mNormalizedTime;
    }

    public float GetTime()
    {
        return mNormalizedTime * GetLength();
    }

    public float GetLength()
    {
        return mAnimationStates[mLow].length;
    }

    public IAnimationState GetNextState()
    {
        return null;
    }

    public void SetLayer(int layer)
    {
        foreach (AnimationState state in mAnimationStates)
        {
            state.layer = layer;
        }
    }

    public float GetCurrentWeight()
    {
        return mWeight;
    }

    public MonoBehaviour GetMonoBehaviour()
    {
        return this;
    }
    #endregion
}
