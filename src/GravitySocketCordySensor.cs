using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class GravitySocketCordySensor : TagTrigger
{
    GravitySocket mSocket;

    public GravitySocketCordySensor() : base() {}

    // The socket it tells is its own or its parent's.
    void Start(){
        Initialize();
        mSocket = GetComponentInParent<GravitySocket>();
    }

    // The socket pulls while the player is near.
    protected override void OnTagEnter(Collider c){
        if (c.GetComponentInParent<Cordy>() != null || c.CompareTag("Player")) {
            mSocket.SetEnable(true);
        }
    }

    protected override void OnTagExit(Collider c){
        if (c.GetComponentInParent<Cordy>() != null || c.CompareTag("Player")) {
            mSocket.SetEnable(false);
        }
    }
}
