using UnityEngine;


public class AndroidSystemCallHandler : ReloadableMonoBehaviour
{
    // Delegates
    public Delegates.Action onBackButton;
    public Delegates.Action onMenuButton;

    // Singleton instance
    private static AndroidSystemCallHandler sInst;


    void Awake()
    {
        sInst = this;
    }

    // The device's back key comes as Escape, its menu key as Menu.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && onBackButton != null)
            onBackButton();
        if (Input.GetKeyDown(KeyCode.Menu) && onMenuButton != null)
            onMenuButton();
    }
}
