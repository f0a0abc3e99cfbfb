// Stand-in for the NGUI UI plugin: UITweener, the base of the tweens, and TweenPosition/Rotation/Scale/Alpha.
// An enabled tween waits its delay, then moves its factor 0 -> 1 (forward) or 1 -> 0 (reverse) over its duration
// on the frame loop, samples its value each frame and, when a Once tween ends, disables itself and runs onFinished
// with UITweener.current set. Loop starts again; PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mSign = 1f;
	bool mStarted;
	float mDelayLeft;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected void Start()
	{
		if (!mStarted) BeginRun();
		Sample(mFactor, false);
	}

	protected void Update()
	{
		if (!mStarted) BeginRun();
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
		}
		mFactor += mSign * (duration > 0f ? delta / duration : 1000f);

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mSign = -mSign; }
			else if (mFactor < 0f) { mFactor = -mFactor; mSign = -mSign; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mFactor >= 1f && mSign > 0f || mFactor <= 0f && mSign < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = prev; }
			return;
		}
		Sample(mFactor, false);
	}

	void BeginRun()
	{
		mStarted = true;
		mDelayLeft = delay;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
		if (!mStarted) BeginRun();
		Sample(mFactor, false);
	}

	// Back to the start of the current direction; the delay is waited again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) f = f * f;
		else if (method == Method.EaseOut) f = 1f - (1f - f) * (1f - f);
		else if (method == Method.EaseInOut) f = f * f * (3f - 2f * f);
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set
		{
			if (worldSpace) transform.position = value;
			else transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	// Euler angles lerped one by one, so -359 turns a full circle.
	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	float mAlpha = 1f;

	// The alpha of the widget or panel on the object (or the first one under it).
	public float value
	{
		get
		{
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect != null ? mRect.alpha : mAlpha;
		}
		set
		{
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			mAlpha = value;
			if (mRect != null) mRect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
