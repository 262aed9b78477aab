using UnityEngine;

// The star count at the top of the screen.
public class StarsBehaviour : MonoBehaviour
{
	public tk2dTextMesh LabelStars;

	void Start()
	{
		ShowStars();
	}

	public void AddStars(int stars)
	{
		Globals.options.StarsCount += stars;
		ShowStars();
	}

	private void ShowStars()
	{
		LabelStars.text = Globals.options.StarsCount.ToString();
		LabelStars.maxChars = LabelStars.text.Length;
		LabelStars.Commit();
	}
}
