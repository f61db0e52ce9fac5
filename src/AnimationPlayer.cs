using System;
using System.Collections.Generic;
using UnityEngine;
using Delegates;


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

    // Static fields
    private static int kLayerCount = 0;
    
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
    
    
    // IDynamicActor
    void IDynamicActor.DoAction(Dispatcher sender, string action)
    {
    }
    
    // Methods
    public void Pause(Dispatcher sender)
    {
    }

    public void Unpause(Dispatcher sender)
    {
    }

    public void Pause()
    {
    }

    public void Unpause()
    {
    }

    public void BlendTo(string name)
    {
    }

    public void BlendTo(IAnimationState nextAnimation)
    {
    }

    public void BlendTo(IAnimationState nextAnimation, Layer layer)
    {
    }

    public void SetTo(string name)
    {
    }

    public void SetTo(IAnimationState anim)
    {
    }

    public void Stop(Layer layer)
    {
    }

    private void OnDisable()
    {
    }
    
    private void OnEnable()
    {
    }

    private void InitializeState(Animation anim, IAnimationState state)
    {
    }

    protected override void Awake()
    {
    }

    void Update()
    {
    }

    void ChangeStateAnim(IAnimationState newAnim)
    {
    }

    internal void NotifyAnimEnded(IAnimationState anim)
    {
    }
}
