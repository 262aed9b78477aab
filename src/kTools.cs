/*
 * Static helpers for inclusive random integers and rounding vector components.
 */
using UnityEngine;

public static class kTools
{
	public static int Random( int minInclusive, int maxInclusive )
	{
		// The int Range excludes its maximum, so adding 1 makes Random(1, 6) return 1 through 6.
		return UnityEngine.Random.Range( minInclusive, maxInclusive + 1);
	}
	
	public static Vector3 RoundToIntVector3( Vector3 org )
	{
		return new Vector3( Mathf.RoundToInt( org.x ), Mathf.RoundToInt( org.y ), Mathf.RoundToInt( org.z ) );
	}
	
	public static Vector4 RoundToIntVector4( Vector4 org )
	{
		return new Vector4( Mathf.RoundToInt( org.x ), Mathf.RoundToInt( org.y ), Mathf.RoundToInt( org.z ), Mathf.RoundToInt( org.w ) );
	}
}
