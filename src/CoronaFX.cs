/*
 * Drives the child legacy particle emitters: they are disabled in Awake and switched together by
 * Enable. Each frame they get a world velocity of the root's local position minus 14.4 in z and a
 * random local velocity of 8 to 16 along -x. The object registers with FlareMgr while alive, and
 * on destroy it destroys and removes every material in BatchManager's lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using Welvavia;

public class CoronaFX : ReloadableMonoBehaviour
{
  ParticleEmitter[] mEmitters;
  Transform mRoot;

  void Awake()
  {
    foreach (var e in GetComponentsInChildren<ParticleEmitter>())
      e.enabled = false;
  }

  void Update()
  {
    if (mRoot != null)
    {
      foreach (var e in mEmitters)
      {
        e.worldVelocity = mRoot.localPosition - 14.4f * Vector3.forward;
        var angle       = 0.0f;
        var v           = new Vector3(-Mathf.Cos(Mathf.Deg2Rad * angle),
                                      -Mathf.Sin(Mathf.Deg2Rad * angle),
                                      0);
        e.localVelocity = Random.Range(8, 17) * v;
      }
    }
  }

  void Start()
  {
    mEmitters = GetComponentsInChildren<ParticleEmitter>();
    mRoot = transform.root;
    if (FlareMgr.Inst != null)
      FlareMgr.Inst.RegisterFlare(this);
  }

  void OnDestroy()
  {
    if (FlareMgr.Inst != null)
      FlareMgr.Inst.UnregisterFlare(this);
    Dictionary<KeyValuePair<Material, int>, Material> lookup = BatchManager.Inst.mutableMaterialLookup;
    // Keys are copied first because the dictionary cannot change while it is being enumerated.
    List<KeyValuePair<Material, int>> keys = new List<KeyValuePair<Material, int>>();

    foreach (var i in lookup.Keys)
    {
      keys.Add(i);
    }

    foreach (var k in keys)
    {
      Destroy(lookup[k]);
      lookup.Remove(k);
    }
  }

  public void Enable(bool flag)
  {
    foreach (var e in mEmitters)
      e.enabled = flag;
  }
}
