/*
 * Holds the run state of one sequenced enumerator: optional target, waits on a time or another
 * handle, its SequenceType, and zombie, finished and paused flags. Zombify marks the handle and,
 * through the chain of wait sequences, every handle it waits on. A coroutine the engine runs for a
 * behaviour converts to a handle, which stops it when cancelled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineHandle
{
    internal GameObject mTarget;
    internal bool mHasTarget;
    internal IEnumerator mFunction;
    internal CoroutineHandle mWaitSequence;
    internal float mWaitTime;
    internal bool mWaiting;
    internal bool mWaitingForTime;
    internal bool mWaitingForSequence;
    internal SequenceType mType;
    internal bool mZombie;
    internal bool mFinished;
    internal bool mPaused;
    internal Coroutine mCoroutine;

    public CoroutineHandle( GameObject target, IEnumerator function, SequenceType type )
    {
        Throw.IfNullAndDebugBreak(function != null);
        // bail if the target isn't active
        if( target != null && !target.activeInHierarchy ){ 
            return;
        }



        mTarget = target;
        mHasTarget = ( target != null );
        mFunction = function;
        mWaitSequence = null;
        mWaitTime = 0.0f;
        mWaiting = false;
        mWaitingForTime = false;
        mWaitingForSequence = false;
        mType = type;
        mZombie = false;
        mFinished = false;
        mPaused = false;
    }

    private CoroutineHandle( Coroutine coroutine )
    {
        mCoroutine = coroutine;
    }

    /// <summary>
    /// Holds a coroutine started with StartCoroutine, so that it stops when the handle is cancelled.
    /// </summary>
    public static implicit operator CoroutineHandle( Coroutine coroutine )
    {
        return coroutine == null ? null : new CoroutineHandle( coroutine );
    }

    public void Pause( bool pause )
    {
        mPaused = pause;
    }

    /// <summary>
    /// Running: it has an enumerator that has neither finished nor been stopped.
    /// </summary>
    public bool IsValid
    {
        get { return mFunction != null && !mZombie && !mFinished; }
    }

    /// <summary>
    /// Running and not paused.
    /// </summary>
    public bool IsActive
    {
        get { return IsValid && !mPaused; }
    }

    /// <summary>
    /// Ends any wait and any pause, so the next update steps the enumerator.
    /// </summary>
    public void Continue()
    {
        mPaused = false;
        mWaiting = false;
        mWaitingForTime = false;
        mWaitingForSequence = false;
        mWaitSequence = null;
        mWaitTime = 0.0f;
    }

    /// <summary>
    /// Stops the handle and the chain it waits on; its sequence drops it on its next update.
    /// </summary>
    public void Cancel()
    {
        Zombify();
    }

    public void Stop()
    {
        Zombify();
    }

    public void Release()
    {
        Zombify();
    }

    public void Discard()
    {
        Zombify();
    }

    /// <summary>
    /// Runs the enumerator as a game-time sequence of UpdateMgr, with no target.
    /// </summary>
    public static CoroutineHandle Run( IEnumerator function )
    {
        CoroutineHandle handle = null;
        UpdateMgr.Inst.StartSequence( ref handle, null, function );
        return handle;
    }

    /// <summary>
    /// Stops the handle that runs for the object, if any, and clears the reference.
    /// </summary>
    public static void DestroyIn( GameObject owner, ref CoroutineHandle handle )
    {
        if ( handle != null )
        {
            handle.Cancel();
            handle = null;
        }
    }

    private void Zombify()
    {
        mZombie = true;

        // the engine stops a coroutine by its Coroutine; UpdateMgr, which runs the sequences, asks it
        if ( mCoroutine != null )
        {
            UpdateMgr.Inst.StopCoroutine( mCoroutine );
        }

        // zombie out the wait sequences too

        if ( mWaitSequence != null )
        {
            mWaitSequence.Zombify();
        }

        // we could do a make zombie thing on the function object if we wanted to
        // guarantee above behavior (right now it's reasonably certain no one else
        // will take reference to same function object)
    }
}
