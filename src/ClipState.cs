using System;
using System.Collections.Generic;
using UnityEngine;
using Delegates;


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
}
