using UnityEngine;


public class PauseUI : ReloadableMonoBehaviour
{
  const int kTrackAppear = 0;
  const int kTrackLoop = 1;
  const int kTrackPulse = 2;
  const int kTrackTap = 3;
  const int kTrackRelease = 4;
  const int kTrackVanish = 5;
  
  public Anim pausePrefab;
  public Iris irisPrefab;
  
  Anim anim;
  
  bool mVisible;
  bool mHideRequested;
  
  static PauseUI sInst;

  public void Hide(Dispatcher sender = null)
  {
    if (mVisible && !mHideRequested) {
      mHideRequested = true;
      SFX.Play("game_menu_close");
    }
  }

  public void ToggleShowMenu(Dispatcher sender = null)
  {
    if (mHideRequested)
      return;
    
    if (mVisible) {
      Hide(sender);
    }
    else {
      ForceShowMenu();
    }
  }
  
  public void ForceShowMenu()
  {
    if (mHideRequested)
      return;
    
    mVisible = true;
    anim.PlayTrack(kTrackAppear, 1f, anim.loopType);
    SFX.Play("game_menu_open");
  }
    
  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    sInst = this;
  }
  
  void UnloadTexture()
  {
    pausePrefab = null;
    irisPrefab = null;
  }

  void Start()
  {
  }
  
  void OnDestroy()
  {
    sInst = null;
  }
  
  void OnApplicationPause()
  {
  }
  
  void HideQuitEtcButtons(Anim anim)
  {
    anim.GetLayer("win_text").visible = false;
    anim.GetLayer("menu_text").visible = false;
    anim.GetLayer("hud_more_button").visible = false;
    anim.GetLayer("hud_reload_button").visible = false;
    anim.GetLayer("hud_skip_button").visible = false;
    anim.GetLayer("hud_undo_button").visible = false;
    anim.GetLayer("star1").visible = false;
    anim.GetLayer("star2").visible = false;
    anim.GetLayer("star3").visible = false;
  }
}
