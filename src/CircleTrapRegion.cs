/*
 * Keeps a list of rigidbodies found on colliders entering the region and drops them on exit or
 * Clear, turning their gravity back on as they leave. Start launches an update coroutine, and
 * OnEnable launches it again on later enables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class CircleTrapRegion : ReloadableMonoBehaviour
{
	// public methods and members
	public float radius;
	
	// private methods and members
	Transform root;
	List<BodyInfo> mBodies;
	CoroutineHandle updateCoro;
	
	void Awake ()
	{
		root = transform.root;
		mBodies = new List<BodyInfo>();
	}

	void Start ()
	{
		updateCoro = this.DoCoroutine(IE_Update);
	}

	void OnEnable ()
	{
		if (updateCoro != null)
		{
			updateCoro = this.DoCoroutine(IE_Update);
		}
	}
	
	// While they are inside, the trapped bodies float free of gravity and are held within radius of
	// the region's centre.
	IEnumerator IE_Update ()
	{
		while (true)
		{
			foreach (BodyInfo info in mBodies)
			{
				if (info.body == null)
				{
					continue;
				}
				info.body.useGravity = false;
				Vector3 offset = info.body.position - transform.position;
				if (offset.magnitude > radius)
				{
					info.body.position = transform.position + offset.normalized * radius;
				}
			}
			yield return null;
		}
	}

	void OnEnter (Collider c)
	{
		Rigidbody rb = c.GetComponentInChildren<Rigidbody>();
		if (rb == null)
		{
			return;
		}
		
		mBodies.Add(new BodyInfo(rb));
	}

	void OnExit (Collider c)
	{
		Rigidbody newR = c.GetComponentInChildren<Rigidbody>();

		// Walking in reverse keeps RemoveAt from skipping entries and removes every duplicate of
		// the same body.
		for (int i = mBodies.Count - 1; i >= 0; --i)
		{
			Rigidbody oldR = mBodies[i].body;
			if (oldR == newR)
			{
				oldR.useGravity = true;
				mBodies.RemoveAt(i);
			}
		}
	}
	
	public void Clear ()
	{
		foreach (BodyInfo body in mBodies)
		{
			// Destroyed bodies are skipped.
			if (body.body != null)
			{
				body.body.useGravity = true;
			}
		}
		mBodies.Clear();
	}
	
	class BodyInfo
	{
		public BodyInfo (Rigidbody b)
		{
			body = b;
		}
		public Rigidbody body;
	}
}
