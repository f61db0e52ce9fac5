/*
 * Describes one button for keyboard selection: its layer, its collision and exclusion sprites, its
 * neighbour links, optional overlay tracks and a click action. SelectionFX follows the up, down,
 * left and right links on arrow keys and calls onClicked on Return. AutoConnectSelectables fills
 * any missing links as a ring.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectableButtonInfo
{
  public AnimLayer layer;
  public Sprite collisionSprite;
  public Sprite excludeSprite;
  public SelectableButtonInfo up, up2, down, down2, left, left2, right, right2;
  /// <summary>
  /// -1 means no overlay; SelectionFX plays the track only when the value is zero or more.
  /// </summary>
  public int pressOverlayTrack = -1;
  public int releaseOverlayTrack = -1;
  public Delegates.Action onClicked;
  
  internal AnimLayer.OverlayInfo pressOverlay;
  internal AnimLayer.OverlayInfo releaseOverlay;
  
  public bool selected = false;

  public SelectableButtonInfo()
  {
  }

  // The button's layer, and its collision and exclusion sprites found by their paths under its anim.
  public SelectableButtonInfo(AnimLayer layer_, string collisionPath, string excludePath, Delegates.Action onClicked_ = null)
  {
    layer = layer_;
    collisionSprite = FindSprite(layer_, collisionPath);
    excludeSprite = FindSprite(layer_, excludePath);
    onClicked = onClicked_;
  }

  static Sprite FindSprite(AnimLayer layer, string path)
  {
    // A null layer or anim gives null. The path is relative to the anim's transform, such as
    // "collision/audio".
    Transform t = layer != null && layer.mAnim != null ? layer.mAnim.transform.Find(path) : null;
    return t != null ? t.GetComponent<Sprite>() : null;
  }
    
  public static void AutoConnectSelectables(SelectableButtonInfo[] infos)
  {
    if (infos.Length < 2)
      return;
    
    var next = new Dictionary<SelectableButtonInfo, SelectableButtonInfo>();
    var prev = new Dictionary<SelectableButtonInfo, SelectableButtonInfo>();
    
    for (int i = 0; i < infos.Length; ++i) {
      // Neighbours wrap: with three entries, infos[0] gets next infos[1] and prev infos[2]. Adding
      // Length keeps the index non-negative at i = 0.
      next[infos[i]] = infos[(i + 1) % infos.Length];
      prev[infos[i]] = infos[(i + infos.Length - 1) % infos.Length];
    }
    
    for (int i = 0; i < infos.Length; ++i) {
      var cur = infos[i];
      // Only null links are filled, so links set by hand are kept.
      if (cur.up == null)
        cur.up = prev[cur];
      
      if (cur.up2 == null)
        cur.up2 = next[cur];
      
      if (cur.down == null)
        cur.down = next[cur];
      
      if (cur.down2 == null)
        cur.down2 = prev[cur];
      
      if (cur.left == null)
        cur.left = prev[cur];
      
      if (cur.left2 == null)
        cur.left2 = next[cur];
      
      if (cur.right == null)
        cur.right = next[cur];
      
      if (cur.right2 == null)
        cur.right2 = prev[cur];
    }
  }
}
