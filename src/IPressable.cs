/*
 * Pressables decide from the collision whether they can be pressed, and whether pressing disables
 * them.
 */
using UnityEngine;

public interface IPressable {
    bool CanPress(Collision presserCollision);
    void Press();
    bool ShouldDisableOnPress();
}
