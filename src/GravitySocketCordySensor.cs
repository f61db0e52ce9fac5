using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class GravitySocketCordySensor : TagTrigger
{
    GravitySocket mSocket;

    public GravitySocketCordySensor() : base() {}

    void Start(){}

    protected override void OnTagEnter(Collider c){}

    protected override void OnTagExit(Collider c){}
}
