using System;
using UnityEngine;

public class SmoothRandom {

	private static FractalNoise s_Noise = new FractalNoise(1.0f, 1.0f, 2.0f);

}

public class Perlin {
	private int[] p;   // permutation array
	private float[,]	g3;		// gradient of 3D noise
	private float[,]	g2;		// gradient of 2D noise
	private float[]	g1;		// gradient of 1D noise

	const int B = 256;		// permutation array is of length 2B
	const int BM = 255;		// binary mask
	const int N = 4096;		// An object's motion should be continuous, ie scale of noise < 1 should still look fine.

	private void setup(float value, out int b0, out int b1, out float r0, out float r1) {
		float t = value + N;

		b0 = (int)t & BM;
		b1 = (b0 + 1) & BM;

		r0 = t - (int)t;
		r1 = (r0 - 1);
	}

	// normalize a 2d vector
	private void normalize2(ref float x, ref float y) {
		float s = (float)Math.Sqrt(x * x + y * y);
		x = x / s;
		y = y / s;
	}

	// normalize a 3d vector
	private void normalize3(ref float x, ref float y, ref float z) {
		float s = Mathf.Sqrt(x * x + y * y + z * z);
		x = x / s;
		y = y / s;
		z = z / s;
	}

}

public class FractalNoise {
	private Perlin m_Noise;
	private float[] m_Exponent;
	private int m_IntOctaves;
	private float m_Octaves;
	private float m_Lacunarity;

	public FractalNoise(float inH, float inLacunarity, float inOctaves) {
	}

	public FractalNoise(float inH, float inLacunarity, float inOctaves, Perlin noise) {
	}

}
