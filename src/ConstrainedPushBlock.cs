/*
 * Push settings and start and end events for a block moved by an Interpolator; Start takes root's
 * current local position as the interpolator's initial value.
 */
using UnityEngine;
using System.Collections;

public class ConstrainedPushBlock : Dispatcher
{
	public Interpolator pushMovement;
	public float bounceDist = -0.4f;
	public float bounceDuration = 0.5f;
	public bool dragPusherAlong = false;
	public string forcePusherAnimName;

	public bool alreadyPushed = false;

	Rigidbody pusher;
	Transform root;

	public event Dispatcher.Callback onPushStarted;
	public event Dispatcher.Callback onPushEnded;

	void Start ()
	{
		root = transform;
		pushMovement.initialValue = root.localPosition;
	}

	// The first body to hit the block pushes it once along its interpolator.
	void OnCollisionEnter(Collision collision)
	{
		if (alreadyPushed || collision.rigidbody == null)
			return;
		alreadyPushed = true;
		pusher = collision.rigidbody;
		StartCoroutine(Push());
	}

	IEnumerator Push()
	{
		if (onPushStarted != null)
			onPushStarted(this);
		for (pushMovement.interpolant = 0f; pushMovement.interpolant < 1f; )
		{
			pushMovement.interpolant = Mathf.Min(1f, pushMovement.interpolant + Time.deltaTime / pushMovement.Duration);
			root.localPosition = pushMovement.Get();
			yield return null;
		}
		if (onPushEnded != null)
			onPushEnded(this);
	}
}
