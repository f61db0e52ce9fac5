/*
 * Shows and hides the options menu and turns its buttons into setting switches. Start builds the
 * menu from its prefab. Each setting button's onClick and its selectable entry's onClicked share
 * one delegate, which flips a value on Options.Inst, saves it and shows the matching icon. Showing
 * plays the appear track and hands the selectable entries to the menu SelectionFX. Hiding plays
 * the vanish track, takes the selection back and blocks any new show or toggle until
 * HideWhenVanished has waited out the animation. Start has to run before any show or hide, since
 * it creates anim and mSelectInfos.
 */
using UnityEngine;

public class OptionsUI : ReloadableMonoBehaviour
{
  /// <summary>
  /// Track numbers for anim.PlayTrack; this class plays only the appear and vanish tracks.
  /// </summary>
  const int kTrackAppear = 0;
  const int kTrackPulse = 1;
  const int kTrackTap = 2;
  const int kTrackRelease = 3;
  const int kTrackVanish = 4;
  
  public Anim optionsPrefab;

  Anim anim;
  
  /// <summary>
  /// ForceShowMenu sets mVisible, and only the end of the vanish wait clears it. mHideRequested is
  /// set for the length of that wait, and while it is set every show and toggle call returns at
  /// once.
  /// </summary>
  bool mVisible;
  bool mHideRequested;
  
  static OptionsUI sInst;

  public void Hide(Dispatcher sender = null)
  {
    // The guard makes repeated Hide calls play the close sound, the vanish track and the wait only
    // once per showing.
    if (mVisible && !mHideRequested) {
      mHideRequested = true;
      SFX.Play("menu_close");
      anim.PlayTrack(kTrackVanish);
      if (SelectionUI.Inst != null)
        SelectionUI.Inst[SelectionUI.Index.Menu].DeactivateMenuSelection();
      StartCoroutine(HideWhenVanished());
    }
  }

  // Once the vanish track has played the menu is hidden and can be shown again.
  System.Collections.IEnumerator HideWhenVanished()
  {
    // Unscaled time keeps the wait running when Time.timeScale is zero. With anim.length 0.5 at 60
    // frames per second, the wait lasts about 30 frames.
    for (float t = 0; t < anim.length; t += Time.unscaledDeltaTime)
      yield return null;
    mVisible = false;
    mHideRequested = false;
  }

  public void ToggleShowMenu(Dispatcher sender = null)
  {
    // A toggle during the vanish wait is dropped, so the menu cannot be reopened over its closing
    // animation.
    if (mHideRequested)
      return;
    
    if (mVisible) {
      Hide(sender);
    }
    else {
      ForceShowMenu();
    }
  }
  
