using UnityEngine;

// Spins its object about its own up axis at speed degrees a second (CollectibleGear's meshes).
public class RotorMotor : MonoBehaviour
{
	public float speed;

	void Update()
	{
		transform.Rotate(new Vector3(0f, speed * Time.deltaTime, 0f));
	}
}
