using UnityEngine;

// A camera's layers and clear flags, recorded so they can be put back after a state changed them.
public class CameraMask
{
	public enum State { MODAL }

	int mCullingMask;
	CameraClearFlags mClearFlags;
	bool mRecorded;

	// A modal camera draws over what is below it: it clears depth only.
	public static void RecordSettingsAndApplyNext(CameraMask mask, Camera cam, State next)
	{
		if (cam == null)
			return;
		mask.mCullingMask = cam.cullingMask;
		mask.mClearFlags = cam.clearFlags;
		mask.mRecorded = true;
		if (next == State.MODAL)
			cam.clearFlags = CameraClearFlags.Depth;
	}

	public void Restore(Camera cam)
	{
		if (cam == null || !mRecorded)
			return;
		cam.cullingMask = mCullingMask;
		cam.clearFlags = mClearFlags;
	}
}
