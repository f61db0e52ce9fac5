/*
 * Keeps one persistent selection object that owns a SelectionFX for each Index. Awake builds each
 * one from its prefab, the indexer reaches them, and TempEnableRendering forwards to all of them.
 */
using UnityEngine;

using System.Collections.Generic;

public class SelectionUI : ReloadableMonoBehaviour
{
  public enum Index
  {
    Menu,
    Arrow
  }

  public static SelectionUI Inst;

  public Anim prefab;
  public Anim arrowPrefab;

  Dictionary<Index, SelectionFX> fx = new Dictionary<Index, SelectionFX>();

  public SelectionFX this[Index index] {
    get {
      // An index whose prefab was null was never added, so reading it throws KeyNotFoundException.
      return fx[index];
    }
  }

  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
    Inst = this;
    AddFX(Index.Menu, prefab);
    AddFX(Index.Arrow, arrowPrefab);
  }

  // A copy of the prefab under this object, moved as a whole by its SelectionFX.
  void AddFX(Index index, Anim animPrefab)
  {
    if (animPrefab == null)
      return;
    // The anim's own transform serves as the mover.
    Anim anim = AnimUtil.AddChild(gameObject, animPrefab);
    SelectionFX selection = anim.gameObject.AddComponent<SelectionFX>();
    selection.Initialize(anim.transform, anim);
    fx[index] = selection;
  }
  
  private void OnDestroy()
  {
    Inst = null;
  }

  public void TempEnableRendering(bool enable)
  {
    foreach (var pair in fx)
      pair.Value.TempEnableRendering(enable);
  }
}
