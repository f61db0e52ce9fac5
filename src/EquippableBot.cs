using UnityEngine;
using System.Collections;

/// <summary>
/// Interface for modifying cordy to use existing equippables, or
///   giving cordy new equippables to use.
/// </summary>
public abstract class EquippableBot : Dispatcher
{
	[System.NonSerialized]	// don't overwrite instances created at edit time
	public Transform Root;
	public Transform swingTarget;

	protected Renderer[] mRenderers;

	protected Rig mRig;
	protected Transform mOriginalParent;
	[System.NonSerialized]	// don't overwrite instances created at edit time
	public bool isAttachedToCordy;
	protected bool canAttachToCordy;
	protected bool skipDetachShow;

	public abstract void DetachFromCordy (bool skipShow=false);
	protected abstract IEnumerator DoAttachToCordy (bool skipShow=false);

	protected Cordy mCordy;
	protected CordyFX fx;

	[System.Serializable]
	public class MatDesc
	{
		public Material original;
		public Material transparent;
	}

	public MatDesc[] materialReplacements = new MatDesc[0];
	protected bool isTransparent;

	[System.NonSerialized]	// don't overwrite instances created at edit time
	public bool forceSkipAttachShow;

	// The bot a demo starts with unless it names one: none, the player as it is.
	public static EquippableBot mini;

	// The scene's bot of the prefab's kind, spawned from the prefab when there is none yet.
	public static EquippableBot SpawnWithExitDoor (EquippableBot prefab)
	{
		if (prefab == null)
			return null;
		var existing = (EquippableBot)FindObjectOfType (prefab.GetType ());
		return existing != null ? existing : (EquippableBot)Instantiate (prefab);
	}

	#region Base class

	protected void Awake ()
	{
	}

	protected void SetupBase (
		Vector3 positionAttached,
		Vector3 rotationAttached,
		bool	startTransparent
	) {
	}

	void OnTriggerEnter (Collider c)
	{
	}
	
	void OnEnable ()
	{
	}

	public void AttachToCordy (Dispatcher sender=null)
	{
	}

	public void Detach (Dispatcher sender=null)
	{
	}
	
	public void ForceSkipExistingDetach ()
	{
	}
	
	public void Hide ()
	{
	}
	public void Show ()
	{
	}
	
	public static void SetTransparency (System.Type botType, EquippableBot equipped)
	{
	}

	protected void GoTransparent ()
	{
	}
	
	protected void GoOpaque ()
	{
	}
	#endregion

}
