/*
 * Shows a speech-bubble dialog. Awake takes the anim's layers as bubbles, records their local
 * places and hides the anim's root. Enable puts the bubbles back in place, fills every text field
 * with textKey, shows the root and plays the sound. Disable folds the bubbles one by one and then
 * hides the root, while Remove folds them all at once and destroys them. LateUpdate keeps the root
 * at bubbleOrigin with the camera's rotation, and the static count of showing dialogs changes only
 * through SetShowing.
 */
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

  /// <summary>
  /// Shared by all dialogs; it rises or falls only when one dialog's showing state flips, so it
  /// counts the dialogs showing now.
  /// </summary>
  public static int dialogShowingCount = 0;

  private Transform mOffsetRoot = null;
  private Transform mBase = null;
  private Transform[] mBubbles = null;
  private Sprite[] mBubbleSprites = null;
  private bool mPointAtIsBotHackInitialized = false;
  private bool mPointAtIsBotHackValue = false;
  private CoroutineHandle coro;
  
  private Vector3[] mBubblePlaces = null;

  // Config
  // The bubbles fold away and are destroyed.
  public void Remove(Dispatcher d) { 
    SetShowing(false);
    foreach (Transform t in mBubbles)
      StartCoroutine(HideLayer(t));
  }
  
  // The bubbles fold down one after another, then hide.
  public void Disable(Dispatcher d) {
    if (mIsShowing)
      StartCoroutine(HideAllThenRoot());
    SetShowing(false);
  }
  
  // The bubbles show in their places with the text for textKey, and the sound plays.
  public void Enable(Dispatcher d) { 
    // Stops any fold still running, so an earlier Disable can't hide the root after it is shown
    // again.
    StopAllCoroutines();
    for (int i = 0; i < mBubbles.Length; i++)
      mBubbles[i].localPosition = mBubblePlaces[i];
    // True takes inactive children too, as the root is still hidden at this point.
    foreach (TextField text in mRoot.GetComponentsInChildren<TextField>(true))
      text.text = textKey;
    mRoot.gameObject.SetActive(true);
    mSource.Play();
    SetShowing(true);
  }

  void SetShowing(bool show) {
    if (show != mIsShowing)
      dialogShowingCount += show ? 1 : -1;
    mIsShowing = show;
  }

  void OnDisable() {
    SetShowing(false);
  }
  // Awake / Start / Update

  // The bubbles are the layers of the anim below; hidden until enabled.
  void Awake() {
    mSource = GetComponent<AudioSource>();
    anim = GetComponentInChildren<Anim>();
    mRoot = anim.transform;
    mBubbles = System.Array.ConvertAll(anim.GetComponentsInChildren<AnimLayer>(true), l => l.transform);
    mBubblePlaces = System.Array.ConvertAll(mBubbles, t => t.localPosition);
    mRoot.gameObject.SetActive(false);
  }
  
  void Start() {
    mCamera = Camera.main;
    if (mCamera != null)
      mCameraRoot = mCamera.transform;
    if (activeByDefault)
      Enable(null);
  }

	// The bubbles stand at their origin, facing the camera.
	void LateUpdate () {
		if (bubbleOrigin != null)
			mRoot.position = bubbleOrigin.position;
		if (mCameraRoot != null)
			mRoot.rotation = mCameraRoot.rotation;
	}

  /// <summary>
  /// Each step keeps 80% of length and waits 2/45 s. From 1 it passes 0.01 after 21 steps, about
  /// 0.93 s, and then the bubble is destroyed; a bubble without an AnimLayer is destroyed at once.
  /// </summary>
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

  IEnumerator HideAllThenRoot() {
    yield return StartCoroutine(HideAll());
    mRoot.gameObject.SetActive(false);
  }

  IEnumerator HideAll() {
    // One bubble at a time, each keeping 90% per step: 44 steps, about 2 s, before the next bubble
    // starts.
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
