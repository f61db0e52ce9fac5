using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class GravitySocket : Trigger<GravitySocketHook>
{
    //? Pulls Cordy toward it when she's near - can pull her onto a plane or make her freeze absolutely still.

    public float power;
    public float minDistance;
    public float coneAngle;
    public bool isFreezing;
    public bool allowFreezeOffPlane;
    public bool lockOutlet;

    public event Dispatcher.Callback onSnapped;
    public event Dispatcher.Callback onUnsnapped;

    bool done;

    public void SetEnable(bool enable){}

    private bool mIsEnabled;

    private List<GravitySocketHook> mPullees;

    private float mConeAngleCos;

    GravitySocketHook mCurrent;

    Predicate<GravitySocketHook> gsPred;

    void Start(){}

    void Update(){}

    protected override void OnEnter(GravitySocketHook pullee){}

    protected override void OnExit(GravitySocketHook pullee){}

}
