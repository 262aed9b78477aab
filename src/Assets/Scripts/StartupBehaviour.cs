using UnityEngine;

// The panel that shows when no board is being played.
public class StartupBehaviour : MonoBehaviour
{
	public tk2dTextMesh LabelTitle;
	public tk2dTextMesh LabelVersion;

	public void Setup()
	{
		LabelTitle.text = Globals.GAMENAME;
		LabelTitle.maxChars = LabelTitle.text.Length;
		LabelTitle.Commit();

		LabelVersion.text = Globals.VERSION;
		LabelVersion.maxChars = LabelVersion.text.Length;
		LabelVersion.Commit();
	}
}
