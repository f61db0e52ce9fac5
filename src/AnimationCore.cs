using UnityEngine;

// The states of a sprite set animation.
public class AnimationCore
{
	public enum AnimationState { IDLE, MOVE, NOTICE, MINORIDLE, DEATH }
}
