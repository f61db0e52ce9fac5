/*
 * Drives a shooting enemy through a per-physics-step cycle of patrolling, engaging, opening its
 * mouth, shooting and closing it, and, when the player stays away, calming and turning back.
 * Status changes go through nextStatus, which is copied into currentStatus at the top of every
 * step while alive. Coroutines supply the timed parts: the charging particle, the cooldown that
 * returns it to Engaging after a shot, and the pause while turning. Outside a turn the x velocity
 * comes from facingRight, and faceTravelDirection then sets facingRight and the visible side
 * transforms from that velocity's sign. Once killSituation is set, only the knock-back velocity
 * and the death animation are applied.
 */
using UnityEngine;
using System.Collections;

public partial class BoogieBlaster : EnemyBody {
	
	public Transform target;
	Transform root;

	// A tranform serving as the local root for the enemy, facing right
	public Transform rootJoint;
	
	// This refers to the body transform on it
	public Transform bodyJoint;

	protected EnemyIntroFX mEnemyIntroFX = null;
    public bool enemyIntro = false;

	/// <summary>
	/// Instantiated at the enemy's position when the shooting animation reaches frame 20.
	/// </summary>
	public Bullet bulletPrefab;

	public ParticleSystem chargingFXPrefab;

	// Animation player
	private AnimationPlayer animPlayer;
	
	public enum PatrolType{
		StandGuard,
		LeftRight,
		RightLeft
	}
	PatrolType currentPatrolType;
	public PatrolType nextPatrolType;
	
	enum Status{
		Patrol,
		Engaging,
		MouthOpen,
		Shooting,
		MouthClose,
		Calm,
		ReturnToPost
	}
	Status currentStatus;
	Status nextStatus;
	
	enum Movement{
		Idle,
		GoLeft,
		GoRight
	}
	Movement currentMovement;
	Movement nextMovement;

	public float alertCheckFrequency;
	public float alertRange;
	public float timeToCalm;
	public float particleFrequency;
	public float patrolTime; //used only when patrolling
	public float idleTime;
	public float calmTime; //used only when returning to post
	public float acceleration;
	public float velocity;
	public float alertAcceleration;
	public float alertVelocity;
	public float returnToPostAcceleration;
	public float returnToPostVelocity;

	/// <summary>
	/// The number of seconds after a shot before StartCoolDownTimer queues Engaging again.
	/// </summary>
	public float shootCooldown;
	/// <summary>
	/// NOTICE is started with 20f / firingDelay as its second argument; for example, a firingDelay
	/// of 2 gives 10.
	/// </summary>
	public float firingDelay;
	public float[] bulletHorSpeed;
	/// <summary>
	/// Only element 0 is read, as the vertical part of the bullet direction, so the array needs at
	/// least one entry.
	/// </summary>
	public float[] bulletVerSpeed;

	public bool canTurn;
	/// <summary>
	/// When true, faceTravelDirection is skipped, so the facing and the shown side stay as they
	/// are.
	/// </summary>
	public bool preview;
	[System.NonSerialized] public bool dontSpinModel;
	
	PatrolType engagingPatrolType; //used to store the patrolType before engaging
	Movement engagingNextMovement;
	float engagingPatrolTimer;
	/// <summary>
	/// Decides the sign of the x velocity each step, and is in turn rewritten from that sign by
	/// faceTravelDirection.
	/// </summary>
	bool facingRight;
	
	bool targetIsInRange;
	bool turnAround;
	bool isTurning;
	bool turnCondition;
	float actualVelocity;
	float idleTimer;
	float patrolTimer;
	float alertCheckTimer;
	float particleTimer;

	public bool engagingSurpriseShowJump = false;
	public float engagingSequenceTime;
	bool surpriseJump;
	float engagingSequenceTimer;
	
	public Transform[] leftSideTransforms;
	public Transform[] rightSideTransforms;
	
