/*
 * The chart of icons that a TextField can draw inline in its text; IconInfo is a whole icon,
 * IconInfoPartial a part of one.
 */
public class IconChart
{
	public class IconInfo
	{
	}

	public class IconInfoPartial
	{
	}
}
