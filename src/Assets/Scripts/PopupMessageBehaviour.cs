/*
 * Queues popup messages and shows them one at a time on the shared popup panel. Show activates the
 * panel and appends an item. Each frame, if no tween sequence is running, Update takes the head of
 * the queue, fills in the label and icon, and builds a sequence that slides in, holds and slides
 * out. The hold is either a fixed delay or a WAIT step. A WAIT step ends only when another message
 * is queued or the app pauses, which makes CheckWaitNextMessage complete it half a second later.
 * OnCompleteTweenSequence then drops the head, and it hides the panel once the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupMessageBehaviour : NorvitiaMonoBehaviour {
    
	public tk2dTextMesh LabelMessage;
	public tk2dBaseSprite SpriteIcon;
	public Transform TransformIcon;
	public bool rotateIcon;
	
	public TweenSequence tweenSequence;
	/// <summary>
	/// Makes sure the coroutine that ends a WAIT hold starts only once per sequence.
	/// OnCompleteTweenSequence clears it.
	/// </summary>
	private bool didResetWaitNextMessage;
	
	public List<PopupMessageItem> ListQueuedMessages = new List<PopupMessageItem>();

	/// <summary>
	/// Pausing the app starts ending a message that is holding on a WAIT step.
	/// </summary>
	private void OnApplicationPause(bool paused) {
		if(paused) {
			CheckWaitNextMessage();
		}
	}

    public void Show(string message, string spriteIcon, bool rotateIcon = false, bool waitUntilNextMessage = false, Goal goal = null) {

		SceneMain.Instance.TransformPanelPopupMessage.gameObject.SetActive(true);

		ListQueuedMessages.Add(new PopupMessageItem(message, spriteIcon, rotateIcon, waitUntilNextMessage, goal));
    }
    
    IEnumerator ThreadCompleteTween() {
		yield return new WaitForSeconds(0.5f);
		
		tweenSequence.TweenComplete(null);
    }
    
    
	void Update(){

		if(ListQueuedMessages.Count != 0){
			if(tweenSequence == null) {
				PopupMessageItem aMessageItem = ListQueuedMessages[0];

				LabelMessage.text = aMessageItem.Message;
				// Sets the character limit to the message length so no message is cut short.
				LabelMessage.maxChars = LabelMessage.text.Length;
				LabelMessage.Commit();
				SpriteIcon.SetSprite(aMessageItem.Icon);
				// Clears any spin left on the icon by the previous message.
				TransformIcon.localRotation = Quaternion.identity;

				rotateIcon = aMessageItem.RotateIcon;

				Vector3 showPosition = new Vector3(0, 0, SceneMain.Instance.TransformPanelPopupMessage.localPosition.z);
				Vector3 hidePosition = SceneMain.POSITION_BOTTOM_SMALL_PANEL_HIDE;
				hidePosition.z = SceneMain.Instance.TransformPanelPopupMessage.localPosition.z;
				
				// Snaps the panel to the hidden position so every message slides in from the
				// bottom.
				SceneMain.Instance.TransformPanelPopupMessage.SetWithCurrentZ(SceneMain.POSITION_BOTTOM_SMALL_PANEL_HIDE);

				tweenSequence = new TweenSequence(SceneMain.Instance.TransformPanelPopupMessage, OnCompleteTweenSequence);
				
				tweenSequence.Add(1,new GoTweenConfig().localPosition(new Vector3(0, 0, SceneMain.Instance.TransformPanelPopupMessage.localPosition.z)).setEaseType(GoEaseType.SineOut));

				if(aMessageItem.WaitUntilNextMessage) {
					// wait until
					TweenItem aWaitTween = new TweenItem(0,null);
					aWaitTween.tweenItemType = TweenItem.TWEENITEM_TYPE.WAIT;
					tweenSequence.AddCustom(aWaitTween);
				} else {
					// A 0.1s move to the position the panel already has, delayed by 2.9s, acts as
					// a hold of about three seconds.
					tweenSequence.Add(0.1f,new GoTweenConfig().localPosition(showPosition).setDelay(2.9f));
				}

				tweenSequence.Add(1,new GoTweenConfig().localPosition(hidePosition).setEaseType(GoEaseType.SineOut));
				tweenSequence.Play();

				// Stars are awarded when the message starts showing, not when it finishes.
				if(aMessageItem.TheGoal != null){
					SceneMain.Instance.TheStarsBehaviour.AddStars(aMessageItem.TheGoal.StarReward);
				}

			} else if(ListQueuedMessages.Count != 1) {

				// Reached only while a sequence is playing and at least one more message is
				// waiting behind it, so a WAIT hold is ended.
				CheckWaitNextMessage();

			}

			if(rotateIcon) {
				if(TransformIcon != null) {
					TransformIcon.Rotate(-Vector3.forward * 360 * Time.deltaTime);	
				}
			}

		}

	}

	private void CheckWaitNextMessage() {
		if(!didResetWaitNextMessage && 
			tweenSequence != null && 
			tweenSequence.currentTweenItem != null && 
			tweenSequence.currentTweenItem.tweenItemType == TweenItem.TWEENITEM_TYPE.WAIT)
		{
			didResetWaitNextMessage = true;

			StartCoroutine(ThreadCompleteTween());
		}
	}
	
	void OnCompleteTweenSequence() {

		// The head stays in the list while it plays, so index 0 is the message that just finished.
		ListQueuedMessages.RemoveAt(0);
		tweenSequence = null;
		didResetWaitNextMessage = false;

		if(ListQueuedMessages.Count == 0) {

			SceneMain.Instance.TransformPanelPopupMessage.gameObject.SetActive(false);
			KxGameSocial.Instance.ReportScore();

		}
	}
}
