/*
 * A Rig that also carries one extra transform, eyeJoint, assignable in the editor.
 */
using UnityEngine;

public class CrabotRig : Rig
{
	public Transform eyeJoint;
}
