using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class DialogFX : ReloadableMonoBehaviour {

  public bool activeByDefault = false;
  public Texture2D image;
  public float scaleFactor = 1.0f;
  public bool flipText = false;
  public bool autoTapIndicator = false;
  public string textKey = "";
  public float lockedness = 0f;

  public Transform bubbleOrigin = null;
  
  private Anim anim = null;
  private Transform mRoot = null;
  private Camera mCamera = null;
  private Transform mCameraRoot = null;
  private AudioSource mSource = null;
  private bool mIsShowing = false;

  public static int dialogShowingCount = 0;

  private Transform mOffsetRoot = null;
  private Transform mBase = null;
  private Transform[] mBubbles = null;
  private Sprite[] mBubbleSprites = null;
  private bool mPointAtIsBotHackInitialized = false;
  private bool mPointAtIsBotHackValue = false;
  private CoroutineHandle coro;
  
  // Config
  public void Remove(Dispatcher d) { 
  }
  
  public void Disable(Dispatcher d) { }
  
  public void Enable(Dispatcher d) { 
  }

  void OnDisable() {
  }
  // Awake / Start / Update

  void Awake() {
  }
  
  void Start() {
  }

	void LateUpdate () {
	}

  IEnumerator HideLayer(Transform t) {
    var animLayer = t.GetComponent(typeof(AnimLayer)) as AnimLayer;
    
    float length = 1f;
    while (animLayer != null && length > 0.01f) {
      length = Mathf.Lerp(length, 0, 0.2f);
      animLayer.Position(length, 0f); 
      yield return new WaitForSeconds((1f / 45) * 2);	
    }
    Object.Destroy(t.gameObject);
  }

  IEnumerator HideAll() {
    for (int i = 0; i < mBubbles.Length; i++) {
      var z = i * 0.08f;
      var animLayer = mBubbles[i].GetComponent(typeof(AnimLayer)) as AnimLayer;
      
      float length = 1f;
      while (animLayer != null && length > 0.01f) {
        length = Mathf.Lerp(length, 0, 0.1f);
        animLayer.Position(z, length); 
        yield return new WaitForSeconds((1f / 45) * 2);	
      }
    }
  }
}
