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

    private void SetDegrees()
    {
    }

    private void SetBaseNext(AnimationData b, AnimationData n)
    {
    }

    #region IAnimationState Implementation
    void IAnimationState.Initialize(Animation animation)
    {
    }
    
    void IAnimationState.ClearWeight()
    {
    }
    
    void IAnimationState.SetWeight(float weight)
    {
    }
    
    void IAnimationState.SetEnable(bool enable)
    {
    }
    
    void IAnimationState.SetNormalizedTime(float time)
    {
    }
    
    void IAnimationState.SetLayer(int layer)
    {
    }
    #endregion
}
