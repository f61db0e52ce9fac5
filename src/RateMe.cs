/*
 * Declares native rating-prompt functions linked from the app binary through __Internal;
 * Initialize only reports an app launch to that native side.
 */
using System.Runtime.InteropServices;

public class RateMe
{
    public static void Initialize()
    {
        RM_AppLaunched();
    }

    [DllImport("__Internal")]
    public static extern void RM_AppLaunched();

    [DllImport("__Internal")]
    public static extern void RM_Pause( bool pause );

    [DllImport("__Internal")]
    public static extern bool RM_DidSignificantEvent();

    [DllImport("__Internal")]
    public static extern bool RM_IsRating();

	[DllImport ("__Internal")]
	public static extern void RM_RateNow();
}
