/*
 * Runs the first stage of a shielded boss that summons spawns. Start builds and hides a spawner
 * and two spawn points, prepares the shield's materials and hooks the weak point's damage event
 * and the DamageOutput listener; Intro later places the arena bounds and spawns at each point. A
 * shield hit either takes one point off after a delay and retints the shield, or, below Hard
 * difficulty, resets the stage or ends it depending on points left. On death, spawning stops, the
 * collider is disabled and AutoMoveAndRotateBetween carries the body off before it is destroyed
 * ten seconds later.
 */
using UnityEngine;

public partial class BoogieBoogalooStageOne : EnemyBody
{
    enum Movement
    {
        Idle,
        GoLeft,
        GoRight,
    }

    [System.Serializable]
    public class RoundVariables
    {
        public int spawnBoogieCount;
        public int maxBoogieCount;
        public int minRandTrip, maxRandTrip;
        public float hoverSpeed;
        public float hoverIdleTime;
        public float sweepSpeed;
        public float sweepWidth;
        public float sweepDepth;
    }

    public Transform target;
    Transform root;
    CordyStunned cordyStunned;
    public Transform rootJoint, bodyJoint;
    public Transform spikes;
    public Transform leftHoverMarker, rightHoverMarker, shield;
    public Transform spawner, spawnPoint1, spawnPoint2;
    public Transform spawnFXPrefab, arenaBoundriesPrefab;
    public DamageOutput damageOutput;
    public int damageFlashCount;
    public float damageFlashSpeed;
    MaterialInfo mMatInfo;
    AnimationPlayer animPlayer;
    Spawner mSpawner;
    BoogalooTrigger mBoogalooTrigger;
    EnemyIntroFX mEnemyIntroFX;
    EnemyBody mEnemyBody;

    /// <summary>
    /// currentHitPoint is compared with half and with 40% of fullHitPoint to pick how each shield
    /// hit is handled.
    /// </summary>
    public int fullHitPoint;
    int currentHitPoint;

    Movement currentMovement;
    Movement nextMovement;

    WeakPoint mWeakPoint;
    public RoundVariables[] RoundVar;

    public float cordyStunnedWaitTime;
    public float timeBetweenSweeps;
    public float acceleration;
    public float velocity;
    public float summonDepthZ;
    public float idleDepthZ;
    bool introPlayed;
    bool turnAround, hasHitSomething, curArenaPosLeft;
    float hoverIdleTimer;

