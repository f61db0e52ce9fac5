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
    public void Initialize(Animation animation)
    {
    }

    public void ClearWeight()
    {
    }

    [NotSignal]
    public void SetWeight(float weight)
    {
    }

    private void GetNextLowAndHigh(out int low, out int high)
    {
        low = 0;
        high = 0;
    }

    public void SetEnable(bool enable)
    {
    }

    [NotSignal]
    public void SetNormalizedTime(float time)
    {
    }

    public void SetLayer(int layer)
    {
    }
    #endregion
}