	void Start()
	{
		target = GameObject.FindWithTag("Player").transform;
		root = gameObject.transform;
		
		currentPatrolType = nextPatrolType;
		currentStatus = Status.Patrol;
		nextStatus = Status.Patrol;
		currentMovement = Movement.Idle;
		nextMovement = Movement.Idle;
		
		actualVelocity = 0;
		idleTimer = 0;
		patrolTimer = 0;
		alertCheckTimer = 0;
		
		isDead = false;
		// Saved so that Shooting can squash the body and MouthClose can restore it exactly.
		originalBodyScale = bodyJoint.localScale;
		
		#region Animation
		// Animation
		animPlayer = AnimationPlayer.Create(rootJoint.GetComponentInChildren<SpriteSetAnimatior>());
		// Keeps the sprite child unrotated, so facing is shown only by the side transforms.
		rootJoint.GetComponentInChildren<SpriteSetAnimatior>().transform.localRotation = Quaternion.identity;
#endregion

        if (enemyIntro)
        {
            mEnemyIntroFX = EnemyIntroFX.Create(transform.position);
            StartCoroutine(Spawn());
        }
	}

	/// <summary>
	/// Puts the enemy in the kill state and closes its mouth. From the next step, FixedUpdate only
	/// applies the knock-back velocity.
	/// </summary>
	void WeakPointDestroyed(){
		killSituation = true;
		currentStatus = Status.MouthClose;
		nextStatus = Status.MouthClose;

		// DOPath.Do receives a delegate that lowers the position by 1.9 units, with 3f as its
		// second argument.
		DOPath.Do(delegate()
		          {
			transform.position += new Vector3(0, -1.9f, 0);
		}, 3f);
	

		engagingPatrolTimer = 0;
		
		surpriseJump = false;
	}
	
	void SetPatrolType() {
		switch(currentPatrolType){
		case PatrolType.LeftRight:
			if(turnAround){
				nextMovement = Movement.GoRight;
				
				turnAround = false;
			}
			else{
				if(currentMovement == Movement.GoLeft){
					nextMovement = Movement.GoRight;
				}
				else{
					nextMovement = Movement.GoLeft;
				}
			}
			break;
		case PatrolType.RightLeft:
			if(turnAround){
				nextMovement = Movement.GoLeft;
				
				turnAround = false;
			}
			else{
				if(currentMovement == Movement.GoLeft){
					nextMovement = Movement.GoRight;
				}
				else{
					nextMovement = Movement.GoLeft;
				}
			}
			break;
		default:
			nextMovement = Movement.Idle;
			break;
		}
	}
	
	
	
