/*
 * Handles hits on a weak point: a Ball entering its trigger while vulnerable, with hit points
 * left, is launched off it, the collided and damage events fire, a hit point is lost and _Damage
 * runs. _Damage retracts and regrows the point, which becomes vulnerable again. If Launch flagged
 * the last hit, _DestroyWeakPoint instead hides it, plays its effect, raises the destroyed events
 * and briefly slows time.
 */
using Welvavia;
using System.Collections;
using UnityEngine;

public class WeakPoint : Dispatcher
{
  // Inspector settings
  public bool     nonreactiveWeakpoint;
  public int      hitPoints;
  public bool     vulnerable;
  public string   hitSfxId;
  public string   explodeSfxId;
  public float    retractDuration;
  /// <summary>
  /// Launch speed is the direction from the root through this point times factor, springPower and
  /// the ball's mass; e.g. springPower 6 and mass 0.5 give 3.
  /// </summary>
  public float    springPower;
  public bool     stopBeforeLaunch;
  public bool     springEnabled;

  // Data members
  [System.NonSerialized]
  public bool     isDestroyed;
  Transform       root;   // Root object.
  bool            weakPointDestroyed;


  // Static members
  public static float lastWeakPointDestroyedTime;

  // Interface
  public event Delegates.Action onWeakPointCollided;
  public event Delegates.Action onWeakPointDamage;    // Generic hurt event
  public event Delegates.Action onWeakPointDestroyed;
  public event Delegates.Action onWeakPointDestroyedFinal;

  [System.NonSerialized] public CallbackList<Delegates.Action> startedBlinkingCallback = new CallbackList<Delegates.Action>();
  [System.NonSerialized] public CallbackList<Delegates.Action> beingDamagedCallback = new CallbackList<Delegates.Action>();
  [System.NonSerialized] public CallbackList<Delegates.Action> beingDestroyedCallback = new CallbackList<Delegates.Action>();
  [System.NonSerialized] public CallbackList<Delegates.Action> interruptedCallback = new CallbackList<Delegates.Action>();

  public float    Protection;
  [System.NonSerialized]
  public bool     damaged;    // Blinking from a hit.
  int             roundsBlinking;

  public int GetRoundsBlinking()
  {
    return roundsBlinking;
  }

  // No hit counts until the weak point is vulnerable again; what it was doing is interrupted.
  public void Invincible()
  {
    vulnerable = false;
    interruptedCallback.Call();
  }

  void Awake()
  {
    retractDuration = .5f * 0.3f;

    lastWeakPointDestroyedTime = 0;
    root = transform.root;
  }

  void OnTriggerEnter(Collider c)
  {
    // Hits count only with hit points left and while vulnerable, which stays false from a hit
    // until _Damage has regrown the point.
    if (hitPoints <= 0)
      return;

    if (!vulnerable)
      return;

    var ball = c.gameObject.transform.root.GetComponent<Ball>();
    if (ball != null)
    {
      // A nonreactive point skips Launch, so the ball isn't pushed and the last-hit marking inside
      // Launch never happens; its hit points still drop.
      if (!nonreactiveWeakpoint)
      {
        // Launch runs before hitPoints drops, so its hitPoints == 1 test means this hit is the
        // last.
        Launch(ball.mRoot.rigidbody, 1);
      }

      if (onWeakPointCollided != null)
        onWeakPointCollided();


      if (onWeakPointDamage != null)
        onWeakPointDamage();
      beingDamagedCallback.Call();

      hitPoints--;
      // Clearing vulnerable at once makes further contacts during the blink do nothing.
      vulnerable = false;
      StartCoroutine(_Damage());
    }
  }

  /// <summary>
  /// With stopBeforeLaunch, the active ball is halted with physics off, the velocity is set after
  /// restTime and physics returns 0.25 s later; otherwise the velocity is set on the next fixed
  /// update. On a last hit the 2D collider is disabled and the final event fires at once.
  /// </summary>
  void Launch(Rigidbody launchee, float factor)
  {
    if (stopBeforeLaunch)
    {
      var pb = Ball.Mgr.activeBall.GetComponent<PlaneBody>();
      pb.velocity = Vector3.zero;
      pb.SetPhysics(false);

      StartCoroutine(LaunchAfterRest());

      if (hitPoints == 1)
      {
        weakPointDestroyed = true;
        GetComponent<Collider2D>().enabled = false;

        if (onWeakPointDestroyedFinal != null)
          onWeakPointDestroyedFinal();
      }

      IEnumerator LaunchAfterRest()
      {
        yield return YieldPresets.WaitForSeconds(Ball.Mgr.restTime);

        if (launchee)
        {
          Vector2 diff = (Vector2)(transform.position - root.position);
          launchee.velocity = diff.normalized * factor * springPower * launchee.mass;
        }

        yield return YieldPresets.WaitForSeconds(0.25f);
        pb.SetPhysics(true);
      }
    }
    else
    {
      StartCoroutine(LaunchNextFixedUpdate());

      if (hitPoints == 1)
      {
        weakPointDestroyed = true;
        GetComponent<Collider2D>().enabled = false;

        if (onWeakPointDestroyedFinal != null)
          onWeakPointDestroyedFinal();
      }

      IEnumerator LaunchNextFixedUpdate()
      {
        if (nonreactiveWeakpoint)
          yield break;

        yield return YieldPresets.WaitFixedUpdate;

        if (launchee)
        {
          Vector2 diff = (Vector2)(transform.position - root.position);
          launchee.velocity = diff.normalized * factor * springPower * launchee.mass;
        }
      }
    }
  }


