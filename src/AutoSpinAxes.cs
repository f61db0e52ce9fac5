using UnityEngine;

// Spins the object about its axes while enabled (a dead enemy tumbling away).
public class AutoSpinAxes : MonoBehaviour
{
    public Vector3 degreesPerSecond = new Vector3(0, 0, 360);

    void Update()
    {
        transform.Rotate(degreesPerSecond * Time.deltaTime);
    }
}
