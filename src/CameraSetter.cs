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
    AppManager.Inst.mainCam.Push(attribs);
  }

  public void PopCamera(Dispatcher sender)
  {
    AppManager.Inst.mainCam.Pop();
  }

  public void ReplaceCamera(Dispatcher sender)
  {
    AppManager.Inst.mainCam.Replace(attribs);
  }
}
