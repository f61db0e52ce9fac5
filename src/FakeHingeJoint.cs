using UnityEngine;

public class FakeHingeJoint : ReloadableMonoBehaviour
{
    //? An unsimulated FixedJoint - it just teleports its body to be "attached" to its host.
    //? More trouble than it's worth to simulate Unity hinge joints for some reason, so we use this as a stand-in.

    Transform root;

    Vector3 mLocalPosition;
    Quaternion mLocalRotation;

    void Awake()
    {
        root = transform.parent;
        mLocalPosition = transform.localPosition;
        mLocalRotation = transform.localRotation;
    }

    // Puts the body back where it hangs on its host, whatever its simulation did.
    void Update ()
    {
        transform.position = root.TransformPoint(mLocalPosition);
        transform.rotation = root.rotation * mLocalRotation;
    }
}
