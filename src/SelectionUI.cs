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
      return fx[index];
    }
  }

  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
    Inst = this;
  }
  
  private void OnDestroy()
  {
    Inst = null;
  }

  public void TempEnableRendering(bool enable)
  {
    foreach (var fx in fx)
      fx.Value.TempEnableRendering(enable);
  }
}
