/*
 * Flashes zap particles on the player. The first Update makes a copy of the zap emitter under this
 * object, and after that a burst is emitted each time a square wave of flashSpeed cycles a second
 * switches on.
 */
using UnityEngine;


public class CordyChargeFX : ReloadableMonoBehaviour
{
    public float flashSpeed;
    public float breakableIndicatorThickness;
    public float breakableIndicatorThicknessThin;
    public float breakableindicatorFadeOutFactor;
    public float breakableOutlineOpacity;

    Cordy mCordy;
    bool mIsActive;
    bool mFlashing;
    bool mCurHasCustomOutlineColor;
    float mOrigOutlineThickness;
    float mOrigOutlineOpacity;
    float mCurOrigOutlineThickness;
    float mCurOrigOutlineOpacity;
    float mBreakableIndicatorCurrent;

    //robot FX
    public Shader liteModeCordyShader;
    public ParticleEmitter zapParticleEmitter;
    GlobalEmitters.Emitter zapEmitter;
    Transform zapEmitterTransform;
    public ParticleEmitter zapGParticleEmitter;
    GlobalEmitters.Emitter zapGEmitter;
    Transform zapGEmitterTransform;

    bool mGravityEffectActive;

    void InitCordyBeforeFirstMaterialChange(Cordy c)
    {
    }

    void OnCordyStarted(Cordy c)
    {
    }

    public void OnGotNewMaterial(bool initial = false)
    {
    }

    void OnDestroy()
    {
    }

    // While the charge is on, the zaps burst at the player flashSpeed times a second.
    void Update()
    {
        // Set-up happens once, because AddEffects sets mIsActive even when it finds nothing to set
        // up.
        if (!mIsActive)
            AddEffects();

        // For example, with flashSpeed 2 the wave lasts 0.5 s and is on for its first 0.25 s. Only
        // the switch from off to on emits.
        bool flash = Mathf.Repeat(Time.time * flashSpeed, 1f) < 0.5f;
        // zapEmitter stays null when set-up failed, and then no burst is emitted.
        if (flash && !mFlashing && zapEmitter != null)
        {
            zapEmitterTransform.position = mCordy.transform.position;
            zapEmitter.emitter.Emit();
        }
        mFlashing = flash;
    }

    void OnBeforeGather()
    {
    }

    void OnCharge(int c)
    {
    }

    // A copy of the zap emitter under this object, not emitting until a flash.
    void AddEffects()
    {
        mIsActive = true;
        mCordy = GetComponentInParent<Cordy>() ?? Cordy.Inst;
        if (zapParticleEmitter == null || mCordy == null)
            return;

        zapEmitter = new GlobalEmitters.Emitter { emitterPrefab = zapParticleEmitter };
        zapEmitter.emitter = (ParticleEmitter)Instantiate(zapParticleEmitter);
        // The copy never emits on its own. Only the Emit call on each flash gives particles.
        zapEmitter.emitter.emit = false;
        zapEmitterTransform = zapEmitter.transform = zapEmitter.emitter.transform;
        zapEmitterTransform.parent = transform;
    }

    void RemoveEffects()
    {
    }

    void SetGravityEffects()
    {
    }

    void SetBackOriginalColors()
    {
    }
}
