/*
 * Runs the third-stage boss fight: a shielded body that hovers between two markers, summons
 * boogies in pairs from two spawn points, and reacts to the player being stunned and to its shield
 * weak point being hit or destroyed. Start wires callbacks from the spawner, the weak point and
 * the stun actor, and those callbacks stop and restart the coroutines. The coroutines share
 * nextMovement, hoverIdleTimer and cordyStunnedWait: hover and spawn loops poll cordyStunnedWait
 * to cut themselves short, and several routines save nextMovement and put it back when done.
 * RunSequence is always started by its string name so StopCoroutine("RunSequence") can reach it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BoogieBoogalooStageThree : EnemyBody
{
	// Enum
	enum Movement
	{
		Idle,
		GoLeft,
		GoRight,
	}
	
	public Transform target;
	private Transform root;
	private CordyStunned cordyStunned;
	public Transform rootJoint;
	public Transform bodyJoint;
	public Transform spikes;
	public Transform leftHoverMarker;
	public Transform rightHoverMarker;
	public Transform shield;
	public Transform body;
	public Transform ship;
	public Transform chest;
	public Transform spawner;
	public Transform spawnPoint1;
	public Transform spawnPoint2;
	public Transform spawnFXPrefab;
	public Transform spawnPrefab2;
	public Transform explosionFXPrefab;
	public Transform arenaBoundriesPrefab;
	public Transform battleObjects;
	public int damageFlashCount;
	public float damageFlashSpeed;
	
	// Material
	protected class MeshInfo
	{
		public MeshRenderer mesh;
		public Material[] sharedMaterials;
		public MaterialInfo[] matInfos;
	}
	
	protected class MaterialInfo
	{
		public Material blinkingMat;
		public Material regularMat;
		public Material curMat;
	}
	
	protected MeshInfo[] meshInfos;
	private MaterialInfo mMatInfo;
	
	private AnimationPlayer animPlayer;
	private Spawner mSpawner;
	private BoogalooTrigger mBoogalooTrigger;
	
	public int fullHitPoint;
	private int currentHitPoint;
	
	private Movement currentMovement;
	private Movement nextMovement;
	
	private WeakPoint mWeakPoint;
	
	[System.Serializable]
	public class RoundVariables
	{
		public int spawnBoogieCount;
		public int maxBoogieCount;
		public int minRandTrip;
		public int maxRandTrip;
		
		public float hoverSpeed;
		public float hoverIdleTime;
		public float sweepSpeed;
		public float sweepWidth;
		public float sweepDepth;
	}
	
	/// <summary>
	/// Indexed by the weak point's GetRoundsBlinking value, so it needs an entry for each round
	/// reached; PreviewBoogie always reads entry 0 and Attack reads up to index 4.
	/// </summary>
	public RoundVariables[] RoundVar;
	
	/// <summary>
	/// Attack advances its timer by a twentieth of each frame's time, so a value of 1 keeps the
	/// boss in the stun window for 20 seconds of game time.
	/// </summary>
	public float cordyStunnedWaitTime;
	public float timeBetweenSweeps;
	public float acceleration;
	public float velocity;
	public float spawnExtraWaveDelay;
	/// <summary>
	/// Multiplies velocity for every move IdleToSummon makes between spawn points and depths.
	/// </summary>
	public float transitionMulti;
	
	/// <summary>
	/// Both depths are used as y targets of the vertical tweens; the arrival loops also require z
	/// to be 0, because they measure distance to a Vector3 built from x and the depth alone.
	/// </summary>
	public float summonDepthZ;
	public float idleDepthZ;
		
	private bool introPlayed;
	
	/// <summary>
	/// turnAround is set when a hover pass changes direction; hasHitSomething is set by a terrain
	/// hit and cancels the extra 0.1 nudge RunSequence gives after that turn.
	/// </summary>
	private bool turnAround;
	private bool hasHitSomething;
	private bool curArenaPosLeft;
			
	/// <summary>
	/// Shared countdown that PreviewBoogie, Attack, both hover routines and AttackWithNoWeakpoint
	/// each reset before use; onStunnedCordy and ShieldExplosion call StopAllCoroutines first, so
	/// no hover loop rewrites it during Attack or AttackWithNoWeakpoint.
	/// </summary>
	private float hoverIdleTimer;
	
	/// <summary>
	/// Raised by Attack while the stun window is open; HoverLeft, HoverRight and SpawnBoogies check
	/// it to stop the tween or the spawning early.
	/// </summary>
	private bool cordyStunnedWait;
	private bool justDie;
	private int birdDestroy;
	
	/// <summary>
	/// Looked up on every access, so each spawn call fetches the Animation component again.
	/// </summary>
	private Animation anim { get { return root.GetComponent<Animation>(); } }
	
	// Use this for initialization
	void Start () 
	{
		root = transform;
		animPlayer = root.GetComponent<AnimationPlayer>();
		cordyStunned = Game.FindActor<CordyStunned>();
		
		mSpawner = spawner.GetComponent<Spawner>();
		mSpawner.objectKilledCallbacks.AddCallback(onKillingMadeBySpawnedBoogie);
		
		mBoogalooTrigger = battleObjects.Find("BoogalooTrigger").GetComponent<BoogalooTrigger>();
		
		currentHitPoint = fullHitPoint;
		
		currentMovement = Movement.Idle;
		nextMovement = Movement.Idle;
				
		mMatInfo = new MaterialInfo();
        mMatInfo.curMat = null;
        mMatInfo.regularMat = shield.GetComponent<Renderer>().sharedMaterial;
        // Loaded by resource path; DamageIndicator swaps the shield between this and the shield's
        // shared material.
        mMatInfo.blinkingMat = (Material)Resources.Load("Materials/WeakPointBlinking");
		
		mWeakPoint = shield.GetComponent<WeakPoint>();
		// Weak point events drive the fight: blinking flashes the shield, each hit fades the body,
		// destruction opens the final summons trigger and breaks the shield, and an interruption
		// clears enemy bullets.
		mWeakPoint.startedBlinkingCallback.AddCallback(DamageFlash);
		mWeakPoint.beingDamagedCallback.AddCallback(WeakPointDamaged);
		mWeakPoint.beingDestroyedCallback.AddCallback(WeakPointDestroyed);
		mWeakPoint.beingDestroyedCallback.AddCallback(ShieldExplosion);
		mWeakPoint.interruptedCallback.AddCallback(CleanUpBullets);
		
		curArenaPosLeft = false;
		
		cordyStunned.stunnedCallback.AddCallback(this.onStunnedCordy);
	}
	
	void OnTriggerEnter(Collider c)
	{
		// Terrain contact lifts the body 0.1 units and records the hit, so RunSequence skips its
		// own 0.1 nudge after the current turn.
		if(c.tag == "Terrain")
		{
			root.Translate(new Vector3(0.0f, 0.1f, 0.0f), Space.World);
			hasHitSomething = true;
		}
	}
	
	
	void WeakPointDamaged ()
	{
		// The fade follows the damage taken: with fullHitPoint 4 the first hit leaves 3, the ratio
		// is 0.25 and the body's alpha drops to 0.75.
		currentHitPoint--;
		SetMaterialColor(1.0f - (float)currentHitPoint / fullHitPoint);
	}
	
	void WeakPointDestroyed ()
	{
		chest.GetComponent<Animation>().Play("chest_destroyed");
		battleObjects.Find("SummonsTriggerFinal").GetComponent<Collider>().enabled = true;
	}
	
	void onStunnedCordy(Dispatcher sender)
	{
		// Stopping every coroutine ends hovering, spawning and any running DamageIndicator, so
		// nothing else moves the body or changes the shared timer during the stun response.
		StopAllCoroutines();
		
		// An undamaged weak point gets the timed stun window; once it has been damaged the boss
		// goes straight to its spin-out.
		if(!mWeakPoint.damaged)
		{
			StartCoroutine(Attack());
			return;
		}
		
		StartCoroutine(AttackWithNoWeakpoint());
	}
	
	////////////////** Behavior Sequence **////////////////
	public void Intro (Dispatcher d)
	{		
		if(!introPlayed)
		{
			mWeakPoint.Invincible();
			introPlayed = true;
		}
		
		// PreviewBoogie reads nextMovement before its first yield, so it captures the Idle set
		// here; the saved value comes back as soon as StartCoroutine returns, and PreviewBoogie
		// writes its captured Idle back when it ends.
		Movement tempMovement = nextMovement;
		nextMovement = Movement.Idle;
		
		StopCoroutine("RunSequence");
		
		StartCoroutine(PreviewBoogie());
		
		nextMovement = tempMovement;
	}
	
	public void ShieldExplosion()
	{
		State.FindChild(gameObject, "BoogalooDefenseRemoved").OnEnter();	
		
		Transform explosion = ItemManager.CreateItem((Transform)Instantiate(explosionFXPrefab, new Vector3(shield.position.x - 10.0f, shield.position.y, 2.0f), Quaternion.identity));
		explosion.localScale = new Vector3(3.5f, 3.5f, 3.5f);
		
		// Pending spawns are interrupted and every coroutine stopped before the spin-out starts,
		// so no spawn or hover loop runs alongside it.
		mSpawner.InterruptSpawning();
		
		StopAllCoroutines();
		StartCoroutine(AttackWithNoWeakpoint());
	}
	
	public void DamageFlash()
	{
		StartCoroutine(DamageIndicator());
	}

	IEnumerator PreviewBoogie()
	{
		StopCoroutine("RunSequence");
		
		int realNextMovement = (int)nextMovement;

		// Round 0's timing is used whatever the weak point's state.
		hoverIdleTimer = RoundVar[0].hoverIdleTime;
		
		// Only an exact x match counts: on a marker the body holds there for hoverIdleTime and
		// then heads for the other side; on neither marker nextMovement keeps its value, and Idle
		// matches no case of the switch below.
		if(root.position.x == leftHoverMarker.position.x)
		{
			while(hoverIdleTimer > 0.0f)
			{
				iTween.MoveTo(root.gameObject,iTween.Hash("x",leftHoverMarker.position.x, "speed", RoundVar[0].hoverSpeed, "easeType", "linear"));
				yield return null;
				hoverIdleTimer -= Time.deltaTime;
			}
		
			nextMovement = Movement.GoRight;
		}
		
		if(root.position.x == rightHoverMarker.position.x)
		{			
			while(hoverIdleTimer > 0.0f)
			{
				iTween.MoveTo(root.gameObject,iTween.Hash("x",rightHoverMarker.position.x, "speed", RoundVar[0].hoverSpeed, "easeType", "linear"));
				yield return null;
				hoverIdleTimer -= Time.deltaTime;
			}
			
			nextMovement = Movement.GoLeft;
		}
		
		switch(nextMovement)
		{
		case Movement.GoLeft:
			yield return StartCoroutine(HoverLeft());
			break;
			
		case Movement.GoRight:
			yield return StartCoroutine(HoverRight());
			break;
		}
		
		// The opening wave is round 0's count with no check timer, then the body moves to idle
		// depth and IdleToSummon keeps summoning until the spawner has no active objects.
		yield return StartCoroutine(SpawnBoogies(RoundVar[0].spawnBoogieCount, 0.0f));
		iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "linear"));
		yield return StartCoroutine(IdleToSummon());
		
		nextMovement = (Movement)realNextMovement;
		
		StartCoroutine("RunSequence");
	}

	IEnumerator Attack()
	{
		StopCoroutine("RunSequence");
		
		mWeakPoint.Invincible();
		
		int realNextMovement = (int)nextMovement;
		
		cordyStunnedWait = true;
		hoverIdleTimer = 0.0f;
		
		// Starting round; the loop reacts only when GetRoundsBlinking climbs above the last round
		// it handled.
		int round = mWeakPoint.GetRoundsBlinking(); 
		
		animPlayer.PlayAndHoldAnimation("boogaloo_idle");
		
		while(hoverIdleTimer < cordyStunnedWaitTime)
		{
			int currentRound = mWeakPoint.GetRoundsBlinking();
			// Example: from round 0, a hit that moves the count to 1, with
			// RoundVar[1].spawnBoogieCount 4 and fewer than 4 boogies active, raises the spawner
			// cap to RoundVar[1].maxBoogieCount and starts a wave of 4; a round with a zero count
			// or above 4 is ignored.
			if(currentRound > round && currentRound <= 4 && RoundVar[currentRound].spawnBoogieCount != 0 && mSpawner.numberOfActiveObjects < RoundVar[currentRound].spawnBoogieCount)
			{
				round = mWeakPoint.GetRoundsBlinking();
				mSpawner.maxActiveObjects = RoundVar[round].maxBoogieCount;
				
				State.FindChild(gameObject, "DefenseRoundCompleted").OnEnter();
				// The weak point was hit, so the player is up: the new round's boogies come out.
				cordyStunnedWait = false;
				StartCoroutine(SpawnBoogies(RoundVar[round].spawnBoogieCount, 0.0f));	
			}
			
			// With cordyStunnedWaitTime 1 and a 60 fps frame time of about 0.0167, each frame adds
			// about 0.00083, so the loop runs for about 1200 frames.
			hoverIdleTimer += Time.deltaTime/20.0f;
			yield return null;
		}
		
		// After the window the body moves to idle depth, and IdleToSummon runs a full summoning
		// cycle before RunSequence resumes with the saved movement.
		iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "linear"));
		yield return StartCoroutine(IdleToSummon());
		
		cordyStunnedWait = false;
		nextMovement = (Movement)realNextMovement;

		StartCoroutine("RunSequence");
	}
	
	IEnumerator AttackWithNoWeakpoint()
	{
		animPlayer.StopAllAnimation();
		
        // Every Character under the parent of the first active boogie is deactivated, then the
        // spawner's kill handler is called once with a null sender.
        if( mSpawner.activeObjects != null && mSpawner.activeObjects.Count != 0 )
        {
            Character[] boogieChildren = mSpawner.activeObjects[0].transform.parent.GetComponentsInChildren<Character>();

            for( int i = 0; i < boogieChildren.Length; i++ )
                boogieChildren[i].Deactivate();
            
            mSpawner.onObjectKilledCallback( null );
        }
        
		// The handle lets the spin sound be cancelled once the spin is over.
		int soundHandle = FXManager.Sound().Play(FXManager.BPrefab("HeadSpin"), false, 1.0f);
		FXManager.Sound().Play(FXManager.BPrefab("Robot_Boogaloo_ShieldBreak"), false, 1.5f);
		
		currentMovement = Movement.Idle;
		nextMovement = Movement.Idle;
		
		// The spin lasts 3 seconds of scaled time; while the body sits at summon depth and the
		// player is airborne, timeScale 0.2 stretches that to up to about 15 real seconds.
		hoverIdleTimer = 3.0f;
		
		StopCoroutine("RunSequence");
		
		while(true)
		{
			if(root.position.y == summonDepthZ)
			{
				if(!cordyStunned.grounded)
					Time.timeScale = 0.2f;
				else
					Time.timeScale = 1.0f;
			}
			iTween.LookUpdate(root.gameObject, iTween.Hash("z", 360.0f, "speed", 720.0f, "islocal", true, "easetype", "linear"));
			
			hoverIdleTimer -= Time.deltaTime;
			
			if(hoverIdleTimer < 0.0f)
				break;
			
			yield return null;
		}
		
		// Reset here because the loop can exit with timeScale still at 0.2.
		Time.timeScale = 1.0f;
		
		SetOriginalColor();
		
		FXManager.Sound().Cancel(soundHandle);
		
		iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "linear"));
		
		while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
			yield return null;
		
		iTween.LookTo(root.gameObject, target.position, 10.0f); 
		
		State.FindChild(gameObject, "BoogalooDefenseBroken").OnEnter();
		justDie = true;
        birdDestroy = 3;
		CleanUpBullets();
		yield break;
	}
	
	IEnumerator RunSequence()
	{
		yield return null;
		
		while(true)
		{
			// Each pass hovers toward nextMovement; HoverLeft sets it to GoRight and HoverRight
			// sets it to GoLeft, so passes alternate sides, while Idle matches no case and the
			// loop only toggles curArenaPosLeft each frame.
			switch(nextMovement)
			{
			case Movement.GoLeft:
			
				if(currentMovement != Movement.GoLeft)
					turnAround = true;
			
				yield return StartCoroutine(HoverLeft());
				
				// After a change of direction the body is pushed 0.1 units further along the new
				// direction unless a terrain hit already moved it; both flags are then cleared for
				// the next pass.
				if(turnAround)
				{
					if(!hasHitSomething)
						root.Translate(new Vector3(-0.1f, 0.0f, 0.0f), Space.World);
					
					hasHitSomething = false;
					turnAround = false;
				}
				break;
			
			case Movement.GoRight:
			
				if(currentMovement != Movement.GoRight)
					turnAround = true;
			
				yield return StartCoroutine(HoverRight());
				
				if(turnAround)
				{
					if(!hasHitSomething)
						root.Translate(new Vector3(0.1f, 0.0f, 0.0f), Space.World);
					
					hasHitSomething = false;
					turnAround = false;
				}
				break;
			}
			

			curArenaPosLeft = !curArenaPosLeft;
			
			yield return null;
		}
	}
	
	IEnumerator HoverLeft()
	{
		StopCoroutine("Hover");
		
		currentMovement = Movement.GoLeft;
		State.FindChild(gameObject, "ShieldLeft").OnEnter();
		
		iTween.MoveTo(root.gameObject,iTween.Hash("x",leftHoverMarker.position.x, 
			"speed", RoundVar[mWeakPoint.GetRoundsBlinking()].hoverSpeed, "easeType", "index"));
		
		// iTween.tweens is a global list, so this is entered when any tween is active, and the
		// trailing break means the body runs at most once.
		while(iTween.tweens.Count != 0)
		{
			// A raised stun flag stops the tween where the body is and flips curArenaPosLeft.
			if(cordyStunnedWait)
			{
				iTween.Stop(root.gameObject);
				curArenaPosLeft = !curArenaPosLeft;
				break;
			}
			
			// The idle countdown starts with the tween, so hoverIdleTime covers travel and rest
			// together.
			hoverIdleTimer = RoundVar[mWeakPoint.GetRoundsBlinking()].hoverIdleTime;
			
			while(hoverIdleTimer > 0.0f)
			{
				if(cordyStunnedWait)
				{
					iTween.Stop(root.gameObject);
					curArenaPosLeft = !curArenaPosLeft;
					break;
				}
				
				hoverIdleTimer -= Time.deltaTime;
				yield return null;
			}
			
            nextMovement = Movement.GoRight;
			
			break;			
		}
	}
	
	IEnumerator HoverRight()
	{
		StopCoroutine("Hover");
		
		currentMovement = Movement.GoRight;
		State.FindChild(gameObject, "ShieldRight").OnEnter();
		
		iTween.MoveTo(root.gameObject,iTween.Hash("x",rightHoverMarker.position.x, 
			"speed", RoundVar[mWeakPoint.GetRoundsBlinking()].hoverSpeed, "easeType", "index"));

		while(iTween.tweens.Count != 0)
		{
			if(cordyStunnedWait)
			{
				iTween.Stop(root.gameObject);
				curArenaPosLeft = !curArenaPosLeft;
				break;
			}
			
			hoverIdleTimer = RoundVar[mWeakPoint.GetRoundsBlinking()].hoverIdleTime;
		
			// A stun during the wait also ends it; the check below then stops the tween and breaks
			// before nextMovement is set, leaving it unchanged.
			while(hoverIdleTimer > 0.0f && !cordyStunnedWait)
			{
				hoverIdleTimer -= Time.deltaTime;
				yield return null;
			}
			
			if(cordyStunnedWait)
			{
				iTween.Stop(root.gameObject);
				curArenaPosLeft = !curArenaPosLeft;
				break;
			}
			nextMovement = Movement.GoLeft;
			break;
		}
	}
	
	IEnumerator SpawnBoogies(int numberOfBoogie, float checkTimer)
	{
		int noBoogies = 0;
		
		// Decrement is sometimes needed because number of boogies can exceed maxBoogieCount when depleted and spawn quickly
		if(mSpawner.numberOfActiveObjects > mSpawner.maxActiveObjects)
			mSpawner.numberOfSpawnedObjects--;

		while(noBoogies < numberOfBoogie)
		{
			if(cordyStunnedWait)
				break;
			
			// A nonzero checkTimer is the mode IdleToSummon uses: with two or fewer active, one
			// extra pair fires at once, counted as one, and the loop waits checkTimer; with three
			// or four active it waits spawnExtraWaveDelay once and zeroes checkTimer, so later
			// passes take the fixed-delay branch.
			if(checkTimer != 0.0f)
			{
				if(mSpawner.numberOfActiveObjects <= 2)
				{
					if(noBoogies == 0)
					{
						StartCoroutine(FireSpawnFX());
						anim.Play("spawn");
						noBoogies++;
					}
					
					yield return new WaitForSeconds(checkTimer);
				}
				else
				{
					// Wait a certain number of seconds before spawning another round of 4 until no. of boogie left is 4 or less
					if(mSpawner.numberOfActiveObjects <= 4)
					{
						if(checkTimer != 0.0f)
						{
							yield return new WaitForSeconds(spawnExtraWaveDelay);
							checkTimer = 0.0f;
						}
					}
				}
			}
			else
			{
				// Without a check timer each pair first waits spawnExtraWaveDelay.
				yield return new WaitForSeconds(spawnExtraWaveDelay);
			}
			
			// Checked again after the wait, so a stun raised in the meantime stops the pair from
			// firing.
			if(cordyStunnedWait)
				break;
			
			StartCoroutine(FireSpawnFX());
			anim.Play("spawn");
			// Each FireSpawnFX call spawns one boogie at each spawn point, so the count rises by
			// 2; numberOfBoogie 3 with no check timer takes two passes, 0 to 2 to 4, and spawns
			// four.
			noBoogies += 2;

			FXManager.Sound().Play(FXManager.BPrefab("Robot_Spawn"), false, 1.0f);
		}
			
		yield break;
	}
	
	IEnumerator IdleToSummon()
	{
		// The round is read once, so every wave in this cycle uses the same RoundVar entry.
		int round = mWeakPoint.GetRoundsBlinking(); 

		while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
			yield return null;

		// While more than two boogies remain, the body alternates between spawnPoint1 and
		// spawnPoint2; the side flips only if the count is still above two after it returns to
		// idle depth.
		bool spawnLeft = false;
		
		int realNextMovement = (int)nextMovement;
				
		while(mSpawner.numberOfActiveObjects > 2)
		{
			if(!spawnLeft)
				iTween.MoveTo(root.gameObject, iTween.Hash("x", spawnPoint1.position.x, "speed", velocity*transitionMulti, "easeType", "linear"));
			else
				iTween.MoveTo(root.gameObject, iTween.Hash("x", spawnPoint2.position.x, "speed", velocity*transitionMulti, "easeType", "linear"));
			
			// The arrival check targets the same spawn point the tween was sent to.
			while(Vector3.Distance(root.position, new Vector3(spawnLeft ? spawnPoint2.position.x : spawnPoint1.position.x, root.position.y)) != 0.0f)
			{
				yield return null;
			}
			// Started without waiting, so the body dives to summon depth while the wave spawns.
			StartCoroutine(SpawnBoogies(RoundVar[round].spawnBoogieCount, 1.0f));
			
			iTween.MoveTo(root.gameObject, iTween.Hash("y", summonDepthZ, "speed", velocity*transitionMulti, "easeType", "index"));
			
			while(Vector3.Distance(root.position, new Vector3(root.position.x, summonDepthZ)) != 0.0f)
				yield return null;
			
			// The body stays at summon depth until two or fewer boogies remain.
			while(mSpawner.numberOfActiveObjects > 2)
				yield return null;
			
			iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity*transitionMulti, "easeType", "index"));
			
			while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
				yield return new WaitForSeconds(1.0f);

			if(mSpawner.numberOfActiveObjects > 2)
			{
				spawnLeft = !spawnLeft;
			}
		}
		
		// A last wave is summoned, and the cycle ends only once the spawner has no active objects;
		// then nextMovement is restored.
		StartCoroutine(SpawnBoogies(RoundVar[round].spawnBoogieCount, 1.0f));
		
		iTween.MoveTo(root.gameObject, iTween.Hash("y", summonDepthZ, "speed", velocity*transitionMulti, "easeType", "index"));
		
		while(Vector3.Distance(root.position, new Vector3(root.position.x, summonDepthZ)) != 0.0f)
			yield return null;
		
		while(mSpawner.numberOfActiveObjects != 0)
			yield return null;

		nextMovement = (Movement)realNextMovement;
	}

	// Once the last boogie it summoned is gone, the boss's weak point can be hit again.
	void onKillingMadeBySpawnedBoogie(Dispatcher sender)
	{
		if(mSpawner.numberOfActiveObjects == 0)
			mWeakPoint.vulnerable = true;
	}
	
	private void SetOriginalColor()
	{
		SetMaterialColor(0.0f);
	}
	
	// The shield blinks damageFlashCount times, damageFlashSpeed seconds on and off.
	IEnumerator DamageIndicator()
	{
		Renderer shieldRenderer = shield.GetComponent<Renderer>();
		for(int i = 0; i < damageFlashCount; i++)
		{
			shieldRenderer.material = mMatInfo.blinkingMat;
			mMatInfo.curMat = shieldRenderer.material;
			yield return new WaitForSeconds(damageFlashSpeed);
			shieldRenderer.material = mMatInfo.regularMat;
			mMatInfo.curMat = shieldRenderer.material;
			yield return new WaitForSeconds(damageFlashSpeed);
		}
	}
	
	// The spawn effect shows at both spawn points, then the spawner brings a boogie out at each.
	IEnumerator FireSpawnFX()
	{
		ItemManager.CreateItem((Transform)Instantiate(spawnFXPrefab, spawnPoint1.position, Quaternion.identity));
		ItemManager.CreateItem((Transform)Instantiate(spawnFXPrefab, spawnPoint2.position, Quaternion.identity));
		// One frame passes between the effects and the spawns; parent is set before each Spawn so
		// the two boogies appear at the two points.
		yield return null;
		
		mSpawner.parent = spawnPoint1;
		mSpawner.Spawn(null);
		mSpawner.parent = spawnPoint2;
		mSpawner.Spawn(null);
	}
	
	private void CleanUpBullets()
	{
		// Bullets are found by their clone name; each one's poof3 child is shaken, then handed to
		// ItemManager to fizzle out over 0.15 seconds.
		GameObject[] activeBullets = ItemManager.GetActiveObjects("enemy_bt_001(Clone)");
		
		for(int i = 0; i < activeBullets.Length; i++)
			iTween.ShakeScale(activeBullets[i].transform.FindChild("poof3").gameObject, new Vector3(5.0f, 5.0f, 5.0f), 0.15f);

		for(int i = 0; i < activeBullets.Length; i++)
		{
			// The second pass skips entries that Unity reports as destroyed.
			if(activeBullets[i])
				StartCoroutine(ItemManager.CleanItem(activeBullets[i].transform.FindChild("poof3").gameObject, "fizzle", 0.15f));
		}
	}
	
	/// <summary>
	/// The target parameter hides the target field, so this fades whichever transform is passed;
	/// alpha is 1 minus the ratio, so a ratio of 0 gives full opacity.
	/// </summary>
	private void SetMaterialColor(float ratio, Transform target)
	{
		Color color = target.GetComponent<Renderer>().material.color;
		
		color.a = 1.0f - ratio; 

		target.GetComponent<Renderer>().material.color = color;
	}
	
	private void SetMaterialColor(float ratio)
	{
        this.SetMaterialColor(ratio, root);
	}
}
