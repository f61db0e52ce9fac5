using UnityEngine;
public class MegaHackDestructor : ReloadableMonoBehaviour {
    public bool onlyOnIpad1;
    public Transform[] deleteRoots;
	public Transform[] doNotDeletes;
	public bool deleteOnX;
	public bool deleteOnY;
	public bool deleteOnZ;
    public bool autoDestroyOnAwake;
    
    // NOTE: unload texture memory of the meshes by stashing references to their material asset here
    public Renderer[] texturesToUnload;
    
    // NOTE: there are some meshes that can slip past because they are nested under another gameobject that isn't the postion 0,0,0.
    public Transform[] forceDeletes;

	public Transform[] forceDeletesAllPlatforms;
    
    void Awake(){
        if (autoDestroyOnAwake) {
            DestroyEverything(null);
        }
    }
    
    // Destroys the children of deleteRoots that lie before this object on every axis checked
    // (all of them when none is), except doNotDeletes, then forceDeletes, and unloads the
    // textures; with onlyOnIpad1 that is done on a first-generation iPad only, while
    // forceDeletesAllPlatforms go everywhere.
    public void DestroyEverything(Dispatcher d){
        foreach (Transform t in forceDeletesAllPlatforms) {
            Destroy(t.gameObject);
        }
        if (onlyOnIpad1 && iPhone.generation != iPhoneGeneration.iPad1Gen) {
            return;
        }
        Vector3 here = transform.position;
        foreach (Transform root in deleteRoots) {
            foreach (Transform t in root) {
                Vector3 p = t.position;
                bool passed = (!deleteOnX || p.x < here.x) && (!deleteOnY || p.y < here.y) && (!deleteOnZ || p.z < here.z);
                if (passed && System.Array.IndexOf(doNotDeletes, t) < 0) {
                    Destroy(t.gameObject);
                }
            }
        }
        foreach (Transform t in forceDeletes) {
            Destroy(t.gameObject);
        }
        new TextureUnloader().Unload(texturesToUnload);
    }
}
