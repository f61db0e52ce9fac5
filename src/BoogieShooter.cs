/*
 * Runs a wheeled enemy as a status machine: it patrols, and on seeing the target it engages,
 * opens, fires one bullet, closes, calms and then either engages again or returns to its post.
 * FixedUpdate does a line-of-sight check that feeds the blackboard and targetIsInRange, and lets
 * UpdateStatus advance the status on its timer. It then runs the status's movement, wheel spin and
 * side display. wheelRotationAngle acts as a lean that must unwind to zero before Shooting, and
 * LateUpdate sets the facing from it and facingRight. The weak point is switched off for the whole
 * of Shooting.
 */
using UnityEngine;
using System.Collections;
using Welvavia;

public partial class BoogieShooter : EnemyBody
{

  private enum Status
  {
    Patrol  = 0,
    Engaging  = 1,
    MouthOpen = 2,
    Shooting  = 3,
    MouthClose = 4,
    Calm    = 5,
    ReturnToPost = 6,
  };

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

  public Transform rootJoint;
  public Transform bodyJoint;
  public Transform wheelJoint;
  WeakPoint       weakPoint;

  public Bullet   bulletPrefab;
  public ParticleSystem   chargingFXPrefab;

  private AnimationPlayer animPlayer;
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
  public float    acceleration;
  public float    velocity;
  public float    alertAcceleration;
  public float    alertVelocity;
  public float    returnToPostAcceleration;
  public float    returnToPostVelocity;
  public float    shootCooldown;

  // Runtime variables
  PatrolType      engagingPatrolType;
  Movement        engagingNextMovement;
  float           engagingPatrolTimer;
  /// <summary>
  /// Set true when the target is at or left of the body's x, false otherwise; faceTravelDirection
  /// reads it.
  /// </summary>
  bool            facingRight;
  bool            targetIsInRange;
  bool            turnAround;
  bool            isTurning;
  bool            turnCondition;
  float           actualVelocity;
  float           idleTimer;
  float           patrolTimer;
  float           alertCheckTimer;
  /// <summary>
  /// Lean built in Engaging at 50 per second, up to 70 toward a left target and down to -70 toward
  /// a right one. The body rolls only from 20 away from zero, and Shooting waits for the lean to
  /// return to exactly 0.
  /// </summary>
  float           wheelRotationAngle;
  /// <summary>
  /// Seconds in the current status; UpdateStatus clears it on every change.
  /// </summary>
  float           statusTimer;

  public bool     engagingSurpriseShowJump;
  public float    engagingSequenceTime;
  bool            surpriseJump;
  float           engagingSequenceTimer;

  /// <summary>
  /// Shown only while the target is on the matching side, through ShowTransforms.
  /// </summary>
  public Transform[] leftSideTransforms;
  public Transform[] rightSideTransforms;

  // Use this for initialization
  void Start()
  {
    root = transform.root;
    animPlayer = GetComponent<AnimationPlayer>();
    weakPoint = bodyJoint.GetComponent<WeakPoint>();
    SetPatrolType(nextPatrolType);
    mEnemyIntroFX = rootJoint.gameObject.GetComponent<EnemyIntroFX>();
  }
  /// <summary>
  /// Stops the blackboard loop and the body, hands it to physics, and destroys the object three
  /// seconds later.
  /// </summary>
  void WeakPointDestroyed()
  {
    blackboard.loop = false;
    rigidbody2D.velocity = Vector2.zero;
    rigidbody2D.isKinematic = false;
    Destroy(gameObject, 3.0f);
  }

  void SetPatrolType()
  {
    SetPatrolType(nextPatrolType);
  }

  void SetPatrolType(PatrolType type)
  {
    currentPatrolType = type;
    engagingPatrolType = type;
    currentMovement = Movement.Idle;
    idleTimer = 0;
  }

