using UnityEngine;
using System.Collections;

public class FpsLabel : MonoBehaviour
{
	public tk2dTextMesh TextFps;

	public float theFrameRate;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float frequency = 0.5f; // The update frequency of the fps
	private int nbDecimal = 1; // How many decimal do you want to display

	public string sFPS = string.Empty;

	void Start()
	{
		StartCoroutine(FPS());
	}

	void Update()
	{
		// Adds this frame's rate scaled by timeScale, so a timeScale of 0 counts as 0 fps.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
	}

	IEnumerator FPS()
	{
		while (true)
		{
			// Update the FPS
			var fps = frames > 0 ? accum / frames : 0;
			theFrameRate = fps;

			// With nbDecimal 1 the format is "f1", e.g. "59.8".
			sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

			accum = 0;
			frames = 0;

			yield return new WaitForSeconds(frequency);
		}
	}
}
