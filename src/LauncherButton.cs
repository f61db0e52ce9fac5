using UnityEngine;

//? The "Launch Pad" - a big blue button that opens a tether socket then presses an onPressed event.  Used for Gizmo. Uses Cordy animation-hacking to rearrange ropes.
[AddComponentMenu("Gameplay/Launch Pad")]
public class LauncherButton: Dispatcher, IPressable {
    public Transform launchTarget;
    public float launchHeight;
    public float launchSpeed;
    public bool useCustomCameraAttribs;
    public CordyCamera.Attribs customCameraAttribs;
    
    public Transform buttonCap;
    public float extendDistance;
    public float extendTime;
    public float retractDelay;
    public float retractTime;
    
    public string switchMusicId;
    public event Callback onPressed;
    CordyCamera mCamera;
    SharedSoundFX mSfx;

    bool mPressed;

    void Start (){}


    public void Press(Dispatcher sender){}


    public void InitiateLaunch(Dispatcher sender = null){}
    
    public void Press(){}

    public bool CanPress(Collision presserCollision){
        return !mPressed;
    }

    public bool ShouldDisableOnPress(){
        return true;
    }
}
