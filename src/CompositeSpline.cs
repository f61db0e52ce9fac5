/*
 * Chains several parametric curves into one, giving each segment a share of u in proportion to its
 * arc length; the shares are computed once in Awake from each segment's arcLength.
 */
using UnityEngine;

[AddComponentMenu("Parametric/Composite Spline")]
public class CompositeSpline : Parametric {
	public Parametric[] segments;
	public float[] segmentWeights;


	/// <summary>
	/// Subtracts weights until u fits, then rescales into that segment: weights 0.25 and 0.75 with
	/// u 0.5 give index 1 and u 0.25/0.75, about 0.33. Past every weight it lands on the last
	/// segment at u 1.
	/// </summary>
	private void GlobalToLocal(ref float u, out int index ) {
		index = 0;
		for( int i=0; i<segmentWeights.Length; i++ ) {
			if( u<=segmentWeights[i] ) {
				u /= segmentWeights[i];
				return;
			}
			u -= segmentWeights[i];
			index++;
		}
		index--;
		u = 1;
	}

	// Along each segment in turn, each taking the share of u its arc length has of the whole.
	public override void GetPositionAndDerivAt( float u, out Vector3 pos, out Vector3 deriv ) {
		int index;
		GlobalToLocal( ref u, out index );
		segments[index].GetPositionAndDerivAt( u, out pos, out deriv );
	}

	private void Awake() {
		float total = 0;
		for( int i=0; i<segments.Length; i++ ) {
			total += segments[i].arcLength;
		}
		segmentWeights = new float[segments.Length];
		for( int i=0; i<segments.Length; i++ ) {
			segmentWeights[i] = segments[i].arcLength/total;
		}
	}
}
