/*
 * Instantiates the prefab referenced by prefabAsset under this transform in Awake, and copies this
 * object's layer to the copy's root only.
 */
using UnityEngine;
using System.Collections.Generic;

public class LazyInstantiator : ReloadableMonoBehaviour
{
	public LazyAsset prefabAsset;
	public bool staticOneShot = false;
	
	/// <summary>
	/// Static, so it lives across scene loads. Once a resourcePath has been spawned with
	/// staticOneShot, later one-shot instances for that path destroy themselves, and the
	/// ContainsKey check keeps Add from meeting a duplicate key.
	/// </summary>
	private static Dictionary<string,bool> already = new Dictionary<string,bool>();
	
	// -------------------------------------
	void Awake()
	{
		Object loaded = (GameObject)prefabAsset;
		
		if( loaded == null )
		{
			return;
		}
		
		if( staticOneShot && already.ContainsKey(prefabAsset.resourcePath) )
		{
			Destroy( gameObject );
			return;
		}
		
		Transform transformObject = (loaded as GameObject).transform;
		Transform instance = Instantiate(transformObject) as Transform;
		
		instance.transform.parent = transform;
		instance.transform.Reset();
		instance.gameObject.layer = gameObject.layer;
		
		if( staticOneShot )
		{
			already.Add( prefabAsset.resourcePath, true );
			// Don't need to die while the main menu is still loaded
		}
	}
}
