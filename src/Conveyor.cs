/*
 * Scrolls the texture of every child MeshRenderer along V by motionSpeed × autoScrollUVsFactor per
 * second. Reverse flips the direction, while Pause and Resume set the factor to 0 or 1.
 */
using UnityEngine;


public class Conveyor : ReloadableMonoBehaviour
{
	public float motionSpeed = 4f;
	public float autoScrollUVsFactor = 1;

	Material mMaterial;
	Renderer[] mRenderers;

	public void Reverse(Dispatcher sender)
	{
		motionSpeed = -motionSpeed;
	}

	public void Pause(Dispatcher sender)
	{
		autoScrollUVsFactor = 0;
	}

	public void Resume(Dispatcher sender)
	{
		autoScrollUVsFactor = 1;
	}

	void Start ()
	{
		mRenderers = GetComponentsInChildren<MeshRenderer>();
	}

	void Update ()
	{
		float y = motionSpeed * autoScrollUVsFactor * Time.deltaTime;
		foreach (Renderer r in mRenderers)
		{
			// Speed 4 at dt 0.02 shifts the offset by 0.08 this frame.
			r.material.mainTextureOffset = r.material.mainTextureOffset - new Vector2(0, y);
		}
	}
}
