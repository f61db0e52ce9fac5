/*
 * Lays zigs particles from this object toward the target every frame, displaced by Perlin noise
 * that shifts with time times speed.
 */
using UnityEngine;

public class LightningArc : ReloadableMonoBehaviour {
  public Transform target;
  public int zigs = 100;
  public float speed = 1f;
  public float scale = 1f;
  public float xMod = 1f;
  public float yMod = 1f;
  public float zMod = 1f;
  
  private Perlin noise;
  private float oneOverZigs;

  private Particle[] particles;

  //  Create / Destroy

  void Start() {
    oneOverZigs = 1f / zigs;
    particleEmitter.emit = false;
    // Emission is off, so these zigs particles are the only ones; Update rewrites them and writes
    // the array back.
    particleEmitter.Emit(zigs);
    particles = particleEmitter.particles;
  }

  // The particles lie along the line to the target, pushed aside by noise that moves with time; the ends stay put.
  void Update() {
    if (noise == null)
      noise = new Perlin();
    float t = Time.time * speed;
    for (int i = 0; i < particles.Length; i++) {
      // Runs from 0 to (zigs-1)/zigs: with 100 zigs the last particle sits at 0.99 of the way.
      float along = oneOverZigs * i;
      Vector3 position = Vector3.Lerp(transform.position, target.position, along);
      // A different offset per axis, so the three axes read different parts of the noise.
      Vector3 offset = new Vector3(noise.Noise(t + position.x) * xMod, noise.Noise(t + position.y + 31f) * yMod, noise.Noise(t + position.z + 67f) * zMod);
      particles[i].position = position + offset * scale * Mathf.Sin(along * Mathf.PI);
      particles[i].color = Color.white;
      particles[i].energy = 1f;
    }
    particleEmitter.particles = particles;
  }
}
