/*
 * Contract for an animation state bound to a Unity Animation. It is weighted for blending and
 * reports its time, length and playing status. UpdateState, called with a time category, returns
 * an IAnimationState.
 */
using UnityEngine;

public interface IAnimationState {
    void Initialize(Animation animation);
    string GetName();
    // The name the player's logic knows the state by.
    string logicId { get { return GetName(); } }
    void ClearWeight();
    void SetWeight(float weight);
    IAnimationState UpdateState(TimeCategory timeType);
    float GetBlendTime(IAnimationState previousState);
    void SetEnable(bool enable);
    bool IsPlaying();
    void SetNormalizedTime(float time);
    float GetNormalizedTime();
    float GetTime();
    float GetLength();
    IAnimationState GetNextState();
    void SetLayer(int layer);
    float GetCurrentWeight();
    MonoBehaviour GetMonoBehaviour();
}
