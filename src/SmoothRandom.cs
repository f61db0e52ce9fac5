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

	public Perlin() {
		var random = new System.Random();
		p = new int[B + B + 2];
		g1 = new float[B + B + 2];
		for (int i = 0; i < B; i++) {
			p[i] = i;
			g1[i] = (float)(random.NextDouble() * 2.0 - 1.0);
		}
		for (int i = B - 1; i > 0; i--) {
			int j = random.Next(i + 1);
			int k = p[i];
			p[i] = p[j];
			p[j] = k;
		}
		for (int i = 0; i < B + 2; i++) {
			p[B + i] = p[i];
			g1[B + i] = g1[i];
		}
	}

	// Smooth gradient noise along one axis, within [-1, 1].
	public float Noise(float arg) {
		int bx0, bx1;
		float rx0, rx1;
		setup(arg, out bx0, out bx1, out rx0, out rx1);
		float sx = rx0 * rx0 * (3f - 2f * rx0);
		float u = rx0 * g1[p[bx0]];
		float v = rx1 * g1[p[bx1]];
		return u + sx * (v - u);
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
