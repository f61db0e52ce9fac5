/*
 * Reverses the shared physics effector's gravity factor, then sets its rigidbody update flag.
 */
using UnityEngine;

public class ChangeGravity : ReloadableMonoBehaviour {

	public void TriggerChangeGravity(Dispatcher sender) {
		// Negating makes this a toggle, so a second call restores the original factor.
		PhysicsEffector.inst.gravityFactor = -PhysicsEffector.inst.gravityFactor;
		PhysicsEffector.inst.updateAllRigidbodies = true;
	}
}
