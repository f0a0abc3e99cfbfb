// Stand-in for the NGUI UI plugin: UIButtonColor (the button states) and UIButton, which runs its onClick list
// when its object is clicked (the OnClick message), with UIButton.current set to it meanwhile.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state
	{
		get { return mState; }
	}

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[HideInInspector][SerializeField] bool mEnabled = true;
	[HideInInspector][SerializeField] string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set
		{
			mEnabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	// The sprite shown in the normal state (on the button's own UISprite).
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal && !string.IsNullOrEmpty(mNormalSprite)) SetSprite(mNormalSprite);
	}

	void SetSprite(string sp)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = sp;
	}

	void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	void OnClick()
	{
		if (!isEnabled) return;
		UIButton prev = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = prev; }
	}
}
