/*
 * Sets the CordyCamera instance to its attribs when a signal calls ApplyAttribs.
 */
using UnityEngine;

public class CameraFX : ReloadableMonoBehaviour
{
  public CordyCamera.Attribs attribs;
  
  public void ApplyAttribs(Dispatcher sender)
  {
    CordyCamera.Inst.SetAttrib(attribs);
  }
}
