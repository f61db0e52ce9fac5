/*
 * A piece of the interface drawn through a camera: Project hands it the camera's Projection.
 */
using UnityEngine;

namespace UI
{
	public class Projector : ReloadableMonoBehaviour
	{
		public Camera mCamera;
		[System.NonSerialized] public Projection projection;

		public void Project(Projection p)
		{
			projection = p;
		}
	}
}
