using UnityEngine;
using System.Collections;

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

    void Start (){
        mCamera = CordyCamera.Inst;
        mSfx = GetComponent<SharedSoundFX>();
    }


    public void Press(Dispatcher sender){
        Press();
    }


    // The player leaves on an arc that tops out launchHeight above the higher of its start and the
    // target and comes down on launchTarget.
    public void InitiateLaunch(Dispatcher sender = null){
        if (!string.IsNullOrEmpty(switchMusicId)) {
            Jukebox.Inst.PlayMusic(switchMusicId);
        }
        Rigidbody body = Core.Logic.character.GetComponent<Rigidbody>();
        float g = -Physics.gravity.y;
        Vector3 from = body.position;
        Vector3 to = launchTarget.position;
        float apex = Mathf.Max(from.y, to.y) + launchHeight;
        float up = Mathf.Sqrt(2 * g * (apex - from.y));
        float time = up / g + Mathf.Sqrt(2 * (apex - to.y) / g);
        body.isKinematic = false;
        body.velocity = new Vector3((to.x - from.x) / time, up, (to.z - from.z) / time);
    }
    
    // Once pressed, the cap extends over extendTime, onPressed goes out and the launch begins; after
    // retractDelay the cap comes back over retractTime and the pad can be pressed again.
    public void Press(){
        if (mPressed) {
            return;
        }
        mPressed = true;
        if (mSfx != null) {
            mSfx.Play();
        }
        StartCoroutine(PressCoro());
    }

    IEnumerator PressCoro(){
        Vector3 rest = buttonCap.localPosition;
        Vector3 extended = rest + Vector3.up * extendDistance;
        yield return StartCoroutine(MoveCap(rest, extended, extendTime));
        if (onPressed != null) {
            onPressed(this);
        }
        InitiateLaunch();
        yield return new WaitForSeconds(retractDelay);
        yield return StartCoroutine(MoveCap(extended, rest, retractTime));
        mPressed = false;
    }

    IEnumerator MoveCap(Vector3 from, Vector3 to, float time){
        for (float t = 0; t < time; t += Time.deltaTime) {
            buttonCap.localPosition = Vector3.Lerp(from, to, t / time);
            yield return null;
        }
        buttonCap.localPosition = to;
    }

    public bool CanPress(Collision presserCollision){
        return !mPressed;
    }

    public bool ShouldDisableOnPress(){
        return true;
    }
}
