/*
 * A gear pickup that spins its meshes and flies toward the character that touches it. The first
 * collider whose rigidbody's root has a CordyJump becomes the collector. Update then pulls the
 * gear toward it once within magnetRadius, with a step that grows every frame, and collects it
 * when within radius: once only, it adds gearEarnAmount to GameStatus and Purchase, tells of it
 * through the CollectedGear game event, sends the gearEarnAward output, plays the sound and particles and hides the gear. PlaySoundAndParticles
 * plays the skin's gem sound, or alternates two default sounds, at a fixed pitch and spawns the
 * effect at the character.
 */
using UnityEngine;
using System;

[AddComponentMenu("Gameplay/Collectible Gear")]
public class CollectibleGear : Dispatcher
{
	public float magnetRadius = 4;
	public float radius = 0.5f;
	public float rotationSpeed = -360f;
	public float rotationSpeedRandomness = 50;
	public bool forceRotate = false;
	public bool allowRotate = true;
	public int gearEarnAmount = 1;

	public Rigidbody rigidbodyToDisableOnCollection = null;

	SphereCollider mTrigger;
	Transform mCordyTransform;
	CordyJump mCordyJump;
	bool mCollected;
	Transform mTransform;
	Transform mActualTransform;
	Rigidbody mCollector;
	Transform mCollectorTransform;
	float mAttraction = 0;
	float mMagnetizedTime = 0;
	bool mMagnetActive = false;
	MeshRenderer[] mRenderers;
	
	static int gearSfxIndex = 0;
	
	bool mIsLiteMode = false;
	
	
	public event Callback onCollected;
	public event Callback onPreCollected;
	[NonSerialized]
	public float spawnedTime;
	bool mNonPlayerCollector = false;

	// The gear's model, whose hierarchy holds its springy parts (SpringSnapFX).
	public Transform Gear
	{
		get { return transform; }
	}


	void OnRestart(bool firstTime = true)
	{
	}
	
	void Start()
	{
		mMagnetizedTime = magnetRadius;
		mTransform = transform;
		mActualTransform = transform;
		mTrigger = GetComponent<SphereCollider>();
		
		mRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer mr in mRenderers)
		{
			if (allowRotate)
			{
				// Each mesh spins at rotationSpeed plus up to ±rotationSpeedRandomness, which with
				// the defaults is between -410 and -310.
				mr.gameObject.GetOrSpawnComponent<RotorMotor>().speed = rotationSpeed + UnityEngine.Random.Range(-rotationSpeedRandomness, rotationSpeedRandomness);
			}
		}
		
	}
	
	void GetCollected()
	{
		mCollected = true;
		if (onPreCollected != null)
		{
			onPreCollected(this);
		}
		GameStatus.Inst.gearCount = GameStatusData.Inst.gearCount + gearEarnAmount;
		Purchase.Inst.savedGearData.sync_gearCount.current += gearEarnAmount;
		Purchase.Inst.SaveGear();
		GameEventMgr.Inst.TriggerEvent(GameEventType.CollectedGear, gearEarnAmount.ToString());
		SendOutput("gearEarnAward");
		PlaySoundAndParticles(transform.position);
		if (onCollected != null)
		{
			onCollected(this);
		}
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider c)
	{
		// prevent multiple collector
		if (mCollected || mCollectorTransform != null)
		{
			return;
		}
		
		// collects gear whether Cordy, Cordybot, or basic Cordy(barracuda, nitro,..)
		mCollector = c.rigidbody;
		if (mCollector != null)
		{
			Transform collectorRoot = mCollector.transform.root;
			if (collectorRoot.GetComponent<CordyJump>() != null)
			{
				// A negative radius stops this path from assigning a collector transform.
				if (radius >= 0)
				{
					SetCollector(c.transform);
				}
			}
		}
	}
	
	void Update()
	{
		if (mCollected || mCollectorTransform == null)
		{
			return;
		}
		
		Vector3 from = mCollectorTransform.position;
		Vector3 to = transform.position;
		
		// Once the collector comes inside magnetRadius, the magnet stays on even if it moves away.
		if (!mMagnetActive && (from - to).sqrMagnitude < magnetRadius*magnetRadius)
		{
			mMagnetActive = true;
		}
		
		if (mMagnetActive)
		{
			// The step grows each frame by (20 + magnetRadius) × fixed timestep, each increment
			// capped at 15. With radius 4 and 0.02 s that adds 0.48, so moves are 0.48, 0.96, 1.44
			// and so on.
			mAttraction += Mathf.Clamp((20+magnetRadius) * Time.fixedDeltaTime,0, 15);
			to = Vector3.MoveTowards(to, from, mAttraction);
			transform.position = to;
		}
		
		// Squared distances avoid a square root, so radius 0.5 means a squared distance under
		// 0.25.
		if ((from - to).sqrMagnitude < radius*radius)
		{
			GetCollected();
		}
	}
	
	void DisableMe()
	{
		enabled = false;
	}

	void OnDisable()
	{
	}

	public void SetCollector (Transform collectorTransform)
	{
		// The rigidbody may come from the transform or its children, and Update follows the
		// transform itself.
		mCollector = collectorTransform.GetComponentInChildren<Rigidbody>();
		mCollectorTransform = collectorTransform;
	}
	
	void PlaySoundAndParticles(Vector3 pos)
	{
		// Sound
		string sfxSkinName = Core.Data.CurrentWorld().CurrentSongInfo().selectedGemSkin.sfx;
		Transform sfx = sfxSkinName == null ? null : Core.Audio.Prefab("SFX",sfxSkinName);
		
		// Play default sound
		if (sfx == null)
		{
			// Pre-increment then modulo alternates the index 1, 0, 1, …, picking Gem1 then Gem.
			gearSfxIndex = ++gearSfxIndex % 2;
			sfx = Core.Audio.Prefab("SFX","Gem" + (gearSfxIndex == 0 ? "" : String.Concat(gearSfxIndex)));
		}
		
		sfx = Core.Audio.Spawn(sfx);
		AutoActivatorOnVisibility loudEmitter = sfx.gameObject.GetOrSpawnComponent<AutoActivatorOnVisibility>();
		loudEmitter.keepInmemory = false;
		sfx.position = pos;
		sfx.parent = Core.WorldTransform;

		// Pitch
		AudioSource source = sfx.gameObject.GetComponentInChildren<AudioSource>();
		if (source != null)
		{
			AutoActivatorOnVisibility emitter = source.gameObject.GetOrSpawnComponent<AutoActivatorOnVisibility>();
			emitter.keepInmemory = false;
			float d = 0.2f;
			// With d = 0.2: 0.2 / (1/99) = 19.8, truncated to 19, so pitch = 1 − 0.19 = 0.81; a d
			// above 1 would use 2d − 1 instead.
			source.pitch = d <= 1 ? (1 - 0.01f*(int)(d/(1/99f))) : 2*d - 1;
		}

		// don't send VFX offscreen
		var p = Particles.ForceInstantiate("GemPFX");
		p.position = Core.Logic.character.transform.position;
	}
}
