using UnityEngine;

/// <summary>
/// 精英战场购买次数窗口
/// </summary>
public class BuyVieWeaponMakeSurePanel : PanelCommon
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
	public GameObject goldObj;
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
	/// 单类实例
	/// </summary>
	private static BuyVieWeaponMakeSurePanel instance;
	/// <summary>
	/// 数值
	/// </summary>
	private float costnum;
	/// <summary>
	/// 单类实例属性
	/// </summary>
	public static BuyVieWeaponMakeSurePanel Instance
	{
		get { return instance; }
	}
	
	private void Awake()
	{
		instance = this;
		Hide();
	}

	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80819);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80821);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80820);
	}
	/// <summary>
	/// 显示窗口
	/// </summary>
	public override void Show()
	{
		base.Show();
		costnum = Player.Instance.PPTL.bvwmspCostnum;
		UpdateInfo(costnum, Player.Instance.PPTL.bvwmspLTimes);
	}

	/// <summary>
	/// 更新数值
	/// </summary>
	/// <param name="cost">挑战单只需要花费的数量</param>
	/// <param name="lTimes">剩余次数</param>
	public void UpdateInfo(float cost,long lTimes)
	{
		costNum.text = cost.ToString();
		leftTimes.text = lTimes.ToString();
		if(cost <= 0)
		{
			goldObj.SetActive(false);
		}
		else
		{
			goldObj.SetActive(true);
		}
	}
	/// <summary>
	/// 发送消息
	/// </summary>
	public void SendBuyMsg()
	{
		if (VieWeaponPanel.Instance != null)
		{
			VieWeaponPanel.Instance.SendRefreshMsg();
			this.Hide();
		}
	}
	
	public override void Hide()
	{
		base.Hide();
	}
}
