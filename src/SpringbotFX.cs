using System;
using UnityEngine;

public class SpringbotFX : ReloadableMonoBehaviour {
    Transform root;
    Rigidbody mBody;

    // Parts of the guy, eg. the main body.
    Rig mRig;  // rig is base+rotator.

    /// The various animation clips available.
    // Needs to be shared: player and bot behind rig.
    ClipState idleAnim, leftAnim, rightAnim;
    Anim faceFlash;

    // Disent the leg.
    Transform bodyJoint;
    Transform legLJoint;
    Transform legRJoint;

    // Dynamic members for the bot (name idiosyncracy).
    bool stomped;
    float downAmount;
    int curAnim;
    bool stompedDone;
    float lastRealtime;

    // AI folks.
    float walkAcc;
    float stoppedTimer;
    float timeCounter;
    float curThresh;

    public bool activeAI;
    public float cooldownTime;
    public float minWalkAcceleration;
    public float maxWalkAcceleration;
    public float minTimeBetweenChanges;
    public float maxTimeBetweenChanges;

    void Awake() {
        root = transform;

        legLJoint = root.Find("base/legL_joint");
        legRJoint = root.Find("base/legR_joint");
        bodyJoint = root.Find("base/body_joint");

        mBody = GetComponent<Rigidbody>();
        mRig = GetComponent<Rig>();
    }

    void Start() {
        faceFlash = gameObject.GetComponentInChildren<Anim>();
        idleAnim = mRig.GetComponent<AnimationPlayer>()["Bounce"];
        if (activeAI && Cordy.Inst != null) {
            mRig.GetComponent<AnimationPlayer>().CrossFade("Bounce", 0.25f);
        }
        leftAnim = mRig.GetComponent<AnimationPlayer>()["Left"];
        rightAnim = mRig.GetComponent<AnimationPlayer>()["Right"];
        curAnim = 1;
    }

    void LateUpdate() {
        Quaternion newRot;

        if (curAnim == 2) {
            float t = lastRealtime;
            float speed = (Time.realtimeSinceStartup - t) / Time.deltaTime;
            if (Time.deltaTime > 0 && speed > 50) {
                downAmount += (speed - 50) / 500;
            }

            newRot = Quaternion.identity;
            if (downAmount > 0.75f) {
                newRot *= Quaternion.AngleAxis(10, Vector3.up);
                Vector3 hipEul = Quaternion.AngleAxis(40, bodyJoint.right).eulerAngles;
                newRot *= Quaternion.AngleAxis(-hipEul.y, Vector3.up);
                newRot *= Quaternion.AngleAxis(-hipEul.x, Vector3.forward);
                legLJoint.localRotation = newRot;
            }
            newRot = Quaternion.identity;
            if (downAmount > 0.75f) {
                if (stomped) {
                    newRot *= Quaternion.AngleAxis(140 - 180, Vector3.forward);
                }
                legRJoint.localRotation = newRot;
            }

            downAmount -= Time.deltaTime / 2;
            if (downAmount <= -0.5f) {
                curAnim = 0;
                stomped = false;
                stompedDone = false;
                faceFlash.Reset(0);
            }
        } else if (curAnim == 0) {
            // Shift weight slightly to the left leg.
            newRot = Quaternion.identity;
            newRot *= Quaternion.AngleAxis(7, Vector3.up);
            Vector3 eul = newRot.eulerAngles;
            newRot *= Quaternion.AngleAxis(eul.y, Vector3.up);
            newRot.eulerAngles = eul;
            legLJoint.localRotation = newRot;
        }
        lastRealtime = Time.realtimeSinceStartup;
    }

    public void OnJumpedOn(Dispatcher sender) {
        if (curAnim == 2) {
            return;
        }
        // Springbot isn't completely dead even when stomped.
        mBody.velocity = 3 * Vector3.up;

        // When the springbot is dead, it shouldn't animate at all.
        stomped = true;
        downAmount = 0;

        // Stomped state was left.
        stompedDone = false;

        curAnim = 2;

        faceFlash.RestartTrack(sender);
    }

    public void EnableSpringbotAI(Dispatcher sender) {
        activeAI = true;
    }

    public void DisableSpringbotAI(Dispatcher sender) {
        activeAI = false;
        curAnim = 0;

        // Check if we are running and that we have a proper body.
        if (mBody == null) {
            return;
        }

        mBody.velocity = Vector3.zero;  // We need to stop motion immediately. AI will be back up.

        // Let AI leave stomped state.
        stomped = false;
        stompedDone = false;

        // Walk animation.
        mRig.GetComponent<AnimationPlayer>().Play("Walk");

        faceFlash.Reset(0);
    }

    public void StopTemporarily(Dispatcher sender) {
        curAnim = 0;
        walkAcc = 0;

        // This means make the guy wait for some longer.
        // This will facilitate 5 seconds of waittime.
        timeCounter = 0;
        stoppedTimer = 0;
        curThresh = 5000;
    }

    public void StopLonger(Dispatcher sender) {
        timeCounter = 0;
        stoppedTimer = 0;
        curThresh = 20;
    }

    public void RunLeft(Dispatcher sender) {
        WalkLeft(sender);
        mRig.GetComponent<AnimationPlayer>().Blend("Right");
    }

    public void WalkLeft(Dispatcher sender) {
        curAnim = 1;

        Vector3 eul = root.eulerAngles;
        eul.y = 270;
        root.eulerAngles = eul;

        walkAcc = -1;

        mRig.GetComponent<AnimationPlayer>().Blend("Left");

        timeCounter = 0;
        stoppedTimer = 0;
        curThresh = UnityEngine.Random.Range(minTimeBetweenChanges, 5 * maxTimeBetweenChanges);
    }

    public void RunRight(Dispatcher sender) {
        WalkRight(sender);
        mRig.GetComponent<AnimationPlayer>().Blend("Left");
    }

    public void WalkRight(Dispatcher sender) {
        curAnim = 1;

        Vector3 eul = root.eulerAngles;
        eul.y = 90;
        root.eulerAngles = eul;

        walkAcc = 1;

        mRig.GetComponent<AnimationPlayer>().Blend("Right");

        timeCounter = 0;
        stoppedTimer = 0;
        curThresh = UnityEngine.Random.Range(minTimeBetweenChanges, maxTimeBetweenChanges);
    }

    // Jumping doesn't really depend much on the global logic, can be invoked from
    // multiple states.
    public void Jump(Dispatcher sender) {
        // NOTE: Since the bot is spawned _in_ a platform, impulse is needed to
        // kick it off of the ledge. However, we do not want excess momentum buildup.
        // When it gets enough momentum it will just "launch" off from the level,
        // because there seems to be no expensive collider logic to keep the bot
        // grounded.
        if (Mathf.Abs(mBody.velocity.y) < 0.005f && curAnim != 2) {
            mBody.velocity = 7.5f * Vector3.up;
        }
    }
}
