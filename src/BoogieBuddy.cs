/*
 * Runs a patrolling enemy on fixed steps: FixedUpdate checks line of sight to the target and
 * reports it to the blackboard, runs the behaviour of currentStatus, then starts a lightning arc
 * over the ball when due. Patrol alternates idling with walking legs, Alert and Engaging head for
 * the target's side at alert speeds, Calm stands, and ReturnToPost walks home and then patrols.
 * Turns play in coroutines that set turnAround when their clip ends. A destroyed weak point halts
 * the body and deflates the ball before the object goes, and a stun on the target pauses it for a
 * while.
 */
using Welvavia;
using OctopusBrain;
using Pathfiner;
using System.Collections;
using UnityEngine;

public partial class BoogieBuddy : EnemyBody
{
  private enum Status
  {
    Patrol  = 0,
    Alert   = 1,
    Engaging= 2,
    Calm    = 3,
    ReturnToPost = 4,
  };

  /// <summary>
  /// LeftRight opens each patrol leg going left; every other type, StandGuard included, opens going
  /// right.
  /// </summary>
  public enum PatrolType
  {
    StandGuard  = 0,
    LeftRight   = 1,
    RightLeft   = 2,
  };

  private enum Movement
  {
    Idle    = 0,
    GoLeft  = 1,
    GoRight = 2,
  };

  // Inspector settings
  public Transform target;
  private Transform root;
  private CordyStunned cordyStunned;
  public Transform rootJoint;
  public Transform bodyJoint;
  public Ball buddyBall;
  protected EnemyIntroFX mEnemyIntroFX;
  public bool     enemyIntro;

  PatrolType      currentPatrolType;
  public PatrolType nextPatrolType;
  Status          currentStatus;
  Status          nextStatus;
  Movement        currentMovement;
  Movement        nextMovement;

  public float    alertCheckFrequency;
  public float    alertRange;
  public float    timeToCalm;
  public float    patrolTime;
  public float    idleTime;
  public float    calmTime;
  public float    lightningArcActiveTime;
  public float    lightningArcInactiveTime;
  public float    cordyStunnedWaitTime;
  public float    acceleration;
  public float    velocity;
  public float    alertAcceleration;
  public float    alertVelocity;
  public float    returnToPostAcceleration;
  public float    returnToPostVelocity;
  AnimationPlayer animPlayer;
  WeakPoint       weakPoint;
  /// <summary>
  /// Non-null from the moment CoLightningArc spawns an arc until it removes it; FixedUpdate starts
  /// an arc only while this is null, so it does not start a second one.
  /// </summary>
  GameObject      lightningArcFX = null;
  

  // Runtime variables
  PatrolType      engagingPatrolType;
  Movement        engagingNextMovement;
  float           engagingXPos;
  float           engagingPatrolTimer;
  bool            targetIsInRange;
  bool            turnAround;
  bool            turnCondition;
  bool            lightningArc;
  /// <summary>
  /// True while CoCordyStunned waits; FixedUpdate returns at once, so timers and movement all
  /// pause.
  /// </summary>
  bool            cordyStunnedWait;
  float           actualVelocity;
  float           prevActualVelocity;
  float           idleTimer;
  float           patrolTimer;
  float           alertCheckTimer;
  float           lightningArcTimer;
  float           cordyStunnedWaitTimer;

  public bool     engagingSurpriseShowJump;
  public float    engagingSequenceTime;
  bool            surpriseJump;
  float           engagingSequenceTimer;



  // Use this for initialization
  void Start()
  {
    root = transform.root;
    animPlayer = rootJoint.GetComponent<AnimationPlayer>();
    weakPoint = bodyJoint.GetComponent<WeakPoint>();
    // The target must carry CordyStunned; its onStunned event and the weak point's destroyed event
    // are both subscribed here and both removed in WeakPointDestroyed.
    cordyStunned = target.GetComponent<CordyStunned>();
    SetPatrolType(nextPatrolType);
    weakPoint.onWeakPointDestroyed += WeakPointDestroyed;
    cordyStunned.onStunned += onStunnedCordy;
    mEnemyIntroFX = rootJoint.gameObject.GetComponent<EnemyIntroFX>();
  }