  /// <summary>
  /// Unlike ToggleShowMenu, this does not check mVisible. A call while the menu is shown plays the
  /// appear track and sound again and reactivates the selection.
  /// </summary>
  public void ForceShowMenu()
  {
    if (mHideRequested)
      return;
    
    mVisible = true;
    anim.PlayTrack(kTrackAppear);
    SFX.Play("menu_open");
    if (SelectionUI.Inst != null)
      SelectionUI.Inst[SelectionUI.Index.Menu].ActivateMenuSelection(mSelectInfos);
  }
    
  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    sInst = this;
  }

  UIButtonInfo[] mButtons;
  SelectableButtonInfo[] mSelectInfos;

  // The menu from its prefab; clicking an option button toggles its setting.
  void Start()
  {
    anim = AnimUtil.AddChild(gameObject, optionsPrefab);
    // The click delegates below capture these locals, so each delegate acts on its own button.
    UIButtonInfo audio, music, tutorials, graphics, controls, sensitivity, back, cont, quit, more;
    SelectableButtonInfo sAudio, sMusic, sTutorials, sGraphics, sControls, sSensitivity, sBack, sCont, sQuit, sMore;
    SetUpOptionsButtons(anim, out mButtons, out mSelectInfos, out audio, out music, out tutorials, out graphics, out controls, out sensitivity,
      out back, out cont, out quit, out more, out sAudio, out sMusic, out sTutorials, out sGraphics, out sControls, out sSensitivity, out sBack, out sCont, out sQuit, out sMore);
    // The same delegate goes to onClick and onClicked, so the button's onClick and Return on its
    // selected entry run the same toggle. Audio and music pass their image layer as the icon list.
    audio.onClick = sAudio.onClicked = delegate { ToggleSoundButton(audio, audio.imgLayer); };
    music.onClick = sMusic.onClicked = delegate { ToggleMusicButton(music, music.imgLayer); };
    tutorials.onClick = sTutorials.onClicked = delegate { ToggleTutorialButton(tutorials); };
    graphics.onClick = sGraphics.onClicked = delegate { ToggleGraphicButton(graphics); };
    controls.onClick = sControls.onClicked = delegate { ToggleControlButton(controls); };
    sensitivity.onClick = sSensitivity.onClicked = delegate { ToggleSensitivityButton(sensitivity); };
  }
  
  void OnDestroy()
  {
    sInst = null;
  }
  
  void UnloadTexture()
  {
    optionsPrefab = null;
  }
  
  void SetUpOptionsButtons(Anim anim, out UIButtonInfo[] buttons, out SelectableButtonInfo[] selectInfos,
    out UIButtonInfo btn_audio, out UIButtonInfo btn_music, out UIButtonInfo btn_tutorials,
    out UIButtonInfo btn_graphics, out UIButtonInfo btn_controls, out UIButtonInfo btn_sensitivity,
    out UIButtonInfo btn_back, out UIButtonInfo btn_continue,  out UIButtonInfo btn_quit,
    out UIButtonInfo btn_more,
    out SelectableButtonInfo select_btn_audio, out SelectableButtonInfo select_btn_music, out SelectableButtonInfo select_btn_tutorials,
    out SelectableButtonInfo select_btn_graphics, out SelectableButtonInfo select_btn_controls, out SelectableButtonInfo select_btn_sensitivity,
    out SelectableButtonInfo select_btn_back, out SelectableButtonInfo select_btn_continue, out SelectableButtonInfo select_btn_quit,
    out SelectableButtonInfo select_btn_more
    )
  {
    // Each button starts with the image path for the current saved value, so the menu matches
    // Options.Inst when first built. Back and continue hide the menu when clicked.
    buttons = new UIButtonInfo[] {
      btn_audio = new UIButtonInfo("audio", anim.GetLayer("audio"), anim.GetLayer("audio_over"), delegate { }, "Images/UI/Audio/" + (Options.Inst.soundOn ? "icon_on" : "icon_off")),
      btn_music = new UIButtonInfo("music", anim.GetLayer("music"), anim.GetLayer("music_over"), delegate { }, "Images/UI/Audio/" + (Options.Inst.musicOn ? "icon_on" : "icon_off")),
      btn_tutorials = new UIButtonInfo("tutorials", anim.GetLayer("tutorials"), anim.GetLayer("tutorials_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.tutorialOn ? "On" : "Off")),
      btn_graphics = new UIButtonInfo("graphics", anim.GetLayer("graphics") , anim.GetLayer("graphics_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.mGraphicSetting == GraphicSetting.Low ? "Low" : "High")),
      btn_controls = new UIButtonInfo("controls", anim.GetLayer("controls") , anim.GetLayer("controls_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.reverseControls ? "Right" : "Left")), 
      btn_sensitivity = new UIButtonInfo("sensitivity", anim.GetLayer("sensitivity") , anim.GetLayer("sensitivity_over"), delegate { }, "Images/UI/Sensitivity/" + Options.Inst.sensitivity.ToString()), 
    
      btn_back = new UIButtonInfo("back" , anim.GetLayer("back") , anim.GetLayer("back_over"), delegate { Hide(); }, "Images/UI/Options/back_on", "back_on"),
      btn_continue = new UIButtonInfo("continue" , anim.GetLayer("continue") , anim.GetLayer("continue_over"), delegate { Hide(); }, "Images/UI/Options/back_on", "back_on"),
      btn_quit = new UIButtonInfo("quit" , anim.GetLayer("quit") , anim.GetLayer("quit_over"), delegate { }, "Images/UI/Options/back_on", "back_on"),
      btn_more = new UIButtonInfo("more" , anim.GetLayer("more") , anim.GetLayer("more_over"), delegate { }, "Images/UI/Options/back_on", "back_on"),
    };
    
    // The six setting entries get no click action here; Start assigns it. Back, continue, quit and
    // more copy their button's onClick. Each entry's collision and exclusion sprites are looked up
    // by path under the menu anim.
    selectInfos = new SelectableButtonInfo[] {
      select_btn_audio = new SelectableButtonInfo(btn_audio.imgLayer, "collision/audio", "exclude/audio"),
      select_btn_music = new SelectableButtonInfo(btn_music.imgLayer, "collision/music", "exclude/music"),
      select_btn_tutorials = new SelectableButtonInfo(btn_tutorials.imgLayer, "collision/tutorials", "exclude/tutorials"),
      select_btn_graphics = new SelectableButtonInfo(btn_graphics.imgLayer, "collision/graphics", "exclude/graphics"),
      select_btn_controls = new SelectableButtonInfo(btn_controls.imgLayer, "collision/controls", "exclude/controls"),
      select_btn_sensitivity = new SelectableButtonInfo(btn_sensitivity.imgLayer, "collision/sensitivity", "exclude/sensitivity"),
    
      select_btn_back = new SelectableButtonInfo(btn_back.imgLayer, "backCol", "exclude/back", btn_back.onClick),
      select_btn_continue = new SelectableButtonInfo(btn_continue.imgLayer, "continueCol", "exclude/back", btn_continue.onClick),
      select_btn_quit = new SelectableButtonInfo(btn_quit.imgLayer, "quitCol", "exclude/back", btn_quit.onClick),
      select_btn_more = new SelectableButtonInfo(btn_more.imgLayer, "moreCol", "exclude/back", btn_more.onClick),
    };
    
    // The down links run audio, music, tutorials, graphics, controls, sensitivity, more, quit,
    // continue, back and then wrap to audio, and the up links below run the same ring backwards.
    // Left and right stay null, so those arrow keys select nothing here.
    select_btn_audio.down = select_btn_music;
    select_btn_music.down = select_btn_tutorials;
    select_btn_tutorials.down = select_btn_graphics;
    select_btn_graphics.down = select_btn_controls;
    select_btn_controls.down = select_btn_sensitivity;
    select_btn_sensitivity.down = select_btn_more;
    select_btn_more.down = select_btn_quit;
    select_btn_quit.down = select_btn_continue;
    select_btn_continue.down = select_btn_back;
    select_btn_back.down = select_btn_audio;
    
    select_btn_back.up = select_btn_continue;
    select_btn_continue.up = select_btn_quit;
    select_btn_quit.up = select_btn_more;
    select_btn_more.up = select_btn_sensitivity;
    select_btn_sensitivity.up = select_btn_controls;
    select_btn_controls.up = select_btn_graphics;
    select_btn_graphics.up = select_btn_tutorials;
    select_btn_tutorials.up = select_btn_music;
    select_btn_music.up = select_btn_audio;
    select_btn_audio.up = select_btn_back;
  }  
  
  void ShowSprite(Sprite sprite, bool show)
  {
    if (sprite != null)
      sprite.render = show;
  }

  // The button shows the image at the path: among the icons, the sprite named like its last part.
  void SetImage(UIButtonInfo btn, AnimLayer icons, string path)
  {
    btn.imagePath = path;
    // With a path ending in "/icon_off", the sprite named icon_off renders and every other sprite
    // hides. If no name matches, none renders. A null icon layer or sprite list only updates
    // imagePath.
    if (icons != null && icons.sprites != null)
      foreach (Sprite sprite in icons.sprites)
        ShowSprite(sprite, path.EndsWith("/" + sprite.name));
  }

  void ToggleSoundButton(UIButtonInfo btn, AnimLayer icons, bool updateTextOnly = false)
  {
    // With updateTextOnly set, the setting is neither flipped nor saved, and only the icon is
    // refreshed from the current value.
    if (!updateTextOnly) {
      Options.Inst.soundOn = !Options.Inst.soundOn;
      Options.Inst.Save();
    }
    SetImage(btn, icons, "Images/UI/Audio/" + (Options.Inst.soundOn ? "icon_on" : "icon_off"));
  }

  void ToggleMusicButton(UIButtonInfo btn, AnimLayer icons, bool updateTextOnly = false)
  {
    if (!updateTextOnly) {
      Options.Inst.musicOn = !Options.Inst.musicOn;
      Options.Inst.Save();
    }
    SetImage(btn, icons, "Images/UI/Audio/" + (Options.Inst.musicOn ? "icon_on" : "icon_off"));
  }

  void ToggleGraphicButton(UIButtonInfo btn, bool updateTextOnly = false)
  {
    // low is read before the change and negated along with it, so the image path follows the newly
    // written setting without reading it back.
    bool low = Options.Inst.mGraphicSetting == GraphicSetting.Low;
    if (!updateTextOnly) {
      Options.Inst.graphicSetting = low ? GraphicSetting.High : GraphicSetting.Low;
      Options.Inst.Save();
      low = !low;
    }
    SetImage(btn, btn.imgLayer, "Images/UI/Options/" + (low ? "Low" : "High"));
  }

  void ToggleTutorialButton(UIButtonInfo btn, bool updateTextOnly = false)
  {
    if (!updateTextOnly) {
      Options.Inst.tutorialOn = !Options.Inst.tutorialOn;
      Options.Inst.Save();
    }
    SetImage(btn, btn.imgLayer, "Images/UI/Options/" + (Options.Inst.tutorialOn ? "On" : "Off"));
  }

  void ToggleControlButton(UIButtonInfo btn, bool updateTextOnly = false)
  {
    if (!updateTextOnly) {
      Options.Inst.reverseControls = !Options.Inst.reverseControls;
      Options.Inst.Save();
    }
    SetImage(btn, btn.imgLayer, "Images/UI/Options/" + (Options.Inst.reverseControls ? "Right" : "Left"));
  }

  // Low, Medium, High, then Low again.
  void ToggleSensitivityButton(UIButtonInfo btn, bool updateTextOnly = false)
  {
    if (!updateTextOnly) {
      // The enum is stepped as an integer modulo three, so value 2 becomes (2 + 1) % 3 = 0.
      Options.Inst.sensitivity = (Sensitivity)(((int)Options.Inst.sensitivity + 1) % 3);
      Options.Inst.Save();
    }
    // The last path part is the enum member's name from ToString, the same as when the button was
    // first built.
    SetImage(btn, btn.imgLayer, "Images/UI/Sensitivity/" + Options.Inst.sensitivity.ToString());
  }
}
