using UnityEngine;


class TransitionState : IAnimationState
{
    private IAnimationState mFrom, mTo;
    private float mCurrent, mDuration, mWeight;

    public TransitionState(IAnimationState from, IAnimationState to)
    {
    }

    public void Initialize(Animation animation)
    {
    }

    public void ClearWeight()
    {
    }

    public void SetWeight(float weight)
    {
    }

    public void SetEnable(bool enable)
    {
    }

    public void SetNormalizedTime(float time)
    {
    }

    public void SetLayer(int layer)
    {
    }
}
