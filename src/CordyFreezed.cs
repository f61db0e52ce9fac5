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
    }

    public void Unfreeze(Dispatcher dispatcher)
    {
    }

    public void EnableFreeze(bool flag, FreezeTrigger trigger)
    {
    }

    public MonoBehaviour AsBehaviour
    {
        get { return this; }
    }

    public bool CanEnterController(ICordyController previousController)
    {
        return true;
    }

    public bool CanLeaveController(ICordyController nextController)
    {
        return true;
    }

    public void InitializeController(Cordy cordy)
    {
    }

    public void EnterController(ICordyController previousController)
    {
    }

    public void FixedUpdateController()
    {
    }

    public void LeaveController(ICordyController nextController)
    {
    }
}
