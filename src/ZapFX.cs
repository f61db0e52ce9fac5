using System;
using System.Collections.Generic;
using Ninja.WebExport;
using UnityEngine;

public partial class ZapFX : Dispatcher {
    public enum Axis {
        X,
        Y,
        Z,
        negativeX,
        negativeY,
        negativeZ
    }

    public LightningController lightningPrefab;
    public ParticleEmitter emitterPrefab;
    public Transform travelObjectPrefab;
    public Transform[] travelObjectPrefabs; // multiple objects to zap!
    public Transform alternateRoot;
    public float duration;
    public float cameraDelay;
    public float emitterDurationMultiplier;
    public float emitterFrequencyMultiplier;
    public bool doDamp;
    public Axis travelObjectAxis;
    List<Parametric> mSplines;
    TubeFX[] mTubes;
    bool mFirstTime;
    float mCurrentU;
    public bool setCameraZ;
    public float cameraZValue;

    public event Callback onComplete;

    public void Zap(Dispatcher sender) {
        StartCoroutine(ZapHelper(false, false, false, -1, false, false, 0, false, false, false, this));
    }

    public void TravelForward(Dispatcher sender) {
        ZapTo(-1, false, false, false);
    }

    public void TravelBackward(Dispatcher sender) {
        ZapTo(-1, false, false, true);
    }

    public void TravelForwardAndLight(Dispatcher sender) {
        ZapTo(-1, true, false, false);
    }

    public void TravelBackwardAndLight(Dispatcher sender) {
        ZapTo(-1, true, false, true);
    }

    public void TravelForwardWithCam(Dispatcher sender) {
        ZapTo(-1, false, true, false);
    }

    public void TravelBackwardWithCam(Dispatcher sender) {
        ZapTo(-1, false, true, true);
    }

    public void TravelForwardAndLightWithCam(Dispatcher sender) {
        ZapTo(-1, true, true, false);
    }

    public void TravelBackwardAndLightWithCam(Dispatcher sender) {
        ZapTo(-1, true, true, true);
    }

    public void SetOn(Dispatcher sender) {
        StartCoroutine(ZapHelper(false, false, false, -1, false, false, 0.0f, false, true, true, this));
    }

    public void SetOff(Dispatcher sender) {
        StartCoroutine(ZapHelper(false, false, false, -1, false, false, 0.0f, false, false, true, this));
    }

    // ----------- Internals --------------------------------------------------
    void Start() {
        if (alternateRoot) {
            InitFrom(alternateRoot);
            return;
        }
        GameObject[] roots = GameObject.FindGameObjectsWithTag("ZapRoot");
        foreach (GameObject root in roots) {
            if (gameObject.transform.IsChildOf(root.transform)) {
                InitFrom(root.transform);
            }
        }
    }

    void InitFrom(Transform root) {
        if (root == null) {
            return;
        }

        ParametricParser parser = new ParametricParser();

        // Note, this is supposed to treat mSplines as curves & surfaces
        mSplines = new List<Parametric>();

        try {
            foreach (Transform xform in root) {
                Vector4[] points = parser.ParsePoints(xform.name);
                if(points.Length > 1) {
                    mSplines.Add(new Path(ICurve.CurveMode.BSpline, points));
                }
            }
        }
        catch (Exception) {
            // this rig is broken! we should just bail!
            return;
        }
        this.mTubes = root.gameObject.GetComponentsInChildren(typeof(TubeFX), true) as TubeFX[];
        this.enabled = true;
    }
}
