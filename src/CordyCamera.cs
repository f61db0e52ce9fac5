/*
 * Places the camera rig each LateUpdate from a stack of Attribs, which say what to follow, how to
 * clamp or lock each axis and how fast to ease. Every push, pop or replacement of the top attribs
 * makes a new CameraState that keeps the one before it. Each frame the newest state blends from
 * the older state's result over blendDuration, and drops the older one once the blend is done.
 * Awake pushes the inspector attribs as the permanent bottom of the stack. OnCordyStarted then
 * supplies the player to follow and the arm, the offset between the player and the camera that is
 * kept. Until then the arm is zero.
 */
using UnityEngine;
using System.Collections.Generic;


public class CordyCamera : ReloadableMonoBehaviour
{
    [System.Serializable]
    public class Bound
    {
        public bool limit;
        public float min;
        public float max;

        /// <summary>
        /// Leaves u unchanged unless limit is set.
        /// </summary>
        public void Clamp(ref float u)
        {
            if (limit) u = Mathf.Clamp(u, min, max);
        }
    }

    [System.Serializable]
    public class Attribs
    {
        public float blendDuration;
        public Transform target;
        public Transform overrideLocation;
        public float overrideRotationFactor;
        public bool lockX;
        public bool lockY;
        public Bound limitX = new Bound();
        public Bound limitY = new Bound();
        public Bound limitZ = new Bound();
        /// <summary>
        /// When set, the limits are measured from ownerTransform instead of from the world origin.
        /// </summary>
        public bool limitIsRelative;
        
        [HideInInspector] public bool lockToLine; // not exposed to teammembr 
        
        public float rotationEasing;
        public float targetSpeedEasing;
        public float predictionRate;
        public float lookPredictionEasing;
        public bool allowTilt;
        public Transform ownerTransform;

        // How far ahead of the target to look: its body's velocity times the prediction rate.
        public void GetPredictionVelocity(out Vector3 velocity)
        {
            // The Rigidbody is searched for from the target upward. With no target or no body the
            // prediction is zero.
            Rigidbody body = target != null ? target.GetComponentInParent<Rigidbody>() : null;
            velocity = body != null ? body.velocity * predictionRate : Vector3.zero;
        }
        
        // The camera's offset from its target: the arm it started with, shifted by the tilt.
        public void GetArmTarget(out Vector3 arm, out float pitchDegrees, Vector3 tiltOffset, float groundedFactor)
        {
            // Reads the arm from the single Inst. pitchDegrees comes out as 0.
            arm = Inst.mArm + tiltOffset;
            pitchDegrees = 0f;
        }
    }
    
    private class CameraState
    {
        public float blendTime;
        public CameraState previous;
        public Attribs attribs;
        public float pitchDegrees;
        
        private float mGroundedFactor;
        private bool mFrozenX;
        private float mShakeRad;

        private bool mSnap;

        public CameraState(Attribs attribs, CameraState previous)
        {
            this.attribs = attribs;
            this.previous = previous;
            // A freeze of X carries over into each new state, so pushing or popping attribs does
            // not release it.
            mFrozenX = previous != null && previous.mFrozenX;
        }

        public void FreezeX(bool freeze)
        {
            mFrozenX = freeze;
        }

        public void ResetEasing()
        {
            // For one frame the target-speed easing is skipped, and any blend in progress is
            // dropped, so the camera jumps straight to its target.
            mSnap = true;
            previous = null;
        }

        // Where the camera goes this frame, blended from the previous state over blendDuration.
        public void Update(out Vector3 p, out Quaternion r)
        {
            ComputePosition(out p, out r);
            if (previous == null) return;
            blendTime += Time.deltaTime;
            // The blend advances by scaled time. For example, with blendDuration 0.5, after 0.25 s
            // f is 0.5 and the camera sits halfway. A duration of 0 or less gives f = 1 at once.
            float f = attribs.blendDuration > 0f ? Mathf.Clamp01(blendTime / attribs.blendDuration) : 1f;
            Vector3 pp;
            Quaternion pr;
            // The older state updates itself the same way, so a chain of quick pushes resolves
            // from the oldest state to the newest.
            previous.Update(out pp, out pr);
            p = Vector3.Lerp(pp, p, f);
            r = Quaternion.Slerp(pr, r, f);
            // A finished blend cuts the chain, so older states are no longer evaluated.
            if (f >= 1f) previous = null;
        }

        void UpdateTilt()
        {
        }

