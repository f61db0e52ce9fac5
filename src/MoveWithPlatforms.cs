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
    public void Disable(bool transferVelocity = false)
    {
        // The platform's last step of motion goes on as the body's own velocity.
        if (transferVelocity && activePlatform != null && Time.deltaTime > 0)
        {
            mBody.velocity += (activePlatform.position - mLastPlatformPosition) / Time.deltaTime;
        }
        moveWithPlatforms = false;
        activePlatform = nextActivePlatform = null;
    }
	public void Enable()
    {
        moveWithPlatforms = true;
    }

    // NOTE: When a platform segments and we're still standing on it, we need our reference to the platform to update.
    public void OnColliderBecameInvalid(Transform colliderTransform)
    {
        if (activePlatform == colliderTransform || nextActivePlatform == colliderTransform)
        {
            activePlatform = nextActivePlatform = null;
        }
    }

    void Start ()
    {
        PostAwake();
    }
    
    void PostAwake()
    {
        OnRestart();
    }

    // Carries the body by the platform's motion since the last frame (and its turn about the
    // vertical), and lets go of a platform the body is plainly falling away from.
    void Update ()
    {
        if (!moveWithPlatforms || nextActivePlatform == null)
        {
            return;
        }
        if (activePlatform != nextActivePlatform)
        {
            activePlatform = nextActivePlatform;
            mLastPlatformPosition = activePlatform.position;
            mLastPlatformRotation = activePlatform.rotation;
            return;
        }

        Vector3 carried = activePlatform.position - mLastPlatformPosition;
        if (rotateWithPlatforms)
        {
            Quaternion turn = activePlatform.rotation * Quaternion.Inverse(mLastPlatformRotation);
            carried += turn * (mBodyTransform.position - mLastPlatformPosition) - (mBodyTransform.position - mLastPlatformPosition);
            mBodyTransform.rotation = Quaternion.Euler(0, turn.eulerAngles.y, 0) * mBodyTransform.rotation;
        }
        mBodyTransform.position += carried;
        mLastPlatformPosition = activePlatform.position;
        mLastPlatformRotation = activePlatform.rotation;

        bool fallingFast = -mBody.velocity.y > assumeFallingIfSpeedExceeds;
        if (!fallingFast || Time.time - timeLastLanded < fallingSpeedCheckGracePeriodSinceLandingOnPlatform)
        {
            mFalling = false;
        }
        else if (!mFalling)
        {
            mFalling = true;
            timeLastStartedFalling = Time.time;
        }
        else if (Time.time - timeLastStartedFalling > fallingSpeedCheckTime)
        {
            activePlatform = nextActivePlatform = null;
        }
    }

    // Standing on a conveyor with friction, which carries the body along.
    public bool hasFrictionPlatform
    {
        get { return activeConveyor != null && !isFrictionlessFloor; }
    }

    // Carries the body along the conveyor's x axis at its belt speed.
    public void UpdateMove(float deltaTime)
    {
        mBodyTransform.position += activeConveyor.transform.right * activeConveyor.motionSpeed * activeConveyor.autoScrollUVsFactor * deltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        SetFloor(collision.transform);
    }
    
    // The floor the body now stands on, and the conveyor it is part of, if any.
    public void SetFloor(Transform t)
    {
        nextActivePlatform = t;
        activeConveyor = t == null ? null : t.GetComponentInParent<Conveyor>();
        timeLastLanded = Time.time;
        mFalling = false;
    }
    
    Transform root;
    Rigidbody mBody;
    Transform mBodyTransform;
    Vector3 mLastPlatformPosition;
    Quaternion mLastPlatformRotation;
    
    void Awake()
    {
        root = transform.root;
        mBody = GetComponentInParent<Rigidbody>();
        mBodyTransform = mBody.transform;
    }

    void OnRestart(bool firstTime = true)
    {
        activePlatform = nextActivePlatform = null;
        activeConveyor = null;
        mFalling = false;
    }

}
