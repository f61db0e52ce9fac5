using UnityEngine;

// The spring that pulls the player's body toward a pulled block (CordyPull).
public class PullHook : MonoBehaviour
{
	public float power;
	public float damping;

	Vector3 mAnchor;
	bool mHooked;

	void OnEnable()
	{
		mHooked = false;
	}

	// The spring catches where it is first moved after hooking; power is its stretch back to there
	// along the plane.
	public void Move(float deltaTime, Vector3 position)
	{
		if (!mHooked)
		{
			mAnchor = position;
			mHooked = true;
		}
		power = mAnchor.x - position.x;
	}
}