	#region Update Loops
	protected override void FixedUpdate()
	{
		// The state machine runs only while the enemy is alive.
		if(!killSituation){
			if(nextPatrolType != currentPatrolType){
				currentPatrolType = nextPatrolType;
				currentMovement = nextMovement;

			}
			// Promotion runs every step, so a direct write to currentStatus lasts only for the
			// rest of the step unless nextStatus matches it.
			currentStatus = nextStatus;
			
			
			switch (currentStatus)
			{
				case Status.Patrol:
				{
					//Check if any player is within range
					
					SetPatrolType();
					
					if (currentMovement != Movement.Idle)
					{
						actualVelocity = velocity;
					}
					else
					{
						actualVelocity = 0f;
					}
					
					// Spotting the player within alertRange queues Engaging and switches the
					// patrol type to LeftRight.
					if (isPlayerInRange( alertRange, alertRange))
					{
						nextStatus = Status.Engaging;
						nextPatrolType = PatrolType.LeftRight;
						engagingPatrolTimer = 0;
					}

					break;
				}
			case Status.Engaging:
			{
						//if target is in range continue alert timer
						if(target.position.x < transform.position.x)
						{
							// Facing is taken from the player's side on every Engaging step.
							facingRight = false;
						}
						else
						{
							facingRight = true;
						}
						
						if (surpriseJump == false)
						{
							// After each hop the timer is refilled. While engagingPatrolTimer is
							// not positive, the latch is cleared every step, so the hop repeats
							// every engagingSequenceTime seconds for as long as Engaging lasts.
							if (engagingSequenceTimer <= 0)
							{
								surpriseJump = true;
								engagingSequenceTimer = engagingSequenceTime;
								body.AddForce(new Vector3(0, 0.15f, 0), ForceMode.Impulse);
                                LOZSFX.instance.playSkullboySFX(2, transform.position, false, 0.325f);
							}
							else
							{
								engagingSequenceTimer -= Time.deltaTime;
								actualVelocity = 0;
							}
						}
						
						// With the timer run down, the enemy stops. A player in range starts the
						// mouth-open animation; otherwise it counts toward calming.
						if (engagingPatrolTimer <= 0)
						{
							surpriseJump = false;
							currentMovement = Movement.Idle;
							actualVelocity = 0;
							
							if (isPlayerInRange( alertRange, alertRange))
							{
								alertCheckTimer = 0;
								nextStatus = Status.MouthOpen;
								animPlayer.SetState(AnimationCore.AnimationState.NOTICE, 20f / firingDelay);
							}
							else
							{
								nextMovement = Movement.Idle;
								alertCheckTimer += Time.deltaTime;
								// alertCheckTimer counts up here. Example: with timeToCalm 2 and
								// the player gone, Calm follows 2 s later with idleTimer loaded.
								if (alertCheckTimer >= timeToCalm)
								{
									alertCheckTimer = 0;
									nextStatus = Status.Calm;
									
									currentStatus = nextStatus;
									currentMovement = Movement.Idle;
									idleTimer = idleTime;
								}
							}
						}
						else
						{
							// A positive engagingPatrolTimer restores the patrol state saved
							// before engaging.
							nextStatus = Status.Patrol;
							
							nextPatrolType = engagingPatrolType;
							
							currentPatrolType = engagingPatrolType;
							currentStatus = nextStatus;
							currentMovement = engagingNextMovement;
							
						}
						
						if (surpriseJump)
						{
							if (facingRight == false)
							{
								actualVelocity = alertVelocity;
							}
							else
							{
								actualVelocity = -alertVelocity;
							}
						}
						else
						{
							break;
						}
						
						
						engagingPatrolTimer -= Time.deltaTime;
						break;
					}
				case Status.MouthOpen:
					{
						// MouthOpen advances to Shooting on the next step once NOTICE is playing.
						if (animPlayer.GetState() == AnimationCore.AnimationState.NOTICE)
						{
							nextStatus = Status.Shooting;
						}
						
						if (isTurning == true)
						{

						}
						else
						{
							if (facingRight == false)
								actualVelocity = alertVelocity;
							else
								actualVelocity = -alertVelocity;
						}
							
					
						if (currentMovement != Movement.Idle)
						{
							if (turnCondition == false)
							{
								if (currentMovement == Movement.GoLeft)
								{
									facingRight = false;
								}
								else
								{
									facingRight = true;
								}
								turnCondition = true;
							}
							
						}
						else
						{
							actualVelocity = 0f;
						}
						break;
					}
				case Status.Shooting:
				{
					this.dontSpinModel = true;
					
					// Squashes the body during the shot. Example: a scale of (1, 1, 1) becomes
					// about (0.953, 0.933, 1).
					bodyJoint.localScale = originalBodyScale - new Vector3(12f/255f, 17f/255f, 0f);
					
					if(facingRight == false){
						actualVelocity = -returnToPostVelocity;
					}
					else{
						actualVelocity = returnToPostVelocity;
					}
					
					currentMovement = Movement.Idle;
					
					// Animation
					{
						

						particleTimer = 0f;
						StartCoroutine(ActivateParticle());

						// The bullet fires only when the animation frame reaches 20.
						if (animPlayer.GetAnimeFrame() >= 20)
						{
							GameObject bulletObject = ((Bullet)(Instantiate(bulletPrefab, 
							                                      transform.position, Quaternion.identity))).gameObject;
							
							// Horizontal direction ±1 follows facingRight; the vertical part is
							// bulletVerSpeed[0].
							bulletObject.GetComponent<Bullet>().dir = new Vector2((facingRight)?1:-1, bulletVerSpeed[0]);
							// Rewinds NOTICE to frame 14, so the mouth animation plays back from
							// there.
							animPlayer.SetFrame(AnimationCore.AnimationState.NOTICE, 14);
							StartCoroutine(StartCoolDownTimer());
							
							
							
							
							// MouthClose holds until StartCoolDownTimer queues Engaging after
							// shootCooldown.
							nextStatus = Status.MouthClose;
						}
						
						
						break;
					}
					}
				case Status.MouthClose:
					{
						actualVelocity = 0f;
						isTurning = false;
						// Restores the body scale saved in Start and clears any turn in progress.
						bodyJoint.localScale = originalBodyScale;
						break;
					}
					case Status.Calm:
					
					// idleTimer is loaded with idleTime when Engaging decides to calm, so this
					// waits that long before turning back.
					if (idleTimer <= 0)
					{
						nextStatus = Status.ReturnToPost;
					}
					else
					{
						idleTimer -= Time.deltaTime;
					}
					
					break;
				case Status.ReturnToPost:
					{
						switch (currentMovement)
						{
							case Movement.GoLeft:
								actualVelocity = returnToPostVelocity;
								facingRight = false;
								break;
							case Movement.GoRight:
								actualVelocity = -returnToPostVelocity;
								facingRight = true;
								if (isTurning == false)
								{
									isTurning = true;
								}
									

								break;
							default:
								if (currentMovement != Movement.Idle)
								{
									currentMovement = Movement.Idle;
								}
								else
								{
									// When idle, the enemy flips its facing and starts Turn, which
									// holds the x velocity while isTurning is set.
									facingRight = !facingRight;
									StartCoroutine(Turn());
								}
								break;
						}
						break;
					}
			}
			
			// While turning, constrainedVelocity keeps its previous x. Otherwise it is
			// ±alertVelocity × 5 by facing, whatever actualVelocity is.
			if (!isTurning)
			{
				if (facingRight == false)
				{
					constrainedVelocity = new Vector3(-alertVelocity * 5f, constrainedVelocity.y, constrainedVelocity.z);
				}
				else
				{
					constrainedVelocity = new Vector3(alertVelocity * 5f, constrainedVelocity.y, constrainedVelocity.z);
				}
			}
			
			if (!preview)
				faceTravelDirection();
		}
		else{
			// A killKnockDir of 1 knocks the enemy right at 10; any other value becomes −1 and
			// knocks it left. The velocity is rewritten every step.
			if(killKnockDir == 1){
				killKnockDir = 1;
				this.killForce = new Vector3(10, 0, 0);
			}
			else{
				killKnockDir = -1;
				this.killForce = new Vector3(-10, 0, 0);
			}

			body.velocity = this.killForce;

		}


		// Animation
		if(isDead)
		{
			animPlayer.SetState(AnimationCore.AnimationState.DEATH);
		}
	}
#endregion
		
