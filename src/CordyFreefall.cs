using UnityEngine;


public class CordyFreefall : ReloadableMonoBehaviour, ICordyController
{
    public float airControl;
    public float airControlMaxSpeed;
    public float airControlDragFactor;
    
    private Cordy mCordy;
    private CordyJump mJump;
    private float mFallTime;
    private float mMaxFallSpeed;
    private float mTimeSinceBreak;
    private bool mFluttering;
    private bool mBeingLaunched;
    private float prevYVel;

    public bool IsLaunched
    {
        set
        {
        }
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

    void AddAdditionalGravityInAir()
    {
    }
}
