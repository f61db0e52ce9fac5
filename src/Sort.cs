/*
 * Sorting in place: Merge is a stable merge sort by a comes-before test.
 */
using System;

public class Sort
{
	public static void Merge<T>(T[] items, Func<T, T, bool> comesBefore)
	{
		if (items.Length < 2)
		{
			return;
		}
		T[] left = new T[items.Length / 2];
		T[] right = new T[items.Length - left.Length];
		Array.Copy(items, left, left.Length);
		Array.Copy(items, left.Length, right, 0, right.Length);
		Merge(left, comesBefore);
		Merge(right, comesBefore);

		// On a tie the left item goes first, which keeps equal items in their order.
		int l = 0, r = 0;
		for (int i = 0; i < items.Length; ++i)
		{
			if (r == right.Length || (l < left.Length && !comesBefore(right[r], left[l])))
			{
				items[i] = left[l++];
			}
			else
			{
				items[i] = right[r++];
			}
		}
	}
}
