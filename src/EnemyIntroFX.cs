/*
 * Plays an enemy's intro animation. Create makes a fresh, uniquely numbered object at a position
 * and gives it this component. PlayEnemyIntro runs a coroutine that spawns the prefab anim as a
 * child, plays the appear, idle, weak-point and vanish tracks in turn, destroys the anim and then
 * calls the callback. mIsStarted is true only while that coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class EnemyIntroFX : MonoBehaviour {

  private const int FOREGROUND = 4001;
  private const int kTrackAppear = 0;
  private const int kTrackIdle = 2;
  private const int kTrackWeakPoint = 3;
  private const int kTrackVanish = 4;
  private const int kWeakPointAppear = 0;
  private const int kWeakPointIdle = 2;
  private const int kWeakPointVanish = 3;

  /// <summary>
  /// Numbers the created objects so that their names differ.
  /// </summary>
  private static int sCounter = 0;

  [System.Serializable]
  public class WeakPoint {
    public Transform target;
    public float scale;
    [System.NonSerialized] public Anim mAnim;
    [System.NonSerialized] public Transform mMover;
  }

  public void Initialize(bool firstTime) {
  }
  
  public void Uninitialize() {
  }

  public string enemyNameID;

  public bool boss=false;

  public WeakPoint[] weakPoints;
  
  public Anim prefab;

  public Anim weakPoint;

  public Transform target;

  public int idleLoopCount = 2;
  public int weakPointLoopCount = 2;

  private MeshRenderer[] mRenderers;
  private Material[] mSharedMaterials=null;
  private Anim mAnim;
  private Transform mRotor;
  private Transform mSpinner;
  private bool mIsStarted=false;
  private bool mIsVignette = false;
  private int mOriLayer;
  private bool mFinishWeakPoint=false;

  // Creation / Activation
  
  private CoroutineHandle mWeakPointFlash;

  public static EnemyIntroFX Create(Vector3 position) {
    var go = new GameObject("EnemyIntroFX" + sCounter++);
    go.transform.position = position;
    return go.AddComponent<EnemyIntroFX>();
  }

  // Plays the intro's tracks (appear, idle, weak point, vanish) in the foreground, then calls back.
  public void PlayEnemyIntro(Delegates.Action onEnd) {
    StartCoroutine(CoPlayEnemyIntro(onEnd));
  }

  IEnumerator CoPlayEnemyIntro(Delegates.Action onEnd) {
    mIsStarted = true;
    EnableForeground(true);
    // With no prefab nothing yields, so onEnd runs before PlayEnemyIntro returns.
    if (prefab != null) {
      mAnim = (Anim)Instantiate(prefab, transform.position, Quaternion.identity);
      mAnim.transform.parent = transform;
      int[] tracks = { kTrackAppear, kTrackIdle, kTrackWeakPoint, kTrackVanish };
      // How many times each track plays: with idleLoopCount 2 and an anim length of 1.5 s, the
      // idle track waits 3 s.
      int[] loops = { 1, idleLoopCount, weakPointLoopCount, 1 };
      for (int i = 0; i < tracks.Length; ++i) {
        mAnim.PlayTrack(tracks[i], 1f, mAnim.loopType);
        // The length is read after each track starts playing.
        yield return new WaitForSeconds(mAnim.length * loops[i]);
      }
      Destroy(mAnim.gameObject);
    }
    EnableForeground(false);
    mIsStarted = false;
    // onEnd may be null.
    if (onEnd != null)
      onEnd();
  }
  
  void EnableForeground(bool foreground) {
  }
  
  // Per-Frame
  
  void UpdateWeakPointPos() {
  }
}
