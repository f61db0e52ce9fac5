/*
 * Drives a ground enemy that patrols from a fixed post, turns on the player when they come near,
 * winds up and thumps at their x position, then retracts and either re-alerts or walks back to the
 * post. Each FixedUpdate sets the animation speed for currentStatus, holds the body near the last
 * tick's height, runs that status's moves and picks nextStatus, then commits it and records the
 * height. Coroutines started from FixedUpdate play animations and set nextStatus, thumpt or
 * retractDone, and later ticks act on those values. The spike colliders hurt the player, while the
 * body's own DamageOutput kills the enemy.
 */
using UnityEngine;

public partial class BoogieBonker : EnemyBody, IBreaker
{
    /// <summary>
    /// In the movement code GoLeft adds to x and GoRight subtracts from x; Idle makes no horizontal
    /// move.
    /// </summary>
    enum Movement
    {
        Idle,
        GoLeft,
        GoRight,
    }
    public enum PatrolType
    {
        StandGuard,
        LeftRight,
        RightLeft,
        Stomping,
    }
    /// <summary>
    /// FixedUpdate acts on currentStatus; branches and coroutines write nextStatus, which becomes
    /// current only at the end of a tick that runs to completion.
    /// </summary>
    enum Status
    {
        Patrol,
        Engaging,
        Alert,
        Thump,
        Retract,
        Calm,
        ReturnToPost,
        PreThump,
    }

    /// <summary>
    /// Horizontal distance to the target under which an Alert enemy starts its wind-up; under 0.05
    /// it goes straight to Thump instead.
    /// </summary>
    const float thumpRange = 1.4f;
    public Transform target;
    /// <summary>
    /// Holds the "Bonker" child only until Start replaces it with a new "BonkerPost" object left at
    /// the spawn point; every later use is that post, which ReturnToPost walks back to and Thump
    /// measures against.
    /// </summary>
    Transform root;
    public Transform rootJoint, bodyJoint;
    protected EnemyIntroFX mEnemyIntroFX;
    public bool enemyIntro;
    AnimationPlayer animPlayer;

    PatrolType currentPatrolType, engagingPatrolType;
    public PatrolType nextPatrolType;
    Status currentStatus, nextStatus;
    /// <summary>
    /// engagingNextMovement drives only the Engaging branch; every other status moves by
    /// nextMovement.
    /// </summary>
    Movement currentMovement, engagingNextMovement, nextMovement;

    public float alertRange, bonkYRange;
    public float timeToCalm;
    public float patrolTime;
    public float idleTime;
    public float timeBetweenStomps;
    public float acceleration;
    public float velocity;
    public float alertAcceleration;
    public float alertVelocity;
    public float returnToPostAcceleration;
    public float returnToPostVelocity;
    public float thumpAcceleration;
    public float preThumpAcceleration;
    public float preThumpTime;
    public float thumpVelocity;
    public float retractVelocity;
    public Transform spikeL, spikeR;
    public Collider spikeLCollider, spikeRCollider;

    /// <summary>
    /// Recomputed each tick: targetIsInRange compares heights, turnAround is true when the target's
    /// x is more than 0.5 below the enemy's, and turnCondition is true when the current facing
    /// differs from the one AlertState would pick.
    /// </summary>
    bool targetIsInRange, turnAround, turnCondition, hasHitSomething;
    float actualVelocity, actualVerticalVelocity, idleTimer, patrolTimer, engagingPatrolTimer;
    float lastYPos; // the height at the end of the last physics tick
    /// <summary>
    /// thumpt is true from the end of the wind-up until the thump animation finishes;
    /// checkingThumpt marks a running checkThumpt; retractDone keeps the retract speed ramp from
    /// restarting on every Retract tick.
    /// </summary>
    bool thumpt, checkingThumpt, retractDone;
    Transform mTransform;
    Rigidbody mRigidbody;
    Health mHealth;
    DamageOutput damageOutput;

    void IBreaker.OnBreak()
    {
    }

    void OnHitSomething(Collider c)
    {
        // Damage applies only to a player-tagged collider while the player's death state is absent
        // or disabled and none of the invincibility, babies or speedy flags are on.
        if (c.CompareTag(KeyChain.PlayerTag) && (KeyChain.PlayerStateMachine.x_death == null || KeyChain.PlayerStateMachine.x_death.death == null || !KeyChain.PlayerStateMachine.x_death.death.enabled) &&
            !SkylanderInvincible.Invincible && !KeyChain.BabiesOn && !KeyChain.SpeedyActive)
        {
            damageOutput.Damage(KeyChain.PlayerHealth);
            // hasHitSomething stays true for 0.12 seconds after a hit, and then the tween clears
            // it.
            hasHitSomething = true;
            this.tween(delegate(CoroutineHandle _handle)
            {
                hasHitSomething = false;
                return null;
            }, 0.12f);
        }
    }

