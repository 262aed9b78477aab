/*
 * Plays a list of TweenItems one after another on one target. Play handles the item at index; each
 * item's finish goes through TweenComplete, which moves index on and calls Play again, so items
 * run in the order they were added. Past the last item, Complete stops the sequence, resets index
 * to 0 and calls the onComplete handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TweenSequence
{
	public List<TweenItem> listTweenItems = new List<TweenItem>();
	public object target;
	public System.Action onComplete;
	public bool isComplete;
	public TweenItem currentTweenItem;
	public GoTween currentTween;
	
	public int index;
	
	public TweenSequence(object theTarget, System.Action onCompleteHandler)
	{
		target = theTarget;
		onComplete = onCompleteHandler;
	}
	
	public void Add(float duration, GoTweenConfig tweenConfig)
	{
		listTweenItems.Add(new TweenItem(duration, tweenConfig));
	}
	
	public void AddCustom(TweenItem ti)
	{
		listTweenItems.Add(ti);
	}
	
	/// <summary>
	/// Stops the running tween and marks the sequence complete without resetting index.
	/// </summary>
	public void Destroy()
	{
		if( currentTween != null ){ currentTween.destroy(); currentTween = null; }
		isComplete = true;
	}
	
	public void Complete()
	{
		Destroy();
		index = 0;
		if( onComplete != null ) onComplete();
	}
	
	public void Play()
	{
		Transform t;
		if( index < listTweenItems.Count )
		{
			currentTweenItem = listTweenItems[index];
			
			switch( currentTweenItem.tweenItemType )
			{
			case TweenItem.TWEENITEM_TYPE.NORMAL:
				// Attaches TweenComplete to the stored config each time the item is played.
				currentTween = Go.to(target, currentTweenItem.duration, currentTweenItem.tweenConfig.onComplete( TweenComplete ));
				break;
			
			case TweenItem.TWEENITEM_TYPE.POSITION:
				// Position items snap at once and advance in the same call; a target that is not a
				// Transform skips the move but still advances.
				t = target as Transform;
				if( t != null )
				{
					t.position = currentTweenItem.positionTarget;
				}
				TweenComplete(null);
				break;
			
			case TweenItem.TWEENITEM_TYPE.LOCALPOSITION:
				t = target as Transform;
				if( t != null )
				{
					t.localPosition = currentTweenItem.positionTarget;
				}
				TweenComplete(null);
				break;
				
			case TweenItem.TWEENITEM_TYPE.WAIT:
				// Starts nothing and does not advance; the sequence moves on only when
				// TweenComplete is called.
				break;
			}
		}else{
			Complete();
		}
	}
	
	public void TweenComplete(AbstractGoTween at)
	{
		GoTween gt = at as GoTween;
		
		if( gt != null )
		{
			// Instant items pass null, which skips this clean-up.
			if( gt.state != GoTweenState.Destroyed )
			{
				gt.destroy();
			}
		}
		
		index++;
		Play();
	}
}

public class TweenItem
{
	public enum TWEENITEM_TYPE
	{
		NORMAL = 1,
		POSITION,
		LOCALPOSITION,
		WAIT
	}
	public TWEENITEM_TYPE tweenItemType = TWEENITEM_TYPE.NORMAL;
	public Vector3 positionTarget = Vector3.zero;
	
	public float duration;
	public GoTweenConfig tweenConfig;
	
	/// <summary>
	/// Leaves the type as NORMAL; other item types are set on the fields before AddCustom.
	/// </summary>
	public TweenItem(float theDuration, GoTweenConfig theTweenConfig)
	{
		duration = theDuration;
		tweenConfig = theTweenConfig;
	}
}
