/*
 * Forwards this renderer's pre-render callback to the assigned BillboardFX.
 */
using Welvavia;
using UnityEngine;

public class BillboardFXHelper : ReloadableMonoBehaviour
{
  public BillboardFX parent;

  void OnWillRenderObject()
  {
    parent.OnWillRenderObject();
  }
}
