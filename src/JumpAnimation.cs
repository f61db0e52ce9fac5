using UnityEngine;

/// <summary>
/// A jump's clip state, as <c cref="Rig.StartAnimation">Rig.StartAnimation</c> gives it back: it can
/// take over at once, start at the jump's peak, and tell the jump to leave its force to the clip.
/// </summary>
public class JumpAnimation : ClipState
{
    public bool skipJumpForce;
    public bool skipJumpForced;
    // Seconds into the clip where the jump peaks.
    public float peakTime;

    // Takes over the base layer at full weight, without a blend, where its time stands.
    public void RunInstantly()
    {
        AnimationPlayer player = GetComponentInParent<AnimationPlayer>();
        if (player != null)
        {
            float time = GetTime();
            player.SetTo(this);
            SetNormalizedTime(time / GetLength());
        }
    }

    public void SkipToPeak()
    {
        SetNormalizedTime(peakTime / GetLength());
    }
}
