using UnityEngine;

// The sprite set an enemy's AnimationPlayer plays (AnimationPlayer.Create).
public class SpriteSetAnimatior : MonoBehaviour
{
}