  // The weak point is out of reach while the shooter fires.
  void setWeakPointActive(bool active)
  {
    weakPoint.gameObject.SetActive(active);
  }

  protected override void FixedUpdate()
  {
    float dt = Time.fixedDeltaTime;
    var oldStatus = currentStatus;
    if (enemyIntro)
      return;

    if (turnCondition)
      turnAround = faceWalkDirection();

    if (target)
    {
      const float padding = 0.5f;

      var offset = (target.position - root.position).normalized * padding;
      // The line starts half a unit from the root toward the target and ends at the target; a Ball
      // as the first hit sets full confidence.
      var cast = Physics2D.Linecast(root.position + offset, target.position);
      if (cast.collider && cast.collider.GetComponent<Ball>())
      {
        blackboard.confidence = 1;
        blackboard.target = target;
      }

      // Sight is rechecked every half second of fixed time, keeping any overshoot. The ray walk
      // below takes hits nearest first, looks through triggers, balls and sensors, and lets any
      // other collider block.
      alertCheckTimer += dt;
      if (alertCheckTimer > 0.5f)
      {
        const float centerSlop = 1;

        alertCheckTimer -= 0.5f;

        if (target && angleDiff(faceWalkDirection(), transform.position, target.transform.position) < 5 &&
            Vector3.Distance(root.position + (faceWalkDirection()? -centerSlop : centerSlop) *
                             Vector3.right, target.position) < alertRange)
        {
          const float padding2 = 0;

          var offset2 = (target.position - root.position).normalized * padding2;

          var res = Physics2D.RaycastAll(root.transform.position + offset2, 
            (target.position - root.position).normalized, 
            alertRange);

          System.Array.Sort<RaycastHit2D>(res, (a, b) => 
            (a.distance < b.distance ? -1 : (a.distance > b.distance ? +1 : 0))
            );

          bool targetInSight = false;
          foreach(var r in res)
          {
            if(r.collider.gameObject == target.gameObject)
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

          if(targetInSight)
          {
            targetIsInRange = true;
            
            // With alertRange 8, a target 2 away gives confidence 1 - 0.25 = 0.75.
            blackboard.confidence = Mathf.Clamp01(1.0f - Vector3.Distance(target.position, root.position) / alertRange);
            blackboard.target = target;
          }
          else
          {
            targetIsInRange = false;
          }
        }
        else
        {
          // Failing the angle or range test also counts as unseen, so Engaging can time out to
          // Calm and Calm can head home.
          targetIsInRange = false;
        }
      }
    }

    // The status advances before the state runs, so a change acts in this same step, with movement
    // already reset to Idle.
    UpdateStatus(dt);
    switch (currentStatus)
    {
      case Status.Patrol:
        turnCondition = true;
        animPlayer.selectClip("move", AnimationPlayer.PlayMode.StopAll);
        switch (currentMovement)
        {
          case Movement.Idle:
            idleTimer += dt;
            actualVelocity = 0;
            if (idleTimer > idleTime)
            {
              idleTimer -= idleTime;
              // LeftRight starts left; every other type, StandGuard too, starts right.
              if (currentPatrolType == PatrolType.LeftRight)
              {
                currentMovement = Movement.GoLeft;
              }
              else
              {
                currentMovement = Movement.GoRight;
              }
            }
            break;
          case Movement.GoLeft:
            Movement oldMovement = currentMovement;
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              // A changed movement from doPatrolMove means the leg flipped; the turn coroutine
              // gets whether the new way is left.
              StartCoroutine(CoTurnAnim(currentMovement == Movement.GoLeft));
            }
            break;
          case Movement.GoRight:
            oldMovement = currentMovement;
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoTurnAnim(currentMovement == Movement.GoLeft));
              // Returning here skips the vertical velocity reset and the weak point check at the
              // end of this step.
              return;
            }
            break;
        }
        break;
      case Status.Engaging:
        facingRight = false;
        animPlayer.selectClip("eyeOpending", AnimationPlayer.PlayMode.StopAll);
        turnCondition = false;
        switch (currentMovement)
        {
          case Movement.Idle:
            // From Idle it turns toward the target's side with the turnToRight clip and picks the
            // matching direction; an equal x counts as left.
            StartCoroutine(CoTurnRightAnim(target.position.x <= transform.position.x));
            currentMovement = target.position.x <= transform.position.x ? Movement.GoLeft : Movement.GoRight;
            break;
          case Movement.GoLeft:
            if (target.position.x <= transform.position.x)
            {
              // At a 0.02 step the lean grows 1 per step, so the body stands for 20 steps, 0.4 s,
              // before rolling. It then speeds up by alertAcceleration * dt up to alertVelocity.
              wheelRotationAngle = Mathf.Min(70.0f, wheelRotationAngle + 50.0f * dt);
              if (wheelRotationAngle < 20.0f)
              {
                actualVelocity = 0;
              }
              else
              {
                actualVelocity = Mathf.Min(alertVelocity, actualVelocity + alertAcceleration * dt);
                var vel = rigidbody2D.velocity;
                vel.x = -actualVelocity;
                rigidbody2D.velocity = vel;
              }
            }
            else
            {
              // When the target has crossed to the right, the lean eases back toward 0 without any
              // push.
              wheelRotationAngle = Mathf.Max(0.0f, wheelRotationAngle - 50.0f * dt);
            }
            break;
          case Movement.GoRight:
            if (target.position.x >= transform.position.x)
            {
              wheelRotationAngle = Mathf.Max(-70.0f, wheelRotationAngle - 50.0f * dt);
              if (wheelRotationAngle > -20.0f)
              {
                actualVelocity = 0;
              }
              else
              {
                actualVelocity = Mathf.Min(alertVelocity, actualVelocity + alertAcceleration * dt);
                var vel = rigidbody2D.velocity;
                vel.x = actualVelocity;
                rigidbody2D.velocity = vel;
              }
            }
            else
            {
              wheelRotationAngle = Mathf.Min(0.0f, wheelRotationAngle + 50.0f * dt);
            }
            break;
        }

