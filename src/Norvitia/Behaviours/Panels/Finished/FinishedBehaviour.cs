/*
 * Shows the level-finished result by writing the last time and two labels to text meshes, then
 * popping in each earned star one after another. Show fills a queue of star sprites and schedules
 * ProcessStar after one second. ProcessStar tweens the star at the head of the queue and removes
 * it. When that star's scale tween completes, TweenComplete runs ProcessStar for the next star and
 * plays the star sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishedBehaviour : MonoBehaviour 
{
	public tk2dBaseSprite StarCompleted1;
	public tk2dBaseSprite StarCompleted2;
	public tk2dBaseSprite StarCompleted3;
	public tk2dTextMesh LabelTime;
	public tk2dTextMesh LabelLastStar;
	public tk2dTextMesh TextTime;
	public tk2dTextMesh TextTimeShadow;

	/// <summary>
	/// Stars still to animate. Show refills it, and ProcessStar empties it from the front.
	/// </summary>
	List<tk2dBaseSprite> ListStars = new List<tk2dBaseSprite>();

	public void Show(bool[] newStars) 
	{
		// All three stars start hidden, so only earned stars appear, through ProcessStar.
		StarCompleted1.gameObject.SetActive(false);
		StarCompleted2.gameObject.SetActive(false);
		StarCompleted3.gameObject.SetActive(false);

		// Minutes and seconds are both truncated: 125.7 gives (int)2 and (int)5, which shows as
		// 02:05.
		TextTime.text = string.Format("{0:00}:{1:00}", (int)(SceneMain.Instance.TheBoard.LastSetTime / 60), (int)(SceneMain.Instance.TheBoard.LastSetTime % 60));
		TextTime.Commit();
		TextTimeShadow.text = TextTime.text;
		TextTimeShadow.Commit();


		var timeInSeconds = SceneMain.Instance.TheBoard.StarTime;

		var textTime = Globals.textManager.GetText("no hint",string.Empty) + "\n" + string.Format("{0:00}:{1:00}",timeInSeconds / 60, timeInSeconds % 60);
		LabelTime.text = textTime;
		LabelTime.maxChars = textTime.Length;
		LabelTime.Commit();


		LabelLastStar.text = Globals.textManager.GetText("no hint",string.Empty) + "\n" + Globals.textManager.GetText("shuffle",string.Empty);
		LabelLastStar.maxChars = LabelLastStar.text.Length;
		LabelLastStar.Commit();

		ListStars.Clear();
		// newStars needs at least three entries, and index i maps to StarCompleted(i+1).
		if(newStars[0]) 
		{
			ListStars.Add(StarCompleted1);
		}

		if (newStars[1])
		{
			ListStars.Add(StarCompleted2);
		}

		if (newStars[2])
		{
			ListStars.Add(StarCompleted3);
		}

		Invoke("ProcessStar", 1.0f);
	}

	public void ProcessStar()
	{
		if(ListStars.Count > 0)
		{
			// The star starts transparent at double size, then both tweens run for 0.5 s to full
			// opacity and scale 1.
			ListStars[0].color = new Color(1,1,1,0);
			ListStars[0].transform.localScale = new Vector3(2,2,2);
			ListStars[0].gameObject.SetActive(true);
			Go.to(ListStars[0].transform, 0.5f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.ExpoIn).onComplete(TweenComplete));
			Go.to(ListStars[0], 0.5f, new GoTweenConfig().colorProp("color", Color.white).setEaseType(GoEaseType.Linear));

			ListStars.RemoveAt(0);
		}
	}

	public void TweenComplete(AbstractGoTween at) 
	{
		ProcessStar();
		// The sound plays after every star, including the last, because ProcessStar does nothing
		// on an empty queue.
		SceneMain.Instance.PlaySoundClip(SceneMain.Instance.TheSoundCore.SoundGotStar, false);
	}
}
