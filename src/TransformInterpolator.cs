/*
 * Places this transform between nodeFrom and nodeTo for a 0 to 1 input from a signal: world
 * position is lerped, rotation slerped and, optionally, local scale lerped.
 */
using UnityEngine;

[AddComponentMenu("Signals/Transform Interpolator Sink")]
public class TransformInterpolator : ReloadableMonoBehaviour
{
	public Transform nodeFrom = null;
	public Transform nodeTo = null;
	
	public bool alsoDoScale = false;
	
	private Transform mRoot;
	
	//Needs to be a setter to be compatible with a signal
	public void Interpolate(float u)
	{
        if (nodeFrom == null || nodeTo == null)
        {
            return;
        }

        if (mRoot == null)
        {
            mRoot = transform;
        }

        var t = mRoot;

		// Lerp and Slerp clamp u, so 1.5 acts as 1, and u = 0.25 puts it a quarter of the way
		// along.
		t.position = Vector3.Lerp(nodeFrom.position, nodeTo.position, u);
		t.rotation = Quaternion.Slerp(nodeFrom.rotation, nodeTo.rotation, u);
		
		if (alsoDoScale)
		{
			var src = nodeFrom.localScale;
			var dst = nodeTo.localScale;
			
			t.localScale = Vector3.Lerp(src, dst, u);
		}
	}
}