  /// <summary>
  /// Runs when the weak point's destroyed event fires. The blackboard loop stops, the body halts
  /// and goes to physics, and both subscriptions are dropped so this cannot run twice. The ball
  /// then deflates before OnDeflateFinish destroys the object.
  /// </summary>
  void WeakPointDestroyed()
  {
    blackboard.loop = false;
    rigidbody2D.velocity = Vector2.zero;
    rigidbody2D.isKinematic = false;

    weakPoint.onWeakPointDestroyed -= WeakPointDestroyed;
    cordyStunned.onStunned -= onStunnedCordy;
    StartCoroutine(buddyBall.CoDeflate(OnDeflateFinish));
  }
  void OnDeflateFinish()
  {
    Destroy(gameObject);
  }

  void onStunnedCordy(Dispatcher sender)
  {
    StartCoroutine(CoCordyStunned());
  }

  void SetPatrolType()
  {
    SetPatrolType(nextPatrolType);
  }

  /// <summary>
  /// Every change of patrol type starts from Idle with a zero timer, so a full idleTime passes
  /// before the first leg; engagingPatrolType keeps the type for picking the surprise jump
  /// direction.
  /// </summary>
  void SetPatrolType(PatrolType type)
  {
    currentPatrolType = type;
    engagingPatrolType = type;
    currentMovement = Movement.Idle;
    idleTimer = 0;
  }

