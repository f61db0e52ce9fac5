using UnityEngine;

// The spring that pulls the player's body toward a pulled block (CordyPull).
public class PullHook : MonoBehaviour
{
	public float power;
	public float damping;

	public void Move(float deltaTime, Vector3 position)
	{
	}
}
