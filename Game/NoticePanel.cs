using UnityEngine;

/// <summary>
/// The common message box. ShowNotice puts the text up; a plain notice (type 0) goes away by
/// itself after two seconds, any other type keeps the OK button up until the player clicks it.
/// </summary>
public class NoticePanel : PanelCommon
{
	public enum NOTICETYPE
	{
		NOTICE_NORAML = 0,
		NOTICE_ONE = 1,
	}

	public enum NOTICE_TYPE
	{
		平时 = 0,
	}

	public enum Timer
	{
		TWO_SECOND = 0,
	}

	public enum NoticeButton
	{
		OK = 1,
	}

	public static NoticePanel Instance;

	public UILabel label;
	public GameObject okButton;
	public float showTime = 2f;

	void Awake()
	{
		Instance = this;
		needFakeLoad = false;
		Hide();
	}

	public void ShowNotice(string text, int type = 0)
	{
		CancelInvoke("Hide");
		label.text = text;
		okButton.SetActive(type != 0);
		Show();
		if (type == 0)
		{
			Invoke("Hide", showTime);
		}
	}

	public void ShowNotice(string text, System.Enum type)
	{
		ShowNotice(text, System.Convert.ToInt32(type));
	}

	public void ClickOK()
	{
		CancelInvoke("Hide");
		Hide();
	}
}

public enum NoticeType
{
	Popup = 0,
	Notice_Submit = 1,
	Max = 2,
}

public enum NoticeStyle
{
	NoticeStyle_Center = 0,
}