    private void Start()
    {
        mTransform = transform;
        mRigidbody = rigidbody;
        damageOutput = GetComponent<DamageOutput>();
        target = KeyChain.PlayerTransformModifier.extension_transform;
        // The "Bonker" child carries the AnimationPlayer and body_joint, so both are read before
        // root is reused as the post.
        root = transform.Find("Bonker");
        animPlayer = root.GetComponent<AnimationPlayer>();
        mEnemyIntroFX = GetComponent<EnemyIntroFX>();
        bodyJoint = root.Find("body_joint");
        root = new GameObject("BonkerPost").transform;
        root.position = transform.position;
        lastYPos = transform.position.y;
        SetPatrolType();

        // Without an intro the object starts inactive and runs no FixedUpdate until it is
        // activated.
        if (enemyIntro == false)
            gameObject.SetActive(false);

        currentStatus = Status.Patrol;
        nextStatus = Status.Patrol;

        // A hit on the body's DamageOutput kills the enemy; hits reported by either spike's
        // DamageOutput go to OnHitSomething to hurt the player.
        damageOutput.Listener.Add(delegate { WeakPointDestroyed(); });
        spikeL.gameObject.GetComponent<DamageOutput>().Listener.Add(delegate(Collider c) { OnHitSomething(c); });
        spikeR.gameObject.GetComponent<DamageOutput>().Listener.Add(delegate(Collider c) { OnHitSomething(c); });
        mHealth = gameObject.GetComponent<Health>();
    }

    private void WeakPointDestroyed()
    {
        // The dying body starts spinning and loses its sphere collider and any spike colliders at
        // once, and its model is hidden; the death call and removal wait 0.3 seconds.
        GetComponent<AutoSpinAxes>().enabled = true;
        GetComponent<SphereCollider>().enabled = false;
        KeyChain.EffectDispatcher.Dispatch(7);
        if (this.spikeLCollider != null)
        {
            this.spikeLCollider.enabled = false;
        }
        if (this.spikeRCollider != null)
        {
            this.spikeRCollider.enabled = false;
        }
        this.tween(delegate (CoroutineHandle _handle)
        {
            EnemyDeath.Die(transform, mEnemyIntroFX, null, KeyChain.MainCharacterTransformModifier.position);
            Destroy(gameObject);
            return null;
        }, 0.3f);
        this.damageOutput.GetComponent<Model>().enabled = false;
    }

    private void SetPatrolType()
    {
        // Current and engaging types both take nextPatrolType, so changing nextPatrolType before a
        // return to the post changes the patrol that resumes. StandGuard and Stomping both end up
        // Idle below.
        currentPatrolType = nextPatrolType;
        engagingPatrolType = currentPatrolType;

        if (currentPatrolType == PatrolType.LeftRight)
            currentMovement = Movement.GoLeft;
        else if (currentPatrolType == PatrolType.RightLeft)
            currentMovement = Movement.GoRight;
        else
            currentMovement = Movement.Idle;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Alert and Engaging use the wider alertRange as the height window for targetIsInRange;
        // all other statuses use bonkYRange.
        var yRange = currentStatus == Status.Alert || currentStatus == Status.Engaging ? alertRange : bonkYRange;
        // The reference is last tick's recorded y; a tick that snaps the body back ends before
        // lastYPos is rewritten, so the same reference carries into the next tick.
        var yPos = lastYPos;
        
        targetIsInRange = Mathf.Abs(target.position.y - yPos) < yRange;
        turnAround = mTransform.position.x > target.position.x + 0.5f;
        // Reads the quaternion's y component, which is 0 when the enemy has no yaw. Example:
        // unrotated at x 3 with the target at x 2 gives turnAround true and so turnCondition true.
        turnCondition = mTransform.rotation.y == 0f && turnAround || mTransform.rotation.y != 0f && !turnAround;

        // This is displacement per physics tick, not per second; the MovePosition calls below add
        // it to y again, carrying the last tick's vertical motion forward.
        actualVerticalVelocity = mTransform.position.y - yPos;

        // While a Cordy station is in play or the player's death state is on, the enemy freezes
        // and the tick ends early, so status and lastYPos stay as they were.
        if (KeyChain.CordyStationInplay || KeyChain.PlayerStateMachine.x_death != null && KeyChain.PlayerStateMachine.x_death.death != null && KeyChain.PlayerStateMachine.x_death.death.enabled)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            animPlayer.SetPlaybackSpeed(0);
            return;
        }

