/*
 * Helpers on arrays: Append gives a copy of the array with one more item at its end.
 */
using System;

public class ArrayUtils
{
	public static T[] Append<T>(T item, T[] array)
	{
		T[] appended = new T[array.Length + 1];
		Array.Copy(array, appended, array.Length);
		appended[array.Length] = item;
		return appended;
	}
}
