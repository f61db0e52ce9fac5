/*
 * Keeps a single dialog object alive across scene loads and records it in a static instance, which
 * Awake sets and OnDestroy clears. It holds the alert and spinner prefabs and the track numbers of
 * the alert animation. Its helpers choose button and icon sprites by fixed positions in an
 * animation layer's sprite list.
 */
using UnityEngine;


public class NewDialog : ReloadableMonoBehaviour
{
  private const float MAX_TITLE_WIDTH = 500;
  private const float MAX_TITLE_WIDTH_ICON = 350;
  private const int kAlertTrackAppear = 0;
  private const int kAlertTrackLoop = 1;
  private const int kAlertTrackPress = 2;
  private const int kAlertTrackRelease = 3;
  private const int kAlertTrackVanish = 4;
  public Anim alertPrefab;
  public Anim spinnerPrefab;

  static NewDialog sInst;

  public bool requestWaitAtEndHack;

  bool mAlertShowing;

  int mSpinnerCount;
  bool mSpinnerShowing;
  CoroutineHandle mSpinnerHandle;

  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    sInst = this;
  }
  
  void OnDestroy()
  {
    sInst = null;
  }

  /// <summary>
  /// Only the alert prefab reference is dropped here.
  /// </summary>
  void UnloadTexture()
  {
    alertPrefab = null;
  }
  
  /// <summary>
  /// Picks the sprite by color: Blue takes sprites[1], Green 2, Orange 3, Red 4 and Purple 5, and
  /// any other value takes sprites[0]. The layer therefore needs at least six sprites.
  /// </summary>
  void SetButtonColor(AnimLayer layer, BtnColor color)
  {
    switch (color) {
      case BtnColor.Blue:
        layer.currentSprite = layer.sprites[1];
        break;
      case BtnColor.Green:
        layer.currentSprite = layer.sprites[2];
        break;
      case BtnColor.Orange:
        layer.currentSprite = layer.sprites[3];
        break;
      case BtnColor.Red:
        layer.currentSprite = layer.sprites[4];
        break;
      case BtnColor.Purple:
        layer.currentSprite = layer.sprites[5];
        break;
      default:
        layer.currentSprite = layer.sprites[0];
        break;
    }
  }
  
  /// <summary>
  /// Every case hides the knight layer and gives the down and up layers the same index: Dead 3,
  /// Fire 2, Cook 1, Candle 0 and anything else 4. Both sprite lists therefore need five entries.
  /// </summary>
  void ApplyIcon(DialogIcon icon, Anim anim)
  {
    var knightLayer = anim.GetLayer("knight");
    var downLayer = anim.GetLayer("down");
    var upLayer = anim.GetLayer("up");
    
    switch (icon) {
      case DialogIcon.Dead:
        knightLayer.visible = false;
        downLayer.currentSprite = downLayer.sprites[3];
        upLayer.currentSprite = upLayer.sprites[3];
        break;
      case DialogIcon.Fire:
        knightLayer.visible = false;
        downLayer.currentSprite = downLayer.sprites[2];
        upLayer.currentSprite = upLayer.sprites[2];
        break;
      case DialogIcon.Cook:
        knightLayer.visible = false;
        downLayer.currentSprite = downLayer.sprites[1];
        upLayer.currentSprite = upLayer.sprites[1];
        break;
      case DialogIcon.Candle:
        knightLayer.visible = false;
        downLayer.currentSprite = downLayer.sprites[0];
        upLayer.currentSprite = upLayer.sprites[0];
        break;
      default:
        knightLayer.visible = false;
        downLayer.currentSprite = downLayer.sprites[4];
        upLayer.currentSprite = upLayer.sprites[4];
        break;
    }
  }

  void OnLevelWasLoaded(int level)
  {
  }
}
