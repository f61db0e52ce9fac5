using UnityEngine;

public partial class LightningFX : ReloadableMonoBehaviour {

  public float minRadius = 1.0f;
  public float maxRadius = 1.0f;
  public float minPeriod = 0.01f;
  public float maxPeriod = 0.5f;
  public Material lightningMaterial;
  public float startThickness = 0.11f;
  public float endThickness = 0.0f;
  public float damp = 0.0f;
  public bool doInnerEasing = false;

  private Transform mRoot;
  private Transform mCamRoot;
  private Transform mInner;
  private LineRenderer mLine;
  private int mStartIndex = 0;
  private float mTimer;
  private float mNextPeriod;
  private bool mIsLiteMode;

  public void UniformlySpaceAnchorsOverLine(Vector3 start, Vector3 end) {
  }

  // Create / Destroy
  void Awake() {
  }

  public void Initialize() {
  }

  // Per-Frame
    
  void Update() {
  }

  private void ComputeNextPosition(Vector3 pos, out Anchor p0, out Anchor p1) {
    p0 = default(Anchor);
    p1 = default(Anchor);
  }

  private void Draw() {
  }
}
