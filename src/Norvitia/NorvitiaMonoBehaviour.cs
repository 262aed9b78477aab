/*
 * Base class whose trans property looks up the Transform once and then reuses it.
 */
using UnityEngine;

public class NorvitiaMonoBehaviour : MonoBehaviour
{
	private Transform cachedTransform;

	public Transform trans
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}
}
