/*
 * Start either sets the rigidbody's center of mass to center's localPosition, which is read in
 * center's parent space, or resets it to the collider-derived value.
 */
using UnityEngine;

/// <summary>
/// Explicitly sets the centerOfMass of a Rigidbody to the location of the CenterOfMass child object.
/// </summary>
public class CenterOfMass : ReloadableMonoBehaviour
{
	public bool overrideCenterOfMass = false;
	public Transform center = null;
	
	void Start()
	{
		if(overrideCenterOfMass == true)
		{
			rigidbody.centerOfMass = center.localPosition;
		}
		else
		{
			rigidbody.ResetCenterOfMass();
		}
	}

}
