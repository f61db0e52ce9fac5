using UnityEngine;


public class AndroidSystemCallHandler : ReloadableMonoBehaviour
{
    // Delegates
    public Delegates.Action onBackButton;
    public Delegates.Action onMenuButton;

    // Singleton instance
    private static AndroidSystemCallHandler sInst;


    void Update()
    {
    }
}
