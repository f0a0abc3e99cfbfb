/*
 * One welfare-activity button. UpdateInfo sets its type, name, icon and claimable flag, and
 * GoMyPanel asks BoonActivePanel to show the sub-panel for the stored type. The other setters
 * toggle the selection, red-dot and new-activity markers independently.
 */
using UnityEngine;

/// <summary>
/// 福利面板左边的活动按钮: 名字、图标、状态(0 可领取 -1 需购买 1 未开启)、红点和新活动标记; 点击打开对应的活动子界面。
/// </summary>
public class BoonActiveCellPrefab : MonoBehaviour
{
	public UILabel activeName;
	public UISprite activeIcon;
	public GameObject selectFlag;
	public GameObject redDot;
	public GameObject newActiveFlag;
	public GameObject canGetFlag;

	[HideInInspector]
	public BOONACTIVETYPE BnType;

	public void UpdateInfo(BOONACTIVETYPE type, string name, string icon, string atlas, int state)
	{
		BnType = type;
		activeName.text = name;
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(atlas, activeIcon, icon));
		// Only state 0 shows the claimable flag.
		canGetFlag.SetActive(state == 0);
	}

	public void UpdateInfo(int type, string name, string icon, string atlas, bool select, bool newActive)
	{
		// Casts the int to BOONACTIVETYPE and passes state 1, so this overload always hides the
		// claimable flag.
		UpdateInfo((BOONACTIVETYPE)type, name, icon, atlas, 1);
		Setstate(select);
		SetNewActiveState(newActive);
	}

	public void GoMyPanel()
	{
		if (BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.SetPanelShowType(BnType);
		}
	}

	public void Setstate(bool select)
	{
		selectFlag.SetActive(select);
	}

	public void SetRedDotState(bool state)
	{
		redDot.SetActive(state);
	}

	public void SetNewActiveState(bool state)
	{
		newActiveFlag.SetActive(state);
	}
}
