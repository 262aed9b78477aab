// Stand-in for GoKit: a small tween runner driven by the frames. It tweens a Transform's localPosition and scale and a
// named Color property of any object, honours duration, delay and the eases the game uses, and calls onComplete when done.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This stub has only three eases; GoKit's GoEaseType has many more, such as SineIn and the Quad,
/// Cubic and Elastic families.
/// </summary>
public enum GoEaseType { Linear, SineOut, ExpoIn }

/// <summary>
/// GoKit also has a Paused state, which this stub lacks, so tweens here cannot be paused.
/// </summary>
public enum GoTweenState { Running, Complete, Destroyed }

public class GoTweenConfig
{
	internal List<Action<GoTween, bool>> properties = new List<Action<GoTween, bool>>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal float delay;
	internal Action<AbstractGoTween> onCompleteHandler;

	// Each property captures its start value when the tween starts (start == true), then sets the eased value.
	GoTweenConfig Add<T>(Func<object, T> get, Action<object, T> set, Func<T, T, float, T> lerp, T end)
	{
		T start = end;
		properties.Add((tween, starting) =>
		{
			if (starting) start = get(tween.target);
			set(tween.target, lerp(start, end, tween.eased));
		});
		return this;
	}

	/// <summary>
	/// GoKit's localPosition also takes an isRelative flag; in this stub the end value is always
	/// absolute.
	/// </summary>
	public GoTweenConfig localPosition(Vector3 end)
	{
		return Add(t => ((Transform)t).localPosition, (t, v) => ((Transform)t).localPosition = v, Vector3.LerpUnclamped, end);
	}

	public GoTweenConfig scale(Vector3 end)
	{
		return Add(t => ((Transform)t).localScale, (t, v) => ((Transform)t).localScale = v, Vector3.LerpUnclamped, end);
	}

	public GoTweenConfig colorProp(string propertyName, Color end)
	{
		return Add(t => (Color)Get(t, propertyName), (t, v) => Set(t, propertyName, v), Color.LerpUnclamped, end);
	}

	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static object Get(object target, string name)
	{
		PropertyInfo p = target.GetType().GetProperty(name, Flags);
		return p != null ? p.GetValue(target) : target.GetType().GetField(name, Flags).GetValue(target);
	}

	static void Set(object target, string name, object value)
	{
		PropertyInfo p = target.GetType().GetProperty(name, Flags);
		if (p != null) p.SetValue(target, value);
		else target.GetType().GetField(name, Flags).SetValue(target, value);
	}

	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler = handler; return this; }
}

public abstract class AbstractGoTween
{
	public GoTweenState state { get; protected set; }

	public void destroy()
	{
		state = GoTweenState.Destroyed;
	}
}

public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	public float duration { get; private set; }
	internal float eased;
	GoTweenConfig config;
	float elapsed;
	bool started;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	// Returns false once the tween has ended.
	internal bool Advance(float deltaTime)
	{
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		if (state == GoTweenState.Destroyed || (!ReferenceEquals(unityTarget, null) && unityTarget == null)) return false;
		elapsed += deltaTime;
		if (elapsed < config.delay) return true;
		float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - config.delay) / duration);
		switch (config.easeType)
		{
		case GoEaseType.SineOut: eased = Mathf.Sin(t * Mathf.PI / 2f); break;
		case GoEaseType.ExpoIn: eased = t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)); break;
		default: eased = t; break;
		}
		if (t >= 1f) eased = 1f;
		foreach (Action<GoTween, bool> property in config.properties) property(this, !started);
		started = true;
		if (t < 1f) return true;
		state = GoTweenState.Complete;
		if (config.onCompleteHandler != null) config.onCompleteHandler(this);
		return false;
	}
}

public class Go : MonoBehaviour
{
	static Go instance;
	List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		GoTween tween = new GoTween(target, duration, config);
		instance.tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (!tween.Advance(Time.deltaTime)) tweens.Remove(tween);
		}
	}
}
