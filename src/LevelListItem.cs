/*
 * A world's entry in the world map's list: Locked while the world is locked, Completed when every
 * level is completed with everything collected, Imperfect when completed otherwise, else Unlocked.
 */
public class LevelListItem
{
	public enum Status
	{
		Locked,
		Unlocked,
		Completed,
		Imperfect,
	}

	public Status status;

	public LevelListItem(WorldMapWorld world)
	{
		if (world == null || world.locked)
		{
			status = Status.Locked;
			return;
		}
		bool completed = world.levels.Length > 0, perfect = true;
		foreach (var node in world.levels)
		{
			var lsd = GameStatusData.Inst == null ? null : System.Array.Find(GameStatusData.Inst.levelData, l => l.sceneName == node.levelName);
			completed &= lsd != null && lsd.completed;
			perfect &= lsd != null && lsd.collected;
		}
		status = !completed ? Status.Unlocked : perfect ? Status.Completed : Status.Imperfect;
	}
}
