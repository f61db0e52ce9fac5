using UnityEngine;

// Follows the player from frame to frame for the effects that move with it: _RTR is the player's
// transform, _RTH how far it moved and turned since the frame before.
public static class TrackFX
{
    public class Track
    {
        public Vector3 deltaPos;
        public Quaternion deltaRot = Quaternion.identity;

        Transform mTarget;
        Vector3 mLastPos;
        Quaternion mLastRot;
        int mFrame = -1;

        // Worked out once a frame; a new target starts at rest.
        public void Refresh(Transform target)
        {
            if (mFrame == Time.frameCount)
                return;
            mFrame = Time.frameCount;
            deltaPos = Vector3.zero;
            deltaRot = Quaternion.identity;
            if (target != null && target == mTarget)
            {
                deltaPos = target.position - mLastPos;
                deltaRot = target.rotation * Quaternion.Inverse(mLastRot);
            }
            mTarget = target;
            if (target != null)
            {
                mLastPos = target.position;
                mLastRot = target.rotation;
            }
        }
    }

    static readonly Track sTrack = new Track();

    public static Transform _RTR
    {
        get { return Cordy.Inst != null ? Cordy.Inst.transform : null; }
    }

    public static Track _RTH
    {
        get
        {
            sTrack.Refresh(_RTR);
            return sTrack;
        }
    }
}
