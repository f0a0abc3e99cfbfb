// Stand-in for the NGUI UI plugin: UIProgressBar (a 0..1 value, onChange run with UIProgressBar.current set),
// UISlider and UIScrollBar (whose barSize is the visible share of the scrolled content).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public static UIProgressBar current;

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	[HideInInspector][SerializeField] float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
