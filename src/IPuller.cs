/*
 * Something that pulls an IPullable along: the velocity it drags the pulled body with.
 */
using UnityEngine;

public interface IPuller
{
	Vector3 LinearVelocity { get; }
}
