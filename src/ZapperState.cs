using UnityEngine;

// The zapper's control settings: its scheme and when a press counts as a tap.
public class ZapperState
{
	public static ZapperState inst = new ZapperState();

	public ZapperControlScheme scheme = ZapperControlScheme.Tapped;
	public ByTimePressedThreshold pressedThreshold = new ByTimePressedThreshold(null, 0.25f, 1);

	// A press shorter than AutoTapTime is a tap; at most maxTaps taps count.
	public class ByTimePressedThreshold
	{
		public MonoBehaviour owner;
		public float AutoTapTime;
		public int maxTaps;

		public ByTimePressedThreshold(MonoBehaviour owner, float autoTapTime, int maxTaps)
		{
			this.owner = owner;
			AutoTapTime = autoTapTime;
			this.maxTaps = maxTaps;
		}
	}
}