    void Start()
    {
        target = KeyChain.PlayerTransformModifier.extension_transform;
        root = transform;
        animPlayer = GetComponent<AnimationPlayer>();
        spawnFXPrefab = KeyChain.PrefabCache.GetTransform("_Proto_BoogieBonker_Spawn_FX", "_Proto_BoogieBonker_Spawn_FX");
        arenaBoundriesPrefab = KeyChain.PrefabCache.GetTransform("Arena_Boundaries_2d_Space", "Arena_Boundaries_2d_Space");
        // The spawner and both spawn points sit summonDepthZ from the boss in z, with the points
        // turned 180 degrees about y; all are parented to the boss and stay hidden until Intro.
        spawner = Instantiate(spawner, new Vector3(root.position.x, root.position.y, root.position.z + summonDepthZ), 
                              Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f))) as Transform;
        spawnPoint1 = Instantiate(spawnPoint1, new Vector3(root.position.x, root.position.y, root.position.z + summonDepthZ), 
                                  Quaternion.AngleAxis(-180f, new Vector3(0f, 1f, 0f))) as Transform;
        spawnPoint2 = Instantiate(spawnPoint2, new Vector3(root.position.x, root.position.y, root.position.z + summonDepthZ), 
                                  Quaternion.AngleAxis(-180f, new Vector3(0f, 1f, 0f))) as Transform;
        mSpawner = spawner.GetComponent<Spawner>();
        spawner.parent = transform;
        spawnPoint1.parent = transform;
        spawnPoint2.parent = transform;
        spawner.gameObject.SetActive(false);
        spawnPoint1.gameObject.SetActive(false);
        spawnPoint2.gameObject.SetActive(false);
        rigidbody.Sleep();

        spawnPoint1.GetComponent<CoordinateCalculator>().Reset();
        spawnPoint2.GetComponent<CoordinateCalculator>().Reset();
        // Each spawn point's CoordinateCalculator gets a lerp from its hover marker's x to the
        // boss's x, both at the boss's z minus 0.46.
        spawnPoint1.GetComponent<CoordinateCalculator>().SetLerpParameters(new Vector3(leftHoverMarker.position.x, root.position.y, root.position.z - 0.46f), 
                                                                           new Vector3(root.position.x, root.position.y, root.position.z - 0.46f), 0.0f, 0.05f, 0.05f);
        spawnPoint2.GetComponent<CoordinateCalculator>().SetLerpParameters(new Vector3(rightHoverMarker.position.x, root.position.y, root.position.z - 0.46f), 
                                                                           new Vector3(root.position.x, root.position.y, root.position.z - 0.46f), 0.0f, 0.05f, 0.05f);
        TempleIsland.boogiebonker = transform;
        damageOutput.Listener.Add(delegate { WeakPointDestroyed(); });
        mMatInfo = new MaterialInfo();
        // blinkingMat is a new copy of the shield's shared material and regularMat its instance
        // material; the shield starts on blinkingMat, and curMat always tracks the one on show, so
        // tinting and flashing change the visible material.
        mMatInfo.blinkingMat = new Material(shield.GetComponent<MeshRenderer>().sharedMaterial) {name = "blinkingMat"};
        mMatInfo.regularMat = shield.GetComponent<MeshRenderer>().material;
        shield.GetComponent<Renderer>().material = mMatInfo.blinkingMat;
        mMatInfo.curMat = shield.GetComponent<Renderer>().material;
        cordyStunned = Game.FindActor<CordyStunned>();
        mBoogalooTrigger = GetComponent<BoogalooTrigger>();
        mEnemyIntroFX = GetComponent<EnemyIntroFX>();
        mEnemyBody = this;
        cordyStunned.onStunned += onStunnedCordy;
        currentHitPoint = fullHitPoint;
        mWeakPoint = shield.GetComponent<WeakPoint>();
        mWeakPoint.onWeakPointDamage += WeakPointDamaged;
    }

    void WeakPointDamaged()
    {
        // Below Hard, a hit while the weak point is unprotected and points are above half restarts
        // the stage. Points refill, the tint goes to full, live enemies are killed, the shield
        // flashes and the boss is shown; a stunned Cordy also has its stun time zeroed and the
        // special stun called.
        if (Options.Inst.difficulty < Difficulty.Hard && mWeakPoint.Protection == 0f && currentHitPoint > fullHitPoint * 0.5f)
        {
            damageOutput.GetComponentInChildren<DamagePointer>(true).gameObject.SetActive(true);
            currentHitPoint = fullHitPoint;
            KeyChain.EffectDispatcher.Dispatch(14);
            SetMaterialColor(1f);
            if (cordyStunned.IsStunned)
            {
                cordyStunned.timeStunned = 0;
                stunCordySpecial();
            }
            mEnemyBody.KillAll();
            this.StartCoroutine(FlashShield());
            TempleIsland.instance.ShowBoss();
        }
        else if (Options.Inst.difficulty < Difficulty.Hard && currentHitPoint <= fullHitPoint * 0.4f)
        {
            damageOutput.GetComponentInChildren<DamagePointer>(true).gameObject.SetActive(true);
            currentHitPoint = 0;
            KeyChain.EffectDispatcher.Dispatch(14);
            SetMaterialColor(1f);
            DeathDispatch();
            WeakPointDestroyed();
        }
        else if (currentHitPoint > fullHitPoint * 0.5f)
        {
            this.tween(delegate (CoroutineHandle _handle)
            {
                --currentHitPoint;
                SetMaterialColor(1f - currentHitPoint / (fullHitPoint - fullHitPoint * 0.5f));
                return null;
            }, 0.25f);
            this.tween(delegate (CoroutineHandle _handle)
            {
                KeyChain.EffectDispatcher.Dispatch(14);
                return null;
            }, 0.1f);
        }
        else if (currentHitPoint <= fullHitPoint * 0.4f)
        {
            // At low points the same delayed step divides by 60% of the full points instead of
            // half.
            this.tween(delegate (CoroutineHandle _handle)
            {
                --currentHitPoint;
                SetMaterialColor(1f - currentHitPoint / (fullHitPoint - fullHitPoint * 0.4f));
                return null;
            }, 0.25f);
            this.tween(delegate (CoroutineHandle _handle)
            {
                KeyChain.EffectDispatcher.Dispatch(14);
                return null;
            }, 0.1f);
        }
    }
    
    void WeakPointDestroyed()
    {
        // Below Hard with more than half the points left, destruction becomes the same reset as in
        // WeakPointDamaged, here calling Cordy's special stun whether or not Cordy is stunned.
        if (Options.Inst.difficulty < Difficulty.Hard && currentHitPoint > fullHitPoint * 0.5f)
        {
            damageOutput.GetComponentInChildren<DamagePointer>(true).gameObject.SetActive(true);
            currentHitPoint = fullHitPoint;
            KeyChain.EffectDispatcher.Dispatch(14);
            SetMaterialColor(1f);
            cordyStunned.timeStunned = 0;
            stunCordySpecial();
            mEnemyBody.KillAll();
            this.StartCoroutine(FlashShield());
            TempleIsland.instance.ShowBoss();
        }
        else
        {
            // Otherwise the boss dies. Spawned enemies are removed, scoring is turned off when a
            // LevelScore exists and the collider is disabled. AutoMoveAndRotateBetween carries the
            // body toward (0, 3, -9) for ten seconds, and then the death call and destroy run.
            currentHitPoint = 0;
            KeyChain.EffectDispatcher.Dispatch(7);
            SetMaterialColor(1f);
            mSpawner.DestroyAllInSpawner();
            mEnemyBody.KillAll();
            StartCoroutine(DeathRoutine());
            var score = KeyChain.LevelScore;
            if (score != null)
                score.ScoringEnabled = false;

            GetComponent<Collider>().enabled = false;

            var between = GetComponent<AutoMoveAndRotateBetween>();
            between.destinationB = new Vector3(0, 3, -9);
            between.enabled = true;
            this.tween(delegate (CoroutineHandle _handle)
            {
                EnemyDeath.Die(transform, mEnemyIntroFX, null, KeyChain.MainCharacterTransformModifier.position);
                Destroy(gameObject);
                return null;
            }, 10f);
        }
    }

    // The boss is dead: its "onDeath" default events go out.
    void DeathDispatch()
    {
        isDead = true;
        SendOutput("onDeath");
    }

    void onStunnedCordy(Dispatcher sender)
    {
        mBoogalooTrigger.onStunnedCordy(sender);
    }

    void stunCordySpecial()
    {
        mBoogalooTrigger.stunCordySpecial();
    }

    public void Intro(Dispatcher d)
    {
        gameObject.SetActive(true);
        // Wakes the rigidbody that Start put to sleep.
        rigidbody.WakeUp();
        StartCoroutine(IntroRoutine());
    }

    // The spawner and its spawn points come out with the arena's bounds, and a boogie at each point.
    System.Collections.IEnumerator IntroRoutine()
    {
        introPlayed = true;
        Instantiate(arenaBoundriesPrefab, root.position, Quaternion.identity);
        spawner.gameObject.SetActive(true);
        spawnPoint1.gameObject.SetActive(true);
        spawnPoint2.gameObject.SetActive(true);
        Instantiate(spawnFXPrefab, spawnPoint1.position, Quaternion.identity);
        Instantiate(spawnFXPrefab, spawnPoint2.position, Quaternion.identity);
        // Spawning waits one frame after the spawner and points are activated, and the Spawner's
        // parent is switched before each Spawn call, so each call uses a different point.
        yield return null;
        mSpawner.parent = spawnPoint1;
        mSpawner.Spawn(null);
        mSpawner.parent = spawnPoint2;
        mSpawner.Spawn(null);
    }

    // The shield flashes damageFlashCount times as it breaks.
    System.Collections.IEnumerator FlashShield()
    {
        for (int i = 0; i < damageFlashCount; i++)
        {
            DamageFlash();
            yield return new WaitForSeconds(damageFlashSpeed);
        }
    }

    // The boss's summoning is over: its spawner, spawn points and shield go.
    System.Collections.IEnumerator DeathRoutine()
    {
        spawner.gameObject.SetActive(false);
        spawnPoint1.gameObject.SetActive(false);
        spawnPoint2.gameObject.SetActive(false);
        yield return null;
        shield.gameObject.SetActive(false);
    }

    public void DamageFlash()
    {
        // Sets clamp wrapping and render queue 3100 on the material on show, then swaps the shield
        // to regularMat after 0.15 seconds and back to blinkingMat after 0.3, updating curMat each
        // time.
        mMatInfo.curMat.mainTexture.wrapMode = TextureWrapMode.Clamp;
        mMatInfo.curMat.renderQueue = 3100;
        this.tween(delegate(CoroutineHandle _handle)
        {
            shield.GetComponent<Renderer>().material = mMatInfo.regularMat;
            mMatInfo.curMat = shield.GetComponent<Renderer>().material;
            return null;
        }, 0.15f);
        this.tween(delegate(CoroutineHandle _handle)
        {
            shield.GetComponent<Renderer>().material = mMatInfo.blinkingMat;
            mMatInfo.curMat = shield.GetComponent<Renderer>().material;
            return null;
        }, 0.3f);
    }

    void SetMaterialColor(float ratio)
    {
        // Ratio 1 gives tint 0.4, a colour of (1, 0.4, 0.4); ratio 0 leaves white; ratio 0.5 gives
        // 0.7 for both green and blue.
        var tintValue = 1f - 0.6f * ratio;
        mMatInfo.curMat.color = new Color(1f, tintValue, tintValue);
    }

    protected class MaterialInfo
    {
        public Material blinkingMat, regularMat, curMat;
    }
}
