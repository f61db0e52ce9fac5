/*
 * Shows and hides the in-game pause menu using the same guarded appear, vanish and wait steps as
 * the options menu, with its own sounds. Every track it plays is given the anim's current
 * loopType. Its only selectable entry is the reload button. That button hides the menu and, once
 * an iris has finished if one is set, reloads the loaded scene.
 */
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
      anim.PlayTrack(kTrackVanish, 1f, anim.loopType);
      if (SelectionUI.Inst != null)
        SelectionUI.Inst[SelectionUI.Index.Menu].DeactivateMenuSelection();
      StartCoroutine(HideWhenVanished());
    }
  }

  // Once the vanish track has played the menu is hidden and can be shown again.
  System.Collections.IEnumerator HideWhenVanished()
  {
    // Counts unscaled time, so the wait ends even with Time.timeScale at zero.
    for (float t = 0; t < anim.length; t += Time.unscaledDeltaTime)
      yield return null;
    mVisible = false;
    mHideRequested = false;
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
    if (SelectionUI.Inst != null)
      SelectionUI.Inst[SelectionUI.Index.Menu].ActivateMenuSelection(mSelectInfos);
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

  SelectableButtonInfo[] mSelectInfos;

  // The menu from its prefab; its reload button starts the level again.
  void Start()
  {
    anim = AnimUtil.AddChild(gameObject, pausePrefab);
    // Only the reload button is handed to SelectionFX, so keyboard navigation has a single entry,
    // and Return on it starts Reload.
    mSelectInfos = new SelectableButtonInfo[] {
      new SelectableButtonInfo(anim.GetLayer("hud_reload_button"), "collision/hud_reload_button", "exclude/hud_reload_button", delegate { StartCoroutine(Reload()); }),
    };
  }

  // Behind the closing iris, if there is one.
  System.Collections.IEnumerator Reload()
  {
    Hide();
    if (irisPrefab != null) {
      Iris iris = (Iris)Instantiate(irisPrefab);
      // The iris is polled once per frame. Without an iris prefab, the scene reloads in the same
      // frame that Hide was called.
      while (!iris.done)
        yield return null;
    }
    // The pause object survives the reload through DontDestroyOnLoad.
    Application.LoadLevel(Application.loadedLevelName);
  }
  
  void OnDestroy()
  {
    sInst = null;
  }
  
  void OnApplicationPause()
  {
  }
  
  /// <summary>
  /// Hides these nine layers of the anim passed in, not of the menu's own anim field.
  /// </summary>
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
