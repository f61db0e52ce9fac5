/*
 * The world map's list of worlds: GetWorld answers a world's status from the sequence's worlds and
 * the saved progress of their levels; activeWorldId names the world being shown.
 */
public class WorldMapLoader
{
	public static WorldMapLoader worldMap = new WorldMapLoader();

	public string activeWorldId;

	public LevelListItem GetWorld(string worldId)
	{
		var seq = WorldMapSequence.Inst;
		var world = seq == null ? null : System.Array.Find(seq.worlds, w => w.worldId == worldId);
		return new LevelListItem(world);
	}
}
