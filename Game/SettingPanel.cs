/*
 * Shows four on/off settings as toggle pairs: 0/1 background sound, 2/3 sound effects, 4/5 talk,
 * 6/7 power saving, where the even toggle means on. Each Click method writes its flag into
 * LocalInfoManage's localInfo. The sound and power-saving handlers also act at once on the music
 * and the screen sleep timeout. Changes are stored only when ShowMainWindow calls SaveLocalInfo.
 */
using UnityEngine;

public class SettingPanel : PanelCommon
{
	public static SettingPanel Instance ;
	public UIToggle[] toggle;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	public UILabel txtLabel8;
	public UILabel txtLabel9;
	public UILabel txtLabel10;

	void Awake()
	{
		Instance = this;
		Hide();
	}

	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80605);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80606);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80607);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80608);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80609);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80609);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80609);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80610);
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80610);
		txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80610);

		// When a setting is off, the off toggle of its pair is made the one that starts active.
		// When it is on, both toggles keep their scene defaults.
		if (LocalInfoManage.Instance&&!LocalInfoManage.Instance.localInfo.SoundBack )
		{
			toggle[0].startsActive = false;
			toggle[1].startsActive = true;
		}

		if (LocalInfoManage.Instance&&!LocalInfoManage.Instance.localInfo.SoundEffect)
		{
			toggle[2].startsActive = false;
			toggle[3].startsActive = true;
		}

		if (LocalInfoManage.Instance&&!LocalInfoManage.Instance.localInfo.Talk)
		{
			toggle[4].startsActive = false;
			toggle[5].startsActive = true;
		}

		if (LocalInfoManage.Instance&&!LocalInfoManage.Instance.localInfo.PowerSaving)
		{
			toggle[6].startsActive = false;
			toggle[7].startsActive = true;
		}
	}

	public void Click0()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.SoundBack = true;
		}
		// The music starts whether or not LocalInfoManage exists, so this effect does not depend
		// on the flag being recorded.
		BGMController.Instance.PlayBGM();
	}

	public void Click1()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.SoundBack = false;
		}
		BGMController.Instance.StopBGM();
	}

	public void Click2()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.SoundEffect = true;
		}
	}

	public void Click3()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.SoundEffect = false;
		}
	}
	
	public void Click4()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.Talk = true;
		}
	}
	
	public void Click5()
	{
		if (LocalInfoManage.Instance)
		{
			LocalInfoManage.Instance.localInfo.Talk = false;
		}
	}
	
	public void Click6()
	{
		if (LocalInfoManage.Instance)
		{
            LocalInfoManage.Instance.localInfo.PowerSaving = true;
		}
		// Turning power saving on leaves sleep to the device setting, while Click7 keeps the
		// screen awake instead.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	public void Click7()
	{
		if (LocalInfoManage.Instance)
		{
            LocalInfoManage.Instance.localInfo.PowerSaving = false;
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			// Marks the main menu as showing settings before the panel appears.
			MainMenuPanel.Instance.panelType = PANELTYPE.Setting;
		}
		base.Show();
	}

	public void ShowMainWindow()
	{
		// Saves every flag the Click methods changed, then asks the main menu to hide this panel.
		LocalInfoManage.Instance.SaveLocalInfo();
		MainMenuPanel.Instance.HideSetting();
	}



}
