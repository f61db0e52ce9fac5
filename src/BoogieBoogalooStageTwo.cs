/*
 * Runs the second-stage boss fight: the body hovers between two markers carrying three breakable
 * rings, summons boogies in pairs and answers the player's stun with a burst of hovering and
 * spawning. Callbacks wired in Start drive the hit fade, the shield flash and the final summons
 * trigger. A stun with an undamaged weak point runs Attack, which drives BurstAttack; after
 * damage, AttackWithNoWeakpoint releases the rings and flies the body away. The coroutines share
 * nextMovement, hoverIdleTimer and cordyStunnedWait, and contact with Breaker-tagged triggers sets
 * inBreakableRange, which decides whether BurstAttack spawns or waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BoogieBoogalooStageTwo : EnemyBody
{
	// Enum
	enum Movement
	{
		/// <summary>
		/// BurstAttack casts the int 1 or 2 to pick GoLeft or GoRight, so the order of the members
		/// matters.
		/// </summary>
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
	public Transform spawner;
	public Transform spawnPoint1;
	public Transform spawnPoint2;
	public Transform spawnFXPrefab;
	/// <summary>
	/// The rings are made non-kinematic during BurstAttack and AttackWithNoWeakpoint;
	/// SetMaterialColor fades a ring only once it has no parent.
	/// </summary>
	public Transform BreakableRingTop;
	public Transform BreakableRingMid;
	public Transform BreakableRingLow;
	public Transform Ship;
	public Transform battleObjects;
	public int damageFlashCount;
	public float damageFlashSpeed;
	
	// Material
	protected class MaterialInfo
	{
		public Material blinkingMat;
		public Material regularMat;
		public Material curMat;
	}
	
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
	/// Indexed by GetRoundsBlinking; PreviewBoogie reads entry 0, and BurstAttack divides the
	/// current entry's spawn count by round + 1.
	/// </summary>
	public RoundVariables[] RoundVar;
	
	public float cordyStunnedWaitTime;
	public float timeBetweenSweeps;
	public float acceleration;
	public float velocity;
	
	/// <summary>
	/// Both depths are y targets; the arrival loops also require z to be 0, since they measure
	/// distance to a Vector3 built from x and the depth.
	/// </summary>
	public float summonDepthZ;
	public float multiSummonIntervalDelay;
	public float idleDepthZ;
		
	private bool introPlayed;
	
	private bool turnAround;
	private bool hasHitSomething;
	private bool curArenaPosLeft;
	/// <summary>
	/// True while the body overlaps a Breaker-tagged trigger; BurstAttack then skips spawning for
	/// that pass.
	/// </summary>
	private bool inBreakableRange;
	
	private float hoverIdleTimer;
	
	/// <summary>
	/// Raised by Attack for cordyStunnedWaitTime seconds; the hover loops and SpawnBoogies stop
	/// their tween or their spawning when they see it.
	/// </summary>
	private bool cordyStunnedWait;
	
	private Animation anim { get { return root.GetComponent<Animation>(); } }
	
	// Use this for initialization
	void Start () 
	{
		root = transform;
		animPlayer = root.GetComponent<AnimationPlayer>();
		cordyStunned = Game.FindActor<CordyStunned>();
		
		mSpawner = spawner.GetComponent<Spawner>();
		mSpawner.objectKilledCallbacks.AddCallback(onKillingMadeBySpawnedBoogie);
		
		currentHitPoint = fullHitPoint;
		
		currentMovement = Movement.Idle;
		nextMovement = Movement.Idle;
		
		mMatInfo = new MaterialInfo();
        mMatInfo.curMat = null;
        // The shield's shared material is the regular one; DamageIndicator swaps it with the
        // blinking material loaded by resource path.
        mMatInfo.regularMat = shield.GetComponent<Renderer>().sharedMaterial;
        mMatInfo.blinkingMat = (Material)Resources.Load("Materials/WeakPointBlinking");
		
		mWeakPoint = shield.GetComponent<WeakPoint>();
		// Blinking flashes the shield, each hit fades the body, ship and detached rings,
		// destruction enables the final summons trigger, and an interruption clears enemy bullets.
		mWeakPoint.startedBlinkingCallback.AddCallback(DamageFlash);
		mWeakPoint.beingDamagedCallback.AddCallback(WeakPointDamaged);
		mWeakPoint.beingDestroyedCallback.AddCallback(WeakPointDestroyed);
		mWeakPoint.interruptedCallback.AddCallback(CleanUpBullets);

		curArenaPosLeft = false;
		inBreakableRange = false;
		
		cordyStunned.stunnedCallback.AddCallback(this.onStunnedCordy);
	}
	
	void WeakPointDamaged ()
	{
		// Example: with fullHitPoint 5 the second hit leaves 3, the ratio is 0.4 and alpha falls
		// to 0.6 on every faded part.
		currentHitPoint--;
		SetMaterialColor(1.0f - (float)currentHitPoint / fullHitPoint);
	}
	
	void WeakPointDestroyed ()
	{
		battleObjects.Find("SummonsTriggerFinal").GetComponent<Collider>().enabled = true;
	}
	
	void onStunnedCordy(Dispatcher sender)
	{
		// Every running coroutine stops, including any hover, spawn or flash, before the stun
		// response begins.
		StopAllCoroutines();
		
        if( mWeakPoint.damaged == false )
        {
            StartCoroutine( this.Attack() );
        }
        else
        {
            StartCoroutine( this.AttackWithNoWeakpoint() );
        }
	}
	
	////////////////** Behavior Sequence **////////////////
	public void Intro (Dispatcher d)
	{		
		if(!introPlayed)
		{
			mWeakPoint.Invincible();
			introPlayed = true;
		}
		
		// PreviewBoogie captures nextMovement before its first yield, so it holds the Idle set
		// here, and it writes that Idle back when it ends; the saved value is restored as soon as
		// StartCoroutine returns.
		Movement tempMovement = nextMovement;
		nextMovement = Movement.Idle;
		
		StopCoroutine("RunSequence");
		
		StartCoroutine(PreviewBoogie());
		
		nextMovement = tempMovement;
	}
	
	public void DamageFlash()
	{
		StartCoroutine(DamageIndicator());
	}

	IEnumerator PreviewBoogie()
	{
		StopCoroutine("RunSequence");
		
		int realNextMovement = (int)nextMovement;

		// Round 0's hover timing applies whatever the weak point's state, and the marker checks
		// need an exact x match.
		hoverIdleTimer = RoundVar[0].hoverIdleTime;
		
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
		
		// The opening wave is round 0's count with no check timer, then IdleToSummon runs until
		// the spawner has no active objects.
		yield return StartCoroutine(SpawnBoogies(RoundVar[0].spawnBoogieCount, 0.0f));
		iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "linear"));
		yield return StartCoroutine(IdleToSummon());
		
		nextMovement = (Movement)realNextMovement;
		
		StartCoroutine("RunSequence");
	}

	IEnumerator Attack()
	{
		StopCoroutine("HoverLeft");
		StopCoroutine("HoverRight");
		
		animPlayer.StopAllAnimation();
		// Large spike balls in play are cleared as the stun window opens.
		StartCoroutine(ItemManager.CleanItems(FXManager.BPrefab("LargeSpikeBall")));
		
		iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "index"));
		
		// Waits for an exact arrival at idle depth before the weak point goes invincible.
		while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
			yield return null;

		mWeakPoint.Invincible();
		
		StopCoroutine("RunSequence");
		// BurstAttack is not awaited; it runs alongside the timed wait below.
		StartCoroutine(BurstAttack());
		
		// Raised after BurstAttack has started: from here on, its hover and spawn steps stop at
		// their next check until the wait ends.
		cordyStunnedWait = true;
		yield return new WaitForSeconds(cordyStunnedWaitTime);

		// A second arrival check holds the restart until the body is back at idle depth.
		while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
			yield return null;
		
		cordyStunnedWait = false;
		// RunSequence restarts with Idle, which matches no case, so its passes do nothing until
		// nextMovement changes.
		nextMovement = Movement.Idle;
		StartCoroutine("RunSequence");
	}
	
	IEnumerator BurstAttack()
	{
		int round = mWeakPoint.GetRoundsBlinking();
		
		animPlayer.StopAllAnimation();
		StartCoroutine(ItemManager.CleanItems(FXManager.BPrefab("LargeSpikeBall")));
		
		// Random.Range with int bounds excludes the upper bound, so this gives 1 or 2: GoLeft or
		// GoRight.
		nextMovement = (Movement)UnityEngine.Random.Range(1, 3);

		while(true)
		{
			int currentRound = mWeakPoint.GetRoundsBlinking();
			// When the weak point moves to a later round, the spawner's cap is raised to that
			// round's maxBoogieCount.
			if(currentRound > round)
			{
				round = mWeakPoint.GetRoundsBlinking();
				mSpawner.maxActiveObjects = RoundVar[round].maxBoogieCount;
			}
				
			switch(nextMovement)
			{
			case Movement.GoLeft:
				
				if(currentMovement != Movement.GoLeft)
					turnAround = true;
			
				yield return StartCoroutine(HoverLeft());
				
				if(turnAround)
				{
					if(!hasHitSomething)
						root.Translate(new Vector3(-0.1f, 0.0f, 0.0f), Space.World);
					
					hasHitSomething = false;
					turnAround = false;
				}
				
				// Outside breaker range the pass spawns the round's count divided by round + 1 in
				// integer math, so 8 gives 4 at round 1 and 2 at round 3; inside the range it
				// waits out whatever is left of hoverIdleTimer.
				if(!inBreakableRange)
					yield return StartCoroutine(SpawnBoogies(RoundVar[mWeakPoint.GetRoundsBlinking()].spawnBoogieCount/(round + 1), 0.5f));
  				else
				{
					while(hoverIdleTimer > 0.0f)
					{
						hoverIdleTimer -= Time.deltaTime;
						yield return null;
					}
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
					
				if(!inBreakableRange)
					yield return StartCoroutine(SpawnBoogies(RoundVar[mWeakPoint.GetRoundsBlinking()].spawnBoogieCount/(round + 1), 0.5f));
				else
				{
					while(hoverIdleTimer > 0.0f)
					{
						hoverIdleTimer -= Time.deltaTime;
						yield return null;
					}
				}
					
				break;
			}
			
			// The burst ends once the round reaches 4; before that, each pass frees the three
			// rings to physics and flips curArenaPosLeft.
			if(round >= 4)
				break;
			
			BreakableRingTop.GetComponent<Rigidbody>().isKinematic = false;
			BreakableRingMid.GetComponent<Rigidbody>().isKinematic = false;
			BreakableRingLow.GetComponent<Rigidbody>().isKinematic = false;
			
			curArenaPosLeft = !curArenaPosLeft;
			
			yield return null;
		}

		CleanUpBullets();
		yield break;
	}
	
	IEnumerator AttackWithNoWeakpoint()
	{
		StopCoroutine("HoverLeft");
		StopCoroutine("HoverRight");
		
		animPlayer.StopAllAnimation();
        StartCoroutine(ItemManager.CleanItems(FXManager.BPrefab("LargeSpikeBall")));
        
        // Every Character under the parent of the first active boogie is deactivated, then the
        // spawner's kill handler is called once with a null sender.
        if( mSpawner.activeObjects != null && mSpawner.activeObjects.Count != 0 )
        {
            Character[] boogieChildren = mSpawner.activeObjects[0].transform.parent.GetComponentsInChildren<Character>();

            for( int i = 0; i < boogieChildren.Length; i++ )
                boogieChildren[i].Deactivate();
            
            mSpawner.onObjectKilledCallback( null );
        }

		int soundHandle = FXManager.Sound().Play(FXManager.BPrefab("HeadSpin"), false, 1.0f);
		FXManager.Sound().Play(FXManager.BPrefab("second_boogie_ring_break"), false, 1.5f);
		
		// The spin runs 3 seconds of scaled time; while the body is at idle depth and the player
		// is airborne, timeScale 0.2 stretches that to up to about 15 real seconds.
		hoverIdleTimer = 3.0f;
		
		while(true)
		{
			if(root.position.y == idleDepthZ)
			{
				if(!cordyStunned.grounded)
					Time.timeScale = 0.2f;
				else
					Time.timeScale = 1.0f;
			}
			// Each frame eases the local z rotation toward 360 at speed 360.
			iTween.LookUpdate(root.gameObject, iTween.Hash("z", 360.0f, "speed", 360.0f, "islocal", true, "easetype", "linear"));
			
			hoverIdleTimer -= Time.deltaTime;
			
			if(hoverIdleTimer < 0.0f)
				break;
			
			yield return null;
		}
		
		// Reset because the loop may end while timeScale is still 0.2.
		Time.timeScale = 1.0f;
		
		SetOriginalColor();
		
		FXManager.Sound().Cancel(soundHandle);

		// The rings are handed to physics before the body leaves.
		BreakableRingTop.GetComponent<Rigidbody>().isKinematic = false;
		BreakableRingMid.GetComponent<Rigidbody>().isKinematic = false;
		BreakableRingLow.GetComponent<Rigidbody>().isKinematic = false;
		
		// The exit tween flies to a fixed x and y at double speed.
		iTween.MoveTo(root.gameObject, iTween.Hash("x", -30.5f, "y", 40.0f, "speed", velocity*2, "easeType", "linear"));

		// iTween.tweens is global, so this waits until no tween is active anywhere, not only the
		// exit tween.
		while(iTween.tweens.Count != 0)
			yield return null;
		
		CleanUpBullets();
		yield break;
	}
	
	IEnumerator RunSequence()
	{
		yield return null;
		
		while(true)
		{
			// Each pass hovers toward nextMovement, and each hover sets the opposite side as next,
			// so passes alternate; Idle matches no case and only toggles curArenaPosLeft each
			// frame.
			switch(nextMovement)
			{
			case Movement.GoLeft:
	
				if(currentMovement != Movement.GoLeft)
					turnAround = true;
		
				yield return StartCoroutine(HoverLeft());
			
				// After a direction change the body moves 0.1 units further along the new
				// direction unless hasHitSomething is set; both flags are then reset.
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
		
		// iTween.tweens is global, and the trailing break limits this to one pass: the tween
		// starts, the idle countdown runs from that moment, then the next direction is set.
		while(iTween.tweens.Count != 0)
		{
			if(cordyStunnedWait)
			{
				iTween.Stop(root.gameObject);
				curArenaPosLeft = !curArenaPosLeft;
				break;
			}
			
			// hoverIdleTime covers both travel and rest, since the countdown starts with the
			// tween.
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
		
			// A stun also ends the wait; the check below then stops the tween and leaves
			// nextMovement unchanged.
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
			
			// With a check timer and two or fewer active, one pair fires at once, counted as one,
			// and the loop waits checkTimer; with more active it waits the spawner's respawnDelay
			// and zeroes checkTimer, so later passes take the plain delay.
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
					if(mSpawner.numberOfActiveObjects != 0)
					{
						yield return new WaitForSeconds(mSpawner.respawnDelay);
						checkTimer = 0.0f;
					}
				}
			}
			else
			{
				// Without a check timer each pair first waits respawnDelay.
				yield return new WaitForSeconds(mSpawner.respawnDelay);
			}
			
			if(cordyStunnedWait)
				break;

			StartCoroutine(FireSpawnFX());
			anim.Play("spawn");
			// Each pair adds 2; numberOfBoogie 4 with no check timer takes two passes and two
			// FireSpawnFX calls.
			noBoogies += 2;
		}
		
		yield break;
	}
	
	IEnumerator IdleToSummon()
	{
		// The round is fixed for the whole cycle.
		int round = mWeakPoint.GetRoundsBlinking(); 

		while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
			yield return null;

		bool spawnLeft = false;
		
		int realNextMovement = (int)nextMovement;
		
		// While more than two boogies remain, the body goes to a spawn point, starts a wave
		// without waiting and dives to summon depth until two or fewer remain; it then returns to
		// idle depth, and if the count is still above two it switches spawn point after a
		// one-second pause.
		while(mSpawner.numberOfActiveObjects > 2)
		{
			if(!spawnLeft)
				iTween.MoveTo(root.gameObject, iTween.Hash("x", spawnPoint1.position.x, "speed", velocity, "easeType", "index"));
			else
				iTween.MoveTo(root.gameObject, iTween.Hash("x", spawnPoint2.position.x, "speed", velocity, "easeType", "index"));
			
			while(Vector3.Distance(root.position, new Vector3(spawnLeft ? spawnPoint2.position.x : spawnPoint1.position.x, root.position.y)) != 0.0f)
			{
				yield return null;
			}
			StartCoroutine(SpawnBoogies(RoundVar[round].spawnBoogieCount, 1.0f));
			
			iTween.MoveTo(root.gameObject, iTween.Hash("y", summonDepthZ, "speed", velocity, "easeType", "index"));
			
			while(Vector3.Distance(root.position, new Vector3(root.position.x, summonDepthZ)) != 0.0f)
				yield return null;
			
			while(mSpawner.numberOfActiveObjects > 2)
				yield return null;
			
			iTween.MoveTo(root.gameObject, iTween.Hash("y", idleDepthZ, "speed", velocity, "easeType", "index"));
			
			while(Vector3.Distance(root.position, new Vector3(root.position.x, idleDepthZ)) != 0.0f)
				yield return new WaitForSeconds(1.0f);

			if(mSpawner.numberOfActiveObjects > 2)
			{
				spawnLeft = !spawnLeft;
				yield return new WaitForSeconds(1.0f);
			}
		}

		// The last wave dives at double speed, and the cycle ends only when the spawner has no
		// active objects.
		StartCoroutine(SpawnBoogies(RoundVar[round].spawnBoogieCount, 1.0f));
		
		iTween.MoveTo(root.gameObject, iTween.Hash("y", summonDepthZ, "speed", velocity*2, "easeType", "index"));
		
		while(Vector3.Distance(root.position, new Vector3(root.position.x, summonDepthZ)) != 0.0f)
			yield return null;
		
		while(mSpawner.numberOfActiveObjects != 0)
			yield return null;
		
		nextMovement = (Movement)realNextMovement;
	}
	
	private void SetMaterialColor(float ratio)
	{
		// The root's color with the new alpha is copied to the ship and to each ring that has no
		// parent, so detached rings take the root's RGB as well as its fade; rings still parented
		// are left unchanged.
		Color color = root.GetComponent<Renderer>().material.color;
		
		color.a = 1.0f - ratio; 

		root.GetComponent<Renderer>().material.color = color;
		
		// Ship may be unassigned; a null Transform tests false, so the ship is then skipped.
		if(Ship)
			Ship.GetComponent<Renderer>().material.color = color;
		
		if(!BreakableRingTop.parent)
			BreakableRingTop.GetComponent<Renderer>().material.color = color;
		
		if(!BreakableRingMid.parent)
			BreakableRingMid.GetComponent<Renderer>().material.color = color;
		
		if(!BreakableRingLow.parent)
			BreakableRingLow.GetComponent<Renderer>().material.color = color;
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Breaker")
		{
			// Entering breaker range fires the ring-break sound and side state at once;
			// OnTriggerExit clears the flag again.
			inBreakableRange = true;
			OnBreakerCollided();
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.tag == "Breaker")
			inBreakableRange = false;
	}
	
	/* Called when a ring ends up colliding with hammer */
	void OnBreakerCollided()
	{
		FXManager.Sound().Play(FXManager.BPrefab("second_boogie_ring_break"), false, 1.5f);
		
		// Any movement other than GoLeft, Idle included, picks the right-side state.
		if(currentMovement == Movement.GoLeft)
			State.FindChild(gameObject, "BreakableRingLeft").OnEnter();
		else
			State.FindChild(gameObject, "BreakableRingRight").OnEnter();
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
		// the pair appears at the two points.
		yield return null;
		
		mSpawner.parent = spawnPoint1;
		mSpawner.Spawn(null);
		mSpawner.parent = spawnPoint2;
		mSpawner.Spawn(null);
	}
	
	private void CleanUpBullets()
	{
		// Each enemy bullet's poof3 child is shaken, then fizzled out over 0.15 seconds; the
		// second pass skips destroyed entries.
		GameObject[] activeBullets = ItemManager.GetActiveObjects("enemy_bt_001(Clone)");
		
		for(int i = 0; i < activeBullets.Length; i++)
			iTween.ShakeScale(activeBullets[i].transform.FindChild("poof3").gameObject, new Vector3(5.0f, 5.0f, 5.0f), 0.15f);

		for(int i = 0; i < activeBullets.Length; i++)
		{
			if(activeBullets[i])
				StartCoroutine(ItemManager.CleanItem(activeBullets[i].transform.FindChild("poof3").gameObject, "fizzle", 0.15f));
		}
	}
}
