/*
 * Holds the player still. Freezes are counted: the first one forces this controller in, and
 * releasing the last one forces the walk controller back. While in charge, it clears the player's
 * velocity on entering and on every fixed step.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Runtime;
using System;


public class CordyFreezed : ReloadableMonoBehaviour, ICordyController, IFreezable
{
    public event Delegates.Action onFreezed;

    public float groundCheck;
    public float groundStickSpeed;
    
    private Cordy mCordy;
    private int mFreezeCount;
    private FreezeTrigger mTrigger;
    private bool mInputWasEnabled;

    public void Freeze(Dispatcher dispatcher)
    {
        EnableFreeze(true, null);
    }

    public void Unfreeze(Dispatcher dispatcher)
    {
        EnableFreeze(false, null);
    }

    public void EnableFreeze(bool flag, FreezeTrigger trigger)
    {
        if (flag)
        {
            // For example, two Freeze calls followed by one Unfreeze keep the player frozen.
            if (mFreezeCount++ == 0)
            {
                mTrigger = trigger;
                mCordy.RequestController(this, true);
            }
        }
        else if (mFreezeCount > 0 && --mFreezeCount == 0)
        {
            mTrigger = null;
            mCordy.RequestController(mCordy.controller_walk, true);
        }
    }


    public void InitializeController(Cordy cordy)
    {
        mCordy = cordy;
    }

    public void EnterController(ICordyController previousController)
    {
        enabled = true;
        mCordy.ClearVelocity();

        // Raised on each entry, even when the freeze count was already above zero.
        if (onFreezed != null)
            onFreezed();
    }

    public void FixedUpdateController()
    {
        mCordy.ClearVelocity();
    }

    public void LeaveController(ICordyController nextController)
    {
        enabled = false;
    }
}
