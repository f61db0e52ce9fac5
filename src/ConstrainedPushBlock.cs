/*
 * Push settings and start and end events for a block moved by an Interpolator; Start takes root's
 * current local position as the interpolator's initial value.
 */
using UnityEngine;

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
		pushMovement.initialValue = root.localPosition;
	}

	void OnCollisionEnter(Collision collision)
	{

	}
}
