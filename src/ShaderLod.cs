using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ShaderLod : ReloadableMonoBehaviour {
    public ShaderLodLevel[] lodLevels;
    public float minSecondsBetweenChecks;
    public float maxSecondsBetweenChecks;

    Dictionary<Material, Shader> origShaders = null;

    int curLevelIndex = -1;

    // Used to optimize Shader.Find() calls.
    Shader prevShader = null;
    bool prevUseOrig = true;

    Transform mFocusTransform;  // the transform who's position is tested.
    Transform mTargetTransform;  // the transforms who's shaders are modified.

    void Start() {
        mFocusTransform = Cordy.Inst.transform;

        // Very custom. I need the target transform against which we test position.
        // But it's one level down (tree child).
        mTargetTransform = transform;
        while (mTargetTransform.parent) {
            if (mTargetTransform.parent.GetComponent<TweakLOD>() != null) {
                mTargetTransform = mTargetTransform.parent;
                break;
            } else {
                mTargetTransform = mTargetTransform.parent;
            }
        }

        origShaders = new Dictionary<Material, Shader>();
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            foreach (Material m in r.materials) {
                origShaders[m] = m.shader;
            }
        }
        Array.Sort(lodLevels, new LodDistFarToNear());

        StartCoroutine(CheckLODPeriodically());
    }

    // Checks again after a random wait between the least and the most seconds between checks.
    IEnumerator CheckLODPeriodically() {
        while (true) {
            CheckLOD();
            yield return new WaitForSeconds(UnityEngine.Random.Range(minSecondsBetweenChecks, maxSecondsBetweenChecks));
        }
    }

    void SetShader(Shader shader, bool useOrig) {
        if (shader != prevShader || prevUseOrig != useOrig) {
            foreach (KeyValuePair<Material, Shader> entry in origShaders) {
                if (useOrig) {
                    entry.Key.shader = entry.Value;
                } else {
                    entry.Key.shader = shader;
                }
            }
        }

        prevUseOrig = useOrig;
        prevShader = shader;
    }

    void CheckLOD() {
        bool foundLevel = false;
        for (int level = lodLevels.Length - 1; level >= 0; level--) {
            ShaderLodLevel l = lodLevels[level];
            float distSq = (ExMath.ClosestPointOnBoundsToPoint(mTargetTransform, mFocusTransform.position) - mFocusTransform.position).sqrMagnitude;
            if (distSq > l.minDist) {
                foundLevel = true;
                if (curLevelIndex != level) {
                    curLevelIndex = level;
                    SetShader(l.shader, l.useOriginalShader);
                }
            }
        }

        if (!foundLevel && curLevelIndex != -1) {
            // NO LOD - game object is very near the player.
            curLevelIndex = -1;
            SetShader(null, true);
        }
    }

    void OnRenderHierarchyChanged() {
        if (Application.isPlaying && isActiveAndEnabled != gameObject.activeInHierarchy) {
            // Update the shader since the render changed.
            if (curLevelIndex != -1) {
                ShaderLodLevel l = lodLevels[curLevelIndex];
                SetShader(l.shader, l.useOriginalShader);
            } else {
                SetShader(null, true);
            }
        }
    }

    void OnBecameVisible() {
        // This is to prevent stuff from popping too early. onRenderHierarchyChanged
        // is too broad a callback. We literally need to flash the stuff only if we
        // just switched to visibility.
        if (Application.isPlaying && isActiveAndEnabled != gameObject.activeInHierarchy) {
            // Update the shader since the render changed.
            if (curLevelIndex != -1) {
                ShaderLodLevel l = lodLevels[curLevelIndex];
                SetShader(l.shader, l.useOriginalShader);
            } else {
                SetShader(null, true);
            }
        }
    }

    [Serializable]
    public class ShaderLodLevel {
        public float minDist;
        public bool useOriginalShader;
        public Shader shader;

        public ShaderLodLevel(float minDist, Shader shader, bool useOrig) {
            this.minDist = minDist * minDist;  // Squared distance.
            this.shader = shader;
            this.useOriginalShader = useOrig;
        }
    }

    partial class LodDistFarToNear : IComparer {
        public LodDistFarToNear() {}

        public int Compare(object a, object b) {
            return ((ShaderLodLevel)b).minDist.CompareTo(((ShaderLodLevel)a).minDist);
        }
    }
}
