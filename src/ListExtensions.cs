namespace System.Collections.Generic.Extensions
{
	public static class ListExtensions
	{
		// The first element, else the default given.
		public static T GetValueOrDefault<T>(this List<T> list, T defaultValue)
		{
			return list.Count > 0 ? list[0] : defaultValue;
		}
	}
}
