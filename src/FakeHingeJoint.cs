using UnityEngine;

public class FakeHingeJoint : ReloadableMonoBehaviour
{
    //? An unsimulated FixedJoint - it just teleports its body to be "attached" to its host.
    //? More trouble than it's worth to simulate Unity hinge joints for some reason, so we use this as a stand-in.

    Transform root;

    void Awake(){}

    void Update () {}
}
