// Stand-in for the NGUI UI plugin: UIInput, a text field. Its label shows the value (or defaultText when empty);
// a new value runs onChange, Submit() runs onSubmit with UIInput.current set and sends OnSubmit to the object.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public bool hideInput;
	public bool selectAllTextOnFocus = true;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] string mValue = "";
	[HideInInspector][SerializeField] string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (value == mValue) return;
			mValue = value;
			UpdateLabel();
			Fire(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	void Start()
	{
		UpdateLabel();
	}

	public void Submit()
	{
		Fire(onSubmit);
		UICamera.Notify(gameObject, "OnSubmit", null);
	}

	void Fire(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue;
	}
}
