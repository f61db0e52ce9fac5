/*
 * A smooth one-dimensional noise curve for the ambient effects: when active, Evaluate gives
 * offset + amplitude * a value between -1 and 1 that wanders smoothly as t grows by frequency.
 */
using System;
using UnityEngine;

namespace Welvavia
{
  [Serializable]
  public class Noise
  {
    public bool   isActive;
    public float  amplitude = 1;
    public float  frequency = 1;
    public float  offset;
    public int    seed;

    public float Evaluate(float t)
    {
      float x = t * frequency;
      int i = Mathf.FloorToInt(x);
      float f = x - i;
      float s = f * f * (3 - 2 * f);
      return offset + amplitude * Mathf.Lerp(Lattice(i), Lattice(i + 1), s);
    }

    // A fixed value between -1 and 1 for each whole step.
    float Lattice(int i)
    {
      unchecked
      {
        uint h = (uint)(i * 374761393 + seed * 668265263);
        h = (h ^ (h >> 13)) * 1274126177;
        h ^= h >> 16;
        return (h & 0xffff) / 32767.5f - 1;
      }
    }
  }
}
