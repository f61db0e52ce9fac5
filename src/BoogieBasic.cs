/*
 * Runs a ground enemy as a per-frame state machine in Update, setting a sprite animation state
 * alongside each status. Handlers and branches queue the next status, patrol type and movement,
 * and the top of Update promotes them, except that ReturnToPost promotes its own exit once it
 * reaches engagingXPos. On entering Engaging the enemy does not chase freely: it sets engagingXPos
 * just short of the player and hands over to ReturnToPost, which rolls there and then resumes
 * whatever nextStatus holds. The last steps build the horizontal constrainedVelocity and spin the
 * wheel, and LateUpdate flips rootJoint to match the direction of travel.
 */
using UnityEngine;

public partial class BoogieBasic : EnemyBody {
	
	public Transform target;
	private Transform root;

	/// <summary>
	/// Created only when enemyIntro is set, together with the inherited Spawn coroutine.
	/// </summary>
	protected EnemyIntroFX mEnemyIntroFX = null;
    public bool enemyIntro = false;
	
	private CordyStunned cordyStunned;
	private StunTrigger[] stunTriggers;

	// A tranform serving as the local root for the enemy, facing right
	public Transform rootJoint;
	
	// This refers to the body transform on it
	public Transform bodyJoint;
	
	// This refers to the wheel transform on it
	public Transform wheelJoint;

	// Animation player
	private AnimationPlayer animPlayer;
	
	public enum PatrolType{
		StandGuard,
		LeftRight,
		RightLeft
	};
	private PatrolType currentPatrolType;
	public PatrolType nextPatrolType;
	
	private enum Status{
		Patrol,
		Alert,
		Engaging,
		Calm,
		ReturnToPost
	};
	private Status currentStatus;
	private Status nextStatus;
	
	private enum Movement{
		Idle,
		GoLeft,
		GoRight
	};
	private Movement currentMovement;
	private Movement nextMovement;
	
	public float alertCheckFrequency;
	public float timeToCalm;
	public float patrolTime; //used only when patrolling
	public float idleTime; //used only when patrolling
	public float calmTime; //used only when returning to post
	public float cordyStunnedWaitTime;
	public float acceleration;
	public float velocity;
	public float alertAcceleration;
	public float alertVelocity;
	public float returnToPostAcceleration;
	public float returnToPostVelocity;
	
	private PatrolType engagingPatrolType; //used to store the patrolType before engaging
	private Movement engagingNextMovement;
	private float engagingXPos;
	private float engagingPatrolTimer;
	
	private bool targetIsInRange;
	private bool turnAround;
	private bool turnCondition;
	private bool cordyStunnedWait;
	private float actualVelocity;
	/// <summary>
	/// Holds last frame's actualVelocity; ReturnToPost compares the two to choose between the MOVE
	/// and IDLE animations.
	/// </summary>
	private float prevActualVelocity;
	private float idleTimer;
	private float patrolTimer;
	private float alertCheckTimer;
	private float cordyStunnedWaitTimer;
	private float wheelRotationAngle;
	
