/*
 * One fragment of a broken object. Initialize caches its body, renderer and transform, freezes it
 * and stores its layer, and must run before Break or Rewind. Break moves the fragment to the given
 * pose, switches it to the broken-piece layer and lets physics and an explosion force act for 0.1
 * s before freezing it. Update fades it out over the last second of a two-second life and then
 * hides it. Rewind restores it frozen and opaque at its parent's origin.
 */
using UnityEngine;

public class BreakablePiece : ReloadableMonoBehaviour
{
	private enum State { Idle, Broken, FadeOut, Hidden, Rewinded };
	
	public Rigidbody connectedBody;
	
	Rigidbody mBody;
	MeshRenderer mRenderer;
	Transform mTransform;
	State mState;
	float mFreezeTimer;
	float mTimer;
	Material mMaterial;
	int mOldLayer;
		
	public void Rewind()
	{
		if (mMaterial == null)
		{
			// renderer.material gives this piece its own material instance, so fading it leaves
			// other pieces unchanged.
			mMaterial = renderer.material;
		}
		
		mBody.useGravity = false;
		mBody.isKinematic = true;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = Vector3.zero;
		
		collider.enabled = true;
		mRenderer.enabled = true;
		Color color = mMaterial.color;
		color.a = 1;
		mMaterial.color = color;
		
		mTransform.localRotation = Quaternion.identity;
		mTransform.localPosition = Vector3.zero;
		
		SetLayer(mOldLayer);
		
		mState = State.Rewinded;
	}

	public void Break(Vector3 position, Quaternion rotation, float explosionPower, Vector3 explosionPosition, float explosionRadius)
	{
		if (mMaterial == null)
		{
			mMaterial = renderer.material;
		}
		
		mTransform.position = position;
		mTransform.rotation = rotation;

		mBody.WakeUp();
		SetLayer(GameSettings.LAYER_BROKEN_PIECE);
		mBody.useGravity = true;
		mBody.isKinematic = false;
		// Physics moves the piece for 0.1 s, after which Update makes it kinematic again.
		mFreezeTimer = 0.1f;
		mTimer = 2;
		mState = State.Broken;
		mBody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius);
	}

	private void IgnoreCollisions()
	{
		Collider[] siblings = mTransform.parent.GetComponentsInChildren<Collider>();
		
		foreach (Collider sibling in siblings)
		{
			if (sibling != collider)
			{
				Physics.IgnoreCollision(collider, sibling, !collider.enabled);
			}
		}
	}

	public void Initialize()
	{
		mRenderer = GetComponent<MeshRenderer>();
		mBody = rigidbody;
		mTransform = transform;
		
		mBody.useGravity = false;
		mBody.isKinematic = true;
		mBody.velocity = Vector3.zero;
		mBody.angularVelocity = Vector3.zero;
		
		collider.enabled = true;

		mState = State.Idle;
		
		mOldLayer = gameObject.layer;
	}

	private void Update()
	{
		if (mState == State.Broken)
		{
			if (mFreezeTimer > 0)
			{
				mFreezeTimer -= Time.deltaTime;
			}
			else
			{
				mBody.isKinematic = true;
			}
			
			mTimer -= Time.deltaTime;
			
			// Alpha follows the timer through its last second, so at 0.5 s left the piece is half
			// transparent.
			if (mTimer < 1)
			{
				Color color = mMaterial.color;
				color.a = mTimer;
				mMaterial.color = color;
				
				if (mTimer <= 0)
				{
					mRenderer.enabled = false;
					collider.enabled = false;
					mState = State.FadeOut;
				}
			}
		}
		else if (mState == State.FadeOut)
		{
			// The timer counts up again from zero or just below it, so Hidden comes a little over
			// two seconds later.
			mTimer += Time.deltaTime;
						
			if (mTimer > 2)
			{
				mState = State.Hidden;
			}
		}
	}

	void SetLayer(int layer, int childrenLayer)
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			// Descendants always get the children layer, or the sensor layer when they carry a
			// Sensor; only this object gets the requested layer.
			int l = GameSettings.LAYER_BROKEN_PIECE_CHILDREN;
			Sensor s = t.GetComponent<Sensor>();
			if (s != null)
			{
				l = GameSettings.LAYER_SENSOR;
			}

			if (t == this.transform)
			{
				l = layer;
			}

			int previousLayer = t.gameObject.layer;
			t.gameObject.layer = l;

			// The force applies only when this object moves onto the broken-piece layer from the
			// object-children layer after play has begun.
			if(l == GameSettings.LAYER_BROKEN_PIECE && Core.Instance.HasBeginPlayStarted && previousLayer == GameSettings.LAYER_OBJECT_CHILDREN)
			{
				rigidbody.AddForce(rigidbody.worldCenterOfMass);
			}
		}
	}

	
	void SetLayer(int layer)
	{
		SetLayer (layer, layer);
	}
}
