/*
 * Moves a patrolling body while its blackboard status is Patrol: it idles for idleTime, then
 * starts a leg left or right by patrol type. doPatrolMove carries the leg, with a turn coroutine
 * playing when it flips. The other statuses add nothing beyond base.FixedUpdate. When the
 * blackboard's weak point is destroyed, the loop stops and the object is deactivated.
 */
using System.Collections;
using Welvavia;
using UnityEngine;

public partial class MovementPatrol : EnemyBody
{
  private enum Status
  {
    Patrol  = 0,
    Alert   = 1,
    Engaging= 2,
    Calm    = 3,
  };

  /// <summary>
  /// StandGuard, UpDown and DownUp start no leg here, so a body with them stays Idle.
  /// </summary>
  public enum PatrolType
  {
    StandGuard  = 0,
    LeftRight   = 1,
    RightLeft   = 2,
    UpDown      = 3,
    DownUp      = 4,
  };

  private enum Movement
  {
    Idle    = 0,
    GoLeft  = 1,
    GoRight = 2,
    GoUp    = 3,
    GoDown  = 4,
  };

  PatrolType      currentPatrolType;
  public PatrolType nextPatrolType;
  Movement        currentMovement;
  Movement        nextMovement;
  bool            turnAround;
  bool            turnCondition;

  public float    patrolTime;
  public float    idleTime;
  public float    acceleration;
  public float    velocity;

  float           actualVelocity;

  // Use this for initialization
  void Start()
  {
    SetPatrolType(nextPatrolType);
    blackboard.weakPoint.onWeakPointDestroyed += WeakPointDestroyed;
  }

  void WeakPointDestroyed()
  {
    blackboard.loop = false;
    gameObject.SetActive(false);
  }

  void SetPatrolType()
  {
    SetPatrolType(nextPatrolType);
  }

  void SetPatrolType(PatrolType patrolType)
  {
    currentPatrolType = patrolType;
    currentMovement   = Movement.Idle;
  }

  protected override void FixedUpdate()
  {
    float dt = Time.fixedDeltaTime;
    // base.FixedUpdate runs first, so this step acts on the status it leaves on the blackboard.
    base.FixedUpdate();

    switch ((Status)blackboard.status)
    {
      case Status.Patrol:
        turnCondition = true;
        switch (currentMovement)
        {
          case Movement.Idle:
            // The idle timer lives on the blackboard; subtracting idleTime keeps the overshoot, so
            // 1.03 with idleTime 1 leaves 0.03.
            blackboard.idleTimer += dt;
            actualVelocity = 0;
            if (blackboard.idleTimer > idleTime)
            {
              blackboard.idleTimer -= idleTime;
              if (currentPatrolType == PatrolType.LeftRight)
              {
                currentMovement = Movement.GoLeft;
              }
              else if (currentPatrolType == PatrolType.RightLeft)
              {
                currentMovement = Movement.GoRight;
              }
            }
            break;
          case Movement.GoLeft:
            Movement oldMovement = currentMovement;
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            // doPatrolMove returns the movement to keep; a different value means a flip, and the
            // turn coroutine is told whether the new way is left.
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoTurnAnim(currentMovement == Movement.GoLeft));
            }
            break;
          case Movement.GoRight:
            oldMovement = currentMovement;
            currentMovement = doPatrolMove(acceleration, velocity, currentMovement);
            if (oldMovement != currentMovement)
            {
              StartCoroutine(CoTurnAnim(currentMovement == Movement.GoLeft));
              return;
            }
            break;
        }
        break;
      case Status.Alert:
        break;
      case Status.Engaging:
        break;
      case Status.Calm:
        break;
    }
  }

  /// <summary>
  /// Turns the first child toward -90 degrees about y for left or +90 for right, at up to 360
  /// degrees per second, for as long as the turnToLeft clip lasts, then sets turnAround. A half
  /// turn needs 0.5 s at that rate, so a shorter clip leaves it partway.
  /// </summary>
  IEnumerator CoTurnAnim(bool toLeft)
  {
    var model       = transform.GetChild(0);
    var elapsed     = 0.0f;
    var turnDur     = GetComponent<AnimationPlayer>().clips["turnToLeft"].duration;

    while (elapsed < turnDur)
    {
      model.localRotation       = Quaternion.RotateTowards(model.localRotation,
                                                           Quaternion.AngleAxis(toLeft ?
                                                           -90.0f : +90.0f,
                                                           Vector3.up),
                                                           360 * Time.deltaTime);

      elapsed += Time.deltaTime;
      yield return new WaitForFixedUpdate();
    }

    turnAround = toLeft;
    StopCoroutine(CoTurnAnim(toLeft));
  }
}