	public bool engagingSurpriseShowJump = false;
	public float engagingSequenceTime;
	private bool surpriseJump;
	private float engagingSequenceTimer;
	

	
	void Start()
	{
		// A Player-tagged object must exist before Start runs.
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
		
		cordyStunned = CordyStunned.instance;
		cordyStunned.DispatchStunnedCordy += onStunnedCordy;
		stunTriggers = GetComponentsInChildren<StunTrigger>();
		// The handlers are attached directly and the weak points are not stored.
		foreach(var weakPoint in GetComponentsInChildren<WeakPoint>())
			weakPoint.onWeakPointDestroyed += WeakPointDestroyed;

		turnAround = false;
		turnCondition = false;
		cordyStunnedWait = false;
		
		// Animation
		animPlayer = AnimationPlayer.Create(rootJoint.GetComponent<SpriteSetAnimatior>());

        if (enemyIntro)
        {

            mEnemyIntroFX = EnemyIntroFX.Create(transform.position);
            StartCoroutine(Spawn());
        }

		// Keeps the sprite child unrotated, so facing depends only on the rotation LateUpdate
		// gives rootJoint.
		rootJoint.GetComponent<SpriteSetAnimatior>().transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// An engaged enemy is queued for ReturnToPost with StandGuard. Because the patrol type
	/// changes, the next Update promotes both, and the enemy rolls to its current engagingXPos and
	/// then stands guard.
	/// </summary>
	void WeakPointDestroyed(){
		surpriseJump = false;
		engagingPatrolTimer = 0f;

		if(currentStatus == Status.Engaging){
			nextStatus = Status.ReturnToPost;
			nextPatrolType = PatrolType.StandGuard;
		}
		
		engagingPatrolTimer = 0;
	}

	/// <summary>
	/// Besides saving the patrol state and forcing Engaging, this plays NOTICE with 6f as its
	/// second argument.
	/// </summary>
	void onStunnedCordy(Dispatcher sender){
		this.cordyStunnedWait = true;
		cordyStunnedWaitTimer = cordyStunnedWaitTime;


		engagingPatrolType = currentPatrolType;
		engagingNextMovement = currentMovement;

		currentStatus = Status.Engaging;
		nextStatus = Status.Engaging;

		// Animation
		animPlayer.SetState(AnimationCore.AnimationState.NOTICE, 6f);
	}
	
	/// <summary>
	/// Queues the direction opposite to the current one; the Patrol branch applies it every
	/// patrolTime seconds.
	/// </summary>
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
					this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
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
					this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			break;
		default:
			nextMovement = Movement.Idle;
			break;
		}
	}
	
	
	
	void Update()
	{
		// A changed patrol type brings the queued status and movement with it in the same frame.
		if(nextPatrolType != currentPatrolType){
			currentPatrolType = nextPatrolType;
			currentStatus = nextStatus;
			currentMovement = nextMovement;
		}
		//ReturnToPost takes nextStatus itself once it gets there
		if(currentStatus != Status.ReturnToPost){
			// Outside ReturnToPost, a status queued during the last frame takes effect here.
			currentStatus = nextStatus;
		}
		
		switch(currentStatus){
		case Status.Patrol:
		{
			//Check if any player is within range
			
			SetPatrolType();
			// Example: with patrolTime 3 the enemy rolls one way for 3 s and then reverses.
			patrolTimer += Time.deltaTime;
			if(patrolTimer >= patrolTime){
				patrolTimer = 0;
				currentMovement = nextMovement;
			}
			
			if(currentMovement != Movement.Idle){
				if(turnCondition == false){
					if(currentMovement == Movement.GoLeft){
						this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					}
					else{
						this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
					}
					turnCondition = true;
				}
				actualVelocity = velocity;
			}
			else{
				actualVelocity = 0f;
			}

			// The detection range is fixed at 5 for both arguments here, not an inspector value.
			if(isPlayerInRange(5f, 5f)){
				cordyStunnedWait = false;
				nextStatus = Status.Alert;
			}

			// Animation
			animPlayer.SetState(AnimationCore.AnimationState.IDLE);

			break;
		}
		case Status.Alert:
		{
			//if target is within range, start alert timer and if in attack range, change status to Attacking
			if(alertCheckTimer <= 0){
				// Rechecks only every alertCheckFrequency seconds. While the stun wait holds, a
				// player in range keeps the enemy in Alert instead of Engaging.
				alertCheckTimer = alertCheckFrequency;
				if(cordyStunnedWaitTimer <= 0){
					cordyStunnedWait = false;
				}
				if(isPlayerInRange(5f, 5f)){
					if(cordyStunnedWait == false){
						nextStatus = Status.Engaging;
						nextPatrolType = PatrolType.LeftRight;
						engagingPatrolTimer = 0;
					}
				}
				else{
					nextStatus = Status.Patrol;
				}
			}
			else{
				alertCheckTimer -= Time.deltaTime;
			}
			// Animation
			animPlayer.SetState(AnimationCore.AnimationState.IDLE);
			actualVelocity = 0;
			if(cordyStunnedWaitTimer > 0)
				cordyStunnedWaitTimer -= Time.deltaTime;
			break;
		}
		case Status.Engaging:
		{
			//if target is in range continue alert timer

			if(surpriseJump == false){
				// This is a single hop per engagement; surpriseJump latches until a calm or a weak
				// point loss clears it.
				if(engagingSequenceTimer <= 0){
					surpriseJump = true;
					body.AddForce(new Vector3(0, 0.15f, 0), ForceMode.Impulse);
                    LOZSFX.instance.playSkullboySFX(2, transform.position);
				}
				else{
					engagingSequenceTimer -= Time.deltaTime;
				}
			}
			// Keeping the player in range refreshes alertCheckTimer to timeToCalm. Once the player
			// has been gone that long, Calm is queued and takes effect after the current charge
			// arrives.
			if(isPlayerInRange(5f, 5f)){
				alertCheckTimer = timeToCalm;

				// Animation
				animPlayer.SetState(AnimationCore.AnimationState.MOVE, 9f);

			}
			else{
				alertCheckTimer -= Time.deltaTime;
				// Animation
				animPlayer.SetState(AnimationCore.AnimationState.IDLE);

				if(alertCheckTimer <= 0){
					cordyStunnedWait = false;
					surpriseJump = false;
					nextStatus = Status.Calm;
					nextMovement = Movement.Idle;

					// Animation
					animPlayer.SetState(AnimationCore.AnimationState.MINORIDLE, 1f);
				}
			}

			// Example: with the enemy at x = 1 and the player at x = 4, the target becomes 3.8 and
			// it goes right; from the other side it stops 0.2 past the player's x.
			// engagingPatrolTimer never rises above zero in this class, so this runs on the first
			// Engaging step.
			if(engagingPatrolTimer <= 0){
				if(this.transform.position.x < target.position.x){
					engagingXPos = ((target.position.x-.2f));
					nextMovement = Movement.GoRight;
				}
				else{
					engagingXPos = ((target.position.x+.2f));
					nextMovement = Movement.GoLeft;
				}
				
				currentMovement = nextMovement;
				// Set directly because the top of Update leaves ReturnToPost alone. On arrival the
				// enemy takes nextStatus, still Engaging while the player stays near, and so
				// charges again.
				currentStatus = Status.ReturnToPost;
				
				engagingSurpriseShowJump = false;
			}

			if(currentMovement != Movement.Idle){
				if(turnCondition == false){
					if(currentMovement == Movement.GoLeft){
						this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					}
					else{
						this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
					}
					turnCondition = true;
				}
			}

			if(surpriseJump){
					if(currentMovement == Movement.GoLeft){
						actualVelocity = alertVelocity;
					}
					else{
						actualVelocity = alertVelocity;
					}
			}
			else{
				// Until the hop has fired, the enemy stays still and engagingPatrolTimer is not
				// decremented.
				actualVelocity = 0;
				break;
			}
			
			engagingPatrolTimer -= Time.deltaTime;
			break;
		}
		case Status.Calm:
		{
			if(idleTimer <= 0){
				nextStatus = Status.ReturnToPost;
				// engagingXPos follows the enemy while it calms, so ReturnToPost starts from where
				// it stopped.
				engagingXPos = (this.transform.position.x);
			}
			else{
				idleTimer -= Time.deltaTime;
			}
			
			break;
		}
		case Status.ReturnToPost:
		{
			// Animation
			if (actualVelocity - prevActualVelocity != 0)
				animPlayer.SetState(AnimationCore.AnimationState.MOVE);
			else
				animPlayer.SetState(AnimationCore.AnimationState.IDLE);

			// Both the dead zone and the speed scale with the collider's width. Example: a width
			// of 0.8 gives a 0.4 threshold and a speed of returnToPostVelocity × 0.8.
			float returnToPostThreshold = Mathf.Abs(GetComponent<Collider>().bounds.size.x)/2;
			float velocityScaling = Mathf.Abs(GetComponent<Collider>().bounds.size.x);

			// Within half a width of the target, the enemy stops instead of overshooting back and
			// forth.
			if(Mathf.Abs(engagingXPos - this.transform.position.x) > returnToPostThreshold){
				if(target.position.x < this.transform.position.x)
				{
					if(this.transform.position.x-GetComponent<Collider>().bounds.size.x/2 > engagingXPos)
					{
						currentMovement = Movement.GoLeft;
					}
					else
					{
						currentMovement = Movement.GoRight;
					}
				}
				else if(target.position.x > this.transform.position.x)
				{
					if(this.transform.position.x+GetComponent<Collider>().bounds.size.x/2 < engagingXPos)
					{
						currentMovement = Movement.GoRight;
					}
					else
					{
						currentMovement = Movement.GoLeft;
					}
				}
			}
			else{
				currentMovement = Movement.Idle;
			}
			switch(currentMovement){
			case Movement.GoLeft:
				if(turnCondition == false){
					this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					turnCondition = true;
				}
				actualVelocity = returnToPostVelocity*velocityScaling;
				break;
			case Movement.GoRight:
				if(turnCondition == false){
					this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
					turnCondition = true;
				}
				actualVelocity = returnToPostVelocity*velocityScaling;
				break;
			default:
				if(currentMovement != Movement.Idle){
					currentMovement = Movement.Idle;
				}
				else{
					if(currentMovement == Movement.Idle){
						// Arrival is the only way out of ReturnToPost: the queued status and
						// patrol type are both adopted here.
						if (Mathf.Abs(engagingXPos - this.transform.position.x) > returnToPostThreshold){
							currentMovement = Movement.GoRight;
						}
						else{
							currentStatus = nextStatus;
							currentPatrolType = nextPatrolType;
						}
					}
				}
				break;
			}
			break;
		}
		}

		// Only x is written; y and z keep the inherited values. Example: GoRight at 2 gives x =
		// 2.5.
		if (currentMovement == Movement.GoLeft) {
			constrainedVelocity = new Vector3 (-actualVelocity * 1.25f, constrainedVelocity.y, constrainedVelocity.z);
		} else if (currentMovement == Movement.GoRight) {
			constrainedVelocity = new Vector3 (actualVelocity * 1.25f, constrainedVelocity.y, constrainedVelocity.z);
		} else {
			constrainedVelocity = new Vector3 (0, constrainedVelocity.y, constrainedVelocity.z);
		}
			
		// This must come after actualVelocity is final, so next frame's ReturnToPost animation
		// check compares whole frames.
		prevActualVelocity = actualVelocity;
		
		SpinWheel(constrainedVelocity.x * 20f);
	}
	
	void LateUpdate()
	{
		// Resetting first means a nearly stopped enemy faces right, not its last travel direction.
		rootJoint.localRotation = Quaternion.identity;
		float velocityThreshold = 0.05f;
		if(Mathf.Abs((constrainedVelocity).x) > velocityThreshold){
			if(constrainedVelocity.x > 0){
				rootJoint.localRotation = Quaternion.identity;
			}
			else{
				// The flip turns rootJoint 180 degrees about z rather than y, for x velocities
				// below −0.05.
				rootJoint.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
			}
		}
	}
	
	private void SpinWheel(float spinSpeed)
	{
		// The angle is not wrapped; it turns about Vector3.back at 20 × the x velocity in degrees
		// per second.
		wheelRotationAngle += spinSpeed*Time.deltaTime;
		wheelJoint.localRotation = Quaternion.AngleAxis(wheelRotationAngle, Vector3.back);
	}

}
