using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AnimationPlayer))]
public class Rig : ReloadableMonoBehaviour {
    const float defaultRotorBlend = 0.99999f;

    [HideInInspector]
    public float twist;
    [HideInInspector]
    public bool tipsy;
    // The idle and move blend weights and the facing sign its character FX set each frame.
    [HideInInspector]
    public float[] weights = new float[7];
    [HideInInspector]
    public float sign;
    [System.NonSerialized]
    public int autoHideCount;

    Transform mRoot;
    Transform mRotor;
    Animation mAnim;
    AnimationPlayer mPlayer;
    int mEasePauseCount;
    float mRotationBlend;
    bool mHasRotorTarget;
    Vector3 mRotorTargetPosition;
    Quaternion mRotorTargetRotation;

    public event Delegates.Action<Rig> onEasedRotor;

    public void EaseTwist() {
    }

    public void EnableRotor(bool flag) {
        mRotor.gameObject.SetActive(flag);
    }

    public void Snap() {
        bool wasAnimating = mAnim.isPlaying;
        if (wasAnimating) {
            mAnim.Stop();
        }

        mRoot.localPosition = Vector3.zero;
        mRoot.localEulerAngles = Vector3.zero;

        if (mRotor != null) {
            mRotor.localPosition = Vector3.zero;
            mRotor.localEulerAngles = Vector3.zero;
        }

        if (wasAnimating) {
            mAnim.Play();
        }
    }

    public void SnapToTarget() {
        // The de-parenting is to stop position propagation, but allow for rotation propagation
        Transform snapParent = mRoot.parent;
        mRoot.parent = null;

        Transform rigBase = mRoot.FindChild("base");
        rigBase.localPosition = Vector3.zero;
        if (!tipsy) {
            rigBase.up = snapParent.up;  // just to make sure its aligned.
        } else {
            rigBase.localRotation = Quaternion.identity;
        }

        // The transform for the body is now up to date. So we just need to sync the rotor.
        Vector3 rotorEuler = mRotor.eulerAngles;
        Quaternion rotorRotation = mRotor.rotation;
        if (Application.isPlaying) {
            mRoot.rotation = Quaternion.identity;
        }
        mRotor.eulerAngles = rotorEuler;
        mRotor.rotation = rotorRotation;

        mRoot.parent = snapParent;
    }

    // Where the rotor eases to until the target is reset; without one it eases to the base.
    public void SetRotorTarget(Vector3 position, Quaternion rotation) {
        mHasRotorTarget = true;
        mRotorTargetPosition = position;
        mRotorTargetRotation = rotation;
    }

    public void ResetRotorTarget() {
        mHasRotorTarget = false;
    }

    public void SetRotorBlend(float blend) {
        mRotationBlend = blend;
    }

    public void ResetRotorBlend() {
        mRotationBlend = defaultRotorBlend;
    }

    // Plays the state on the rig's animation player, blending from the one it played; gives it back.
    public IAnimationState StartAnimation(IAnimationState state) {
        if (state == null) {
            return null;
        }
        mPlayer.BlendTo(state);
        return state;
    }

    public void PlayAnim(ClipState state) {
        StartAnimation(state);
    }

    public void PlayAnimWithLoops(ClipState state) {
        state.wrapMode = WrapMode.Loop;
        StartAnimation(state);
    }

    public void SaveRotor() {
    }

    public void RestoreRotor() {
    }

    public void Unparent(Transform toNode) {
    }

    public void Reparent() {
    }

    // Moves and turns the rotor toward its target by the part of the way the rotor blend gives for
    // the frame's time (the blend is the part of the way it goes in a second).
    public void EaseRotor() {
        if (mEasePauseCount > 0) {
            return;
        }
        float t = 1f - Mathf.Pow(1f - mRotationBlend, Time.deltaTime);
        mRotor.position = Vector3.Lerp(mRotor.position, mHasRotorTarget ? mRotorTargetPosition : mRoot.position, t);
        mRotor.rotation = Quaternion.Slerp(mRotor.rotation, mHasRotorTarget ? mRotorTargetRotation : mRoot.rotation, t);
        if (onEasedRotor != null) {
            onEasedRotor(this);
        }
    }

    protected virtual void Awake() {
        mRoot = TransformPath.Find(transform, "base");
        mRotor = TransformPath.Find(transform, "rotor");
        mAnim = GetComponent<Animation>();
        mPlayer = GetComponent<AnimationPlayer>();
        twist = 0;
        ResetRotorBlend();
    }
}
