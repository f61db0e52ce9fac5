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
        int index = (int)layer;
        IAnimationState current = mCurrentAnimation[index];
        if (nextAnimation == current)
        {
            return;
        }
        nextAnimation.SetLayer(index);
        nextAnimation.SetEnable(true);
        if (current != null && nextAnimation.GetBlendTime(current) > 0f)
        {
            nextAnimation.ClearWeight();
            mCurrentAnimation[index] = new TransitionState(current, nextAnimation);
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
    }

    // Takes the states on it and below it by their names.
    protected override void Awake()
    {
        base.Awake();
        mCurrentAnimation = new IAnimationState[kLayerCount];
        mAnimationDict = new Dictionary<string, IAnimationState>();
        endingAnimsQueue = new List<IAnimationState>();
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
