/*
 * Lets signals push, pop or replace the CordyCamera instance's attributes with this object's
 * attribs; push and pop go through PushAttribs2 and PopAttribs2.
 */
using UnityEngine;
using Welvavia;

public class CameraSetter : ReloadableMonoBehaviour
{
  public CordyCamera.Attribs attribs;

  void Awake()
  {
  }

  public void PushCamera(Dispatcher sender)
  {
    CordyCamera.Inst.PushAttribs2(attribs);
  }

  public void PopCamera(Dispatcher sender)
  {
    CordyCamera.Inst.PopAttribs2(attribs);
  }

  public void ReplaceCamera(Dispatcher sender)
  {
    CordyCamera.Inst.SetAttrib(attribs);
  }
}
