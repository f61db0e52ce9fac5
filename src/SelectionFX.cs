/*
 * Draws a selection cursor that slides to a target sprite and frames it with four corner brackets.
 * MoveTo places the brackets from the target's collision bounds and tweens the mover to the
 * sprite's center, while ChangeState switches between Gone, Moving and Idle. For menus,
 * ActivateMenuSelection runs MenuFocus each frame to pick the selected entry from requests and
 * arrow keys. DeactivateMenuSelection stops that loop and restores the entries' layers. Initialize
 * must run before any of these, since they use the anim, mover and brackets it sets.
 */
using UnityEngine;

using System;
using System.Linq;

public partial class SelectionFX : ReloadableMonoBehaviour
{
  const int kTrackAppear = 0;
  const int kTrackPulse = 1;
  const int kTrackLoop = 2;
  const int kTrackVanish = 3;

  Anim mAnim;
  Transform mMover;
  
  public Delegates.Action<SelectableButtonInfo> onMove;
  
  public enum State
  {
    Gone, Moving, Idle
  }
  
  /// <summary>
  /// Starts as Gone, the enum's first value; ChangeState ignores a change to the current state.
  /// </summary>
  State mState;
  
  Sprite mSpriteTarget;
  SpriteBatch mSpriteTargetBatch;
  AnimLayer mCursor;
    
  Sprite bracketdownright;
  Sprite bracketdownleft;
  Sprite bracketupright;
  Sprite bracketupleft;

  public void Initialize(Transform mover, Anim anim)
  {
    mAnim = anim;
    mMover = mover;
    
    mCursor = anim.GetLayer("frame");
    
    bracketdownright = anim.GetSpriteFromAnimation("bracketdownright");
    bracketdownleft = anim.GetSpriteFromAnimation("bracketdownleft");
    bracketupright = anim.GetSpriteFromAnimation("bracketupright");
    bracketupleft = anim.GetSpriteFromAnimation("bracketupleft");
  }
  
  CoroutineHandle appearSequence;
  CoroutineHandle disappearSequence;
  CoroutineHandle movingSequence;
  
  bool mAllowLoop;
  
  public void MoveTo(Sprite sprite, Vector3 sizeAdjust)
  {
    // Outside menu navigation, an Idle cursor does not move; it only forgets its target.
    if (isForMenuNavigation || mState != State.Idle) {
      if (sprite != null) {
        mSpriteTarget = sprite;
        
        if (sprite != null) {
          var r = sprite.collisionBounds;
          
          // The brackets sit at the corners of the collision bounds: a width of 100 and a height
          // of 40 put them at (±50, ±20).
          bracketdownleft.transform.localPosition = new Vector3(-r.width / 2, -r.height / 2, 0);
          bracketupleft.transform.localPosition = new Vector3(-r.width / 2, r.height / 2, 0);
          bracketdownright.transform.localPosition = new Vector3(r.width / 2, -r.height / 2, 0);
          bracketupright.transform.localPosition = new Vector3(r.width / 2, r.height / 2, 0);
        }
        
        // Cancelling every running sequence first leaves the new tween as the only one driving the
        // mover.
        if (movingSequence != null) {
          movingSequence.Cancel();
          movingSequence = null;
        }
        
        if (appearSequence != null) {
          appearSequence.Cancel();
          appearSequence = null;
        }
        
        if (disappearSequence != null) {
          disappearSequence.Cancel();
          disappearSequence = null;
        }
        
        // During menu navigation, MenuFocus itself reaches MoveTo through OnBeginSelected, so
        // cancelling the menu sequence at that point would stop the loop that is calling it.
        if (mActiveMenuSequence != null && !isForMenuNavigation) {
          mActiveMenuSequence.Cancel();
          mActiveMenuSequence = null;
        }
        
        var mydir = new Vector3(1, 1, 0);
        var curdir = new Vector3(1, 1, 0);
        
        // Each axis becomes -1 when the cursor layer is flipped, mirroring the target: with flipX,
        // a center of (10, 5) becomes (-10, 5).
        if (mCursor.sprite != null) {
          curdir.x = mCursor.flipX ? -1 : 1;
          curdir.y = mCursor.flipY ? -1 : 1;
        }
        
        mAnim.PlayTrack(kTrackAppear);
        mAnim.PlayTrack(kTrackLoop);
        
        var overlay = mAnim.GetOverlay("appear");
        if (overlay != null)
          overlay.layer.pos = mMover.position + new Vector3(0, 0, -30);
        
        movingSequence = Game.TransitionPx(mMover, 
          Vector3.Scale(sprite.center + sizeAdjust, new Vector3(mydir.x * curdir.x, mydir.y * curdir.y, 1)), 
          0.05f, Time.deltaTime, delegate {
          movingSequence = null;
        });
      }
      else {
        // A null target stops every sequence except the menu one and plays the vanish track.
        if (appearSequence != null) {
          appearSequence.Cancel();
          appearSequence = null;
        }
        
        if (disappearSequence != null) {
          disappearSequence.Cancel();
          disappearSequence = null;
        }
        
        if (movingSequence != null) {
          movingSequence.Cancel();
          movingSequence = null;
        }
        
        mSpriteTarget = null;
        
        
        mAnim.PlayTrack(kTrackVanish);
      }
    } else {
        mSpriteTarget = null;
    }
  }
  
