/*
 * Works out where its object stands between two points: set up with SetLerpParameters, it moves its
 * object from the first point toward the second, the lerp ratio starting at t and growing by step
 * each physics step, and stops within minDistance of the second. Reset stops it where it is.
 */
using UnityEngine;

public class CoordinateCalculator : MonoBehaviour
{
	Vector3 mFrom, mTo;
	float mT, mStep, mMinDistance;
	bool mRunning;

	public void Reset()
	{
		mRunning = false;
		mT = 0f;
	}

	public void SetLerpParameters(Vector3 from, Vector3 to, float t, float step, float minDistance)
	{
		mFrom = from;
		mTo = to;
		mT = t;
		mStep = step;
		mMinDistance = minDistance;
		mRunning = true;
	}

	void FixedUpdate()
	{
		if (!mRunning)
			return;
		mT = Mathf.Clamp01(mT + mStep);
		transform.position = Vector3.Lerp(mFrom, mTo, mT);
		if (Vector3.Distance(transform.position, mTo) <= mMinDistance)
			mRunning = false;
	}
}
