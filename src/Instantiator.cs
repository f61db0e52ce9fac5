/*
 * Spawns each configured prefab as a child of this object during Awake, or one a frame when
 * spreading over frames, can give the copies this object's layer, and can then remove its own
 * GameObject. Tinkerer turns it on and off by its id.
 */
using UnityEngine;

public class Instantiator : ReloadableMonoBehaviour
{
	[System.Serializable]
	public class SpawnInfo
	{
		public string name;
		public Transform prefab;
		public SpawnInfo[] children;
	}
	
	// -----------------------------
	public SpawnInfo[] children;
	public bool deleteSelf = false;
	public bool childrenInheritLayer = false;
	public bool spreadOverMultipleFrames = false;
	public int id = 0;
	
	private int gradualSpawnCount = 0;
	
	// ----------------------------
	public void SpawnAllOneShot() 
	{
		// Only the top level of SpawnInfo is spawned; nested children and names are not read here.
		// When spreading over frames with a non-empty list, Awake skips this call.
		foreach( SpawnInfo child in children )
		{
			Spawn( child );
		}
	}
	
	// ----------------------------
	void Spawn( SpawnInfo child )
	{
		Transform inst = (Transform)Instantiate( child.prefab, transform.position, transform.rotation );
		// Before parenting, localRotation equals the world rotation, so this replaces the
		// rotation given to Instantiate with our local rotation. Parenting then keeps that
		// world pose.
		inst.localRotation = transform.localRotation;
		inst.parent = transform;
        if (childrenInheritLayer)
        {
            LayerHelper.SetLayerRecursively(inst.gameObject, gameObject.layer);
        }
	}
	
	// Spreading over frames goes on only while turned on.
	public void TurnOn()
	{
		enabled = true;
	}

	public void TurnOff()
	{
		enabled = false;
	}

	// ----------------------------
	void Awake()
	{
		// Children are null in Awake sometimes! Thanks Unity!
		if(children != null && (!spreadOverMultipleFrames || children.Length==0) )
		{
			SpawnAllOneShot();
		}

		// Do we suicide?
		if(deleteSelf)
			DestroyImmediate(gameObject);
	}

	// ----------------------------
	void Update()
	{
		// Spreading over frames spawns one entry a frame.
		if( spreadOverMultipleFrames && children != null && gradualSpawnCount < children.Length )
		{
			Spawn( children[gradualSpawnCount++] );
		}
	}
	
}
