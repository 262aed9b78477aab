/*
 * Small helpers: a dictionary read that gives an empty string for a null dictionary, a missing key
 * or a null value, and Transform setters that change localPosition while keeping its z, or its x
 * and z.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvitia
{
	public static class DictionaryExtensions
	{
		public static string getString(this Dictionary<string, object> dict, string key)
		{
			object value;
			if (dict != null && dict.TryGetValue(key, out value) && value != null)
			{
				return value.ToString();
			}
			return string.Empty;
		}
	}
}

public static class TransformExtensions
{
	public static void SetWithCurrentZ(this Transform t, Vector3 position)
	{
		t.localPosition = new Vector3(position.x, position.y, t.localPosition.z);
	}

	public static void SetY(this Transform t, float y)
	{
		t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
	}
}
