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

        public void Clamp(ref float u)
        {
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
        public Bound limitX;
        public Bound limitY;
        public Bound limitZ;
        public bool limitIsRelative;
        
        [HideInInspector] public bool lockToLine; // not exposed to teammembr 
        
        public float rotationEasing;
        public float targetSpeedEasing;
        public float predictionRate;
        public float lookPredictionEasing;
        public bool allowTilt;
        public Transform ownerTransform;

        public void GetPredictionVelocity(out Vector3 velocity)
        {
            velocity = Vector3.zero;
        }
        
        public void GetArmTarget(out Vector3 arm, out float pitchDegrees, Vector3 tiltOffset, float groundedFactor)
        {
            arm = Vector3.zero;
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

        public CameraState(Attribs attribs, CameraState previous)
        {
        }

        public void FreezeX(bool freeze)
        {
        }

        public void ResetEasing()
        {
        }

        public void Update(out Vector3 p, out Quaternion r)
        {
            p = Vector3.zero;
            r = Quaternion.identity;
        }

        void UpdateTilt()
        {
        }

        void ComputePosition(out Vector3 position, out Quaternion rotation)
        {
            position = Vector3.zero;
            rotation = Quaternion.identity;
        }
    }

    // -----

    public static CordyCamera Inst = null;

    public Attribs attribs;

    private Camera mCam;
    private Transform mCamRoot;
    private List<Attribs> mAttribStack;
    private CameraState mState;
    
    public static bool cameraShake;
    public static bool accelerationFlipped;
    
    static bool zoomOutActive;

    public void PushAttribs(Dispatcher sender)
    {
    }

    public void PopAttribs(Dispatcher sender)
    {
    }

    public void PushAttribs2(Attribs newAttribs)
    {
    }

    public void PopAttribs2(Attribs oldAttribs)
    {
    }
    
    public void PopAllAttribs()
    {
    }

    public void SetOverride(Transform overrideLocation, float blendTime)
    {
    }
    
    public void SetAttrib(Attribs a)
    {
    }

    public void ResetEasing()
    {
    }
    
    public void SnapCamera(Dispatcher sender)
    {
    }

    public void TemporarilyOffsetBy(Vector3 diff)
    {
    }

    public void FreezeX(bool freeze)
    {
    }

    void Awake()
    {
    }

    void OnCordyStarted(Cordy c)
    {
    }

    public void ZoomIn()
    {
    }

    void LateUpdate()
    {
    }

    void OnDestroy()
    {
    }

    void OnOrientationChanged(ScreenRotator.Orientation orientation)
    {
    }
}
