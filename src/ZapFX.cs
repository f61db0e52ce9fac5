/*
 * Plays zaps along splines read from the names of a rig's child transforms. A zap brings lightning
 * and particles at this object, an optional traveller carried along the curve, optional tube glow
 * that follows it, and a camera that can trail it. Start finds the rig, either alternateRoot or
 * each "ZapRoot"-tagged object above this one. InitFrom turns each child name with two or more
 * points into a Path and collects the rig's TubeFX. Every public action starts the ZapHelper
 * coroutine.
 */
using System;
using System.Collections;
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
    /// <summary>
    /// The curve parameter of the running zap, from 0 to 1; it is left at the end reached when a
    /// zap finishes.
    /// </summary>
    float mCurrentU;
    public bool setCameraZ;
    public float cameraZValue;

    public event Callback onComplete;

    public void Zap(Dispatcher sender) {
        // A plain zap: lightning and emitter for the duration, with no traveller, glow or camera.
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
    void ZapTo(int index, bool andLight, bool withCam, bool backward) {
        StartCoroutine(ZapHelper(true, andLight, withCam, index, backward, false, 0, false, false, false, this));
    }

    // A zap along the rig's spline (index -1: the first) over duration: lightning and emitter at
    // the start, a travelling object carried along (backward from the end), the tubes lit up to
    // where it is, the camera after cameraDelay following it. setLightOnly just lights the tubes
    // fully or not at all.
    IEnumerator ZapHelper(bool travel, bool andLight, bool withCam, int index, bool backward, bool noLightning, float delay, bool noEmitter, bool lightOn, bool setLightOnly, ZapFX sender) {
        if (setLightOnly) {
            // Returns before anything is spawned or onComplete fires.
            SetGlow(lightOn ? 1 : 0);
            yield break;
        }
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        LightningController lightning = noLightning || lightningPrefab == null ? null : (LightningController)Instantiate(lightningPrefab, transform.position, transform.rotation);
        ParticleEmitter emitter = noEmitter || emitterPrefab == null ? null : (ParticleEmitter)Instantiate(emitterPrefab, transform.position, transform.rotation);
        Transform traveller = travel && travelObjectPrefab != null ? (Transform)Instantiate(travelObjectPrefab) : null;
        // Max turns any negative index into 0. With no splines nothing moves along a curve, but
        // the zap still runs for its duration and cleans up.
        Parametric spline = mSplines == null || mSplines.Count == 0 ? null : mSplines[Mathf.Max(index, 0)];
        Transform cam = withCam && Camera.main != null ? Camera.main.transform : null;
        // With duration 2 and t 0.5, u is 0.25, or 0.75 going backward; a duration of 0 or less
        // skips the loop entirely.
        for (float t = 0; t < duration; t += Time.deltaTime) {
            mCurrentU = backward ? 1 - t / duration : t / duration;
            Vector3 pos, deriv;
            if (spline != null) {
                spline.GetPositionAndDerivAt(mCurrentU, out pos, out deriv);
                if (traveller != null) {
                    traveller.position = pos;
                }
                // The camera keeps its z unless setCameraZ is set, and starts following only
                // cameraDelay seconds into the zap.
                if (cam != null && t >= cameraDelay) {
                    cam.position = new Vector3(pos.x, pos.y, setCameraZ ? cameraZValue : cam.position.z);
                }
            }
            if (andLight) {
                // The lit part grows from 0 to 1 in either direction: going backward at u 0.75,
                // the glow is 0.25.
                SetGlow(backward ? 1 - mCurrentU : mCurrentU);
            }
            yield return null;
        }
        mCurrentU = backward ? 0 : 1;
        if (traveller != null) {
            Destroy(traveller.gameObject);
        }
        if (emitter != null) {
            Destroy(emitter.gameObject);
        }
        if (lightning != null) {
            if (doDamp) {
                lightning.DampAndDestroy();
            } else {
                Destroy(lightning.gameObject);
            }
        }
        if (onComplete != null) {
            onComplete(sender);
        }
    }

    void SetGlow(float u) {
        foreach (TubeFX tube in mTubes ?? new TubeFX[0]) {
            tube.SetGlowRatio(u);
        }
    }

    void Start() {
        if (alternateRoot) {
            InitFrom(alternateRoot);
            return;
        }
        GameObject[] roots = GameObject.FindGameObjectsWithTag("ZapRoot");
        // Each matching root replaces the previous splines, so the last one found is used;
        // IsChildOf is also true when the root is this object itself.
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

        // A parse failure keeps the splines read so far, leaves no tubes and leaves enabled
        // unchanged.
        try {
            foreach (Transform xform in root) {
                Vector4[] points = parser.ParsePoints(xform.name);
                // A name with fewer than two points adds no spline.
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

    // A curve through points given in code (ZapFX's rigs): a uniform cubic B-spline whose ends are
    // clamped to the first and last points; w is the point's weight.
    public class Path : Parametric {
        ICurve.CurveMode mMode;
        Vector4[] mPoints;

        public Path(ICurve.CurveMode mode, Vector4[] points) {
            mMode = mode;
            // Each end point ends up three times in a row, so 3 points become 7 control points and
            // therefore 4 spans.
            mPoints = new Vector4[points.Length + 4];
            mPoints[0] = mPoints[1] = points[0];
            points.CopyTo(mPoints, 2);
            mPoints[mPoints.Length - 1] = mPoints[mPoints.Length - 2] = points[points.Length - 1];
        }

        public override void GetPositionAndDerivAt(float u, out Vector3 pos, out Vector3 deriv) {
            // Each span uses four consecutive control points, so there are three fewer spans than
            // control points.
            int spans = mPoints.Length - 3;
            float f = Mathf.Clamp01(invertDirection ? 1 - u : u) * spans;
            // u = 1 would land on span number spans; Min keeps it on the last span with t = 1.
            int i = Mathf.Min((int)f, spans - 1);
            float t = f - i;
            // These are the uniform cubic weights and their derivatives in t. At t = 0 the weights
            // are 1/6, 4/6, 1/6, 0, which, over the tripled first point, puts u = 0 exactly on
            // that point.
            float[] b = { (1 - t) * (1 - t) * (1 - t) / 6, (3 * t * t * t - 6 * t * t + 4) / 6, (-3 * t * t * t + 3 * t * t + 3 * t + 1) / 6, t * t * t / 6 };
            float[] db = { -(1 - t) * (1 - t) / 2, (3 * t * t - 4 * t) / 2, (-3 * t * t + 2 * t + 1) / 2, t * t / 2 };
            Vector3 p = Vector3.zero, dp = Vector3.zero;
            float w = 0, dw = 0;
            for (int k = 0; k < 4; k++) {
                Vector4 q = mPoints[i + k];
                // Multiplying by w before summing, and dividing by the summed weight afterwards,
                // makes the curve rational; a w of 1 everywhere gives the plain B-spline.
                Vector3 h = new Vector3(q.x, q.y, q.z) * q.w;
                p += h * b[k];
                dp += h * db[k];
                w += q.w * b[k];
                dw += q.w * db[k];
            }
            pos = p / w;
            // Quotient rule for the rational curve, multiplied by spans because f grows by spans
            // per unit of u, and negated when invertDirection reads u from the far end.
            deriv = (dp - pos * dw) / w * spans * (invertDirection ? -1 : 1);
        }
    }
}
