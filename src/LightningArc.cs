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
  }

  void Update() {    
  }
}
