// 面板用的小枚举和常量

// 属性变化面板(AttrPanel)的显示类型
public enum AttrPanelShowType
{
	EquipInfoShowRefine = 6,
}

// 与 MainMenuPanel.panelType 比较的主界面
public static class EnumPanel
{
	/// <summary>
	/// EnumPanel.MainPanel and MainPanelType.Main both resolve to the same PANELTYPE.MAIN value.
	/// </summary>
	public const PANELTYPE MainPanel = PANELTYPE.MAIN;
}

public static class MainPanelType
{
	public const PANELTYPE Main = PANELTYPE.MAIN;
}

// 装备位置(ItemSaveInfo.panelPos)
public enum EquipPanelPos
{
	/// <summary>
	/// Only the weapon slot, value 0, is defined here.
	/// </summary>
	weapon = 0,
}

// 系统按钮名, 同时是每日次数限制的名字
public static class SystemBtnName
{
	public enum BtnName
	{
		transportationfoodplunder,
		transportationfoodrevenge,
	}
}
