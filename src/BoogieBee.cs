/*
 * Drives a flying enemy that patrols back and forth along one axis and, once a weak point is
 * destroyed, is driven at a fixed kill velocity until it dies. Each FixedUpdate promotes a changed
 * patrol type and shows the side transforms matching it. SetPatrolType then queues the opposite
 * direction, which is swapped in every patrolTime seconds, and the rigidbody is moved by
 * MovePosition when is2d. After WeakPointDestroyed sets killSituation, the patrol logic is skipped
 * and killForce is written to the rigidbody velocity each step until KillSequence calls Die. The
 * animation state follows isDead and horizontal speed.
 */
using UnityEngine;

public partial class BoogieBee : EnemyBody {
	
	private Transform root;

	private AnimationPlayer animPlayer;

	// The location of the target (cordelia)
	public Transform target;

	public enum PatrolType{
		StandGuard,
		LeftRight,
		RightLeft,
		UpDown,
		DownUp
	};
	private PatrolType currentPatrolType;
	public PatrolType nextPatrolType;
	
	private enum Status{
		Patrol,
		Alert,
		Engaging,
		Calm,
	};
	private Status nextStatus;
	
	private enum Movement{
		Idle,
		GoLeft,
		GoRight,
		GoUp,
		GoDown
	};
	private Movement currentMovement;
	private Movement nextMovement;
	
	private bool turnAround;
	private bool turnCondition;
	private bool isTurning;
	private bool facingRight;

	/// <summary>
	/// Set true in Start; it gates the timer that swaps in the queued direction.
	/// </summary>
	private bool startPatrolTimer;
	/// <summary>
	/// While set, SetPatrolType holds the bee idle.
	/// </summary>
	private bool inIntro;
	private bool killSequenceInitiated;
	const float kKillSequenceTime = 1.5f;

	public float patrolTime; //used only when patrolling
	public float idleTime; //used only when patrolling
	public float acceleration;
	public float velocity;
	private float actualVelocity;
	private float patrolTimer;
	private float idleTimer;
	
	public Collider headCollider;

	/// <summary>
	/// Enabled for LeftRight, with rightSideTransforms enabled for RightLeft; StandGuard hides both
	/// sets.
	/// </summary>
	public Transform[] leftSideTransforms;
	public Transform[] rightSideTransforms;

	protected EnemyIntroFX mEnemyIntroFX = null;
    public bool enemyIntro = false;

	
	void Start()
	{
		root = gameObject.transform;
		target = GameObject.FindWithTag("Player").transform;

		currentPatrolType = nextPatrolType;
		nextStatus = Status.Patrol;
		currentMovement = Movement.Idle;
		nextMovement = Movement.Idle;
		
		actualVelocity = 0;
		idleTimer = 0;
		patrolTimer = 0;
		
		turnAround = false;
		
		
		startPatrolTimer = true;
		// Every child weak point triggers the same kill sequence.
		foreach(var weakPoint in GetComponentsInChildren<WeakPoint>())
			weakPoint.onWeakPointDestroyed += WeakPointDestroyed;

#region Animation
		// Animation
		animPlayer = AnimationPlayer.Create(GetComponent<SpriteSetAnimatior>());
#endregion

        if (enemyIntro)
        {
            //Intro
            inIntro = true;
            mEnemyIntroFX = EnemyIntroFX.Create(transform.position);
            StartCoroutine(Spawn());
        }
	}

	void WeakPointDestroyed(){
		// facingRight is only ever set to true here, so a bee that dies while moving left keeps
		// its previous facing.
		if(currentMovement == Movement.GoRight)
			facingRight = true;

		killSequenceInitiated = true;
		// This also ends a running intro Spawn coroutine before KillSequence starts.
		StopAllCoroutines();
		this.killSituation = true;
		// The body becomes a solid collider with gravity, and the head collider is switched off so
		// it no longer counts.
		collider.isTrigger = false;
		headCollider.enabled = false;
		body.useGravity = true;
		StartCoroutine(KillSequence());


		// GoLeft sends the bee left; any other movement, including up, down and idle, sends it
		// right. Both go upward at 1.5 and slightly toward the camera.
		if(currentMovement == Movement.GoLeft){
			killForce = new Vector3(-2f, 1.5f, -0.05f);
		}
		else{
			killForce = new Vector3(2f, 1.5f, -0.05f);
		}
		
		// isDead switches the animation to DEATH in FixedUpdate.
		body.velocity = killForce;

		
		isDead = true;
	}


