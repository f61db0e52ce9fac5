/*
 * Singleton holding shared assets: plane meshes, icon shaders and gear reward prefabs. Inst is set
 * in Awake and cleared in OnDestroy, so it is null before Awake and after destruction.
 */
using UnityEngine;


public class Globals : ReloadableMonoBehaviour
{
    public static Globals Inst = null;
    public Mesh xzPlaneMesh, xyPlaneMesh,
        xyFlashPlaneMesh, xyHalfPlaneMesh;
    public Shader screenSpaceIconShader, worldSpaceIconShader;	
    public CollectibleGear collectibleGearReward, collectibleGearRewardBig, collectibleGearRewardHuge, collectibleGearRewardGigantic;

    // ------------------------
    void Awake()
    {
        Inst = this;
    }

    // ------------------------
    void OnDestroy()
    {
        Inst = null;
    }


    // ------------------------------------


};
