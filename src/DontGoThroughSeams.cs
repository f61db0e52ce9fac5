/*
 * Declares cached body references and a counter, with empty Awake and collision callbacks.
 */
using UnityEngine;

public class DontGoThroughSeams : ReloadableMonoBehaviour
{
	Rigidbody mBody;
	PlaneBody mPlaneBody;
	int consecutiveEnterCount;

	void Awake ()
	{
	}

	void OnCollisionEnter (Collision collision)
	{
	}

	void OnCollisionExit (Collision collision)
	{
	}
}
