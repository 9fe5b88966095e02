/*
 * Static helpers: a stable sort, activation of a whole transform tree, rect building and blending,
 * and the system language code.
 */
using UnityEngine;
using System.Collections.Generic;

public class Helpers
{
	/// <summary>Insertion sort: items that compare equal keep their order.</summary>
	public static void StableSort<T>(T[] array, IComparer<T> comparer)
	{
		for(int i = 1; i < array.Length; i++)
		{
			T item = array[i];
			int j = i - 1;
			// The strict > stops at an equal item, so [2a, 1, 2b] sorts to [1, 2a, 2b].
			while(j >= 0 && comparer.Compare(array[j], item) > 0)
			{
				array[j + 1] = array[j];
				j--;
			}
			array[j + 1] = item;
		}
	}

	public static void ActivateWithChildren(Transform t, bool active)
	{
		// The parent is set first, then the recursion gives every descendant the same flag.
		t.gameObject.active = active;
		foreach(Transform child in t)
			ActivateWithChildren(child, active);
	}

	public static Rect Lerp(Rect a, Rect b, float t)
	{
		// Each field is blended on its own: t = 0 gives a, t = 1 gives b.
		return new Rect(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.width, b.width, t), Mathf.Lerp(a.height, b.height, t));
	}

	public static Rect CreateRect(Vector2 pos, Vector2 size)
	{
		return new Rect(pos.x, pos.y, size.x, size.y);
	}

	/// <summary>Two-letter code of the system language, e.g. "en".</summary>
	public static string CurrentLanguageID
	{
		get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
	}
}
