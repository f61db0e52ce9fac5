/*
 * A block that breaks by turning off its colliders and damage area while keeping its renderers on,
 * and unbreaks by reversing that. It can spread dislodge, break and unbreak to one adjacent block
 * in each direction. Init runs lazily from Start and from every entry point, caching child
 * components, forcing a kinematic rigidbody and finding neighbours by raycast. processedFrame,
 * and dislodgedFrame for dislodges, stop chains from revisiting a block within one frame. While a
 * show sequence runs, break and unbreak advance it instead of switching at once, and unbreaking
 * finishes in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Breakable2 : Dispatcher
{
	public enum BlockStyle
	{
		Small,
		Normal,
		Large,
		Huge
	}
	public BlockStyle style;
	public bool physicalSmash;
	public bool specialOnly;
	public bool startBroken;

	public event Callback onBreak;
	public event Callback onUnBreak;

	public enum NeighborEffect
	{
		None,
		Dislodge,
		Break,
		UnBreak
	}
	public NeighborEffect upEffect;
	public NeighborEffect leftEffect;
	public NeighborEffect rightEffect;
	public NeighborEffect downEffect;


	Transform root;
	Transform[] transforms;
	Renderer[] renderers;
	Rigidbody rigidbody;
	Breakable2[] neighborsToDislodge;
	Breakable2[] neighborsToBreak;
	Breakable2[] neighborsToUnBreak;
	bool broken;
	bool initialized;
	
	float dislodgeTime = 0;

	int processedFrame = -1;
	int dislodgedFrame = -1;
	bool enableFX = true;
	CoroutineHandle showSequence;

	bool unbreaking = false;
	bool impendingBreakActive;

	void Start()
	{
		Init();
	}

	void Init()
	{
		// Init runs only once, and every entry point calls it, so a block used before its own
		// Start is already set up.
		if (initialized)
		{
			return;
		}

		// Normal is treated as Small from here on.
		if (style == BlockStyle.Normal)
		{
			style = BlockStyle.Small;
		}

		root = transform.root;
		CollectDescendantComponents<Transform>(out transforms);
		CollectDescendantComponents<Renderer>(out renderers);

		rigidbody = gameObject.GetOrSpawnComponent<Rigidbody>();
		// A kinematic body never falls under physics but still lets its colliders raise collision
		// and trigger events.
		rigidbody.isKinematic = true;



		Collider[] colliders;
		CollectDescendantComponents<Collider>(out colliders);




		neighborsToDislodge = new Breakable2[] {};
		neighborsToBreak = new Breakable2[] {};
		neighborsToUnBreak = new Breakable2[] {};
		PopulateNeighborArray(Vector3.up, upEffect);
		PopulateNeighborArray(Vector3.left, leftEffect);
		PopulateNeighborArray(Vector3.right, rightEffect);
		PopulateNeighborArray(Vector3.down, downEffect);

		GetComponent<DamageArea>().onDamageDealt += OnBreakerCollided;

		initialized = true;

		if (startBroken)
		{
			Break();
			ActivateGraphicsOnly(true);
			ActivateCollidersOnly(false);
		}
	}

	void PopulateNeighborArray(Vector3 direction, NeighborEffect effect)
	{
		Ray ray = new Ray(transform.position, direction);
		// The ray reaches as far as the renderer's width along x.
		RaycastHit[] hits = Physics.RaycastAll(ray, renderer.bounds.size.x);
		// Sorting nearest first makes the hit right after this block's own hit the adjacent one.
		Sort.Merge(hits,
				   delegate(RaycastHit a, RaycastHit b) {return (a.distance < b.distance);});

		// The ray starts inside this block, whose own collider is then not among the hits, and the
		// nearest hit is the adjacent one.
		bool nextIsNeighbor = !System.Array.Exists(hits, h => h.collider.GetComponent<Breakable2>() == this);
		foreach (RaycastHit hit in hits)
		{
			Breakable2 neighbor = hit.collider.GetComponent<Breakable2>();

			// Only that single next hit is recorded, NeighborEffect.None or a hit that is no block
			// records nothing, and the loop stops either way.
			if (nextIsNeighbor)
			{
				switch (neighbor == null ? NeighborEffect.None : effect)
				{
				case NeighborEffect.Dislodge:
					neighborsToDislodge = ArrayUtils.Append(neighbor, neighborsToDislodge);
					break;

				case NeighborEffect.Break:
					neighborsToBreak = ArrayUtils.Append(neighbor, neighborsToBreak);
					break;

				case NeighborEffect.UnBreak:
					neighborsToUnBreak = ArrayUtils.Append(neighbor, neighborsToUnBreak);
					break;
				}
				break;
			}

			if (neighbor == this)
			{
				nextIsNeighbor = true;
			}
		}
	}

	public void Dislodge(Dispatcher sender = null)
	{
		Init();

		// A second dislodge in the same frame returns at once, which ends chain reactions.
		if (dislodgedFrame == Time.frameCount)
		{
			return;
		}
		dislodgedFrame = Time.frameCount;

		// Zero marks a block that was never dislodged, so only the first dislodge time is kept.
		if (dislodgeTime == 0)
		{
			dislodgeTime = Time.time;
		}
		foreach (Breakable2 neighbor in neighborsToDislodge)
		{
			neighbor.Dislodge(this);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// If dislodged at 10.0, a hit at 10.3 does nothing and one at 10.6 dislodges again.
		if (Time.time - dislodgeTime > 0.5f)
		{
			Dislodge();
		}
	}

	void OnTriggerEnter(Collider c)
	{
		OnBreakerCollided(c.GetComponent<BreakerHook>());
	}

	void OnBreakerCollided(BreakerHook breaker)
	{
		if (specialOnly && !(breaker is IBreaker))
		{
			return;
		}

		Break();

		foreach (Breakable2 neighbor in neighborsToBreak)
		{
			// Skipping neighbours already handled this frame stops two blocks from breaking each
			// other back.
			if (neighbor.processedFrame != Time.frameCount)
			{
				neighbor.Break(this);
			}
		}

		DamageArea damageArea;
		// A physical smash queues this block's DamageArea so its damage is processed on the next
		// frame.
		if (physicalSmash && gameObject.TryGetComponent<DamageArea>(out damageArea))
		{
			DamageManager.inst.AddToProcessNextFrameQueue(damageArea);
		}
	}

	public void Break(Dispatcher sender = null)
	{
		Init();

		// A second call in the same frame returns at once, which ends chain reactions.
		if (processedFrame == Time.frameCount)
		{
			return;
		}
		processedFrame = Time.frameCount;

		if (onBreak != null)
		{
			onBreak(this);
		}

		bool showSequenceActive = showSequence != null && showSequence.IsValid && showSequence.IsActive;
		// Switches at once when inactive, when no show sequence is running, or when already
		// broken; otherwise it advances the show sequence.
		bool mustBreakImmediately = 
			!gameObject.activeInHierarchy ||
			!showSequenceActive ||
			broken;

		broken = true;
		if (mustBreakImmediately)
		{
			ActivateGraphicsOnly(true);
			ActivateCollidersOnly(false);
		}
		else
		{
			showSequence.Continue();
		}
	}

	public void UnBreak(Dispatcher sender = null)
	{
		Init();

		// unbreaking blocks re-entry while a show sequence is still finishing.
		if (processedFrame == Time.frameCount || unbreaking)
		{
			return;
		}
		processedFrame = Time.frameCount;

		foreach (Breakable2 neighbor in neighborsToUnBreak)
		{
			// Neighbours are unbroken only while this block is active.
			if (neighbor.processedFrame != Time.frameCount && gameObject.activeInHierarchy)
			{
				neighbor.UnBreak(this);
			}
		}

		if (onUnBreak != null)
		{
			onUnBreak(this);
		}

		// Without a running show sequence, renderers are hidden and the colliders and damage area
		// are turned back on at once.
		if (showSequence == null || !showSequence.IsActive)
		{
			broken = false;
			ActivateGraphicsOnly(false);
			ActivateCollidersOnly(true);
			return;
		}

		unbreaking = true;
		IEnumerator unbreak = UnBreakAfterShowSequence();

		if (showSequence.IsValid && showSequence.IsActive)
		{
			showSequence.Continue();
			StartCoroutine(unbreak);
		}
		else
		{
			broken = false;
		}
	}

	IEnumerator UnBreakAfterShowSequence()
	{
		// Waits frame by frame for the show sequence to finish before restoring colliders.
		while (showSequence.IsActive)
		{
			yield return null;
		}

		broken = false;
		ActivateGraphicsOnly(false);
		ActivateCollidersOnly(true);
		unbreaking = false;

		// This pass runs on a later frame, so neighbours reached in the first pass are called
		// again, and their own guards decide whether they act.
		foreach (Breakable2 neighbor in neighborsToUnBreak)
		{
			if (neighbor.processedFrame != Time.frameCount)
			{
				neighbor.UnBreak(this);
			}
		}
	}

	void ActivateCollidersOnly(bool flag)
	{
		Init();

		// Box colliders under any particle system object are left alone; each collider is checked
		// against every particle system.
		foreach (BoxCollider collider in GetComponentsInChildren<BoxCollider>(true))
		{
			bool belongsToParticles = false;
			foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
			{
				if (Hierarchy.HasDescendent(particleSystem.gameObject, collider.gameObject))
				{
					belongsToParticles = true;
					break;
				}
			}
			if (belongsToParticles)
			{
				continue;
			}
			collider.enabled = flag;
		}

		// The root always ends with a BoxCollider and DamageArea set to the flag.
		gameObject.GetOrSpawnComponent<BoxCollider>().enabled = flag;
		gameObject.GetOrSpawnComponent<DamageArea>().enabled = flag;
	}

	void ActivateGraphicsOnly(bool flag)
	{
		Init();

		// Includes inactive children, so renderers on hidden objects are set too.
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = flag;
		}
	}

	void Activate(bool flag)
	{
		Init();
		
		// Only direct children change, and this object stays active.
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(flag);
		}
	}
	
	protected void OnEnable()
	{
		// Re-enables emission on every particle system in the hierarchy, inactive ones included,
		// each time the block is enabled.
		if(enableFX)
		{
			foreach(ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.enableEmission = true;
			}
		}
	}
}
