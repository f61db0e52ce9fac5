/*
 * Where the player stands on the world map: the number of the location (world) it is at, and
 * which locations of the tree are complete.
 */
public static class MyLair
{
	public class Location
	{
		public bool complete;
	}

	public static int locationNumber;
	public static Location[] tree = { new Location(), new Location(), new Location(), new Location(), new Location(), new Location(), new Location(), new Location() };
}