        // Starts checkThumpt once per thump; after it clears thumpt, the next branch resets
        // checkingThumpt so a later thump can start a new check.
        if (thumpt == true && checkingThumpt == false)
        {
            StartCoroutine(checkThumpt());
        }
        else if (thumpt == false && checkingThumpt == true)
        {
            StopCoroutine("checkThumpt");
            checkingThumpt = false;
        }

        if (currentStatus == Status.Patrol)
            animPlayer.SetPlaybackSpeed(1f);
        else if (currentStatus == Status.Alert)
        {
            actualVelocity = alertVelocity;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }
        else if (currentStatus == Status.ReturnToPost)
        {
            actualVelocity = returnToPostVelocity;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }
        else if (currentStatus == Status.Engaging)
        {
            actualVelocity = alertVelocity;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }
        else if (currentStatus == Status.Calm)
            animPlayer.SetPlaybackSpeed(0f);
        else if (currentStatus == Status.Thump)
        {
            actualVelocity = thumpVelocity;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }
        else if (currentStatus == Status.PreThump)
        {
            // The wind-up plays at thumpVelocity scaled by preThumpTime, e.g. 4 × 0.25 = 1.
            actualVelocity = thumpVelocity * preThumpTime;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }
        else if (currentStatus == Status.Retract)
        {
            // SetRetractVelocity sets retractDone before its first yield, so it is started only on
            // the first Retract tick after each ThumpState.
            if (retractDone == false)
                StartCoroutine(SetRetractVelocity(1f - preThumpTime, thumpVelocity, retractVelocity));

            // Speed falls as the retract animation advances: thumpVelocity 4, retractVelocity 2
            // and normalized time 0.5 give 3.
            actualVelocity = thumpVelocity - retractVelocity * this.animPlayer.NormalizedTime;
            animPlayer.SetPlaybackSpeed(actualVelocity);
        }

        // While below the last recorded height in Patrol or ReturnToPost, a strong downward force,
        // scaled by mass, pulls the body down.
        if (currentStatus == Status.Patrol && mTransform.position.y < yPos || currentStatus == Status.ReturnToPost && mTransform.position.y < yPos)
            rigidbody.AddForce(new Vector3(0, -1000 * mRigidbody.mass, 0));

        if (currentStatus == Status.Patrol)
        {
            // In Patrol, y is put back at the last height and the tick ends in three cases: a rise
            // over 0.01 with turnCondition false, a drop over 0.02 with turnCondition false, or
            // any vertical jump over 0.8 either way. Example: last height 2.0 and now 2.05 with
            // turnCondition false gives 0.05 > 0.01, so y returns to 2.0.
            if (mTransform.position.y > yPos && turnCondition == false && actualVerticalVelocity > 0.01f    // turnCondition added to prevent tossing
                || mTransform.position.y < yPos && turnCondition == false && actualVerticalVelocity < -0.02f // turnCondition added to prevent tossing
                || actualVerticalVelocity > 0.8f || actualVerticalVelocity < -0.8f) // Added to prevent bonker from being thrown while moving over perges, etc. It's a shitty fix.
            {
                mTransform.position = new Vector3(mTransform.position.x, yPos, mTransform.position.z);
                return;
            }
        }
        else if (currentStatus == Status.ReturnToPost || currentStatus == Status.Engaging || currentStatus == Status.Retract)
        {
            // The clamp for these statuses allows a rise up to 0.03, undone only when
            // turnCondition is false, and a drop up to 0.01 whichever way the enemy faces.
            if (mTransform.position.y > yPos && turnCondition == false && actualVerticalVelocity > 0.03f    // turnCondition added to prevent tossing
                || mTransform.position.y < yPos && actualVerticalVelocity < -0.01f)
            {
                mTransform.position = new Vector3(mTransform.position.x, yPos, mTransform.position.z);
                return;
            }
        }

