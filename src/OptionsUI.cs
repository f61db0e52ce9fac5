using UnityEngine;

public class OptionsUI : ReloadableMonoBehaviour
{
  const int kTrackAppear = 0;
  const int kTrackPulse = 1;
  const int kTrackTap = 2;
  const int kTrackRelease = 3;
  const int kTrackVanish = 4;
  
  public Anim optionsPrefab;

  Anim anim;
  
  bool mVisible;
  bool mHideRequested;
  
  static OptionsUI sInst;

  public void Hide(Dispatcher sender = null)
  {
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
    UIButtonInfo b1, b2, b3, b4, b5, b6, back, cont, quit, more;
    SelectableButtonInfo s1, s2, s3, s4, s5, s6, sBack, sCont, sQuit, sMore;
    SetUpOptionsButtons(anim, out mButtons, out mSelectInfos, out b1, out b2, out b3, out b4, out b5, out b6,
      out back, out cont, out quit, out more, out s1, out s2, out s3, out s4, out s5, out s6, out sBack, out sCont, out sQuit, out sMore);
    b1.onClick = s1.onClicked = delegate { ToggleSoundButton(b1, b1.imgLayer); };
    b2.onClick = s2.onClicked = delegate { ToggleMusicButton(b2, b2.imgLayer); };
    b3.onClick = s3.onClicked = delegate { ToggleTutorialButton(b3); };
    b4.onClick = s4.onClicked = delegate { ToggleGraphicButton(b4); };
    b5.onClick = s5.onClicked = delegate { ToggleControlButton(b5); };
    b6.onClick = s6.onClicked = delegate { ToggleSensitivityButton(b6); };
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
    out UIButtonInfo btn_1, out UIButtonInfo btn_2, out UIButtonInfo btn_3,
    out UIButtonInfo btn_4, out UIButtonInfo btn_5, out UIButtonInfo btn_6,
    out UIButtonInfo btn_back, out UIButtonInfo btn_continue,  out UIButtonInfo btn_quit,
    out UIButtonInfo btn_more,
    out SelectableButtonInfo select_btn_1, out SelectableButtonInfo select_btn_2, out SelectableButtonInfo select_btn_3,
    out SelectableButtonInfo select_btn_4, out SelectableButtonInfo select_btn_5, out SelectableButtonInfo select_btn_6,
    out SelectableButtonInfo select_btn_back, out SelectableButtonInfo select_btn_continue, out SelectableButtonInfo select_btn_quit,
    out SelectableButtonInfo select_btn_more
    )
  {
    buttons = new UIButtonInfo[] {
      btn_1 = new UIButtonInfo("audio", anim.GetLayer("audio"), anim.GetLayer("audio_over"), delegate { }, "Images/UI/Audio/" + (Options.Inst.soundOn ? "icon_on" : "icon_off")),
      btn_2 = new UIButtonInfo("music", anim.GetLayer("music"), anim.GetLayer("music_over"), delegate { }, "Images/UI/Audio/" + (Options.Inst.musicOn ? "icon_on" : "icon_off")),
      btn_3 = new UIButtonInfo("tutorials", anim.GetLayer("tutorials"), anim.GetLayer("tutorials_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.tutorialOn ? "On" : "Off")),
      btn_4 = new UIButtonInfo("graphics", anim.GetLayer("graphics") , anim.GetLayer("graphics_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.mGraphicSetting == GraphicSetting.Low ? "Low" : "High")),
      btn_5 = new UIButtonInfo("controls", anim.GetLayer("controls") , anim.GetLayer("controls_over"), delegate { }, "Images/UI/Options/" + (Options.Inst.reverseControls ? "Right" : "Left")), 
      btn_6 = new UIButtonInfo("sensitivity", anim.GetLayer("sensitivity") , anim.GetLayer("sensitivity_over"), delegate { }, "Images/UI/Sensitivity/" + Options.Inst.sensitivity.ToString()), 
    
      btn_back = new UIButtonInfo("back" , anim.GetLayer("back") , anim.GetLayer("back_over"), delegate { Hide(); }, "Images/UI/Options/back_on", "back_on"),
      btn_continue = new UIButtonInfo("continue" , anim.GetLayer("continue") , anim.GetLayer("continue_over"), delegate { Hide(); }, "Images/UI/Options/back_on", "back_on"),
      btn_quit = new UIButtonInfo("quit" , anim.GetLayer("quit") , anim.GetLayer("quit_over"), delegate { }, "Images/UI/Options/back_on", "back_on"),
      btn_more = new UIButtonInfo("more" , anim.GetLayer("more") , anim.GetLayer("more_over"), delegate { }, "Images/UI/Options/back_on", "back_on"),
    };
    
    selectInfos = new SelectableButtonInfo[] {
      select_btn_1 = new SelectableButtonInfo(btn_1.imgLayer, "collision/audio", "exclude/audio"),
      select_btn_2 = new SelectableButtonInfo(btn_2.imgLayer, "collision/music", "exclude/music"),
      select_btn_3 = new SelectableButtonInfo(btn_3.imgLayer, "collision/tutorials", "exclude/tutorials"),
      select_btn_4 = new SelectableButtonInfo(btn_4.imgLayer, "collision/graphics", "exclude/graphics"),
      select_btn_5 = new SelectableButtonInfo(btn_5.imgLayer, "collision/controls", "exclude/controls"),
      select_btn_6 = new SelectableButtonInfo(btn_6.imgLayer, "collision/sensitivity", "exclude/sensitivity"),
    
      select_btn_back = new SelectableButtonInfo(btn_back.imgLayer, "backCol", "exclude/back", btn_back.onClick),
      select_btn_continue = new SelectableButtonInfo(btn_continue.imgLayer, "continueCol", "exclude/back", btn_continue.onClick),
      select_btn_quit = new SelectableButtonInfo(btn_quit.imgLayer, "quitCol", "exclude/back", btn_quit.onClick),
      select_btn_more = new SelectableButtonInfo(btn_more.imgLayer, "moreCol", "exclude/back", btn_more.onClick),
    };
    
    select_btn_1.down = select_btn_2;
    select_btn_2.down = select_btn_3;
    select_btn_3.down = select_btn_4;
    select_btn_4.down = select_btn_5;
    select_btn_5.down = select_btn_6;
    select_btn_6.down = select_btn_more;
    select_btn_more.down = select_btn_quit;
    select_btn_quit.down = select_btn_continue;
    select_btn_continue.down = select_btn_back;
    select_btn_back.down = select_btn_1;
    
    select_btn_back.up = select_btn_continue;
    select_btn_continue.up = select_btn_quit;
    select_btn_quit.up = select_btn_more;
    select_btn_more.up = select_btn_6;
    select_btn_6.up = select_btn_5;
    select_btn_5.up = select_btn_4;
    select_btn_4.up = select_btn_3;
    select_btn_3.up = select_btn_2;
    select_btn_2.up = select_btn_1;
    select_btn_1.up = select_btn_back;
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
    if (icons != null && icons.sprites != null)
      foreach (Sprite sprite in icons.sprites)
        ShowSprite(sprite, path.EndsWith("/" + sprite.name));
  }

  void ToggleSoundButton(UIButtonInfo btn, AnimLayer icons, bool updateTextOnly = false)
  {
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
      Options.Inst.sensitivity = (Sensitivity)(((int)Options.Inst.sensitivity + 1) % 3);
      Options.Inst.Save();
    }
    SetImage(btn, btn.imgLayer, "Images/UI/Sensitivity/" + Options.Inst.sensitivity.ToString());
  }
}
