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

    // A disabled socket frees what it holds and pulls nothing.
    public void SetEnable(bool enable){
        mIsEnabled = enable;
        if (!enable && mCurrent != null) {
            Release();
        }
    }

    private bool mIsEnabled;

    private List<GravitySocketHook> mPullees;

    private float mConeAngleCos;

    GravitySocketHook mCurrent;

    Predicate<GravitySocketHook> isDeadHook;

    void Start(){
        Initialize();
        mIsEnabled = true;
        mPullees = new List<GravitySocketHook>();
        mConeAngleCos = Mathf.Cos(coneAngle * Mathf.Deg2Rad);
        isDeadHook = hook => hook == null || hook.pullee == null;
    }

    // Each pullable hook in the trigger inside the cone about the socket's up axis is pulled toward
    // the socket at power; within minDistance the first one snaps: frozen in place when isFreezing,
    // else pulled on until it leaves.
    void Update(){
        mPullees.RemoveAll(isDeadHook);
        if (!mIsEnabled || done) {
            return;
        }
        foreach (GravitySocketHook hook in mPullees) {
            IGravitySocketPullee pullee = hook.pullee;
            Vector3 toSocket = transform.position - pullee.GetMonoBehaviour().transform.position;
            if (!pullee.IsPullable() || Vector3.Dot(-toSocket.normalized, transform.up) < mConeAngleCos) {
                continue;
            }
            if (toSocket.magnitude <= minDistance && mCurrent == null) {
                mCurrent = hook;
                if (isFreezing) {
                    pullee.Freeze(transform.position, allowFreezeOffPlane);
                    done = true;
                }
                if (onSnapped != null) {
                    onSnapped(null);
                }
            }
            else if (mCurrent == null || mCurrent == hook) {
                pullee.AddForce(toSocket.normalized * power);
            }
        }
    }

    // The held pullee goes free, at rest.
    void Release(){
        if (mCurrent.pullee != null) {
            mCurrent.pullee.AddForce(Vector3.zero);
        }
        mCurrent = null;
        done = false;
        if (onUnsnapped != null) {
            onUnsnapped(null);
        }
    }

    protected override void OnEnter(GravitySocketHook pullee){
        if (!mPullees.Contains(pullee)) {
            mPullees.Add(pullee);
        }
    }

    protected override void OnExit(GravitySocketHook pullee){
        mPullees.Remove(pullee);
        if (mCurrent == pullee) {
            Release();
        }
    }

}