  public void Hide()
  {
    ChangeState(State.Gone);
  }
  
  public void Show()
  {
    ChangeState(State.Moving);
  }
  
  public void SetAllowLoop(bool allow)
  {
    mAllowLoop = allow;
  }
  
  internal bool isForMenuNavigation;
  CoroutineHandle mActiveMenuSequence;
  
  SelectableButtonInfo[] curInfos;
  
  SelectableButtonInfo mRequestedNextTargetInfo;
  
  public void ActivateMenuSelection(SelectableButtonInfo[] info, SelectableButtonInfo initial = null)
  {
    // A running menu sequence is cancelled before the new one replaces it, so only one MenuFocus
    // loop reads the keys.
    if (mActiveMenuSequence != null) {
      mActiveMenuSequence.Cancel();
    }

    isForMenuNavigation = true;
    curInfos = info;
    mActiveMenuSequence = CoroutineHandle.Run(MenuFocus(info, initial));
    
    mMover.gameObject.SetActive(true);
    ChangeState(State.Idle);
  }
  
  SelectableButtonInfo activeInfo;
  
  /// <summary>
  /// Layers are restored only when a menu sequence was running, and the clicked entry's layer is
  /// hidden instead of restored. curInfos and the navigation flag are reset in every case.
  /// </summary>
  public void DeactivateMenuSelection(SelectableButtonInfo clicked = null)
  {
    if (mActiveMenuSequence != null) {
      mActiveMenuSequence.Cancel();
      mActiveMenuSequence = null;
      
      if (curInfos != null) {
        foreach (var info in curInfos) {
          if (info != clicked)
            OnEndSelected(info);
          else
            info.layer.visible = false;
        }
      }
      
      mMover.gameObject.SetActive(false);
      ChangeState(State.Gone);
    }
    
    curInfos = null;
    isForMenuNavigation = false;
  }
  
  public void ChangeMenuSelection(SelectableButtonInfo next)
  {
    // MenuFocus picks up the request on its next frame, ahead of any arrow key.
    mRequestedNextTargetInfo = next;
  }
  
