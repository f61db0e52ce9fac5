/*
 * Runs a per-frame coroutine that, while not hidden or paused, turns each renderer off, points its
 * shared mesh at its own mesh and then at a blank per-renderer mesh, and turns it back on. Stop
 * ends the loop on the next frame, after which the blank meshes are put back and a mesh last
 * shared other than the blank one is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ManualRender
{
    public void Start(Transform root)
    {
        // mStop starts true, so a loop starts unless one is already running, and never while
        // disabled.
        if (mDisabled || !mStop)
        {
            return;
        }

        mStop = false;
        mRenderers = root.GetComponentsInChildren<MeshRenderer>();
        CoroutineHandle.Run(RenderLoop(root));
    }

    public void Stop()
    {
        mStop = true;
    }

    IEnumerator RenderLoop(Transform root)
    {
        var blankMeshes = new Mesh[mRenderers.Length];
        for (int i = 0; i < mRenderers.Length; ++i)
		{
            blankMeshes[i] = new Mesh();
		}

        while (!mStop)
        {
            if (mHide == 0 && mPause == 0)
            {
                for (int j = 0; j < mRenderers.Length; ++j)
                {
                    mRenderers[j].enabled = false;
                    MeshFilter filter = mRenderers[j].GetComponent<MeshFilter>();
                    filter.sharedMesh = mRenderers[j].GetComponent<MeshFilter>().sharedMesh;
                    mRenderers[j].enabled = true;
                }

                for (int j = 0; j < mRenderers.Length; ++j)
                {
                    mRenderers[j].enabled = false;
                    MeshFilter filter = mRenderers[j].GetComponent<MeshFilter>();
                    filter.sharedMesh = blankMeshes[j];
                    mRenderers[j].enabled = true;
                }
            }
            yield return null;
        }

        for (int i = 0; i < mRenderers.Length; ++i)
		{
			mRenderers[i].enabled = false;
            MeshFilter mf = mRenderers[i].GetComponent<MeshFilter>();
            Mesh m = mf.sharedMesh;
            mf.sharedMesh = blankMeshes[i];
            // Stays off while any Hide(true) is still unmatched.
            mRenderers[i].enabled = mHide == 0;
            if (m != blankMeshes[i])
                Object.Destroy(m);
		}
    }

    public void Disable(bool disable)
    {
        mDisabled = disable;
    }

    public void Pause(bool pause)
    {
        // Counters rather than flags: two Pause(true) calls need two Pause(false) calls before
        // swapping resumes.
        if (pause) mPause++;
        else mPause--;
    }

    public void Hide(bool hide)
    {
        if (hide) mHide++;
        else mHide--;
    }

    bool mStop = true;
    int mPause = 0;
    int mHide = 0;
    bool mDisabled = false;

    MeshRenderer[] mRenderers;
}
