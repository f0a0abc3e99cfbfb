// Stand-in for the NGUI UI plugin: UIToggle, a checkbox or, with a group number, one option of a radio group.
// A click flips it (an option of a group is not cleared by clicking it again); onChange runs with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
		if (mIsActive) ClearGroup();
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value && !optionCanBeNone) return;
		value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;
		mIsActive = state;
		if (state) ClearGroup();
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}

	void ClearGroup()
	{
		if (group == 0) return;
		foreach (UIToggle t in list.ToArray())
		{
			if (t != this && t.group == group) t.Set(false);
		}
	}
}
