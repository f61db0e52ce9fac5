using UnityEngine;


class TransitionState : IAnimationState
{
    private IAnimationState mFrom, mTo;
    private float mCurrent, mDuration, mWeight;

    // Fades from one state to the other over the blend time (the other's blend time from it, or a cross-fade's).
    public TransitionState(IAnimationState from, IAnimationState to, float duration)
    {
        mFrom = from;
        mTo = to;
        mCurrent = 0f;
        mDuration = duration;
        mWeight = 1f;
    }

    public void Initialize(Animation animation)
    {
    }

    public string GetName()
    {
        return mTo.GetName();
    }

    public void ClearWeight()
    {
        mWeight = 0f;
        mFrom.ClearWeight();
        mTo.ClearWeight();
    }

    // Its weight is shared: the part of the blend time gone to the state it goes to, the rest to
    // the one it leaves.
    public void SetWeight(float weight)
    {
        mWeight = weight;
        float blend = Mathf.Clamp01(mCurrent / mDuration);
        mFrom.SetWeight((1f - blend) * weight);
        mTo.SetWeight(blend * weight);
    }

    // Both states play on while it blends; when the blend time is over, the state it left stops
    // and the one it went to stays.
    public IAnimationState UpdateState(TimeCategory timeType)
    {
        mCurrent += timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime;
        SetWeight(mWeight);
        mFrom.UpdateState(timeType);
        mTo.UpdateState(timeType);
        if (mCurrent < mDuration)
        {
            return this;
        }
        mFrom.SetEnable(false);
        mFrom.ClearWeight();
        return mTo;
    }

    public float GetBlendTime(IAnimationState previousState)
    {
        return mTo.GetBlendTime(previousState);
    }

    public void SetEnable(bool enable)
    {
        mFrom.SetEnable(enable);
        mTo.SetEnable(enable);
    }

    public bool IsPlaying()
    {
        return mTo.IsPlaying();
    }

    public void SetNormalizedTime(float time)
    {
        mTo.SetNormalizedTime(time);
    }

    public float GetNormalizedTime()
    {
        return mTo.GetNormalizedTime();
    }

    public float GetTime()
    {
        return mTo.GetTime();
    }

    public float GetLength()
    {
        return mTo.GetLength();
    }

    public IAnimationState GetNextState()
    {
        return mTo.GetNextState();
    }

    public void SetLayer(int layer)
    {
        mFrom.SetLayer(layer);
        mTo.SetLayer(layer);
    }

    public float GetCurrentWeight()
    {
        return mWeight;
    }

    public MonoBehaviour GetMonoBehaviour()
    {
        return mTo.GetMonoBehaviour();
    }
}
