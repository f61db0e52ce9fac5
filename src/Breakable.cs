/*
 * Breaks an object into physics pieces supplied by its Whole component and can rewind them,
 * tracked by a small state value. A Break request outside Idle is stored and retried from
 * FixedUpdate at the current position. Rewind restores pieces only from Broken. Start initializes
 * the Whole and the BreakableSensors under it and subscribes to Core.Events.BreakableAwake, which
 * resets the state to Idle.
 */
using UnityEngine;
using System;

public class Breakable : ReloadableMonoBehaviour
{
	[Serializable]
	public class BrokenPiece
	{
		public GameObject source;
		public PhysicMaterial physicsMaterial;
		public Material renderMaterial;
		public float mass = 2;
		public float drag = 2;
	}
	public BrokenPiece pieceImportParam;

	public float selfBreakPower = 0.1f;
	public float cordyBreakPower = 50;
	public float otherBreakPower = 0.1f;

	private enum State { Idle, Break, Broken, Rewind };
	
	BreakablePiece[] mPieces;
	Whole mWhole;
	State mState;
	bool mUrgent;
	float mExplosionPower;
	float mExplosionRadius;
	SharedSoundFX sfx;
	
	public void Rewind(Dispatcher sender)
	{
		Rewind();
	}

	public void Break(Dispatcher sender)
	{
		// The dispatcher entry breaks with zero power, centred on this object, using
		// selfBreakPower as the radius.
		Break(0,transform.position,selfBreakPower);
	}

	public void Break (float explosionPower, Vector3 explosionPosition, float explosionRadius)
	{
		if (mState == State.Idle)
		{
			mState = State.Break;
			mPieces = mWhole.Break(explosionPosition, explosionPower, explosionRadius);
			foreach (BreakablePiece piece in mPieces)
			{
				piece.Break(transform.position, transform.rotation, explosionPower, explosionPosition, explosionRadius);
			}
			mState = State.Broken;
		}
		else
		{
			// The explosion position is not stored, so the retry uses transform.position instead.
			mUrgent = true;
			mExplosionPower = explosionPower;
			mExplosionRadius = explosionRadius;
		}
	}

	public void Rewind()
	{
		if (mState == State.Broken)
		{
			mState = State.Rewind;
			mWhole.Rewind();
			foreach (BreakablePiece piece in mPieces)
			{
				piece.Rewind();
			}
			mState = State.Idle;
		}
		else
		{
			// From any other state this only marks Rewind; OnAfterWake is what returns it to Idle.
			mState = State.Rewind;
		}
	}
	
	private BreakableManager mBreakableManager;

	void FixedUpdate()
	{
		if (mUrgent)
		{
			mUrgent = false;
			Break(mExplosionPower, transform.position, mExplosionRadius);
		}
	}

	void Start ()
	{
		mWhole = gameObject.GetComponent<Whole>();
		mWhole.Initialize();
		mState = State.Idle;

		sfx = GetComponentInChildren<SharedSoundFX>();

		foreach (BreakableSensor sensor in GetComponentsInChildren<BreakableSensor>(true))
		{
			sensor.Initialize(this);
		}
		
		Core.Events.BreakableAwake += OnAfterWake;
	}

	void OnAfterWake(bool firstTime = true)
	{
		mState = State.Idle;
	}
}
