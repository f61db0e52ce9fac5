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
    
    void Awake(){}
    
    public void DestroyEverything(Dispatcher d){}
}