  // Selects the initial button (else the first), then each frame the one asked for by
  // ChangeMenuSelection or by the arrow keys from the selected one; Return clicks the selected one.
  System.Collections.IEnumerator MenuFocus(SelectableButtonInfo[] infos, SelectableButtonInfo initial)
  {
    mRequestedNextTargetInfo = initial ?? (infos.Length > 0 ? infos[0] : null);
    while (true) {
      // Each request is read and cleared in the same frame, so it is applied once. An arrow toward
      // a null neighbour leaves the selection unchanged.
      var next = mRequestedNextTargetInfo;
      mRequestedNextTargetInfo = null;
      if (next == null && activeInfo != null) {
        if (Input.GetKeyDown(KeyCode.UpArrow))
          next = activeInfo.up;
        else if (Input.GetKeyDown(KeyCode.DownArrow))
          next = activeInfo.down;
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
          next = activeInfo.left;
        else if (Input.GetKeyDown(KeyCode.RightArrow))
          next = activeInfo.right;
        else if (Input.GetKeyDown(KeyCode.Return) && activeInfo.onClicked != null)
          activeInfo.onClicked();
      }
      if (next != null && next != activeInfo) {
        // The old entry is restored first, and then the new one becomes activeInfo.
        OnEndSelected(activeInfo);
        OnBeginSelected(next);
      }
      yield return null;
    }
  }
  
  
  private void OnBeginSelected(SelectableButtonInfo info)
  {
    bool hasPrev = activeInfo != null;
    SelectableButtonInfo prev = activeInfo;
    activeInfo = info;
    
    // The entry's layer is moved to the mover's position, offset by -30 on z.
    info.layer.pos = mMover.position + new Vector3(0, 0, -30);
    
    MoveTo(info.layer.sprite, Vector3.zero);
    if (info.pressOverlayTrack >= 0) {
      info.pressOverlay = mAnim.PlayTrack(info.pressOverlayTrack);
      if (info.pressOverlay != null) {
        // The press overlay is attached to the entry's layer with a z offset of -30.
        info.pressOverlay.layer.pos = new Vector3(0, 0, -30);
        info.pressOverlay.layer.parentLayer = info.layer;
      }
    }
    
    if (info.releaseOverlayTrack >= 0)
      info.releaseOverlay = mAnim.PlayTrack(info.releaseOverlayTrack);
    
    if (isForMenuNavigation && onMove != null && hasPrev && prev != info) {
    Debug.LogWarning("FIRING an OnMove event from: " + prev.layer.name + " => to " + info.layer.name);
      onMove(prev);
    }
  }
  
  void OnEndSelected(SelectableButtonInfo info)
  {
    // Undoes OnBeginSelected: the layer shows again, the overlays hide and detach, and activeInfo
    // is cleared. A null entry does nothing.
    if (info != null) {
      info.layer.visible = true;
      info.layer.parentLayer = null;
      
      if (info.pressOverlay != null) {
        info.pressOverlay.layer.parentLayer = null;
        info.pressOverlay.layer.visible = false;
        info.pressOverlay = null;
      }
      
      if (info.releaseOverlay != null) {
        info.releaseOverlay.layer.parentLayer = null;
        info.releaseOverlay.layer.visible = false;
        info.releaseOverlay = null;
      }

      activeInfo = null;
    }
  }
  
  void ChangeState(State to)
  {
    if (to == mState)
      return;
    mState = to;
    
    switch (mState) {
      case State.Gone:
        // Gone plays the vanish track through MoveTo with a null target, while Moving below aims
        // again at the last target.
        MoveTo(null, Vector3.zero);
        OnEndSelected(activeInfo);
        break;
      case State.Moving:
        OnEndSelected(activeInfo);
        MoveTo(mSpriteTarget, Vector3.zero);
        break;
      case State.Idle:
        OnEndSelected(activeInfo);
        break;
    }
  }
  
  public void Refresh()
  {
    ChangeState(mState);
  }
  
  int mTempDisableCount;
  bool mWasVisible;

  public void TempEnableRendering(bool enable)
  {
    // Disables nest. The first disable saves the active state and deactivates, and only the enable
    // that brings the count back to zero restores it, so two disables followed by one enable stay
    // hidden.
    if (enable) {
      mTempDisableCount--;
      if (mTempDisableCount == 0) {
        gameObject.SetActive(mWasVisible);
        Refresh();
      }
    }
    else {
      mTempDisableCount++;
      if (mTempDisableCount == 1) {
        mWasVisible = gameObject.activeSelf;
        gameObject.SetActive(false);
      }
    }
  }
}
