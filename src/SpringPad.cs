/*
 * Spring pad under a rigidbody parent that throws bodies upward and kicks the parent the other
 * way. A body entering the trigger is remembered along with the time. With triggerOnlyOnFall, the
 * first solid contact after waking starts the sproing coroutine. That coroutine counts down
 * retractDelay, launches the remembered body once near the end and switches layer collisions, then
 * extends and retracts the plunger. Launch checks by raycast that the body is on the pad, then
 * sets its vertical speed to the force.
 */
using UnityEngine;
using System.Collections;

// Must have a parent to be fired from
[AddComponentMenu("Gameplay/SpringPad")]
public class SpringPad : Dispatcher
{
	public event Callback onSproing;
	
	public float power;

	public bool stopBeforeLaunch;
	public bool triggerOnlyOnFall;
	public bool dynamicColoring;
	
	public float extendDistance;
	public float extendTime;

	public float retractDelay;
	public float retractTime;

	public float selfPropelFactor;

	public Transform thingToExtend;

	/// <summary>
	/// True while the plunger extends and retracts. It changes the layer mask of Launch's raycast
	/// and stops OnTriggerEnter from remembering new bodies.
	/// </summary>
	bool mAnimating;
	bool mRestartAnimation;
	
	Transform mPlungerTransform;

	Transform myTransform;
	bool mStarted;

	public enum EffectType
	{
		None,
		Spring,
		Bumper,
		Spring2,
		Bumper2,
		BumperBlue
	}
	
	public EffectType effect;
	Rigidbody mParentRigidbody;

	/// <summary>
	/// Time and body of the latest trigger entry. Launch weakens its force for entries within the
	/// last 0.3 seconds and lets this body through even when the pad is disabled.
	/// </summary>
	float mLastSproingTime;
	Rigidbody mLastSproingBody;

	Renderer[] renderers;
	Material[] sharedMats;
	bool waitingForFall;

	void Start()
	{
		mPlungerTransform = transform.Find("plunger");
		
		mParentRigidbody = transform.parent.wakeUpRigidbody();

		// When we're starting from a spawn point restore the initial settings.
		if(waitingForFall)
		{
			gameObject.layer = Layers.Blocks;
		}
		mStarted = false;
		
		myTransform = transform;

	}

	protected override void Awake()
	{
		// Place ourselves in the Laserable layer when colliding with cordy
		gameObject.layer = Layers.Laserable;
		if(stopBeforeLaunch)
			gameObject.AddComponent<BounceHelper>();

		if (dynamicColoring)
        {
			
			renderers = Util.FindMaterials(this, sharedMats);
            foreach (Renderer r in renderers)
			{
                float[] random = new float[61];
                for (int j = 0; j < random.Length; j++)
				{
                    random[j] = j;
				}
                // Picks a whole number from 0 to 59 from the table, so each renderer gets a grey
                // between 0 and 59/240 (about 0.246). The emission colour is fixed, and the
                // reflection uses the same grey.
                int rand = Random.Range(0,60); // exclusive max

                var val = random[rand] / 240.0f;
                var mainColor = new Color(val, val, val, 1);
                r.material.SetColor("_MainColor", mainColor);
                r.material.SetColor("_EmisColor", new Color(200.0f/240.0f, 220.0f/240.0f, 0, 1));
                r.material.SetColor("_ReflectColor", new Color(val, val, val, 0.67f));
             }
		}
		
		base.Awake();
	}

	void OnDestroy()
	{
		Game.WakeUpManager.FlushOneTimePassCallbackFor(name);
	}
	
