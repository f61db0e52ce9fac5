/*
 * Keeps one scene-wide instance holding a lookup from material and integer pairs to materials. Any
 * later copy destroys its GameObject in Awake, and OnDestroy clears Inst only for the registered
 * instance.
 */
using Welvavia;
using System.Collections.Generic;
using UnityEngine;

public class BatchManager : MonoBehaviour
{
  // Inspector settings
  public static BatchManager Inst;
  public bool enableMaterialBatching;

  public Dictionary<KeyValuePair<Material, int>, Material> mutableMaterialLookup;

  // Use this for initialization
  void Awake()
  {
    if (Inst != null)
    {
      DestroyImmediate(gameObject);
      return;
    }

    Inst = this;

    mutableMaterialLookup =
      new Dictionary<KeyValuePair<Material, int>, Material>();
  }

  void OnDestroy()
  {
    if (Inst == this)
      Inst = null;
  }
}
