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