	/// <summary>
	/// Remembers the latest non-kinematic body to enter while the pad is enabled and not animating;
	/// nothing is launched here.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		if (mPlungerTransform != null)
		{
			Rigidbody body = c.rigidbody;
			
			if (body != null && body.isKinematic == false)
			{
				if (isEnabled && !mAnimating)
				{
					mLastSproingTime = Time.time;
					mLastSproingBody = body;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider c)
	{
	}
	
	void OnEnable()
	{
		// Runs the wake step straight away when the object is already awake.
		if (Util.IsAwake(gameObject))
		{
			OnAfterWake(false);
		}
	}

	/// <summary>
	/// Runs once per component, guarded by mStarted, and only while active. With triggerOnlyOnFall
	/// it moves to the InsideBlock layer and adds a listener to the object of each non-trigger
	/// collider. The first contact restores the Laserable layer, starts the sproing at once and
	/// frees every CollisionListener on that object, so it fires only once.
	/// </summary>
	void OnAfterWake(bool firstTime)
	{
		if(!gameObject.activeInHierarchy || mStarted)
			return;
		mStarted = true;

		// Only trigger when falling onto self
		if(triggerOnlyOnFall)
		{
			gameObject.layer = Layers.InsideBlock;
			waitingForFall = true;
			Collider[] cols = GetComponents<Collider>();
			foreach(Collider col in cols)
			{
				if(!col.isTrigger)
				{
					var listener = col.gameObject.AddComponent<CollisionListener>();
					// NOTE: We must capture the current value of "col" in "c" to make proper delegate object.
					var c = col;
					listener.onEnter += delegate
					{
						gameObject.layer = Layers.Laserable;
						StartCoroutine(DelayedSendSproing(0.0f));
						foreach(CollisionListener l in c.gameObject.GetComponents<CollisionListener>())
						{
							ScriptPool.Free(l);
						}
					};
				}
			}
		}
	}
	
	void Launch(Rigidbody launchee, float factor)
	{
		// A disabled pad still launches the last body it remembered.
		if(!isEnabled && mLastSproingBody != launchee)
			return;
		if(onSproing != null)
			onSproing(this);
		// Casts 3 units from the body along the pad's down axis. A hit on the body itself, or on a
		// _primitives child two levels under a body named root, confirms contact. Otherwise only
		// an animating pad tries again, casting 10 units from its own position and accepting any
		// hit.
		Ray ray = new Ray(launchee.position, -myTransform.up);
		RaycastHit hit;

		float force = power;
		
		if (Physics.Raycast(ray, out hit, 3f, mAnimating ? Layers.SpringPad : Layers.DefaultMask) && 
			((hit.collider.attachedRigidbody ?? hit.collider.rigidbody) == launchee ||
			 (hit.collider.gameObject.name == "_primitives" && 
				launchee.name == "root" && hit.collider.transform.parent.parent == launchee.transform)))
		{
		}
		else
		{
			if(mAnimating)
			{
				// Subtracting origin minus pad position leaves the origin at the pad's position.
				ray.origin -= ray.origin - myTransform.position;
    			if (!Physics.Raycast(ray, out hit, 10f, Layers.DefaultMask))
    			{
					Debug.Log("Ray missed " + name);
    				return;
    			}
			}
			else
			{
				return;
			}
		}

		// Within 0.3 seconds of the trigger entry, the force shrinks by twice the elapsed time;
		// example: 0.1 seconds leaves 0.8 of power. A positive factor then scales it further; the
		// coroutine passes 1, which leaves it unchanged.
		if (Time.time - mLastSproingTime < 0.3f)
		{
			force *= 1 - (Time.time - mLastSproingTime) * 2f;

			if (factor > 0)
			{
                if (launchee.velocity.y < (0.2f + factor) * -power * Time.fixedDeltaTime)
				{
                    Debug.Log("You are double sproinged! " + name + " " + launchee.velocity);
				}

                Debug.Log("Sproing boost " + name + " " + force + " -> " + force * factor);
				force *= factor;
			}
		}

		{
			// Bumper effects play the second clip and Spring effects the first; None plays
			// nothing.
			if(effect != EffectType.None)
			{
				string clip = "spring";
				if(effect == EffectType.BumperBlue || effect == EffectType.Bumper2 || effect == EffectType.Bumper)
					clip = "spring2";
				Jukebox.Inst.PlaySFX(clip);
			}

            // Only the vertical speed is replaced and horizontal speed is kept. The parent gets
            // selfPropelFactor times the force, downward.
            launchee.velocity = new Vector3(launchee.velocity.x, force, launchee.velocity.z);

            mParentRigidbody.velocity = new Vector3(mParentRigidbody.velocity.x, selfPropelFactor * -force, mParentRigidbody.velocity.z);
        }
	}
	
	IEnumerator CoroutineSproing()
	{
		// The launch happens once, on the first frame whose remaining time is at or below this
		// threshold plus one step. The countdown subtracts one physics step per frame.
		float launchTimeThreshold = 1.5f / PlayerParameters.kTimeDilationFactor;
		float time = retractDelay;
		bool launched = false;
		
		while (time > 0f)
		{
			time -= Time.fixedDeltaTime;
			if(!launched && time <= launchTimeThreshold + Time.fixedDeltaTime)
			{
				// Characters stop colliding with blocks and start colliding with the spring pad
				// layer until the retract is finished.
				PhysicsManager.instance.DisableLayerCollision(Layers.Character, Layers.Blocks);
				PhysicsManager.instance.EnableLayerCollision(Layers.Character, Layers.SPRINGPAD);
				Launch(mLastSproingBody, 1);
				launched = true;
			}
			yield return null;
		}

		// Distance relative to parent object
		float animDistance;

		// With a positive extendDistance and a thingToExtend set, that object jumps straight to
		// the extended spot and animDistance becomes 0, which skips the plunger animation below.
		// Without thingToExtend, the plunger animates over extendDistance. When extendDistance is
		// not positive, the distance is the pad's local z minus 1.5.
		if (extendDistance > 0)
		{
			animDistance = extendDistance;
			if(thingToExtend != null)
			{
				thingToExtend.localPosition = new Vector3(0.0f, 0.0f, extendDistance);
				animDistance = 0f; 
			}
		}
		else
		{
			float dist = myTransform.localPosition.z;
			animDistance = dist - 1.5f;
		}

		{
			// The parent's centre of mass gets a new z, taken from the pad-space y of a point
			// built from the pad's world height; it is set back to zero after the retract.
			Vector3 centerOfMass = new Vector3(mParentRigidbody.centerOfMass.x, mParentRigidbody.centerOfMass.y,
				myTransform.InverseTransformPoint(new Vector3(0f, 0f, myTransform.position.y)).y);
			
			mParentRigidbody.centerOfMass = centerOfMass;
		}

		mAnimating = true;
		
		float newColliderLength = 0;
        // Makes the plunger's z scale 1 at length 0, falling as it extends. Example: animDistance
        // 0.5 gives a scaleFactor of 4/3, and at full length 1.5/1.0 times (1 - 2/3) gives 0.5.
        float scaleFactor = (1.0f - 1.0f / 1.5f * animDistance) / Mathf.Abs(animDistance);

		float retractStartTime = time = extendTime;

		float plasticSpringPlungerY = mPlungerTransform.localPosition.y;

        if (Mathf.Abs(animDistance) > 0.00001f)
        {
            while (mRestartAnimation == false && time > 0)
            {
                time -= Time.fixedDeltaTime;

                if (newColliderLength < 0) newColliderLength += Time.fixedDeltaTime;

                // Extends linearly from 0 to animDistance over extendTime, clamped to that range.
                newColliderLength = Mathf.Clamp(animDistance - time / extendTime * animDistance, 0, animDistance);

                var scale = 1.5f / (1.5f - newColliderLength) * (1.0f - scaleFactor * newColliderLength);

                mPlungerTransform.localScale = new Vector3(mPlungerTransform.localScale.x, mPlungerTransform.localScale.y, scale);

                if (thingToExtend != null)
                {
                    thingToExtend.localPosition = new Vector3(0, 0, newColliderLength);
                }
                else
                {
                    mPlungerTransform.localPosition = new Vector3(0, mPlungerTransform.localPosition.y, newColliderLength);
                }

                yield return null;
            }

            time = retractTime;

            while (time > 0)
            {
                time -= Time.fixedDeltaTime;

                if (newColliderLength < 0) newColliderLength += Time.fixedDeltaTime;

                // The length is the remaining retract time over extendTime, times animDistance,
                // clamped. So when retractTime exceeds extendTime, the plunger stays at full
                // length until the remaining time drops to extendTime.
                newColliderLength = Mathf.Clamp(time / retractStartTime * animDistance, 0, animDistance);

                var scale = 1.5f / (1.5f - newColliderLength) * (1.0f - scaleFactor * newColliderLength);

                mPlungerTransform.localScale = new Vector3(mPlungerTransform.localScale.x, mPlungerTransform.localScale.y, scale);

                if (thingToExtend != null)
                {
                    thingToExtend.localPosition = new Vector3(0, 0, newColliderLength);
                }
                else
                {
                    mPlungerTransform.localPosition = new Vector3(0, mPlungerTransform.localPosition.y, newColliderLength);
                }

                yield return null;
            }
        }

		// Plunger scale and position are restored now; the layer collisions and the parent's
		// centre of mass are restored one frame later.
		mPlungerTransform.localScale = new Vector3(1,1,1);
		mPlungerTransform.localPosition = new Vector3(0, plasticSpringPlungerY, 0);

		yield return null;

		PhysicsManager.instance.EnableLayerCollision(Layers.Character, Layers.Blocks);
		
		PhysicsManager.instance.DisableLayerCollision(Layers.Character, Layers.SPRINGPAD);
		
		mParentRigidbody.centerOfMass = Vector3.zero;
		mAnimating = false;		
	}

	IEnumerator HandleSproing()
	{
		StartCoroutine(CoroutineSproing());
		yield break;
	}
	
	IEnumerator DelayedSendSproing(float delay)
	{
		{
			yield return new WaitForSeconds(delay);
		}
		
		// HandleSproing only starts CoroutineSproing and then ends, so this returns without
		// waiting for the launch.
		mLastSproingTime = Time.timeSinceLevelLoad;
		yield return StartCoroutine(HandleSproing());
	}
}
