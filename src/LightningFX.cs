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

  const int kAnchorCount = 8;
  private Anchor[] mAnchors;

  // A point of the bolt: its place on the line and the jitter it eases toward its target.
  private struct Anchor
  {
      public Vector3 position;
      public Vector3 offset;
      public Vector3 target;

      public void Update(float dt, float k)
      {
          offset = Vector3.Lerp(offset, target, Mathf.Clamp01(k * dt));
      }
  }

  public void UniformlySpaceAnchorsOverLine(Vector3 start, Vector3 end) {
    for (int i = 0; i < kAnchorCount; ++i) {
      mAnchors[i].position = Vector3.Lerp(start, end, i / (float)(kAnchorCount - 1));
      mAnchors[i].offset = Vector3.zero;
      mAnchors[i].target = Vector3.zero;
    }
  }

  // Create / Destroy
  void Awake() {
    mRoot = transform;
    mLine = GetComponent<LineRenderer>() ?? gameObject.AddComponent<LineRenderer>();
    mInner = mRoot.childCount > 0 ? mRoot.GetChild(0) : mRoot;
    Initialize();
  }

  // The bolt runs straight from this object to its first child until it starts jittering.
  public void Initialize() {
    mAnchors = new Anchor[kAnchorCount];
    mLine.material = lightningMaterial;
    mLine.SetWidth(startThickness, endThickness);
    mLine.SetVertexCount(kAnchorCount);
    UniformlySpaceAnchorsOverLine(mRoot.position, mInner.position);
    mTimer = 0;
    mNextPeriod = Random.Range(minPeriod, maxPeriod);
    Draw();
  }

  // Per-Frame
    
  // Every period the inner anchors get new jitter targets, zigzagging and flipping sides; the
  // ends stay put.
  void Update() {
    float dt = Time.deltaTime;
    mTimer += dt;
    if (mTimer >= mNextPeriod) {
      mTimer = 0;
      mNextPeriod = Random.Range(minPeriod, maxPeriod);
      for (int i = 1 + mStartIndex; i < kAnchorCount - 1; i += 2) {
        Anchor p0, p1;
        ComputeNextPosition(mAnchors[i].position, out p0, out p1);
        mAnchors[i].target = p0.target;
        if (i + 1 < kAnchorCount - 1)
          mAnchors[i + 1].target = p1.target;
      }
      mStartIndex = 1 - mStartIndex;
    }
    for (int i = 0; i < kAnchorCount; ++i) {
      mAnchors[i].Update(dt, 1.0f / mNextPeriod);
    }
    Draw();
  }

  // A jitter of a radius between minRadius and maxRadius (shrunk by damp) for the anchor at pos,
  // and the opposite one for its neighbour.
  private void ComputeNextPosition(Vector3 pos, out Anchor p0, out Anchor p1) {
    Vector3 jitter = ((Vector3)Random.insideUnitCircle).normalized * Random.Range(minRadius, maxRadius) / (1.0f + damp);
    p0 = new Anchor { position = pos, target = jitter };
    p1 = new Anchor { position = pos, target = -jitter };
  }

  private void Draw() {
    for (int i = 0; i < kAnchorCount; ++i) {
      mLine.SetPosition(i, mAnchors[i].position + mAnchors[i].offset);
    }
  }
}
