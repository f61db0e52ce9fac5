/*
 * Pushes joints along with the movement reported by TrackFX._RTH, using a spring factor that grows
 * with the size of the move and shrinks with distance from TrackFX._RTR. On a skinned mesh, the
 * joints are the bones under the first bone whose depth lies strictly between minDepth and
 * maxDepth, in order of depth. Otherwise, the object itself is the only joint.
 */
using System.Collections.Generic;
using System.Linq;
using Ninja.WebExport;
using UnityEngine;

public class SpringyJointsFX : ReloadableMonoBehaviour {
    class JointInfo {
        public Transform joint;
        public float depth;
    }
    JointInfo[] joints;
    Transform root;
    bool skinned;

    public float minDepth;
    public float maxDepth;
    public float minFactor;
    public float maxFactor;
    public Transform[] excludeJoints;

    void Start() {
        // Start runs the enable setup again, rebuilding the same joint list.
        OnEnable();
    }

    void OnEnable() {
        SkinnedMeshRenderer skinnedRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        skinned = skinnedRenderer != null;
        root = skinned ? skinnedRenderer.bones[0] : transform;

        List<JointInfo> jointList = new List<JointInfo>();
        GatherJoints(root, jointList, 0);
        if (skinned) {
            jointList = (from JointInfo i in jointList
                        where i.depth > minDepth && i.depth < maxDepth
                        orderby i.depth
                        select i).ToList();
            joints = jointList.ToArray();
        } else {
            joints = new JointInfo[1];
            float seedScale = 20;
            // Seeding from the position gives each placed object a repeatable random depth; for
            // example, position (1, 2, 0.5) gives seed 70.
            UnityEngine.Random.seed = (int)(transform.position.x * seedScale + transform.position.y * seedScale + transform.position.z * seedScale);
            joints[0] = new JointInfo { joint = transform, depth = UnityEngine.Random.value * maxDepth };
        }
    }

    void GatherJoints(Transform t, List<JointInfo> list, float depth) {
        if (excludeJoints != null) {
            foreach (Transform exclude in excludeJoints) {
                if (t == exclude) {
                    return;
                }
            }
        }
        list.Add(new JointInfo { joint = t, depth = depth });
        foreach (Transform child in t) {
            // Depth is the sum of the local y offsets down the chain; an excluded transform drops
            // its whole subtree.
            GatherJoints(child, list, depth + child.localPosition.y);
        }
    }

    void LateUpdate() {
        Vector3 posDelta = TrackFX._RTH.deltaPos;
        Quaternion rotDelta = TrackFX._RTH.deltaRot;
        if (posDelta == Vector3.zero && rotDelta == Quaternion.identity) {
            return;
        }
        float posDeltaMag = posDelta.magnitude;
        float refValue = 1.0f + (root.position - TrackFX._RTR.position).magnitude;
        // Lerp clamps its t: a move of 0.5 at distance 4 gives 0.5 / 5 = 0.1 of the way from
        // minFactor to maxFactor.
        float spring = Mathf.Lerp(minFactor, maxFactor, posDeltaMag / refValue);

        // We ignore the Rambo's perceived effects due to rotation change.
        // Even the 10 degree euler rotation is too much for the springboard.
        if (rotDelta != Quaternion.identity) {
            return;
        }

        JointInfo[] curJoints = joints;

        foreach (JointInfo joint in curJoints) {
            if (skinned && joint.joint == root) {
                continue;
            }
            joint.joint.rotation *= Quaternion.SlerpUnclamped(Quaternion.identity, rotDelta, spring);
            joint.joint.position += (spring / 50) * posDelta;
            // At a factor of exactly 0 or 1, only the first joint the loop reaches is moved.
            if (spring == 1 || spring == 0) {
                break;
            }
        }
    }
}
