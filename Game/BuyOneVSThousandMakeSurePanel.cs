/*
 * Confirmation window for buying another OneVSThousand refresh. Awake registers the single
 * instance and hides the window, and Start fills the fixed labels from the text table. Show reads
 * the cost and remaining count from Player.Instance.PPTL and passes them to UpdateInfo. Confirming
 * hands the request to OneVSThousandPanel.SendRefreshMsg. The city effect on that panel is turned
 * off while this window is shown, and Hide turns it back on.
 */
using UnityEngine;

/// <summary>
/// 可视化类，混战之王购买次数窗口
/// </summary>
public class BuyOneVSThousandMakeSurePanel : PanelCommon
{
	/// <summary>
	/// 价钱进度条
	/// </summary>
	public UILabel costNum;
	/// <summary>
	/// 剩余次数进度条
	/// </summary>
	public UILabel leftTimes;
	/// <summary>
	/// 确定按键
	/// </summary>
	public GameObject okBotton;
	/// <summary>
	/// 购买单只金钱的显示物体
	/// </summary>
	public GameObject coinObj;
	/// <summary>
	/// 标签1
	/// </summary>
	public UILabel txtLabel1;
	/// <summary>
	/// 标签2
	/// </summary>
	public UILabel txtLabel2;
	/// <summary>
	/// 标签3
	/// </summary>
	public UILabel txtLabel3;
	/// <summary>
	/// 标签5
	/// </summary>
	public UILabel txtLabel5;
	/// <summary>
	/// 标签6
	/// </summary>
	public UILabel txtLabel6;
	/// <summary>
	/// 标签7
	/// </summary>
	public UILabel txtLabel7;
	/// <summary>
	/// 标签8
	/// </summary>
	public UILabel txtLabel8;
	/// <summary>
	/// 标签9
	/// </summary>
	public UILabel txtLabel9;

	/// <summary>
	/// 单类实例
	/// </summary>
	private static BuyOneVSThousandMakeSurePanel instance;
	/// <summary>
	/// 数值
	/// </summary>
	private float costnum;
	/// <summary>
	/// 单类实例属性
	/// </summary>
	public static BuyOneVSThousandMakeSurePanel Instance
	{
		get { return instance; }
	}
	
	private void Awake()
	{
		instance = this;
		// Hiding in Awake keeps the window closed until Show runs; this Hide also turns the city
		// effect back on if OneVSThousandPanel already exists.
		Hide();
	}
	
	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80636);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80711);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80712);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80713);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80202);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80366);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80365);
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81694) + "?";
	}
	/// <summary>
	/// 显示窗口
	/// </summary>
	public override void Show()
	{
		// In the free-refresh guide step, the guide pointer is reset and then attached to the OK
		// button.
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_LKKFreeRefresh)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.SetGuideGO(okBotton, new Vector3(0, -30), DataTableManager.Instance.GetTxtDataByID(1570), new Vector3(250, -100), 145, new Vector3(0,0,-180));
		}
		
		if (OneVSThousandPanel.Instance != null) OneVSThousandPanel.Instance.SetCityEffectState(false);
		base.Show();
		costnum = Player.Instance.PPTL.bovstmspCostnum;
		UpdateInfo(costnum, Player.Instance.PPTL.bovstmspLTimes);
	}

	/// <summary>
	/// 更新数值
	/// </summary>
	/// <param name="cost">挑战单只需要花费的数量</param>
	/// <param name="lTimes">剩余次数</param>
	public void UpdateInfo(float cost,int lTimes)
	{
		// A positive cost shows the price, coin icon and labels 1 and 2, and hides label 9; zero
		// or a negative cost does the reverse, so cost 0 gives the free layout.
		if (cost > 0)
		{
			costNum.gameObject.SetActive(true);
			coinObj.SetActive(true);
			txtLabel1.gameObject.SetActive(true);
			txtLabel2.gameObject.SetActive(true);
			txtLabel9.gameObject.SetActive(false);
		}
		else
		{
			costNum.gameObject.SetActive(false);
			coinObj.SetActive(false);
			txtLabel1.gameObject.SetActive(false);
			txtLabel2.gameObject.SetActive(false);
			txtLabel9.gameObject.SetActive(true);
		}
		// The cost text is still written when its label is hidden.
		costNum.text = cost.ToString();
		leftTimes.text = lTimes.ToString();
	}
	/// <summary>
	/// 发送消息
	/// </summary>
	public void SendBuyMsg()
	{
		if (OneVSThousandPanel.Instance != null)
		{
			OneVSThousandPanel.Instance.SendRefreshMsg();
			// This calls base.Hide, not the override, so the city effect is not turned back on
			// here; without OneVSThousandPanel the window stays open.
			base.Hide();
		}
	}

	public override void Hide()
	{
		base.Hide();
		if (OneVSThousandPanel.Instance != null) OneVSThousandPanel.Instance.SetCityEffectState(true);
	}
}
