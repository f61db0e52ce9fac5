using UnityEngine;

// The second character's controller: BillboardFX turns toward its camera under the back camera.
public class LoveController : MonoBehaviour
{
	public Camera cam;
}
