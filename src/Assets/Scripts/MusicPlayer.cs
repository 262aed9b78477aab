/*
 * Plays the music on a loop from Start at the options' music volume; call UpdateVolume after that
 * volume changes.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public AudioSource AudioSourceMusic;

	void Start()
	{
		UpdateVolume();
		AudioSourceMusic.loop = true;
		AudioSourceMusic.Play();
	}

	public void UpdateVolume()
	{
		AudioSourceMusic.volume = Globals.options.MusicVolume;
	}
}
