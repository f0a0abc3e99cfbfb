using UnityEngine;

/// <summary>
/// Base of every window: Show/Hide switch the window's object on and off. A window that opens
/// briefly lays the fake loading cover over the redraw unless it clears needFakeLoad.
/// </summary>
public class PanelCommon : MonoBehaviour
{
	public bool needFakeLoad = true;

	public virtual void Show()
	{
		if (needFakeLoad && FakeLoadingPanel.Instance)
		{
			FakeLoadingPanel.Instance.Show();
		}
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}

	public virtual PanelCommon GetIns()
	{
		return this;
	}

	// 背包里某种材料的数量
	public static int GetStuffNum(int itemID)
	{
		return Player.Instance.GetItemNumByExcelID(itemID);
	}
}