  protected override void FixedUpdate()
  {
    float dt = Time.fixedDeltaTime;

    if (enemyIntro)
      return;

    // A stun on the target or a destroyed weak point also pauses every timer. isDestroyed is set
    // as destruction starts, before the destroyed event arrives after the particle effect.
    if (cordyStunnedWait || weakPoint.isDestroyed)
      return;

    // Patrol sets turnCondition, and Alert, Engaging and Calm clear it; while it is set,
    // faceWalkDirection's result replaces whatever the turn coroutines wrote.
    if (turnCondition)
      turnAround = faceWalkDirection();

    if (target)
    {
      const float padding = 0.5f;

      // The line starts half a unit from the root toward the target and ends half a unit beyond
      // the target; a Ball as the first collider hit sets full confidence on the blackboard.
      var offset = (target.position - root.position).normalized * padding;
      var cast = Physics2D.Linecast(root.position + offset, target.position + offset);
      if (cast.collider && cast.collider.GetComponent<Ball>())
      {
        blackboard.confidence = 1;
        blackboard.target = target;
      }

      // Alert: linecast
      alertCheckTimer += dt;
      // Sight is rechecked every half second of fixed time; subtracting keeps the overshoot, so a
      // timer of 0.52 leaves 0.02 toward the next check.
      if (alertCheckTimer > 0.5f)
      {
        const float centerSlop = 1;

        alertCheckTimer -= 0.5f;

        // The target must be within 5 by angleDiff of the facing from faceWalkDirection. It must
        // also be within alertRange of a point one unit left of the root when that returns true,
        // or one unit right when false.
        if (target && angleDiff(faceWalkDirection(), transform.position, target.transform.position) < 5 &&
            Vector3.Distance(root.position + (faceWalkDirection()? -centerSlop : centerSlop) *
                             Vector3.right, target.position) < alertRange)
        {
          const float padding2 = 0;


          var offset2 = (target.position - root.position).normalized * padding2;


          var res = Physics2D.RaycastAll(root.transform.position + offset2, 
                                         (target.position - root.position).normalized, 
                                         alertRange);
          System.Array.Sort<RaycastHit2D>(res, (a, b) => a.distance < b.distance ? -1 : 
                                                         a.distance > b.distance ? +1 : 0);
          
          var targetInSight = false;
          // Reaching the target's collider means it is seen. The first non-trigger collider
          // without Ball or EnemySensor blocks the view, and running out of hits within alertRange
          // leaves the target unseen.
          foreach (var r in res)
          {
            if (r.collider.gameObject == target.gameObject)
            {
              targetInSight =true;
              break;
            }
            if((r.collider.isTrigger==false)&&
               (r.collider.gameObject.GetComponent(typeof(Ball))==null)&&
               (r.collider.gameObject.GetComponent(typeof(EnemySensor))==null))
            {
              targetInSight =false;
              break;
            }
          }

          if (targetInSight)
          {
            targetIsInRange = true;

            // Confidence falls linearly with distance: with alertRange 10, a target 4 away gives 1
            // - 0.4 = 0.6, and distances at or past the range clamp to 0.
            blackboard.confidence = Mathf.Clamp01(1.0f - Vector3.Distance(target.position, root.position) / alertRange);
            blackboard.target = target;
          }
          else
          {
            targetIsInRange = false;
          }


        }
      }
    }

    // Update localwalk
    switch (currentStatus)
    {
      case Status.Patrol:
        turnCondition = true;
        // With no arc, the timer counts to the inactive time and raises lightningArc; with an arc
        // alive, it counts to the active time and lowers the flag. Alert, Engaging and Calm repeat
        // this block.
        if (lightningArcFX == null)
        {
          lightningArcTimer += dt;
          if (lightningArcTimer >= lightningArcInactiveTime)
          {
            lightningArc = true;
            lightningArcTimer = 0;
          }
        }

        else
        {
          lightningArcTimer += dt;
          if (lightningArcTimer > lightningArcActiveTime)
          {
            lightningArc = false;
            lightningArcTimer = 0;
          }
        }

        switch (currentMovement)
        {
          case Movement.Idle:
            idleTimer += dt;
            actualVelocity = 0;
            animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
            // Subtracting idleTime keeps the overshoot for the next idle; turnAround is preset
            // true for a left leg and false for a right one.
            if (idleTimer > idleTime)
            {
              idleTimer -= idleTime;
              if (currentPatrolType == PatrolType.LeftRight)
              {
                currentMovement = Movement.GoLeft;
                turnAround = true;
              }
              else
              {
                currentMovement = Movement.GoRight;
                turnAround = false;
              }
            }
            break;

          case Movement.GoLeft:
            var oldMovement = currentMovement;
            // doPatrolMove returns the movement to keep; a different value means the leg flipped,
            // so the turn clip plays and turnAround is set when it ends.
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoAnimChangeMovement(true));
            }
            break;

          case Movement.GoRight:
            oldMovement = currentMovement;
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoAnimChangeMovement(false));
              // Returning ends the step early, so the arc start and the vertical velocity reset at
              // the end wait until the next step.
              return;
            }
            break;
        }

        break;

      case Status.Alert:
        turnCondition = false;
        if (lightningArcFX == null)
        {
          lightningArcTimer += dt;
          if (lightningArcTimer >= lightningArcInactiveTime)
          {
            lightningArc = true;
            lightningArcTimer = 0;
          }
        }

        else
        {
          lightningArcTimer += dt;
          if (lightningArcTimer > lightningArcActiveTime)
          {
            lightningArc = false;
            lightningArcTimer = 0;
          }
        }

        switch (currentMovement)
        {
          case Movement.Idle:
            // From Idle the alert clip plays and the body heads to the target's side; an equal x
            // counts as left.
            StartCoroutine(CoAnimChangeMovement(target.position.x <= transform.position.x, true));
            currentMovement = target.position.x <= transform.position.x ? Movement.GoLeft : Movement.GoRight;
            break;

          case Movement.GoLeft:
            var oldMovement = currentMovement;
            currentMovement = doPatrolMove(alertAcceleration, alertVelocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoAnimChangeMovement(true, true));
              return;
            }
            break;

          case Movement.GoRight:
            oldMovement = currentMovement;
            currentMovement = doPatrolMove(alertAcceleration, alertVelocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoAnimChangeMovement(false, true));
              return;
            }
            break;
        }

        // If the target ends up behind the walking direction, movement drops to Idle, so the next
        // step replays the alert clip and heads the other way.
        if (target.position.x <= transform.position.x)
        {
          if (currentMovement != Movement.GoLeft)
          {
            currentMovement = Movement.Idle;
          }
        }
        else
        {
          if (currentMovement != Movement.GoRight)
          {
            currentMovement = Movement.Idle;
          }
        }
        break;

      case Status.Engaging:
        turnCondition = false;
        if (lightningArcFX == null)
        {
          lightningArcTimer += dt;
          if (lightningArcTimer >= lightningArcInactiveTime)
          {
            lightningArc = true;
            lightningArcTimer = 0;
          }
        }

        else
        {
          lightningArcTimer += dt;
          if (lightningArcTimer > lightningArcActiveTime)
          {
            lightningArc = false;
            lightningArcTimer = 0;
          }
        }

        switch (currentMovement)
        {
          case Movement.Idle:
            StartCoroutine(CoAnimChangeMovement(target.position.x <= engagingXPos, true));
            currentMovement = target.position.x <= engagingXPos ? Movement.GoLeft : Movement.GoRight;
            break;

          case Movement.GoLeft:
            // Each step picks the move clip, but while engagingPatrolTimer is under idleTime the
            // idle clip replaces it and actualVelocity is zeroed. On the step the timer reaches
            // idleTime, x velocity is set from zero plus alertAcceleration * dt, e.g. 20 * 0.02 =
            // 0.4, capped at alertVelocity, and the timer restarts. GoRight mirrors this with
            // positive x.
            engagingPatrolTimer += dt;
            animPlayer.selectClip("move", AnimationPlayer.PlayMode.StopAll);
            if (target.position.x <= engagingXPos)
            {
              if (engagingPatrolTimer < idleTime)
              {
                animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
                actualVelocity = 0;
              }
              else
              {
                actualVelocity = Mathf.Min(alertVelocity, actualVelocity + alertAcceleration * dt);
                var vel = rigidbody2D.velocity;
                vel.x = -actualVelocity;
                rigidbody2D.velocity = vel;
                engagingPatrolTimer = 0;
              }
            }
            else
            {
              // Once the target passes engagingXPos, movement returns to Idle, the reference x
              // resets to 0 and the alert clip plays toward the left.
              currentMovement = Movement.Idle;
              engagingXPos = 0;
              engagingPatrolTimer = 0;
              StartCoroutine(CoAnimChangeMovement(true, true));
            }
            break;

          case Movement.GoRight:
            engagingPatrolTimer += dt;
            animPlayer.selectClip("move", AnimationPlayer.PlayMode.StopAll);
            if (target.position.x >= engagingXPos)
            {
              if (engagingPatrolTimer < idleTime)
              {
                animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
                actualVelocity = 0;
              }
              else
              {
                actualVelocity = Mathf.Min(alertVelocity, actualVelocity + alertAcceleration * dt);
                var vel = rigidbody2D.velocity;
                vel.x = actualVelocity;
                rigidbody2D.velocity = vel;
                engagingPatrolTimer = 0;
              }
            }
            else
            {
              currentMovement = Movement.Idle;
              engagingXPos = 0;
              engagingPatrolTimer = 0;
              StartCoroutine(CoAnimChangeMovement(false, true));
            }
            break;
        }

        // The surprise jump can start only after a step that ended at zero speed, with the target
        // on a side the movement doesn't match. It also restores normal time scale, stops the
        // blackboard loop and hands the body to physics.
        if (target.position.x <= engagingXPos && prevActualVelocity == 0)
        {
          if (currentMovement != Movement.GoLeft)
          {
            currentMovement = Movement.Idle;
            if (engagingSurpriseShowJump)
            {
              Time.timeScale = 1.0f;
              // The patrol type picks the jump: with the target left of engagingXPos, LeftRight
              // jumps left and other types right; on the right side, RightLeft jumps left and
              // others right.
              if (engagingPatrolType == PatrolType.LeftRight)
              {
                StartCoroutine(CoEngagingSurpriseJump());
              }
              else
              {
                StartCoroutine(CoEngagingSurpriseJump(false, true));
              }
              animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
              blackboard.loop = false;
              rigidbody2D.velocity = Vector2.zero;
              rigidbody2D.isKinematic = false;
            }
          }
        }
        else if (target.position.x > engagingXPos && prevActualVelocity == 0)
        {
          if (currentMovement != Movement.GoRight)
          {
            currentMovement = Movement.Idle;
            if (engagingSurpriseShowJump)
            {
              Time.timeScale = 1.0f;
              if (engagingPatrolType == PatrolType.RightLeft)
              {
                StartCoroutine(CoEngagingSurpriseJump());
              }
              else
              {
                StartCoroutine(CoEngagingSurpriseJump(false, true));
              }
              animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
              blackboard.loop = false;
              rigidbody2D.velocity = Vector2.zero;
              rigidbody2D.isKinematic = false;
            }
          }
        }
        prevActualVelocity = actualVelocity;
        break;

      case Status.Calm:
        turnCondition = false;
        if (lightningArcFX == null)
        {
          lightningArcTimer += dt;
          if (lightningArcTimer >= lightningArcInactiveTime)
          {
            lightningArc = true;
            lightningArcTimer = 0;
          }
        }

        else
        {
          lightningArcTimer += dt;
          if (lightningArcTimer > lightningArcActiveTime)
          {
            lightningArc = false;
            lightningArcTimer = 0;
          }
        }

        animPlayer.selectClip("idle", AnimationPlayer.PlayMode.StopAll);
        actualVelocity = 0;

        // Calm starts a new alert-clip coroutine toward the target on every fixed step it lasts.
        StartCoroutine(CoAnimChangeMovement(target.position.x <= transform.position.x, true));
        break;

      case Status.ReturnToPost:
        // Reposition moves toward home at return speeds; Direction.None means home, which resumes
        // Patrol from rest.
        faceTargetDirection(getHomeDirection());
        lightningArc = true;
        Direction homeDirection = getHomeDirection();
        switch (homeDirection)
        {
          case Direction.Left:
            Reposition(Direction.Left, returnToPostAcceleration, returnToPostVelocity);
            break;

          case Direction.None:
            currentStatus = Status.Patrol;
            actualVelocity = 0;
            break;

          case Direction.Right:
            Reposition(Direction.Right, returnToPostAcceleration, returnToPostVelocity);
            break;
        }
        break;
    }
    // StartCoroutine runs CoLightningArc up to its first wait before returning, so lightningArcFX
    // is already set and a later step won't start another.
    if (lightningArc && lightningArcFX == null)
      StartCoroutine(CoLightningArc());
    // Vertical velocity is cleared on every step that reaches this line, keeping the body on its
    // walking line.
    rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
  }

  /// <summary>
  /// Spawns the arc half a unit above the ball and parents it there. It waits the active time,
  /// plays the retract clip and waits the inactive time, then destroys the arc and clears the field
  /// so FixedUpdate may spawn again.
  /// </summary>
  IEnumerator CoLightningArc()
  {
    lightningArcFX = (GameObject)GameObject.Instantiate(ResourceManager.Inst.GetPrefab("LightningArc"),
                                                        new Vector3(buddyBall.transform.position.x,
                                                                    buddyBall.transform.position.y + 0.5f,
                                                                    buddyBall.transform.position.z),
                                                        Quaternion.identity);
    lightningArcFX.transform.parent = buddyBall.transform;
    lightningArcFX.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    yield return StartCoroutine(YieldPresets.WaitForSeconds(lightningArcActiveTime));
    lightningArcFX.GetComponent<AnimationPlayer>().selectClip("retract", AnimationPlayer.PlayMode.StopAll);
    yield return StartCoroutine(YieldPresets.WaitForSeconds(lightningArcInactiveTime));
    Destroy(lightningArcFX);
    lightningArcFX = null;
  }

  /// <summary>
  /// Pauses the body for cordyStunnedWaitTime scaled seconds. The child AnimationPlayer's clips are
  /// unknownized and cordyStunnedWait makes FixedUpdate return, then both are undone.
  /// </summary>
  IEnumerator CoCordyStunned()
  {
    var animPlayer = GetComponentInChildren<AnimationPlayer>();
    animPlayer.unknownizeAllClips();
    cordyStunnedWait = true;
    yield return new WaitForSeconds(cordyStunnedWaitTime);
    animPlayer.knownizeAllClips();
    cordyStunnedWait = false;
    StopCoroutine(CoCordyStunned());
  }

  /// <summary>
  /// Plays the alert or turn clip and waits its length in scaled seconds before setting turnAround
  /// to toLeft. Nothing stops an earlier run, so when several overlap the last one to finish
  /// decides.
  /// </summary>
  IEnumerator CoAnimChangeMovement(bool toLeft, bool isAlert = false)
  {
    var animPlayer = GetComponentInChildren<AnimationPlayer>();
    if (isAlert)
    {
      animPlayer.selectClip("alert", AnimationPlayer.PlayMode.StopAll);
    }
    else
    {
      animPlayer.selectClip("turn", AnimationPlayer.PlayMode.StopAll);
    }
    
    yield return new WaitForSeconds(animPlayer.currentClip.time);
    if (toLeft)
    {
      turnAround = true;
    }
    else
    {
      turnAround = false;
    }
  }
  IEnumerator CoTurnAnimWhileEngaging(bool toLeft)
  {
    var animPlayer = GetComponentInChildren<AnimationPlayer>();
    animPlayer.selectClip("turn", AnimationPlayer.PlayMode.StopAll);
    yield return new WaitForSeconds(animPlayer.currentClip.time);
    if (toLeft)
    {
      turnAround = true;
    }
    else
    {
      turnAround = false;
    }
  }

  /// <summary>
  /// Runs each frame until the body is near the target. Dash speeds of 40 and 9 replace the saved
  /// ones, CoJump starts once, camera3DMove is panned, the body tilts when makeBodyRotateWithStatus
  /// is set and x velocity is the dash speed. On arrival the turn plays, the movement and camera
  /// are set and the old speeds come back.
  /// </summary>
  IEnumerator CoEngagingSurpriseJump(bool left = true, bool end = false)
  {
    var oldAcceleration = acceleration;
    var oldVelocity = velocity;
    acceleration = 40;
    velocity = 9;
    // Clearing this at once keeps FixedUpdate from starting the jump again while it runs.
    engagingSurpriseShowJump = false;
    rigidbody2D.isKinematic = false;
    var isTurning = false;
    while (!isTurning)
    {
      // Will play the jump anim
      if (!surpriseJump)
      {
        StartCoroutine(CoJump());
        surpriseJump = true;
      }

      // The timer is capped, so r = timer / engagingSequenceTime stays in 0..1. camera3DMove
      // becomes r times itself plus (1 - r) times the z offset; e.g. going left from zero at r =
      // 0.25 that is -22.5, and at r = 1 it stops changing.
      engagingSequenceTimer = Mathf.Min(engagingSequenceTimer + Time.deltaTime, engagingSequenceTime);
      if (left)
      {
        camera3DMove = (engagingSequenceTimer / engagingSequenceTime) * camera3DMove + (1 - (engagingSequenceTimer / engagingSequenceTime)) * new Vector3(0, 0, -30.0f);
      }
      else
      {
        camera3DMove = (engagingSequenceTimer / engagingSequenceTime) * camera3DMove + (1 - (engagingSequenceTimer / engagingSequenceTime)) * new Vector3(0, 0, 30.0f);
      }
      if (left)
      {
        if (makeBodyRotateWithStatus)
        {
          root.rotation = Quaternion.RotateTowards(root.rotation, Quaternion.AngleAxis(bodyRotateWhenTurning, Vector3.back), bodyRotateSpeed * Time.deltaTime * (1 / Time.timeScale));
          bodyJoint.localScale = Vector3.Lerp(bodyJoint.localScale, new Vector3(originalBodyScale.x, originalBodyScale.y, originalBodyScale.z), bodyShrinkSpeed * Time.deltaTime * (1 / Time.timeScale));
        }
        rigidbody2D.velocity = new Vector2(-velocity, rigidbody2D.velocity.y);
      }
      else
      {
        if (makeBodyRotateWithStatus)
        {
          root.rotation = Quaternion.RotateTowards(root.rotation, Quaternion.AngleAxis(bodyRotateWhenTurning, Vector3.forward), bodyRotateSpeed * Time.deltaTime * (1 / Time.timeScale));
          bodyJoint.localScale = Vector3.Lerp(bodyJoint.localScale, new Vector3(originalBodyScale.x, originalBodyScale.y, originalBodyScale.z), bodyShrinkSpeed * Time.deltaTime * (1 / Time.timeScale));
        }
        rigidbody2D.velocity = new Vector2(velocity, rigidbody2D.velocity.y);
      }
      // Arrival is measured as body x minus target x against idleTime: at or below it going left,
      // at or above it going right.
      if (((left && transform.position.x - target.position.x <= idleTime) || (!left && transform.position.x - target.position.x >= idleTime)) && !isTurning)
      {
        isTurning = true;
        if (left)
        {
          StartCoroutine(CoTurnAnimWhileEngaging(true));
          currentMovement = Movement.GoLeft;
          camera3DMove = Vector3.zero;
        }
        else
        {
          StartCoroutine(CoTurnAnimWhileEngaging(false));
          currentMovement = Movement.GoRight;
          camera3DMove = Vector3.zero;
        }
      }
      yield return new WaitForEndOfFrame();
    }
    acceleration = oldAcceleration;
    velocity = oldVelocity;
  }
  /// <summary>
  /// Ends the intro hold: the weak point and the sensor's object come back on, FixedUpdate resumes,
  /// and the intro effect plays with OnEnemyIntroEnd as its finish callback.
  /// </summary>
  public void enemyIntroDone()
  {
    weakPoint.gameObject.SetActive(true);
    rootJoint.gameObject.GetComponent<EnemySensor>().gameObject.SetActive(true);
    enemyIntro = false;
    mEnemyIntroFX.PlayEnemyIntro(OnEnemyIntroEnd);
  }
}