	void faceTravelDirection(){
		// Mathf.Sign returns 1 for zero, so a zero velocity counts as facing right.
		var dir = Mathf.Sign(constrainedVelocity.x);
		if (dir == 1)
		{
			ShowTransforms(false, true);
			facingRight = true;
		}
		else if (dir == -1)
		{
			ShowTransforms(true, false);
			facingRight = false;
		}
	}
	
	/// <summary>
	/// Both arrays must be assigned; exactly one side is shown when the arguments differ.
	/// </summary>
	void ShowTransforms(bool left, bool right)
	{
		foreach(var t in leftSideTransforms)
		{
			t.gameObject.SetActive(left);
		}
		foreach(var t in rightSideTransforms)
		{
			t.gameObject.SetActive(right);
		}
	}

	// The charging effect plays at the mouth for particleFrequency.
	IEnumerator ActivateParticle()
	{
		// Without a prefab, no effect is spawned.
		if (chargingFXPrefab == null)
			yield break;
		var fx = (ParticleSystem)Instantiate(chargingFXPrefab, transform.position, Quaternion.identity);
		yield return new WaitForSeconds(particleFrequency);
		Destroy(fx.gameObject);
	}

	// After shootCooldown it engages again: shoots again while the target is in range, else calms down.
	IEnumerator StartCoolDownTimer()
	{
		yield return new WaitForSeconds(shootCooldown);
		nextStatus = Status.Engaging;
	}

	// Shows the side it now faces and holds still for idleTime.
	IEnumerator Turn()
	{
		isTurning = true;
		ShowTransforms(!facingRight, facingRight);
		yield return new WaitForSeconds(idleTime);
		isTurning = false;
	}
}
