/*
 * The endless ground plane under the level. It remembers where it started: ResetTransform puts it
 * back there, AdvanceTop places it at its start moved by an offset, SnapXTo lines its x up.
 */
using UnityEngine;

public class Infiniplane : ReloadableMonoBehaviour
{
	Vector3 mStartPosition;
	Quaternion mStartRotation;

	void Awake()
	{
		mStartPosition = transform.position;
		mStartRotation = transform.rotation;
	}

	public void ResetTransform()
	{
		transform.position = mStartPosition;
		transform.rotation = mStartRotation;
	}

	public void AdvanceTop(Vector3 offset)
	{
		transform.position = mStartPosition + offset;
	}

	public void SnapXTo(float x)
	{
		Vector3 p = transform.position;
		p.x = x;
		transform.position = p;
	}
}
