/*
 * Show fills the four labels, shows the Cancel button only for YES_NO, stores the reply and
 * activates the box. ButtonConfirm and ButtonCancel deactivate it and pass CONFIRM or CANCEL to
 * the stored reply.
 */
using System;
using UnityEngine;

// A message box with an OK button, or Yes and No buttons; the button pressed goes to the callback, which may be null.
public class MessageBoxBehaviour : NorvitiaMonoBehaviour
{
	public enum MSGBOX_TYPE
	{
		OK,
		YES_NO
	}

	public enum MSGBOX_RESULT
	{
		CONFIRM,
		CANCEL
	}

	public tk2dTextMesh LabelHeader;
	public tk2dTextMesh LabelMessage;
	public tk2dTextMesh LabelButtonConfirm;
	public tk2dTextMesh LabelButtonCancel;
	public GameObject GoButtonCancel;

	private Action<MSGBOX_RESULT> callback;

	public void Show(MSGBOX_TYPE type, string message, string confirmText, string cancelText, string header, Action<MSGBOX_RESULT> reply)
	{
		SetLabel(LabelHeader, header);
		SetLabel(LabelMessage, message);
		SetLabel(LabelButtonConfirm, confirmText);
		// The cancel label is set for OK boxes too, so callers pass string.Empty rather than null.
		SetLabel(LabelButtonCancel, cancelText);
		GoButtonCancel.SetActive(type == MSGBOX_TYPE.YES_NO);
		callback = reply;
		trans.gameObject.SetActive(true);
	}

	private void SetLabel(tk2dTextMesh label, string text)
	{
		label.text = text;
		// Text must not be null, since its Length sizes the mesh; maxChars equals the text length
		// so tk2d reserves just enough characters.
		label.maxChars = text.Length;
		label.Commit();
	}

	public void ButtonConfirm()
	{
		Close(MSGBOX_RESULT.CONFIRM);
	}

	public void ButtonCancel()
	{
		Close(MSGBOX_RESULT.CANCEL);
	}

	private void Close(MSGBOX_RESULT result)
	{
		trans.gameObject.SetActive(false);
		// The reply is cleared before it runs, so a reply that calls Show again keeps its new
		// callback, and a second press calls nothing.
		Action<MSGBOX_RESULT> reply = callback;
		callback = null;
		if (reply != null)
		{
			reply(result);
		}
	}
}
