/*
 * Sits on a camera: the projection the interface pieces drawn through that camera use.
 */
using UnityEngine;

public class Projection : ReloadableMonoBehaviour
{
	public Matrix4x4 matrix
	{
		get { return GetComponent<Camera>().projectionMatrix; }
	}
}
