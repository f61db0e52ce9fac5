using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic.Extensions;


public class CordyInput : ReloadableMonoBehaviour
{
    public static CordyInput Inst;

    public float accelerometerFactor;
    public float accelerometerCurve;
    public float accelerometerMax;
    public float accelerometerEase;
    public float accelerometerEase2;
    public float accelerometerDeadzone;
    public float lowpassEasing;
    public float jerkFactor;
    
    [System.NonSerialized] public float inputLockTime;
    [System.NonSerialized] public bool raceStartHack;

    private Cordy mCordy;
    private CordyJump mJump;
    private CordyCamera mCordyCam;
    private Camera mCam;
    private Transform mCamRoot;
    private ITouchable mCachedBestTouchTarget;
    private float lastNonzeroSelectionTwist;
    private float prevVerticalAxis;
    private CoroutineHandle rawCalibrateCoro;
    private List<SpendTarget> spendTargets;
    private bool accelerationFlipped;
    private bool viewFlipped;
    private bool smoothWorldTouchPosValid;
    private int nPrevSliderTouches;

    public void EnableInput(Dispatcher sender)
    {

    }

    public void DisableInput(Dispatcher sender)
    {

    }

    public void ShowRaceStartInput(Dispatcher sender)
    {

    }

    public void HideRaceStartInput(Dispatcher sender)
    {

    }

    public void PushSpendTarget(SpendTarget target)
    {

    }

    public void PopSpendTarget(SpendTarget target)
    {

    }

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    void Start()
    {
    }

    void OnCordyStarted(Cordy c)
    {
    }

    public void CalibrateAccelerometer(bool redefineDown)
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnTouchEnd(TouchRef touch)
    {

    }

    public void Cleanup()
    {

    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation)
    {
      
    }
}
