using UnityEngine;


public class GravitySocketHook : ReloadableMonoBehaviour
{
    //? Signifies that some object can be pulled by a GravitySocket.

    IGravitySocketPullee mPullee;

    void Awake(){}
}
