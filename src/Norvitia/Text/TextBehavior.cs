using UnityEngine;

// A label whose text is the localized text of its key; it follows the language.
public class TextBehavior : MonoBehaviour
{
	public string TextKey = string.Empty;
	public tk2dTextMesh TextMesh;

	void Awake()
	{
		if (TextMesh == null)
		{
			TextMesh = GetComponent<tk2dTextMesh>();
		}
		Globals.ListLocalizeText.Add(this);
		SetLocalizedText();
	}

	void OnDestroy()
	{
		Globals.ListLocalizeText.Remove(this);
	}

	public void SetLocalizedText()
	{
		TextMesh.text = Globals.textManager.GetText(TextKey);
		TextMesh.maxChars = TextMesh.text.Length;
		TextMesh.Commit();
	}
}
