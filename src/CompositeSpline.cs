using UnityEngine;

[AddComponentMenu("Parametric/Composite Spline")]
public class CompositeSpline : Parametric {
	public Parametric[] segments;
	public float[] segmentWeights;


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
		u = segmentWeights[segmentWeights.Length-1];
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
