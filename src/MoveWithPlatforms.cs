using UnityEngine;

public class MoveWithPlatforms : ReloadableMonoBehaviour
{
    public bool moveWithPlatforms = true;

    public bool rotateWithPlatforms = true;

    public bool generateImpulses  = true;
    
    public float assumeFallingIfSpeedExceeds = 10000.0f;
    
    Transform activePlatform;
    Transform nextActivePlatform;
    Conveyor activeConveyor;
    bool mFalling;
    float timeLastLanded;
    float timeLastStartedFalling;
    
    bool isFrictionlessFloor;
    
    public const float fallingSpeedCheckGracePeriodSinceLandingOnPlatform = 0.5f; // If we fall for longer than this, we probably fell off something.
    public const float fallingSpeedCheckTime = 0.125f; // If this percentage of a second elapses while we're falling faster than 'assumeFallingIfSpeedExceeds', we probably fell off something.
    
    //? Choose whether or not to move with the ground (set in Awake when melee changes levels)
    public void Disable(bool transferVelocity = false){}
	public void Enable(){}

    // NOTE: When a platform segments and we're still standing on it, we need our reference to the platform to update.
    public void OnColliderBecameInvalid(Transform colliderTransform) {}

    void Start () {}
    
    void PostAwake(){}

    void Update () {}

    void OnCollisionEnter(Collision collision) {}
    
    public void SetFloor(Transform t){}
    
    Transform root;
    Rigidbody mBody;
    Transform mBodyTransform;
    
    void Awake(){}

    void OnRestart(bool firstTime = true){}

}
