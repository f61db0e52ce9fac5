/*
 * The world map's hold on the rating prompt (RateMe): the first world map counts as a significant
 * event, which may ask for a reminder; a forced pop shows the prompt, whose dialog is up while
 * the native side is rating.
 */
public class RateAppHandle
{
	public static RateAppHandle h = new RateAppHandle();
	public static bool remindReqJustNow;
	static bool sMapInitDone;

	public bool dialog_spawned;

	public static bool dialogVisible
	{
		get { return h.dialog_spawned; }
	}

	public static void ForcePopHit()
	{
		RateMe.RM_RateNow();
		h.dialog_spawned = RateMe.RM_IsRating();
	}

	public static void OnWorldMapInit()
	{
		if (sMapInitDone)
			return;
		sMapInitDone = true;
		remindReqJustNow = RateMe.RM_DidSignificantEvent();
	}
}