        if (currentStatus == Status.Patrol)
        {
            // Patrol cancels any horizontal rigidbody velocity each tick.
            var bodyVelocity = rigidbody.velocity;
            bodyVelocity.x = 0;
            rigidbody.velocity = bodyVelocity;

            // This test runs on every Patrol tick, so AlertState starts on each tick the target is
            // within alertRange in x.
            if (Mathf.Abs(mTransform.position.x - target.position.x) < alertRange)
            {
                nextStatus = Status.Alert;
                StartCoroutine(AlertState());
            }

            // This check runs after the alert test, so an enemy 0.05 or more off its post goes to
            // ReturnToPost even if Alert was just chosen. It keeps its movement only if that heads
            // toward the post, otherwise it turns Idle. With the post at x 0 and the enemy at 0.3,
            // GoRight (lowering x) is kept and GoLeft becomes Idle.
            if (Mathf.Abs(mTransform.position.x - root.position.x) >= 0.05f)
            {
                // Return to post.
                nextStatus = Status.ReturnToPost;
                nextMovement = (currentMovement == Movement.GoRight ? mTransform.position.x >= root.position.x : mTransform.position.x <= root.position.x) ? 
                                    currentMovement : Movement.Idle;
            }
        }
        if (currentStatus == Status.ReturnToPost)
        {
            // Within 0.05 of the post the enemy goes back to Patrol. nextMovement takes the
            // movement held before SetPatrolType replaces currentMovement, and the facing and the
            // sign of velocity are set to match it.
            if (Mathf.Abs(mTransform.position.x - root.position.x) < 0.05f)
            {
                nextStatus = Status.Patrol;
                nextMovement = currentMovement;
                SetPatrolType();

                var euler = mTransform.rotation.eulerAngles;
                if (nextMovement == Movement.GoLeft && euler.y != 180)
                    mTransform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                else if (nextMovement == Movement.GoRight && euler.y != 0)
                    mTransform.rotation = Quaternion.AngleAxis(0, Vector3.up);

                if (nextMovement == Movement.GoLeft)
                    velocity = -Mathf.Abs(velocity);
                else if (nextMovement == Movement.GoRight)
                    velocity = Mathf.Abs(velocity);
            }

            if (nextMovement == Movement.GoLeft)
            {
                // The step is returnToPostVelocity per second toward +x, halved on the tick that
                // arrives; GoRight below mirrors it toward -x.
                actualVelocity = returnToPostVelocity * Time.deltaTime;
                if (nextStatus == Status.Patrol)
                    actualVelocity /= 2f;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
            else if (nextMovement == Movement.GoRight)
            {
                actualVelocity = -returnToPostVelocity * Time.deltaTime;
                if (nextStatus == Status.Patrol)
                    actualVelocity /= 2f;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
            else if (nextMovement == Movement.Idle)
            {
                // An Idle return waits patrolTime, then resets the patrol type and goes back to
                // Patrol; the timer starts at zero, so the first wait ends on the first Idle tick.
                patrolTimer -= Time.deltaTime;
                if (patrolTimer <= 0f)
                {
                    patrolTimer = patrolTime;
                    SetPatrolType();
                    nextStatus = Status.Patrol;
                }
                actualVelocity = 0;
            }
        }
        else if (currentStatus == Status.Alert)
        {
            // GoRight (falling x) is picked while the enemy's x is above target x - 0.05,
            // otherwise GoLeft.
            if (mTransform.position.x > target.position.x - 0.05f)
                nextMovement = Movement.GoRight;
            else
                nextMovement = Movement.GoLeft;

            // More than bonkYRange above the target sends it back to the post; more than
            // bonkYRange below the target makes it hold still in Alert.
            if (mTransform.position.y > target.position.y + bonkYRange)
            {
                nextStatus = Status.ReturnToPost;
                nextMovement = currentMovement;
                SetPatrolType();
            }
            else if (mTransform.position.y < target.position.y - bonkYRange)
            {
                nextStatus = Status.Alert;
                nextMovement = Movement.Idle;
            }

            // These x tests come after the height tests and override them. Under 0.05 it thumps at
            // once; under thumpRange, e.g. 1.0 away, it starts ThumpState and waits in PreThump.
            // ThumpState starts only once because the status leaves Alert at the end of this tick.
            if (Mathf.Abs(mTransform.position.x - target.position.x) < 0.05f)
            {
                nextMovement = Movement.Idle;
                nextStatus = Status.Thump;
            }
            else if (Mathf.Abs(mTransform.position.x - target.position.x) < thumpRange)
            {
                nextMovement = Movement.Idle;
                nextStatus = Status.PreThump;
                StartCoroutine(ThumpState());
            }

            if (nextMovement == Movement.GoLeft)
            {
                actualVelocity = alertVelocity * Time.deltaTime;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
            else if (nextMovement == Movement.GoRight)
            {
                actualVelocity = -alertVelocity * Time.deltaTime;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
        }
        else if (currentStatus == Status.Engaging)
        {
            // Engaging moves by engagingNextMovement at alertVelocity; when Idle it waits
            // patrolTime, a timer that starts at zero, then returns to the post.
            if (engagingNextMovement == Movement.GoLeft)
            {
                actualVelocity = alertVelocity * Time.deltaTime;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
            else if (engagingNextMovement == Movement.GoRight)
            {
                actualVelocity = -alertVelocity * Time.deltaTime;
                rigidbody.MovePosition(new Vector3(mTransform.position.x + actualVelocity, mTransform.position.y + actualVerticalVelocity, mTransform.position.z));
            }
            else if (engagingNextMovement == Movement.Idle)
            {
                engagingPatrolTimer -= Time.deltaTime;
                if (engagingPatrolTimer <= 0f)
                {
                    engagingPatrolTimer = patrolTime;
                    nextStatus = Status.ReturnToPost;
                }
                actualVelocity = 0;
            }
        }
        else if (currentStatus == Status.Calm)
        {
            // Calm lasts a single tick before ReturnToPost.
            nextStatus = Status.ReturnToPost;
        }
        else if (currentStatus == Status.Thump)
        {
            // The enemy stays at the target's x while thumping. Once thumpt clears, it retracts
            // unless the target's x lies between the post's x and the post's x + 0.1. A target
            // more than alertRange above or below the post makes it retract at once.
            mTransform.position = new Vector3(target.position.x, mTransform.position.y, mTransform.position.z);
            if (target.position.x - 0.05f < root.position.x - 0.05f && thumpt == false
                || target.position.x - 0.05f > root.position.x + 0.05f && thumpt == false
                || target.position.y < root.position.y - alertRange || target.position.y > root.position.y + alertRange)
            {
                nextStatus = Status.Retract;
                nextMovement = currentMovement;
            }
        }
        else if (currentStatus == Status.PreThump)
        {
            // During the wind-up the enemy tracks the target's x; ThumpState moves it on to Thump.
            mTransform.position = new Vector3(target.position.x, mTransform.position.y, mTransform.position.z);
        }
        else if (currentStatus == Status.Retract)
        {
            // Near the end of the retract animation (within 0.04 of 1), it re-alerts if the target
            // is within height range and it was moving; otherwise it heads back with Idle
            // movement.
            if (Mathf.Abs(animPlayer.NormalizedTime - 1f) < 0.04f)
            {
                if (nextMovement == Movement.GoLeft && targetIsInRange)
                {
                    nextStatus = Status.Alert;
                    StartCoroutine(AlertState());
                }
                else if (nextMovement == Movement.GoRight && targetIsInRange)
                {
                    nextStatus = Status.Alert;
                    StartCoroutine(AlertState());
                }
                else
                {
                    nextStatus = Status.ReturnToPost;
                    nextMovement = Movement.Idle;
                }
            }
        }

        // Committing here means a nextStatus set by a coroutine between ticks takes effect at the
        // end of the next full tick.
        currentStatus = nextStatus;
        lastYPos = mTransform.position.y;
    }

    // Alerted: it turns to the target and plays its alert.
    System.Collections.IEnumerator AlertState()
    {
        // Faces 180 degrees when turnAround is set, i.e. the target's x is more than 0.5 lower,
        // otherwise 0.
        mTransform.rotation = Quaternion.AngleAxis(turnAround ? 180 : 0, Vector3.up);
        animPlayer.Play("alert");
        yield break;
    }

    // Winds up over the first preThumpTime of the thump, then thumps down.
    System.Collections.IEnumerator ThumpState()
    {
        // Clearing retractDone lets the coming Retract start a new speed ramp. preThumpTime is
        // compared with normalized time, so it is a fraction of the animation: 0.3 waits until 30%
        // through.
        retractDone = false;
        animPlayer.Play("thump");
        while (animPlayer.NormalizedTime < preThumpTime)
            yield return new WaitForFixedUpdate();
        // Setting thumpt makes the next FixedUpdate start checkThumpt.
        thumpt = true;
        nextStatus = Status.Thump;
    }

    // The thump lasts until its animation has played through.
    System.Collections.IEnumerator checkThumpt()
    {
        checkingThumpt = true;
        while (animPlayer.NormalizedTime < 1f)
            yield return new WaitForFixedUpdate();
        // Only thumpt is cleared here; FixedUpdate resets checkingThumpt on the tick after.
        thumpt = false;
    }

    // The spikes go up again: the retract plays, its speed going from the thump's to the retract's.
    System.Collections.IEnumerator SetRetractVelocity(float time, float from, float to)
    {
        // Set before the first yield, so FixedUpdate starts no second ramp. The ramp runs for time
        // seconds of summed deltaTime: from 4 to 1 over 0.7 seconds gives 2.5 at 0.35 seconds.
        retractDone = true;
        animPlayer.Play("retract");
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            animPlayer.SetPlaybackSpeed(Mathf.Lerp(from, to, t / time));
            yield return new WaitForFixedUpdate();
        }
    }
}
