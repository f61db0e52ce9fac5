/*
 * Runs a wheeled enemy as a state machine that advances once per physics step. Start finds the
 * Player-tagged object, subscribes to each child WeakPoint and to the CordyStunned dispatcher, and
 * seeds the current and next patrol type, status and movement. Event handlers and state branches
 * mostly write the next values, and the top of FixedUpdate promotes them to the current ones. The
 * branch for the current Status then picks actualVelocity and movement, and the end of the step
 * turns them into the inherited constrainedVelocity and a wheel spin. LateUpdate turns the whole
 * transform to face the rigidbody's horizontal travel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoogieBall : EnemyBody {
	/// <summary>
	/// Start overwrites this with the transform of the object tagged Player, and ReturnToPost
	/// steers by its x.
	/// </summary>
	public Transform target;
	Transform root;

	private CordyStunned cordyStunned;
	private StunTrigger[] stunTriggers;

	private List<WeakPoint> weakPoints;
	private int numWeakPoints;
	
	public Transform bodyJoint;
	public Transform wheelJoint;
	public Transform innerBall;

	public enum PatrolType{
		StandGuard,
		LeftRight,
		RightLeft,
		RightUnstoppable,
		LeftUnstoppable
	}
	/// <summary>
	/// Each state is kept as a current and a next value. Branches and handlers set next, and
	/// FixedUpdate copies it into current; when the patrol type changes, all three are copied
	/// together. The public nextPatrolType also acts as the starting patrol type set in the
	/// inspector.
	/// </summary>
	PatrolType currentPatrolType;
	public PatrolType nextPatrolType;

	enum Status{
		Patrol,
		Alert,
		Engaging,
		Calm,
		ReturnToPost,
		Prawl,
		Unstoppable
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

	/// <summary>
	/// When true, an unstoppable patrol type switches status to Unstoppable straight from
	/// SetPatrolType, and spotting the player in Patrol queues the opposite unstoppable direction.
	/// </summary>
	public bool UnstoppableWaitOnAlert = false;

	public float alertCheckFrequency;
	public float alertRange;
	public float timeToCalm;
	public float groundParticleFrequency;
	public float cameraShakeRange;
	public float patrolTime; //used only when patrolling
	public float idleTime;
	public float calmTime; //used only when returning to post
	public float cordyStunnedWaitTime;
	public float acceleration;
	public float velocity;
	public float alertAcceleration;
	public float alertVelocity;
	public float returnToPostAcceleration;
	public float returnToPostVelocity;

	PatrolType engagingPatrolType; //used to store the patrolType before engaging
	/// <summary>
	/// Together with engagingPatrolType, this is the snapshot onStunnedCordy takes, and the
	/// Engaging branch restores it while engagingPatrolTimer is positive.
	/// </summary>
	Movement engagingNextMovement;
	/// <summary>
	/// The post x that ReturnToPost steers toward; Calm writes it from the enemy's own position.
	/// </summary>
	float engagingXPos;
	float engagingPatrolTimer;

	bool targetIsInRange;
	bool turnAround;
	/// <summary>
	/// Becomes true after the first facing rotation in Patrol, ReturnToPost or Unstoppable, and
	/// this class never clears it, so later facing comes from SetPatrolType and LateUpdate.
	/// </summary>
	bool turnCondition;
	bool cordyStunnedWait;
	float actualVelocity;
	float idleTimer;
	float patrolTimer;
	float alertCheckTimer;
	float cordyStunnedWaitTimer;
	float particleTimer;
	float wheelRotationAngle;

	public bool engagingSurpriseShowJump = false;
	public float engagingSequenceTime;
	bool surpriseJump;
	float engagingSequenceTimer;

	private static string weakPointGameObjectName = null;

	
	void Start()
	{
		// Start needs a Player-tagged object in the scene, because FindWithTag returns null when
		// there is none and the .transform access then fails.
		target = GameObject.FindWithTag("Player").transform;
		root = gameObject.transform;

		// Weak points are gathered once here, so one added as a child later is not subscribed.
		weakPoints = new List<WeakPoint>(GetComponentsInChildren<WeakPoint>());
		numWeakPoints = weakPoints.Count;

		for(int i = 0; i < numWeakPoints; i++){
			weakPoints[i].onWeakPointDestroyed += WeakPointDestroyed;
		}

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
		// The handler is attached to the shared CordyStunned instance, so each BoogieBall that has
		// run Start reacts to the same dispatch.
		cordyStunned.DispatchStunnedCordy += onStunnedCordy;
		stunTriggers = GetComponentsInChildren<StunTrigger>();


		currentPatrolType = nextPatrolType;
		currentMovement = nextMovement;
	}

	/// <summary>
	/// Clears the hop latch so the next engagement hops again. If the enemy is engaging, it queues
	/// Patrol with LeftRight; that differs from the usual patrol type, so the next FixedUpdate
	/// promotes status, type and movement in one step.
	/// </summary>
	void WeakPointDestroyed(){
		surpriseJump = false;
		engagingPatrolTimer = 0f;

		if(currentStatus == Status.Engaging){
			nextStatus = Status.Patrol;
			nextPatrolType = PatrolType.LeftRight;
		}
		
		engagingPatrolTimer = 0;
	}

	/// <summary>
	/// Saves the patrol type and movement in use so they can be restored, then forces Engaging as
	/// both current and next status. It also starts the wait timer that the Alert branch counts
	/// down.
	/// </summary>
	void onStunnedCordy(Dispatcher sender){
		this.cordyStunnedWait = true;
		cordyStunnedWaitTimer = cordyStunnedWaitTime;


		engagingPatrolType = currentPatrolType;
		engagingNextMovement = currentMovement;

		currentStatus = Status.Engaging;
		nextStatus = Status.Engaging;
	}
	
	/// <summary>
	/// Queues the movement opposite to the current one, which the Patrol branch applies only when
	/// patrolTimer expires. For example, with currentMovement GoLeft this sets nextMovement to
	/// GoRight; after patrolTime the ball goes right, and the next call queues GoLeft. LeftRight
	/// resets yaw to 0 and RightLeft to 180. The unstoppable types fix the direction instead of
	/// alternating it.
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
		case PatrolType.RightUnstoppable:
			nextMovement = Movement.GoRight;
			if(UnstoppableWaitOnAlert){
				currentStatus = Status.Unstoppable;
			}
			break;
		case PatrolType.LeftUnstoppable:
			nextMovement = Movement.GoLeft;
			if(UnstoppableWaitOnAlert){
				currentStatus = Status.Unstoppable;
			}
			break;
		default:
			nextMovement = Movement.Idle;
			break;
		}
	}

	/// <summary>
	/// Meant to be wired to a Dispatcher. For the two unstoppable types it reverses the direction
	/// at once and recomputes nextMovement; for any other patrol type it does nothing.
	/// </summary>
	public void TriggerUnstoppable(Dispatcher sender){
		if(currentPatrolType == PatrolType.RightUnstoppable){
			currentPatrolType = PatrolType.LeftUnstoppable;
			currentMovement = Movement.GoLeft;
			SetPatrolType();
		}
		else if(currentPatrolType == PatrolType.LeftUnstoppable){
			currentPatrolType = PatrolType.RightUnstoppable;
			currentMovement = Movement.GoRight;
			SetPatrolType();
		}
	}


	
	#region Update Loops
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// Pulls a positive z back toward the plane at 1.5 units per second; from z = 0.3 this
		// takes about 0.2 s and can overshoot a little below zero in the last step.
		if(transform.position.z > 0){
			transform.position -= new Vector3(0,0, 1.5f*Time.fixedDeltaTime);
		}
		// A change of patrol type carries the queued status and movement with it, so the three
		// never go out of step.
		if(nextPatrolType != currentPatrolType){
			currentPatrolType = nextPatrolType;
			currentStatus = nextStatus;
			currentMovement = nextMovement;
		}
		//ReturnToPost takes nextStatus itself once it gets there; Unstoppable keeps rolling
		if(currentStatus != Status.ReturnToPost && currentStatus != Status.Unstoppable){
			currentStatus = nextStatus;
		}
		
		
		if(particleTimer <= 0){
			particleTimer = groundParticleFrequency;
		}
		else{
			particleTimer -= Time.deltaTime;
		}

		switch(currentStatus){
			case Status.Patrol:
			{
				//Check if any player is within range
				
				SetPatrolType();
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts
				// seconds. With patrolTime 2, the ball rolls one way for 2 s and then takes the
				// queued opposite direction.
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
				
				// Passes alertRange as both arguments of the inherited range check. A hit cancels
				// any stun wait and queues Alert.
				if(isPlayerInRange(alertRange, alertRange)){
					cordyStunnedWait = false;
					nextStatus = Status.Alert;
					if(UnstoppableWaitOnAlert){
						if(currentPatrolType == PatrolType.RightUnstoppable){
							nextPatrolType = PatrolType.LeftUnstoppable;
							nextMovement = Movement.GoLeft;
						}
						else if(currentPatrolType == PatrolType.LeftUnstoppable){
							nextPatrolType = PatrolType.RightUnstoppable;
							nextMovement = Movement.GoRight;
						}
					}
				}
				break;
			}
			case Status.Alert:
			{
				//if target is within range, start alert timer and if in attack range, change status to Attacking
				if(alertCheckTimer <= 0){
					// The range is rechecked only every alertCheckFrequency seconds, and the ball
					// stands still meanwhile. While cordyStunnedWait holds, a player still in
					// range keeps it in Alert instead of Engaging, and a player out of range sends
					// it back to Patrol.
					alertCheckTimer = alertCheckFrequency;
					// The stun wait is dropped only at a check made after its timer has run out.
					if(cordyStunnedWaitTimer <= 0){
						cordyStunnedWait = false;
					}
					if(isPlayerInRange(alertRange, alertRange)){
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
				actualVelocity = 0;
				if(cordyStunnedWaitTimer > 0)
					cordyStunnedWaitTimer -= Time.deltaTime;
				break;
			}
			case Status.Engaging:
			{
				//if target is in range continue alert timer
                if (bodyJoint!=null)
				    bodyJoint.localRotation = Quaternion.Lerp(bodyJoint.localRotation, Quaternion.identity, 6f*Time.deltaTime);
					
				// One hop per engagement: surpriseJump latches after the impulse and the sound.
				// engagingSequenceTimer is not assigned elsewhere in this class, so from its
				// default of zero the hop fires on the first Engaging step.
				if(surpriseJump == false){
					if(engagingSequenceTimer <= 0){
						surpriseJump = true;
						body.AddForce(new Vector3(0, 0.15f, 0), ForceMode.Impulse);
                        LOZSFX.instance.playSkullboySFX(2, transform.position);
					}
					else{
						engagingSequenceTimer -= Time.fixedDeltaTime;
						actualVelocity = 0;
					}
				}

				// While the player passes isPlayerInRange(1.3f, 100f), alertCheckTimer is refilled
				// to timeToCalm. Otherwise it counts down, and at zero the ball stops, queues Calm
				// and loads idleTimer with idleTime.
				if(engagingPatrolTimer <= 0){
					if(isPlayerInRange(1.3f, 100f)){
						alertCheckTimer = timeToCalm;
					}
					else{
						alertCheckTimer -= Time.fixedDeltaTime;
						if(alertCheckTimer <= 0){
							cordyStunnedWait = false;
							surpriseJump = false;
							nextStatus = Status.Calm;
							nextMovement = Movement.Idle;
							
							this.currentMovement = Movement.Idle;
							this.idleTimer = idleTime;
						}
					}
				}
				else{
					nextPatrolType = engagingPatrolType;
					currentMovement = engagingNextMovement;
					currentStatus = Status.Patrol;
				}
				
				if(surpriseJump){
						if(currentMovement == Movement.GoLeft){
							actualVelocity = alertVelocity;
						}
						else{
							actualVelocity = alertVelocity;
						}
				}
				
				break;
			}
			case Status.Calm:
			{
				if(idleTimer <= 0){
					nextStatus = Status.ReturnToPost;
					// This records the spot where the ball calmed, which is the post ReturnToPost
					// steers back to.
					engagingXPos = transform.position.x;
				}
				else{
					idleTimer -= Time.deltaTime;
				}
				
				break;
			}
			case Status.ReturnToPost:
			{
				if(nextStatus != Status.Prawl){

					float returnToPostThreshold = 0.05f;
					// The 0.05 dead zone stops the ball from jittering around the post.
					if(Mathf.Abs(engagingXPos - this.transform.position.x) > returnToPostThreshold){
						if(target.position.x < this.transform.position.x)
						{
							// Half the world scale acts as a margin on the player's side. Example:
							// with the target to the left, x = 3 and scale 1, the left edge is
							// 2.5, so a post at 2 gives GoLeft and a post at 2.7 gives GoRight.
							if(this.transform.position.x-this.transform.lossyScale.x/2 > engagingXPos)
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
							if(this.transform.position.x+this.transform.lossyScale.x/2 < engagingXPos)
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
						actualVelocity = returnToPostVelocity;
						break;
					case Movement.GoRight:
						if(turnCondition == false){
							this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
							turnCondition = true;
						}
						actualVelocity = returnToPostVelocity;
						break;
					// Idle is where the ball leaves ReturnToPost, because the top of FixedUpdate
					// does not promote status in this state. If the post is still farther than the
					// threshold, it heads right; otherwise it adopts nextStatus and
					// nextPatrolType.
					default:
						if(currentMovement != Movement.Idle){
							currentMovement = Movement.Idle;
						}
						else{
							if(currentMovement == Movement.Idle){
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
				}
				else{
					currentStatus = Status.Patrol;
				}
				break;
			}
			case Status.Prawl:
			{
				break;
			}
			case Status.Unstoppable:
			{
				// The ball keeps rolling at alertVelocity in its current direction. It leaves this
				// state only when a new patrol type is promoted at the top of FixedUpdate.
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
					actualVelocity = alertVelocity;
				}
				else{
					actualVelocity = 0f;
				}
				break;
			}
		}
		
		// Only x is replaced; y and z keep what the inherited motion left there. Example: GoLeft
		// at actualVelocity 2 gives x = −2.5.
		if(currentMovement == Movement.GoLeft){
			constrainedVelocity = new Vector3(-actualVelocity*1.25f, constrainedVelocity.y, constrainedVelocity.z);
		}
		else if(currentMovement == Movement.GoRight){
			constrainedVelocity = new Vector3(actualVelocity*1.25f, constrainedVelocity.y, constrainedVelocity.z);
		}
		else{
			constrainedVelocity = new Vector3(0, constrainedVelocity.y, constrainedVelocity.z);
		}


		// Engaging and Unstoppable spin the wheel by unsigned speed (actualVelocity × 5), while
		// other states use the signed x velocity × 6, so −2.5 spins at −15 degrees per second.
		if(currentStatus == Status.Unstoppable || currentStatus == Status.Engaging)
		{
			SpinWheel(actualVelocity * 5f);
		}
		else
		{
			SpinWheel(constrainedVelocity.x * 6f);

		}
	}

	void LateUpdate()
	{
		float velocityThreshold = 0.05f;
		// Facing follows the rigidbody's actual x velocity. Below 0.05 in magnitude the previous
		// facing is kept, so a stop does not flip the ball.
		if(Mathf.Abs((body.velocity).x) > velocityThreshold){
			if(body.velocity.x > 0){
				this.transform.localRotation = Quaternion.identity;
			}
			else{
				this.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
			}
		}
	}
	#endregion

	private void SpinWheel(float spinSpeed)
	{
		// The angle accumulates without wrapping, and it is applied about Vector3.back, so
		// positive speeds turn the wheel clockwise as seen from the front.
		wheelRotationAngle += spinSpeed*Time.deltaTime;
		wheelJoint.localRotation = Quaternion.AngleAxis(wheelRotationAngle, Vector3.back);
	}
}