        // The wheel turns one way for left and the other for right, at a rate set by the current
        // speed.
        SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);

        // A target on the other side of the movement drops it to Idle, which replays the turn next
        // step; the side objects and facingRight follow the target.
        if (target.position.x <= transform.position.x)
        {
          if (currentMovement != Movement.GoLeft)
          {
            currentMovement = Movement.Idle;
          }
          ShowTransforms(true, false);
          facingRight = true;
        }
        else
        {
          if (currentMovement != Movement.GoRight)
          {
            currentMovement = Movement.Idle;
          }
          ShowTransforms(false, true);
          facingRight = false;
        }
        break;
      case Status.MouthOpen:
        turnCondition = false;
        // While nextStatus isn't MouthClose the lean falls toward 0 through Max: a left lean of 70
        // takes 1.4 s, while a right lean, being negative, snaps to 0 at once. UpdateStatus moves
        // on to Shooting only at 0.
        if (nextStatus != Status.MouthClose)
        {
          if (wheelRotationAngle != 0)
          {
            wheelRotationAngle = Mathf.Max(0.0f, wheelRotationAngle - 50.0f * dt);
            SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);
          }
        }
        else
        {
          wheelRotationAngle = Mathf.Min(0.0f, wheelRotationAngle + 50.0f * dt);
          SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);
          nextStatus = currentStatus;
        }

        if (target.position.x <= transform.position.x)
        {
          ShowTransforms(true, false);
          facingRight = true;
        }
        else
        {
          ShowTransforms(false, true);
          facingRight = false;
        }
        break;
      case Status.Shooting:
        animPlayer.selectClip("shootPose", AnimationPlayer.PlayMode.StopAll);
        turnCondition = false;
        // The same easing as MouthOpen finishes any lean while firing.
        if (wheelRotationAngle != 0)
        {
          wheelRotationAngle = Mathf.Max(0.0f, wheelRotationAngle - 50.0f * dt);
          SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);
        }

        if (target.position.x <= transform.position.x)
        {
          ShowTransforms(true, false);
          facingRight = true;
        }
        else
        {
          ShowTransforms(false, true);
          facingRight = false;
        }
        break;
      case Status.MouthClose:
        turnCondition = false;
        // MouthClose lasts a single step, since UpdateStatus moves on to Calm unconditionally.
        if (nextStatus != Status.Calm)
        {
          if (wheelRotationAngle != 0)
          {
            wheelRotationAngle = Mathf.Min(0.0f, wheelRotationAngle + 50.0f * dt);
            SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);
          }
        }
        else
        {
          wheelRotationAngle = Mathf.Max(0.0f, wheelRotationAngle - 50.0f * dt);
          SpinWheel(currentMovement == Movement.GoRight ? -actualVelocity : actualVelocity);
          if (wheelRotationAngle <= 0)
          {
            animPlayer.selectClip("eyeClosing", AnimationPlayer.PlayMode.StopAll);
          }
          nextStatus = currentStatus;
        }

        if (target.position.x <= transform.position.x)
        {
          ShowTransforms(true, false);
          facingRight = true;
        }
        else
        {
          ShowTransforms(false, true);
          facingRight = false;
        }
        break;
      case Status.Calm:
        turnCondition = false;
        actualVelocity = 0;
        // A turn coroutine toward the target starts on each fixed step spent in Calm.
        StartCoroutine(CoTurnRightAnim(target.position.x <= transform.position.x));
        break;
      case Status.ReturnToPost:
        // Reposition moves toward home at return speeds, and Direction.None means home, which
        // resumes Patrol from rest. UpdateStatus has no case for ReturnToPost, so only arrival
        // ends it.
        faceTargetDirection(getHomeDirection());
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
    rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);

    // Entering Shooting hides the weak point, and UpdateStatus shows it again when Shooting ends.
    if (oldStatus != currentStatus && currentStatus == Status.Shooting)
      setWeakPointActive(false);
  }

  // The sighting moves the status on: engage, open up, shoot, close, calm down, go back to the post.
  void UpdateStatus(float dt)
  {
    var old = currentStatus;
    // Example: with alertCheckFrequency 1, Engaging moves to MouthOpen on the first step at or
    // past 1 s with the target seen; with the target unseen, timeToCalm decides instead.
    statusTimer += dt;
    switch (currentStatus)
    {
      case Status.Patrol:
        if (targetIsInRange)
          currentStatus = Status.Engaging;
        break;
      case Status.Engaging:
        if (targetIsInRange && statusTimer >= alertCheckFrequency)
          currentStatus = Status.MouthOpen;
        else if (!targetIsInRange && statusTimer >= timeToCalm)
          currentStatus = Status.Calm;
        break;
      case Status.MouthOpen:
        if (wheelRotationAngle == 0)
          currentStatus = Status.Shooting;
        break;
      case Status.Shooting:
        if (statusTimer >= shootCooldown)
          currentStatus = Status.MouthClose;
        break;
      case Status.MouthClose:
        currentStatus = Status.Calm;
        break;
      case Status.Calm:
        // After calmTime a target still seen restarts Engaging; otherwise the body heads home.
        if (statusTimer >= calmTime)
          currentStatus = targetIsInRange ? Status.Engaging : Status.ReturnToPost;
        break;
    }
    // On a change, leaving Shooting shows the weak point, the timer and movement reset, and
    // entering Shooting fires once.
    if (currentStatus == old)
      return;
    if (old == Status.Shooting)
      setWeakPointActive(true);
    statusTimer = 0;
    currentMovement = Movement.Idle;
    if (currentStatus == Status.Shooting)
      Shoot();
  }

  // A bullet leaves toward the target, with the charge effect where it is fired.
  void Shoot()
  {
    // A half turn about y when the target is at or left of the body flips the bullet's right axis
    // to point left; the bullet flies along that axis because dir is left unset.
    var rot = Quaternion.AngleAxis(target.position.x <= transform.position.x ? 180 : 0, Vector3.up);
    var bullet = (Bullet)Instantiate(bulletPrefab, transform.position, rot);
    bullet.lastOwner = gameObject;
    // lastOwner lets the bullet's trigger and wall probe treat this shooter as its owner.
    bullet.IgnoreCollisionWith(gameObject);
    if (chargingFXPrefab != null)
      Destroy(((ParticleSystem)Instantiate(chargingFXPrefab, transform.position, rot)).gameObject, shootCooldown);
  }

  void LateUpdate()
  {
    faceTravelDirection();
  }

  /// <summary>
  /// Rotates about z by -120 degrees per second per unit of spinSpeed; Time.deltaTime is the fixed
  /// step when called from FixedUpdate, so speed 2 at 0.02 turns -4.8 degrees.
  /// </summary>
  void SpinWheel(float spinSpeed)
  {
    wheelJoint.Rotate(0, 0, spinSpeed * Time.deltaTime * (-120.0f));
  }

  /// <summary>
  /// Runs every frame after updates. A lean below 0 or facingRight turns rootJoint to 90 with y
  /// scale 1.8, and anything else to -90 with -1.8, overwriting the angle and scale the turn
  /// coroutines leave.
  /// </summary>
  void faceTravelDirection()
  {
    Vector3 localScale = rootJoint.localScale;
    Vector3 actualRotation = rootJoint.localEulerAngles;
    if (wheelRotationAngle < 0 || facingRight)
    {
      actualRotation.y = 90;
      localScale.y = 1.8f;
    }
    else
    {
      actualRotation.y = -90;
      localScale.y = -1.8f;
    }
    rootJoint.localScale = localScale;
    rootJoint.localEulerAngles = actualRotation;
  }

  void ShowTransforms(bool left, bool right)
  {
    foreach (Transform t in leftSideTransforms)
    {
      t.gameObject.SetActive(left);
    }
    foreach (Transform t in rightSideTransforms)
    {
      t.gameObject.SetActive(right);
    }
  }

  /// <summary>
  /// Swings rootJoint's angles linearly from where they were to y 90 for left or -90 for right over
  /// the turnToLeft clip's duration. It eases the y scale toward 1 or -1, then snaps both and sets
  /// turnAround.
  /// </summary>
  IEnumerator CoTurnAnim(bool toLeft)
  {
    isTurning = true;

    animPlayer.selectClip("turnToLeft", AnimationPlayer.PlayMode.StopAll);

    var dur = animPlayer.clips["turnToLeft"].duration;
    var t = 0.0f;
    var origAngle = rootJoint.localEulerAngles;
    var targetAngle = new Vector3(0.0f, toLeft ? 90.0f : -90.0f, 0.0f);
    var targetScale = new Vector3(1.0f, toLeft ? 1.0f : -1.0f, 1.0f);

    while (t < dur)
    {
      rootJoint.localEulerAngles = Vector3.Lerp(origAngle, targetAngle, t / dur);
      // Lerping by deltaTime * 30 closes 60 percent of the gap per 0.02 s step.
      rootJoint.localScale = Vector3.Lerp(rootJoint.localScale, targetScale, Time.deltaTime * 30.0f);

      t += Time.deltaTime;
      yield return new WaitForFixedUpdate();
    }

    rootJoint.localEulerAngles = targetAngle;
    rootJoint.localScale = targetScale;

    turnAround = toLeft;

    isTurning = false;
  }

  /// <summary>
  /// Same as CoTurnAnim with the turnToRight clip. Its scale factor of deltaTime * 100 is 2 at a
  /// 0.02 step, which Lerp clamps to 1, so the scale jumps straight to the target.
  /// </summary>
  IEnumerator CoTurnRightAnim(bool toLeft)
  {
    isTurning = true;
    animPlayer.selectClip("turnToRight", AnimationPlayer.PlayMode.StopAll);

    var dur = animPlayer.clips["turnToRight"].duration;
    var t = 0.0f;
    var origAngle = rootJoint.localEulerAngles;
    var targetAngle = new Vector3(0.0f, toLeft ? 90.0f : -90.0f, 0.0f);
    var targetScale = new Vector3(1.0f, toLeft ? 1.0f : -1.0f, 1.0f);

    while (t < dur)
    {
      rootJoint.localEulerAngles = Vector3.Lerp(origAngle, targetAngle, t / dur);
      rootJoint.localScale = Vector3.Lerp(rootJoint.localScale, targetScale, Time.deltaTime * 100.0f);

      t += Time.deltaTime;
      yield return new WaitForFixedUpdate();
    }

    rootJoint.localEulerAngles = targetAngle;
    rootJoint.localScale = targetScale;

    turnAround = toLeft;

    isTurning = false;
  }

  /// <summary>
  /// Drives a dash each frame: speeds become 40 and 9, CoJump starts once, and camera3DMove blends
  /// toward a z offset of 30 behind or ahead. The lean moves toward plus or minus 70 at 3000 per
  /// second while the wheel spins, and x velocity is set to the dash speed. The first time the
  /// offset to the target passes idleTime, the movement is set and camera3DMove is cleared.
  /// </summary>
  IEnumerator CoEngagingSurpriseJump(bool left = true, bool end = false)
  {
    var oldAcceleration = acceleration;
    var oldVelocity = velocity;
    acceleration = 40;
    velocity = 9;
    rigidbody2D.isKinematic = false;
    var isTurning = false;
    while (true)
    {
      // Will play the jump anim
      if (!surpriseJump)
      {
        StartCoroutine(CoJump());
        surpriseJump = true;
      }
      engagingSequenceTimer += Time.deltaTime;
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
        wheelRotationAngle = Mathf.Min(70.0f, wheelRotationAngle + 3000.0f * Time.deltaTime);
        rigidbody2D.velocity = new Vector2(-velocity, rigidbody2D.velocity.y);
        SpinWheel(velocity);
      }
      else
      {
        if (makeBodyRotateWithStatus)
        {
          root.rotation = Quaternion.RotateTowards(root.rotation, Quaternion.AngleAxis(bodyRotateWhenTurning, Vector3.forward), bodyRotateSpeed * Time.deltaTime * (1 / Time.timeScale));
          bodyJoint.localScale = Vector3.Lerp(bodyJoint.localScale, new Vector3(originalBodyScale.x, originalBodyScale.y, originalBodyScale.z), bodyShrinkSpeed * Time.deltaTime * (1 / Time.timeScale));
        }
        wheelRotationAngle = Mathf.Max(-70.0f, wheelRotationAngle - 3000.0f * Time.deltaTime);
        rigidbody2D.velocity = new Vector2(velocity, rigidbody2D.velocity.y);
        SpinWheel(velocity);
      }
      if (((left && transform.position.x - target.position.x <= idleTime) || (!left && transform.position.x - target.position.x >= idleTime)) && !isTurning)
      {
        isTurning = true;
        if (left)
        {
          SpinWheel(velocity);
          currentMovement = Movement.GoLeft;
          camera3DMove = Vector3.zero;
        }
        else
        {
          SpinWheel(velocity);
          currentMovement = Movement.GoRight;
          camera3DMove = Vector3.zero;
        }
      }
      yield return new WaitForEndOfFrame();
    }
  }
  /// <summary>
  /// Same as BoogieBuddy's: the weak point and the sensor object come back, FixedUpdate resumes,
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
