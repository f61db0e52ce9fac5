/*
 * Touchables report four touch flags and a priority boost through one call with out parameters.
 * The default members call it and return a single flag. Both touch-override defaults answer false.
 */
using UnityEngine;

public interface ITouchable {
    void GetTouchableInfo(out bool canBeTouched, out bool couldBeTouched, out bool shouldBeTouched, out bool highPriority, out float priorityBoost);
    MonoBehaviour GetMonoBehavior();

    // The player's access follows what the touchable reports in GetTouchableInfo.
    bool PlayerCanTouch() { bool can, could, should, high; float boost; GetTouchableInfo(out can, out could, out should, out high, out boost); return can; }
    /// <summary>
    /// Same single call as PlayerCanTouch, but it returns the shouldBeTouched flag and drops the
    /// other outputs.
    /// </summary>
    bool PlayerShouldTouch() { bool can, could, should, high; float boost; GetTouchableInfo(out can, out could, out should, out high, out boost); return should; }
    bool TouchOverrideIsEnabled() { return false; }
    bool TouchOverrideWantsUpdates() { return false; }
}