        void ComputePosition(out Vector3 position, out Quaternion rotation)
        {
            Transform root = Inst.mCamRoot;
            rotation = root.rotation;
            // An override location gives the position outright and turns toward its rotation by
            // overrideRotationFactor. The limits, locks and easing do not apply to it.
            if (attribs.overrideLocation != null)
            {
                position = attribs.overrideLocation.position;
                rotation = Quaternion.Slerp(rotation, attribs.overrideLocation.rotation, attribs.overrideRotationFactor);
                return;
            }
            Transform target = attribs.target != null ? attribs.target : Inst.mFollow;
            Vector3 arm, velocity;
            attribs.GetArmTarget(out arm, out pitchDegrees, Vector3.zero, mGroundedFactor);
            attribs.GetPredictionVelocity(out velocity);
            // With no target the arm cancels out: root.position minus arm plus arm is the root
            // position, so the camera holds where it is, moved only by the prediction.
            position = (target != null ? target.position : root.position - arm) + arm + velocity;
            Vector3 origin = attribs.limitIsRelative && attribs.ownerTransform != null ? attribs.ownerTransform.position : Vector3.zero;
            // The clamp works relative to the origin. For example, with the owner at x 10, limitX
            // from -2 to 2 and a raw x of 15, the relative x is 5, it clamps to 2, and the result
            // is 12.
            position -= origin;
            attribs.limitX.Clamp(ref position.x);
            attribs.limitY.Clamp(ref position.y);
            attribs.limitZ.Clamp(ref position.z);
            position += origin;
            if (attribs.lockX || mFrozenX) position.x = root.position.x;
            if (attribs.lockY) position.y = root.position.y;
            // The camera moves this fraction of the way to its target per LateUpdate. With 0.1 it
            // covers a tenth of the remaining gap each frame.
            if (!mSnap && attribs.targetSpeedEasing > 0f) position = Vector3.Lerp(root.position, position, attribs.targetSpeedEasing);
            mSnap = false;
        }
    }

    // -----

    public static CordyCamera Inst = null;

    public Attribs attribs = new Attribs();

    private Camera mCam;
    private Transform mCamRoot;
    private Transform mFollow;
    private Vector3 mArm;
    /// <summary>
    /// Index 0 holds the attribs pushed in Awake. PopAttribs2 refuses to remove it and
    /// PopAllAttribs keeps it.
    /// </summary>
    private List<Attribs> mAttribStack;
    private CameraState mState;
    
    public static bool cameraShake;
    public static bool accelerationFlipped;
    
    static bool zoomOutActive;

    public void PushAttribs(Dispatcher sender)
    {
        PushAttribs2(attribs);
    }

    public void PopAttribs(Dispatcher sender)
    {
        PopAttribs2(attribs);
    }

    // The newest attribs lead the camera; it blends to them from where it was.
    public void PushAttribs2(Attribs newAttribs)
    {
        mAttribStack.Add(newAttribs);
        mState = new CameraState(newAttribs, mState);
    }

    public void PopAttribs2(Attribs oldAttribs)
    {
        // The newest copy of the attribs is the one removed. Only when it was on top does the
        // camera blend to the new top. Removing one from lower down changes nothing on screen.
        int i = mAttribStack.LastIndexOf(oldAttribs);
        if (i <= 0) return;
        mAttribStack.RemoveAt(i);
        if (i == mAttribStack.Count) mState = new CameraState(mAttribStack[i - 1], mState);
    }
    
    public void PopAllAttribs()
    {
        // Keeps only the base attribs and blends back to them.
        mAttribStack.RemoveRange(1, mAttribStack.Count - 1);
        mState = new CameraState(mAttribStack[0], mState);
    }

    public void SetOverride(Transform overrideLocation, float blendTime)
    {
        // The override holds the camera on the transform with its full rotation and blends there
        // over blendTime.
        Attribs a = new Attribs();
        a.overrideLocation = overrideLocation;
        a.overrideRotationFactor = 1f;
        a.blendDuration = blendTime;
        SetAttrib(a);
    }
    
    // Replaces the leading attribs.
    public void SetAttrib(Attribs a)
    {
        // The stack keeps its size. The attribs it replaces are gone and cannot come back through
        // a pop.
        mAttribStack[mAttribStack.Count - 1] = a;
        mState = new CameraState(a, mState);
    }

    public void ResetEasing()
    {
        mState.ResetEasing();
    }
    
    public void SnapCamera(Dispatcher sender)
    {
        ResetEasing();
        // Calling LateUpdate directly puts the camera in place in this same frame.
        LateUpdate();
    }

    public void TemporarilyOffsetBy(Vector3 diff)
    {
        // Moves the rig itself. With target-speed easing, the next frames ease back from here.
        // Without it, the next LateUpdate overwrites the move.
        mCamRoot.position += diff;
    }

    public void FreezeX(bool freeze)
    {
        mState.FreezeX(freeze);
    }

    void Awake()
    {
        Inst = this;
        mCam = GetComponentInChildren<Camera>();
        mCamRoot = transform;
        mAttribStack = new List<Attribs>();
        // The inspector attribs become the base of the stack.
        PushAttribs2(attribs);
    }

    // Follows the player from here on, keeping the offset the camera has from it now.
    void OnCordyStarted(Cordy c)
    {
        mFollow = c.transform;
        // The arm is the offset the camera has from the player at this moment, and it is kept from
        // then on.
        mArm = mCamRoot.position - mFollow.position;
    }

    public void ZoomIn()
    {
    }

    void LateUpdate()
    {
        Vector3 p;
        Quaternion r;
        // Runs in LateUpdate, after the followed objects have moved this frame.
        mState.Update(out p, out r);
        mCamRoot.position = p;
        mCamRoot.rotation = r;
    }

    void OnDestroy()
    {
        if (Inst == this) Inst = null;
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation)
    {
    }
}
