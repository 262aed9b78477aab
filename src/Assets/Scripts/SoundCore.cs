using UnityEngine;

// The game's sound clips.
public class SoundCore : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; a clip not assigned there stays null.
	/// </summary>
	public AudioClip SoundTileMatch;
	public AudioClip SoundStar;
	public AudioClip SoundGotStar;
}
