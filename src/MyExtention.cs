/*
 * Returns true when both lists have the same count and each pair at the same index is equal by the
 * type's default comparer.
 */
using System.Collections.Generic;

public static class MyExtention
{
	/// <summary>長さと並びが同じならtrue</summary>
	public static bool ListEqual<T>(List<T> a, List<T> b)
	{
		if (a.Count != b.Count)
		{
			return false;
		}
		for (int i = 0; i < a.Count; i++)
		{
			if (!EqualityComparer<T>.Default.Equals(a[i], b[i]))
			{
				return false;
			}
		}
		return true;
	}
}
