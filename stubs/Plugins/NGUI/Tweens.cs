// Replacement for the NGUI plug-in: tweens and springs, which move their value on the frame loop (their Update) and
// then run their finish callbacks (onFinished, and callWhenFinished sent to eventReceiver).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from 'from' to 'to' over 'duration' seconds, after 'delay', while enabled. Once: stops at the
/// end (sets the final value, disables itself, runs onFinished, then sends callWhenFinished to eventReceiver); Loop:
/// starts over; PingPong: goes back and forth.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	/// <summary>Runs on real time (Time.timeScale ignored).</summary>
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished = "";

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	/// <summary>How far along the tween is, 0..1.</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }
	public bool isForward { get { return mDirection > 0; } }

	void OnEnable() { mStarted = false; }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			dt = 0;
		}
		if (mDelayLeft > 0)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0) return;
			dt = -mDelayLeft;
			mDelayLeft = 0;
		}
		if (duration > 0) mFactor += mDirection * dt / duration;
		else mFactor = mDirection > 0 ? 1 : 0;

		if (style == Style.Loop)
		{
			if (mFactor > 1 || mFactor < 0) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1) { mFactor = Mathf.Clamp01(2 - mFactor); mDirection = -mDirection; }
			else if (mFactor < 0) { mFactor = Mathf.Clamp01(-mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (mDirection > 0 ? mFactor >= 1 : mFactor <= 0))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			Finish();
		}
		else Sample(mFactor, false);
	}

	/// <summary>Disables the tween, then runs onFinished and sends callWhenFinished to eventReceiver.</summary>
	void Finish()
	{
		GameObject receiver = eventReceiver;
		string method = callWhenFinished;
		enabled = false;
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		if (receiver != null && !string.IsNullOrEmpty(method))
			receiver.SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
		current = before;
	}

	/// <summary>Sets the value at a point of the way (0 = from, 1 = to).</summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays towards 'to' (forward) or back towards 'from', from where the tween is now.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) enabled = true;
		else mStarted = false;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the way (without setting the value).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0 : 1;
	}

	/// <summary>Gets or adds the tween on the object and starts it afresh: once, from the start, over duration, with
	/// no finish message (eventReceiver and callWhenFinished cleared; onFinished kept).</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = "";
		comp.enabled = true;
		return comp;
	}

	/// <summary>For Begin with no time: the value is set at once and the tween stops.</summary>
	protected void EndNow()
	{
		mFactor = 1;
		Sample(1, true);
		enabled = false;
	}
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = t.value;
		t.to = pos;
		if (duration <= 0) t.EndNow();
		return t;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = t.value;
		t.to = scale;
		if (duration <= 0) t.EndNow();
		return t;
	}
}

/// <summary>Tweens the local rotation, between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation t = Begin<TweenRotation>(go, duration);
		t.from = t.value.eulerAngles;
		t.to = rot.eulerAngles;
		if (duration <= 0) t.EndNow();
		return t;
	}
}

/// <summary>Tweens the colour of the object's widget (else of its renderer's material).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget w = Widget();
			if (w != null) return w.color;
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material.color : Color.white;
		}
		set
		{
			UIWidget w = Widget();
			if (w != null) { w.color = value; return; }
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = value;
		}
	}

	UIWidget Widget()
	{
		UIWidget w = GetComponent<UIWidget>();
		return w != null ? w : GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor t = Begin<TweenColor>(go, duration);
		t.from = t.value;
		t.to = color;
		if (duration <= 0) t.EndNow();
		return t;
	}
}

/// <summary>Tweens the alpha of the object's widget or panel (else of its renderer's material).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIRect rect = Rect();
			if (rect != null) return rect.alpha;
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material.color.a : 1f;
		}
		set
		{
			UIRect rect = Rect();
			if (rect != null) { rect.alpha = value; return; }
			Renderer r = GetComponent<Renderer>();
			if (r != null)
			{
				Color c = r.material.color;
				c.a = value;
				r.material.color = c;
			}
		}
	}

	UIRect Rect()
	{
		UIRect rect = GetComponent<UIRect>();
		return rect != null ? rect : GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.from = t.value;
		t.to = alpha;
		if (duration <= 0) t.EndNow();
		return t;
	}
}

/// <summary>Pulls a panel's local position towards a target like a spring (the clip offset following the other way, so
/// that the content scrolls), then stops and calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Spring.Step(before, target, strength);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(after.x - before.x, after.y - before.y);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>Gets or adds the spring on the object and sets it moving to the position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>Pulls an object's position (local, or world with worldSpace) towards a target like a spring, then stops and
/// calls onFinished.</summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 now = worldSpace ? transform.position : transform.localPosition;
		Vector3 next = Spring.Step(now, target, strength);
		bool done = (next - target).sqrMagnitude < 0.01f;
		if (done) next = target;
		if (worldSpace) transform.position = next; else transform.localPosition = next;
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

static class Spring
{
	/// <summary>One frame of a spring on real time: the gap shrinks by exp(-strength * dt).</summary>
	internal static Vector3 Step(Vector3 from, Vector3 to, float strength)
	{
		float t = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
		return from + (to - from) * t;
	}
}
