/*
 * Tracks a patrolling boss's status and patrol direction as the player is stunned and as its own
 * health runs out. Start wires the health depletion callback and the stun callback. Each stun
 * starts Engaging, which holds the Engaging status for cordyStunnedWaitTime seconds and then
 * applies nextStatus. FixedUpdate samples the PathedController velocity on x normally and on y
 * while engaging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BoogieBoss : EnemyBody
{
	enum Movement
	{
		Idle,
		GoLeft,
		GoRight,		
	}
	
	enum Status
	{
		Patrol,
		Alert,
		Engaging,
		Calm,
		ReturnToPost
	}

	public enum PatrolType
	{
		StandGuard,
		LeftRight,
		RightLeft
	}
	
	public Transform target;
	public Transform battleObjects;
	private Transform root;
	private Health health;
	private CordyStunned cordyStunned;
	private StunTrigger[] stunTriggers;
	public Transform rootJoint;
	public Transform bodyJoint;
	private AnimationPlayer animPlayer;
	
	private PatrolType currentPatrolType;
	
	private Status currentStatus;
	private Status nextStatus;
	
	private Movement currentMovement;
	private Movement nextMovement;
	
	public PatrolType nextPatrolType;
	
	public float alertCheckFrequency;
	public float alertRange;
	public float timeToCalm;
	
	public float patrolTime;
	public float idleTime;
	public float calmTime;
	public float cordyStunnedWaitTime;
	
	public float acceleration;
	public float velocity;
	
	public float alertAcceleration;
	public float alertVelocity;
	
	public float returnToPostAcceleration;
	public float returnToPostVelocity;
	
	private PatrolType engagingPatrolType;
	
	private Movement engagingNextMovement;
	
	private float engagingXPos;
	private float engagingPatrolTimer;
	
	private bool targetIsInRange;
	
	private bool turnAround;
	private bool turnCondition;
	
	private bool cordyStunnedWait;
	
	private float actualVelocity;
	private float idleTimer;
	private float patrolTimer;
	private float alertCheckTimer;
	private float cordyStunnedWaitTimer;
	private float engagingSurpriseShowJump;
	private float engagingAnimTimer;
	
	// Use this for initialization
	void Start () 
	{
		root = transform;
		currentMovement = Movement.Idle;
		currentStatus = Status.Patrol;
		animPlayer = root.GetComponent<AnimationPlayer>();
		cordyStunned = Game.FindActor<CordyStunned>();
		stunTriggers = battleObjects.FindChild("StunnerGroup").GetComponentsInChildren<StunTrigger>();
		
		health = GetComponent<Health>();
		health.depletedCallbacks.AddCallback(this.WeakPointDestroyed);
		
		cordyStunned.stunnedCallback.AddCallback(this.onStunnedCordy);
	}
	
	void WeakPointDestroyed()
	{
		SetPatrolType();
		
		// Applied by Engaging when its timer runs out.
		nextStatus = Status.Patrol;
	}
	
	void onStunnedCordy(Dispatcher sender)
	{
		// A running Engaging is not stopped first; each one writes nextStatus into currentStatus
		// when its own timer ends.
		StartCoroutine(Engaging());
	}
	
	// While the player is stunned the boss engages; then it goes back to its next status.
	IEnumerator Engaging()
	{
		currentStatus = Status.Engaging;
		cordyStunnedWait = true;
		cordyStunnedWaitTimer = cordyStunnedWaitTime;
		while(cordyStunnedWaitTimer > 0.0f)
		{
			cordyStunnedWaitTimer -= Time.deltaTime;
			yield return null;
		}
		cordyStunnedWait = false;
		currentStatus = nextStatus;
	}
	
	void SetPatrolType()
	{
		if(currentMovement == Movement.Idle)
			currentPatrolType = PatrolType.StandGuard;
		
		// Flips between the two sweep types: LeftRight becomes RightLeft, and anything else,
		// StandGuard included, becomes LeftRight.
		nextPatrolType = currentPatrolType == PatrolType.LeftRight ? PatrolType.RightLeft : PatrolType.LeftRight;
	}	
	
	IEnumerator IdleAnim()
	{
		int standIndex = State.FindSiblingIndex(gameObject, "stand");
		int subStateIndex = State.Current().siblingIndex;
		
		// Polls once a second while the current state's sibling index is 2; once the boss moves,
		// the saved stand and sub-state indices are written back and polling stops.
		while(State.Current().siblingIndex == 2)
		{
			if(currentMovement != Movement.Idle)
			{
				State.FindChild(gameObject, "stand").siblingIndex = standIndex;
				State.FindChild(gameObject, "stand").transform.GetChild(0).GetComponent<State>().siblingIndex = subStateIndex;
				yield break;
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		if(currentStatus != Status.Engaging) 
			actualVelocity = root.GetComponent<PathedController>().velocity.x;
		else
			actualVelocity = root.GetComponent<PathedController>().velocity.y;
	}
}