  /// <summary>
  /// Plays a hit on fixed steps: shrinks the point to nothing over 0.1 s, sliding it 0.4 units
  /// along -right when springEnabled, and waits retractDuration and a frame. It then regrows the
  /// point over 0.1 s with its 2D collider off, and restores scale, vulnerability and the collider.
  /// </summary>
  IEnumerator _Damage(int damage = 1 /* default damage */)
  {
    float dt = Time.fixedDeltaTime;

    Vector3 origPos = transform.localPosition;
    Vector3 targetPos = origPos;

    // Weak point will blink as it receives the hit
    // Weak point will retract for a little bit after
    // receiving the hit.
    GetComponent<Collider2D>().enabled = true;
    targetPos = origPos + -0.4f * transform.right;
    damaged = true;
    roundsBlinking++;
    startedBlinkingCallback.Call();

    // Penalty of destroying this weak point.
    if (weakPointDestroyed)
    {
      yield return StartCoroutine(_DestroyWeakPoint());
      yield break;
    }

    // Weak point shrink animation
    var normScale = 1.0f;
    var normAnimDur = 0.1f;
    var animTime = 0.0f;
    while (animTime < normAnimDur)
    {
      // Time advances a fixed step per wait, so at 0.02 the shrink takes 5 steps through scales
      // 0.8, 0.6, 0.4, 0.2 and 0.
      yield return YieldPresets.WaitFixedUpdate;
      animTime += dt;
      var ratio = animTime / normAnimDur;
      transform.localScale = normScale * Vector3.one * (1 - ratio);

      if (springEnabled)
      {
        transform.localPosition = Vector3.Lerp(origPos, targetPos, ratio);
      }
    }

    transform.localScale = Vector3.zero;

    yield return YieldPresets.WaitForSeconds(retractDuration);
    yield return new WaitForEndOfFrame();

    // Weak point reappear
    var reviveNormTime  = 0.1f;
    var reviveTime      = 0.0f;
    GetComponent<Collider2D>().enabled = false;
    while (reviveTime < reviveNormTime)
    {
      yield return YieldPresets.WaitFixedUpdate;
      reviveTime          += dt;
      var revivingRatio   = reviveTime / reviveNormTime;
      transform.localScale = normScale * Vector3.one * revivingRatio;
    }

    transform.localScale = normScale * Vector3.one;

    vulnerable = true;
    damaged = false;
    GetComponent<Collider2D>().enabled = true;
  }

  /// <summary>
  /// Hides the point's renderers and 3D collider and plays the first child particle system to its
  /// end, plus a second. It then raises the destroyed event and callbacks, records the time and
  /// slows the game briefly.
  /// </summary>
  IEnumerator _DestroyWeakPoint()
  {
    if (Application.loadedLevel == 9) // We are in the OverlayBuilder scene
    {
      Game.autoDebugStuff = true;
    }

    // Sfx
    if (explodeSfxId != "")
      SFX.Play(explodeSfxId);

    // Set before the particle wait, so bodies reading isDestroyed stop at once while the destroyed
    // event comes later.
    isDestroyed = true;

    // Disable renderer(s)
    foreach (var rend in GetComponentsInChildren<Renderer>())
    {
      rend.enabled = false;
    }

    // Disable collider(s)
    var col = GetComponent<Collider>();
    if (col)
    {
      col.enabled = false;
    }

    // Accessible non-graphic effects
    foreach (Transform child in transform)
    {
      if (child.GetComponent<ParticleSystem>() != null)
      {
        child.GetComponent<ParticleSystem>().Play();

        yield return YieldPresets.WaitUntilParticleStopsForSure(child.GetComponent<ParticleSystem>());

        child.GetComponent<ParticleSystem>().enableEmission = false;

        yield return YieldPresets.WaitForSeconds(1);

        // Only the first child with a ParticleSystem is played and awaited.
        break;
      }
    }

    if (onWeakPointDestroyed != null)
      onWeakPointDestroyed();
    beingDestroyedCallback.Call();

    lastWeakPointDestroyedTime = Time.time;

    // WaitForSeconds counts scaled time, so 0.1 s at 0.75 speed lasts about 0.13 real seconds
    // before time returns to normal.
    Time.timeScale = 0.75f;

    StartCoroutine(_Delay());
    IEnumerator _Delay()
    {
      yield return YieldPresets.WaitForSeconds(0.1f);
      Time.timeScale = 1;
    }

    yield break;
  }
}
