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

  void UnloadTexture()
  {
    alertPrefab = null;
  }
  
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
  
  void ApplyIcon(DialogIcon icon, Anim anim)
  {
    var img1 = anim.GetLayer("knight");
    var img2 = anim.GetLayer("down");
    var img3 = anim.GetLayer("up");
    
    switch (icon) {
      case DialogIcon.Dead:
        img1.visible = false;
        img2.currentSprite = img2.sprites[3];
        img3.currentSprite = img3.sprites[3];
        break;
      case DialogIcon.Fire:
        img1.visible = false;
        img2.currentSprite = img2.sprites[2];
        img3.currentSprite = img3.sprites[2];
        break;
      case DialogIcon.Cook:
        img1.visible = false;
        img2.currentSprite = img2.sprites[1];
        img3.currentSprite = img3.sprites[1];
        break;
      case DialogIcon.Candle:
        img1.visible = false;
        img2.currentSprite = img2.sprites[0];
        img3.currentSprite = img3.sprites[0];
        break;
      default:
        img1.visible = false;
        img2.currentSprite = img2.sprites[4];
        img3.currentSprite = img3.sprites[4];
        break;
    }
  }

  void OnLevelWasLoaded(int level)
  {
  }
}
