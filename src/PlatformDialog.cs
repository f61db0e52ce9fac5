using UnityEngine;

using System.Runtime.InteropServices;

public class PlatformDialog : ReloadableMonoBehaviour
{
  static PlatformDialog sInst;
  bool mAlertShowing;

  // this class wraps the native calls.
#if UNITY_IPHONE && !UNITY_EDITOR
    [DllImport("__Internal")]
    public static extern void Dialog_Alert(string title, string msg, string btnLabel); 
    
    [DllImport("__Internal")]
    public static extern void Dialog_Confirm(string title, string msg, string confirmLabel, string cancelLabel); 

    [DllImport("__Internal")]
    public static extern int Dialog_Result();
#endif

  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    sInst = this;
  }
  
  void Start()
  {
  }
  
  void OnDestroy()
  {
    sInst = null;
  }
}
