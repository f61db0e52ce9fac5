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
	Vector3 mOriginalPosition;
	Quaternion mOriginalRotation;
	bool mActionWasHeld;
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

	protected override void Awake ()
	{
		base.Awake ();
		Root = transform;
		mRenderers = GetComponentsInChildren<Renderer> (true);
		canAttachToCordy = true;
	}

	protected void SetupBase (
		Vector3 positionAttached,
		Vector3 rotationAttached,
		bool	startTransparent
	) {
	}

	// The player walking into the bot picks it up.
	void OnTriggerEnter (Collider c)
	{
		if (Cordy.Inst != null && c.GetComponentInParent<Cordy> () == Cordy.Inst)
			AttachToCordy ();
	}
	
	void OnEnable ()
	{
		canAttachToCordy = true;
	}

	public void AttachToCordy (Dispatcher sender=null)
	{
		if (isAttachedToCordy || !canAttachToCordy || Cordy.Inst == null)
			return;
		canAttachToCordy = false;
		StartCoroutine (DoAttachToCordy (forceSkipAttachShow));
	}

	public void Detach (Dispatcher sender=null)
	{
		if (isAttachedToCordy)
			DetachFromCordy (skipDetachShow);
	}

	// Takes the bot onto the player's rig in place of any other bot; it shows unless told not to.
	protected void BeginAttach (bool skipShow)
	{
		mCordy = Cordy.Inst;
		fx = mCordy.fx;
		mRig = mCordy.rig;
		foreach (EquippableBot other in FindObjectsOfType<EquippableBot> ())
			if (other != this && other.isAttachedToCordy)
				other.DetachFromCordy (other.skipDetachShow);
		mOriginalParent = Root.parent;
		mOriginalPosition = Root.localPosition;
		mOriginalRotation = Root.localRotation;
		Root.parent = mRig != null ? mRig.transform : mCordy.transform;
		Root.localPosition = Vector3.zero;
		Root.localRotation = Quaternion.identity;
		isAttachedToCordy = true;
		if (skipShow)
			Hide ();
		else
			Show ();
	}

	// The player's action button went down (its input says so: not while locked or spending).
	protected bool ActionButtonDown ()
	{
		bool held = mCordy.input != null && mCordy.input.ButtonStay (Cordy.InputButtons.grab);
		bool down = held && !mActionWasHeld;
		mActionWasHeld = held;
		return down;
	}

	// Puts the bot back where it was found; it shows there unless told not to.
	protected void EndDetach (bool skipShow)
	{
		isAttachedToCordy = false;
		canAttachToCordy = true;
		Root.parent = mOriginalParent;
		Root.localPosition = mOriginalPosition;
		Root.localRotation = mOriginalRotation;
		if (skipShow)
			Hide ();
		else
			Show ();
	}
	
	public void ForceSkipExistingDetach ()
	{
	}
	
	public void Hide ()
	{
		foreach (Renderer r in mRenderers)
			r.enabled = false;
	}
	public void Show ()
	{
		foreach (Renderer r in mRenderers)
			r.enabled = true;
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
