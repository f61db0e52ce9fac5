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

    void Update()
    {
    }

    void OnBeforeGather()
    {
    }

    void OnCharge(int c)
    {
    }

    void AddEffects()
    {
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
