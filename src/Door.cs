/*
 * Dispatcher whose attributes make Unity attach a Rigidbody and BoxCollider.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (BoxCollider))]
public class Door : Dispatcher
{
	protected override void Awake ()
	{
	}
}
