using UnityEngine;


public class GravitySocketHook : ReloadableMonoBehaviour
{
    //? Signifies that some object can be pulled by a GravitySocket.

    IGravitySocketPullee mPullee;

    // What the socket pulls: the pullee on this object or above it.
    public IGravitySocketPullee pullee { get { return mPullee; } }

    void Awake(){
        mPullee = GetComponentInParent<IGravitySocketPullee>();
    }
}