	void SetPatrolType() {
		// The intro must finish before any patrol movement is queued.
		if(inIntro)
		{
			nextMovement = Movement.Idle;
			return;
		}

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
		// The vertical types mirror the horizontal ones, with UpDown starting downward and DownUp
		// upward.
		case PatrolType.UpDown:
			if(turnAround){
				nextMovement = Movement.GoDown;
				
				turnAround = false;
			}
			else{
				if(currentMovement == Movement.GoDown){
					nextMovement = Movement.GoUp;
				}
				else{
					nextMovement = Movement.GoDown;
				}
			}
			break;
		case PatrolType.DownUp:
			if(turnAround){
				nextMovement = Movement.GoUp;
				
				turnAround = false;
			}
			else{
				if(currentMovement == Movement.GoDown){
					nextMovement = Movement.GoUp;
				}
				else{
					nextMovement = Movement.GoDown;
				}
			}
			break;
		default:
			nextMovement = Movement.Idle;
			break;
		}
	}
	
	
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// The whole patrol runs only while the bee is alive.
		if(!killSituation){
			if(nextPatrolType != currentPatrolType){
				currentPatrolType = nextPatrolType;
				currentMovement = nextMovement;
			}

			// UpDown and DownUp leave the side transforms as they were.
			switch(currentPatrolType){
			case PatrolType.StandGuard:
			{
				ShowTransforms(false, false);
				break;
			}
			case PatrolType.LeftRight:
			{
				ShowTransforms(true, false);
				break;
			}
			case PatrolType.RightLeft:
			{
				ShowTransforms(false, true);
				break;
			}
			}
			
			SetPatrolType();
			
			// facingRight is false only for GoLeft, so vertical movement counts as facing right.
			if(currentMovement != Movement.Idle){
				if(currentMovement == Movement.GoLeft){
					facingRight = false;
				}
				else{
					facingRight = true;
				}
				turnCondition = true;
				actualVelocity = velocity;
			}
			else{
				actualVelocity = 0f;
			}

			
			// When the timer fires, turnAround makes the next SetPatrolType queue the type's
			// preset direction. Example: with LeftRight and patrolTime 3, the bee flies left for 3
			// s, right for 3 s, and so on.
			if(startPatrolTimer == true){
				if(patrolTimer >= patrolTime){
					turnAround = true;
					patrolTimer = 0;
					currentMovement = nextMovement;
				}
				else{
					patrolTimer += Time.deltaTime;
				}
			}
			
			// The velocity always lies along one axis, with z held at 0.
			if(currentMovement == Movement.GoLeft){
				constrainedVelocity = new Vector3(-actualVelocity, 0, 0);
			}
			else if(currentMovement == Movement.GoRight){
				constrainedVelocity = new Vector3(actualVelocity, 0, 0);
			}
			else if(currentMovement == Movement.GoUp){
				constrainedVelocity = new Vector3(0, actualVelocity, 0);
			}
			else if(currentMovement == Movement.GoDown){
				constrainedVelocity = new Vector3(0, -actualVelocity, 0);
			}
			else{
				constrainedVelocity = new Vector3(0, 0, 0);
			}

			// Only in 2D mode is the position moved here, by one step of constrainedVelocity.
			if(is2d){
				body.MovePosition(transform.position + constrainedVelocity*Time.deltaTime);
			}
		}
		else{
			// z is zeroed so the kill flight stays in the play plane. Writing the velocity every
			// step keeps the bee on the straight killForce path despite gravity.
			this.killForce.z = 0f;
			body.velocity = this.killForce;
		}


		// Animation
		if(isDead)
		{
			// Death takes priority over the movement animations.
			animPlayer.SetState(AnimationCore.AnimationState.DEATH);
		}
		else if(Mathf.Abs(constrainedVelocity.x) > Mathf.Epsilon )
		{
			animPlayer.SetState(AnimationCore.AnimationState.MOVE);

			// Facing is applied only while the bee moves horizontally, as a 0 or 180 degree yaw of
			// the root.
			root.localRotation = Quaternion.Euler(0f, facingRight ? 0f: 180f, 0f);
		}
		else
		{
			animPlayer.SetState(AnimationCore.AnimationState.IDLE);
		}
	}

	// The bee falls away for a while, then dies.
	System.Collections.IEnumerator KillSequence()
	{
		// kKillSequenceTime is 1.5 s, so Die runs 1.5 s after the weak point breaks.
		yield return new WaitForSeconds(kKillSequenceTime);
		Die();
	}

	/// <summary>
	/// Both arrays must be assigned; passing false for both hides every side transform.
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

	#region Constraint

	/// <summary>
	/// Pins the body's z to 0 each time the constraint is applied.
	/// </summary>
	public override void ApplyConstraint()
	{
		Vector3 position = body.transform.position;
		position.z = 0f;
		body.transform.position = position;
	}
	#endregion
}
