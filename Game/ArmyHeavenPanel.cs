/*
 * Drives the army sacrifice panel, which has three paid sacrifice tiers, an army level and
 * experience display, a contribution counter and four reward thresholds. Show sends an info
 * request, and OnGetSacrificeInfoMsgReply then fills the level sprites, the experience bar and the
 * threshold bar from the reply and the data tables. A tier click sets jisiType and sends a
 * sacrifice request. Its reply updates currencies and items, then animates experience and
 * contribution with InvokeRepeating until each target is reached. getAwardInfo must fill
 * awardProgress and a reply must set getaward before the bar mapping and UpdataJinDu read them.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;


// 玄天军祭奠面板
public class ArmyHeavenPanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so Instance is null until some panel has woken; a later Awake replaces the
	/// earlier value.
	/// </summary>
	private static ArmyHeavenPanel instance = null;
	public static ArmyHeavenPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	//军队经验
	public UISlider armyHeavenJindu;			// 玄天进度条
	/// <summary>
	/// Each of the four labels shows the text-table prefix 80266 plus one threshold's process
	/// value; getAwardInfo writes them.
	/// </summary>
	public UILabel armyHeavenProgress1;			// 1阶
	public UILabel armyHeavenProgress2;			// 2阶
	public UILabel armyHeavenProgress3;			// 3阶
	public UILabel armyHeavenProgress4;			// 4阶
		
	public UILabel nowHeavenProgress;	//当前军祭奠进度
	public UILabel nowHeavenNum;		// 参与军祭奠人数
	
	/// <summary>
	/// armyLevel is used for levels up to 9. For two-digit levels, armyShiLevel shows the first
	/// digit and armyGeLevel the second.
	/// </summary>
	public UISprite armyLevel;		//军队等级（个）
	public UISprite armyShiLevel;	//军队等级（十）
	public UISprite armyGeLevel;	//军队等级（百）
	public UISlider armyExp;		// 军队经验条
	public UILabel armyExpLabel;	// 军队经验数字
	
	public UISprite gongXianSprite;
	public UILabel gongxianLabel;	// 军队贡献数字
	
	//奉献项目
	public UILabel qingtongJindu;	// 青铜 进度
	public UILabel qingtongExp;		// 经验
	public UILabel qingtongGongxian;// 贡献
	public UILabel qingtongCost;	// 花费
	public UISprite qingtongCoin;	// 图标
		
	public UILabel liuliJindu;		// 琉璃 进度
	public UILabel liuliExp;		// 经验
	public UILabel liuliGongxian;	// 贡献
	public UILabel liuliCost;		// 花费
	public UISprite liuliCoin;		// 图标
		
	public UILabel xuantianJindu;	// 玄天 进度
	public UILabel xuantianExp;		// 经验
	public UILabel xuantianGongxian;// 贡献
	public UILabel xuantianCost;	// 花费
	public UISprite xuantianCoin;	// 图标
	
	/// <summary>
	/// The level currently drawn. After a sacrifice it keeps the old value while the animation
	/// runs, and UpdateExpInfo copies nowlevel into it when the animation ends.
	/// </summary>
	public int level = 1;
	
	private int hevenAwardLevel = 1;	// 军祭奠奖励等级（青铜、琉璃、玄天）
	
	/// <summary>
	/// stepExpChange1 is the per-tick increment up to the next level threshold; stepExpChange2 is
	/// the increment applied after that threshold is crossed.
	/// </summary>
	private float stepExpChange1 = 0;
	private float stepExpChange2 = 0;
	/// <summary>
	/// nowExp is the server's cumulative experience target and oldExp the animated value shown,
	/// both on the table's cumulative needexp scale.
	/// </summary>
	private float nowExp = 0;
	private float oldExp = 0;
	/// <summary>
	/// change is the total gain (nowExp minus oldExp before animating). levelNeedExp is what
	/// remains to reach the level+1 threshold.
	/// </summary>
	private float change = 0;
	private float levelNeedExp = 0;
	/// <summary>
	/// maxExp is the experience span of the displayed level; nextMaxExp is the span of the level
	/// after it. Both are bar denominators.
	/// </summary>
	private float maxExp = 0;
	private float nextMaxExp = 0;
	/// <summary>
	/// Rows for level-1, level, level+1 and level+2, refreshed on each sacrifice reply. A null row
	/// for level+1 or level+2 selects the last-level or max-level branch in UpdateExpInfo.
	/// </summary>
	private ArmyExp fountArmyExp0 = null;
	private ArmyExp maxArmyExp0 = null;
	private ArmyExp nextArmyExp0 = null;
	private ArmyExp nextArmyExp2 = null;
	private int nowlevel;
	
	private float maxLevelNeedExp = 0;
	/// <summary>
	/// GXChange is the contribution gain still to animate, stepGXChange the per-tick increment,
	/// oldGX the animated shown value and nowGX the target.
	/// </summary>
	private float GXChange = 0;
	private float stepGXChange = 0;
	private float oldGX = 0;
	private float nowGX = 0;
	
	/// <summary>
	/// Last confirmed contribution value, kept apart from the animated oldGX so the "+N" popup
	/// shows the gain since the previous reply even if an animation is mid-way.
	/// </summary>
	private float oldGX2 = 0;
	
	public UILabel armyNameShow;
	public TweenScale armyExpScale;
	public TweenScale armyGXScale;
	public GameObject GXChangeShow;
	public UILabel GXChangeLabel;
	
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	
	public List<GameObject> ArmyHeavenEffect = new List<GameObject>();
	
	/// <summary>
	/// Process value from the latest reply. UpdataJinDu compares it with awardProgress to decide
	/// which rewards are reached.
	/// </summary>
	private float nowHeavenJindu = 0;		// 目前军祭奠进度
	private float maxHeavenJindu = 0;		// 军祭奠最大进度
	/// <summary>
	/// Slider fractions where the four thresholds sit. The bar is piecewise linear between them, so
	/// thresholds with uneven spacing still land at these fixed marks.
	/// </summary>
	private readonly float[] progressValue = { 0.24f, 0.47f, 0.7f, 0.92f };
	
	/// <summary>
	/// Written only by UpdataJinDu and passed to ShowArmyHeavenAwardPanel by the GetScoreAward
	/// methods.
	/// </summary>
	public int[] scoreGet = new int[4] {0,0,0,0};// 玄天军祭奠奖励状态(0不可领取，1可领取，2已领取)
	public UISprite[] award;			// 奖励图标
	public GameObject[] awardBK;		// 奖励背景
	public GameObject[] empty;			// 已领取提示页面
	/// <summary>
	/// The four thresholds' process values, copied from consecutive award rows by getAwardInfo.
	/// They stay zero until a reply has triggered that lookup.
	/// </summary>
	private int[] awardProgress = new int[4];	// 奖励进度条
	
	/// <summary>
	/// Each click handler sets this before calling SendSacrificeMsg, which copies it into the
	/// outgoing message.
	/// </summary>
	private int jisiType = 0;			// 军祭奠类型(1青铜、2琉璃、3玄天、4生命之泉)
	public List<int> getaward;			// 已领取奖励
	
	private void Awake()
	{
		// Registers the singleton, hides the panel and hides the contribution popup, so the panel
		// starts closed whatever the scene saved.
		instance = this;
		Hide();	
		GXChangeShow.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		// Plain assignment replaces any handler already on these message objects, so replies are
		// routed only to this panel's handlers.
		NetworkManager.Instance.getSacrificeInfoMsg.OnTRCallBack = OnGetSacrificeInfoMsgReply;
		NetworkManager.Instance.sacrificeMsg.OnTRCallBack = OnSacrificeMsgReply;
		NetworkManager.Instance.getSacrificeAwardMsg.OnTRCallBack = OnGetSacrificeAwardMsgReply;
		
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80493);		// 评星达到X星级可领取【name】奖励
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81596) + ":";	// 玄天祭进度
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81611) + ":";	// 玄天祭奠人数
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80639) + ":";	// 特惠
	}
	
	/// <summary>
	/// Marks this panel as the open one in the main menu, when that menu exists.
	/// </summary>
	public override void Show()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.ArmyHeavenPanel;
		}
		// Sends the info request only; the fields it feeds are filled later, when
		// OnGetSacrificeInfoMsgReply arrives.
		UpdateArmyInfo();
		// Fills the tier labels from the table synchronously, before base.Show makes the panel
		// visible.
		UpdataHeavenInfo();
		base.Show();
	}
	
	// 更新军队信息
	public void UpdateArmyInfo()
	{
		// 向服务器发送军队信息
		SendGetSacrificeInfoMsg();
	}
	
	/// <summary>
	/// 更新获得军队经验条及labe
	/// </summary>
	public void UpdateExpInfo()
	{
		// Runs every 0.02 s after InvokeRepeating in OnSacrificeMsgReply. This branch handles a
		// level+2 row, so both the current level and the next have a full bar span.
		if(nextArmyExp2 != null)
		{
			// 已有经验值小于升级需求经验值
			if(change < levelNeedExp)
			{
				oldExp += stepExpChange1;
				// 经验条处理
				armyExp.value = (oldExp - maxArmyExp0.needexp) / (maxExp); 
				armyExpLabel.text = ((int)(oldExp - maxArmyExp0.needexp)).ToString() + "/"+maxExp.ToString();
			}
			else if(oldExp < nextArmyExp0.needexp)
			{
				oldExp +=  stepExpChange1;
				// On reaching the boundary, clamp exactly to it, empty the bar and switch the
				// level sprites to nowlevel.
				if(oldExp >= nextArmyExp0.needexp)
				{
					oldExp = nextArmyExp0.needexp;
					armyExp.value = 0f;
					armyExpLabel.text = 0.ToString() + "/" + nextMaxExp.ToString();
					// Moving up from 9 needs the two-digit sprites turned on; for example,
					// nowlevel 10 gives "Main_VIPS_1" and "Main_VIPS_0".
					if(level == 9)
					{
						armyLevel.gameObject.SetActive(false);
						armyShiLevel.gameObject.SetActive(true);
						armyGeLevel.gameObject.SetActive(true);
						armyShiLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(0,1);
						armyGeLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(1,1);
					}
					else if(level < 9)
					{
						armyLevel.spriteName = "Main_VIPS_" + nowlevel.ToString();
					}
					else
					{
						armyShiLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(0,1);
						armyGeLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(1,1);
					}
				}
				else
				{
					armyExp.value = (oldExp - maxArmyExp0.needexp) / (maxExp);
					armyExpLabel.text = ((int)(oldExp - maxArmyExp0.needexp)).ToString() + "/" + maxExp.ToString() ;
				}
			}
			else
			{
				// Past the boundary, progress is measured from the level+1 threshold using the
				// second step size.
				oldExp += stepExpChange2;
				armyExp.value = (oldExp - nextArmyExp0.needexp) / (maxExp);	
				armyExpLabel.text = ((int)(oldExp - nextArmyExp0.needexp)).ToString() + "/" + maxExp.ToString();
			}
		}
		else if(nextArmyExp2 == null && nextArmyExp0 != null)
		{
			if(change < levelNeedExp)
			{
				oldExp += stepExpChange1;
				armyExp.value = (oldExp - maxArmyExp0.needexp) / (maxExp);
				armyExpLabel.text = ((int)(oldExp - maxArmyExp0.needexp)).ToString() + "/"+maxExp.ToString();
			}
			else if(oldExp < nextArmyExp0.needexp)
			{
				oldExp += stepExpChange1;
				if(oldExp >= nextArmyExp0.needexp)
				{
					oldExp = nextArmyExp0.needexp;
					armyExp.value = 1f;
					armyExpLabel.text = 0.ToString() + "/" + "-" ;
					if(level == 9)
					{
						armyLevel.gameObject.SetActive(false);
						armyShiLevel.gameObject.SetActive(true);
						armyGeLevel.gameObject.SetActive(true);
						armyShiLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(0,1);
						armyGeLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(1,1);
					}
					else if(level < 9)
					{
						armyLevel.spriteName = "Main_VIPS_" + nowlevel.ToString();
					}
					else
					{
						armyShiLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(0,1);
						armyGeLevel.spriteName = "Main_VIPS_"+nowlevel.ToString().Substring(1,1);
					}
				}
				else
				{
					armyExp.value = (oldExp - maxArmyExp0.needexp) / (maxExp);
					armyExpLabel.text = ((int)(oldExp - maxArmyExp0.needexp)).ToString() + "/" + maxExp.ToString();
				}
			}
			else
			{
				oldExp += stepExpChange2;
				armyExp.value = 1f;
				armyExpLabel.text = ((int)(oldExp - nextArmyExp0.needexp)).ToString() + "/" + "-";
			}			
		}
		else
		{
			oldExp += stepExpChange1;
			armyExpLabel.text = ((int)(oldExp - maxArmyExp0.needexp)).ToString()  + "/-";
		}
		
		// Ends the animation. It clamps the overshoot from the last step, writes the exact final
		// label, adopts the server level, clears the steps and stops the repeating call.
		if(oldExp >= nowExp)
		{
			oldExp = nowExp;
			// && binds tighter than ||, so this reads as "a level+1 row exists".
			if(nextArmyExp2 != null || nextArmyExp2 == null && nextArmyExp0 != null)
			{
				// When the level did not change, the label stays relative to the current
				// threshold; after a level-up it is relative to the level+1 threshold.
				if(level == nowlevel)
				{
					armyExpLabel.text = (oldExp - maxArmyExp0.needexp).ToString() + "/" + maxExp.ToString();
				}
				else if(nextArmyExp2 == null && nextArmyExp0 != null)
				{
					armyExpLabel.text = (oldExp - nextArmyExp0.needexp).ToString() + "/"+ "-";
				}
				else
				{
					armyExpLabel.text = (oldExp - nextArmyExp0.needexp).ToString() + "/" + nextMaxExp.ToString();	
				}
				
			}
			else
			{
				armyExpLabel.text = (oldExp - maxArmyExp0.needexp).ToString() + "/" + "-";
			}
			level = nowlevel;
			stepExpChange1 = 0;
			stepExpChange2 = 0;
			CancelInvoke("UpdateExpInfo");
		}
	}


	/// <summary>
	/// 更新获得贡献值及label
	/// </summary>
	public void UpdateGXInfo()
	{
		// Called every 0.02 s from OnSacrificeMsgReply. The (int) cast truncates fractional steps
		// for display; on reaching nowGX it clamps, hides the popup and stops.
		oldGX += stepGXChange;
		gongxianLabel.text = ((int)oldGX).ToString();
		if(oldGX >= nowGX)
		{
			GXChangeShow.SetActive(false);
			oldGX = nowGX;
			gongxianLabel.text = ((int)oldGX).ToString();
			stepGXChange = 0;
			CancelInvoke("UpdateGXInfo");
		}
	}
	
	// 向服务器发送获取军队祭奠信息
	public void SendGetSacrificeInfoMsg()
	{
		// Asks the server for this player's army data using the army id stored in the save info.
		GetSacrificeInfoMsg msg = new Messages.GetSacrificeInfoMsg();
		msg.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		NetworkManager.Instance.getSacrificeInfoMsg.SendMessage(msg);
	}
	
	// 军祭奠信息回应
	public void OnGetSacrificeInfoMsgReply(GetSacrificeInfoMsgReply reply)
	{
		// Result strings are compared exactly; an unlisted result leaves the panel unchanged.
		if(reply.result == "ok")
		{
			armyNameShow.text = Player.Instance.PLAYERSAVEINFO.armyinfo.armname;
			level = reply.level;
			// Substring takes the first two characters, so only the first two digits of a level
			// above 9 appear.
			if(level > 9)
			{
				armyLevel.gameObject.SetActive(false);
				armyShiLevel.gameObject.SetActive(true);
				armyGeLevel.gameObject.SetActive(true);
				armyShiLevel.spriteName = "Main_VIPS_"+level.ToString().Substring(0,1);
				armyGeLevel.spriteName = "Main_VIPS_"+level.ToString().Substring(1,1);
			}
			else
			{
				armyLevel.gameObject.SetActive(true);
				armyShiLevel.gameObject.SetActive(false);
				armyGeLevel.gameObject.SetActive(false);
				armyLevel.spriteName = "Main_VIPS_"+level.ToString();
			}
			nowExp = reply.exp;
			// Both values are set equal, so no animation is pending after a fresh info reply.
			oldExp = nowExp;
			
			ArmyExp armyExp0 = DataTableManager.Instance.GetArmyExpByID(level - 1);
			ArmyExp armyExp1 = DataTableManager.Instance.GetArmyExpByID(level);
			ArmyExp armyExp2 = DataTableManager.Instance.GetArmyExpByID(level + 1);
			
			// A level+1 row exists, so the bar spans the current threshold to the next. For
			// example, needexp 100 and 300 with exp 150 gives maxExp 200, value 0.25 and label
			// "50/200".
			if(armyExp2 != null)
			{
				maxExp = armyExp2.needexp-armyExp1.needexp;
				armyExp.value = (nowExp - armyExp1.needexp) / (maxExp); 
				armyExpLabel.text = (nowExp - armyExp1.needexp).ToString() + "/"+maxExp.ToString();
			}
			else
			{
				// At the top level the bar uses the span from the previous threshold to the
				// current one instead.
				maxExp = armyExp1.needexp-armyExp0.needexp;
				armyExp.value = (nowExp - armyExp0.needexp) / (maxExp); 
				
				if(nowExp > armyExp1.needexp)
				{
					armyExpLabel.text = (nowExp - armyExp1.needexp).ToString() + "/ -";
				}
				else
				{
					armyExpLabel.text = (nowExp - armyExp0.needexp).ToString() + "/"+maxExp.ToString();
				}
			}
			
			// oldGX and oldGX2 are aligned with the saved value, so the next sacrifice animates
			// and computes its "+N" from here.
			nowGX = Player.Instance.PLAYERSAVEINFO.armyPoint;
			oldGX = nowGX;
			oldGX2 = nowGX;
			gongxianLabel.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
			
			// Must be set before getAwardInfo, which picks its award rows by this level.
			hevenAwardLevel = reply.sacrificeLevel;
			
			// 军祭奠进度
			getAwardInfo();
			
			nowHeavenJindu = reply.process;
			nowHeavenProgress.text = nowHeavenJindu.ToString();			// 玄天军祭奠进度值
			nowHeavenNum.text = reply.sacrifcemembernum + "/" + reply.membernum;	// 参与玄天军祭奠人数
			// Headroom used only for process beyond the last threshold.
			maxHeavenJindu = awardProgress[3] + 20;			// 军祭奠最大进度
			
			// 军队祭奠进度条
			if(nowHeavenJindu < awardProgress[0])
			{
				armyHeavenJindu.value = (nowHeavenJindu / awardProgress[0]) * progressValue[0];
			}
			else if(nowHeavenJindu < awardProgress[1])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[0]) / (awardProgress[1] - awardProgress[0]) * (progressValue[1] - progressValue[0]) + progressValue[0];
			}
			else if(nowHeavenJindu < awardProgress[2])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[1]) / (awardProgress[2] - awardProgress[1]) * (progressValue[2] - progressValue[1]) + progressValue[1];
			}
			else if(nowHeavenJindu <= awardProgress[3])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[2]) / (awardProgress[3] - awardProgress[2]) * (progressValue[3] - progressValue[2]) + progressValue[2];
			}
			else
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[3]) / maxHeavenJindu + progressValue[3];
			}
			if(armyHeavenJindu.value > 1)
			{
				armyHeavenJindu.value = 1;
			}
			
			// UpdataJinDu reads getaward, so it must be assigned before the call.
			getaward = reply.getawardlevel;
			UpdataJinDu();
		}
		else if(reply.result == "errorArmyID")
		{
			// Any failed lookup of the army id shows text 931, when a notice panel exists.
			string text = string.Empty;
			text = DataTableManager.Instance.GetTxtDataByID(931);
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(text,0);
			}
		}
	}
	
	// 军祭奠(青铜)
	public void OnClick1()
	{
		// Tier 1 costs MONEY. The local check blocks the send only when NoticePanel.Instance
		// exists; otherwise the request goes out and the server's "nomoney" reply decides.
		jisiType = 1;
		if(Player.Instance.MONEY < DataTableManager.Instance.GetJisiDataByID(jisiType).castnum)
		{
			if(NoticePanel.Instance)
			{
				// Opens the card-source panel with a fixed id, turns off the panel effects and
				// shows the shortage notice.
				ShowPanel.Inst.ShowGetCardWayPanel(100003);
				SetEffectState(false);
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80262), 0);
				return;
			}
		}
		SendSacrificeMsg();
	}
	
	// 军祭奠(琉璃)
	public void OnClick2()
	{
		// Tier 2 costs GOLD. It sends to the pay panel when ShowPanel.Inst exists; otherwise it
		// still sends and the server answers.
		jisiType = 2;
		if(Player.Instance.GOLD < DataTableManager.Instance.GetJisiDataByID(jisiType).castnum)
		{
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowGoToPayPanel();
				return;
			}
		}
		SendSacrificeMsg();
	}
	
	// 军祭奠（玄天）
	public void OnClick3()
	{
		// Tier 3 follows the same gold check as tier 2, using its own row's cost.
		jisiType = 3;
		if(Player.Instance.GOLD < DataTableManager.Instance.GetJisiDataByID(jisiType).castnum)
		{
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowGoToPayPanel();
				return;
			}
		}
		SendSacrificeMsg();
	}
	
	// 向服务器发送军队祭奠
	public void SendSacrificeMsg()
	{
		// A full bag blocks every tier before any message goes out.
		if(Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		
		Messages.SacrificeMsg msg = new Messages.SacrificeMsg();
		msg.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		msg.jisitype = jisiType;
		NetworkManager.Instance.sacrificeMsg.SendMessage(msg);
	}
	
	// 军队祭奠信息回应
	public void OnSacrificeMsgReply(SacrificeMsgReply reply)
	{
		if(reply.result == "ok")
		{
			// Only the target level is stored here. level keeps the old value so the experience
			// animation starts from it.
			nowlevel = reply.level;
			if(ArmyMainPanel.Instance)
			{
				ArmyMainPanel.Instance.armyHeavenFlag.gameObject.SetActive(false);
			}
			
			// The reply carries the new balances, not deltas; a zero balance field is treated as
			// unchanged and skipped.
			if(reply.type == 1 && reply.money != 0)
			{
				Player.Instance.SetMoney(reply.money);
			}
			else if(reply.type==2 || reply.type==3)
			{
				if(reply.gold != 0)
				{
					Player.Instance.SetGold(reply.gold);
				}
			}
			
			// The gain is computed against the saved armyPoint before it is overwritten on the
			// next line; swapping these steps would report 0.
			GetAwardPanel.Instance.SetItemToPanel(CommonItemID.armyPoint,
												reply.armyPoint - Player.Instance.PLAYERSAVEINFO.armyPoint, 
												false,false,false,false,false);
			
			Player.Instance.PLAYERSAVEINFO.armyPoint = reply.armyPoint;
			nowGX = Player.Instance.PLAYERSAVEINFO.armyPoint;
			
			// GXChange drives the counter from where it currently is; getGX is the true gain since
			// the last reply and is what the popup shows.
			GXChange = nowGX - oldGX;
			float getGX = nowGX - oldGX2;
			oldGX2 = nowGX;
			// Positions the "+N" popup 36 units right of the contribution label at a fixed height.
			float GXlabelX = gongxianLabel.transform.localPosition.x + 36;
			if(GXChange == 0)
			{
				gongxianLabel.text = nowGX.ToString();
			}
			else
			{
				GXChangeShow.transform.localPosition = new Vector3(GXlabelX,-35,0);
				GXChangeShow.SetActive(true);
				// The bracketed hex and "[-]" are NGUI colour markup around the gain text.
				GXChangeLabel.text = "[B6FF1D]" + "+"+ getGX.ToString() + "[-]";
				// Gains above 50 are spread over about 50 ticks, and smaller gains move 1 per
				// tick. A gain of 200 steps by 4, finishing about 1 s after the 0.2 s delay.
				if(GXChange > 50)
				{
					stepGXChange = GXChange / 50;
				}
				else
				{
					stepGXChange = 1;
				}
				
				armyGXScale.ResetToBeginning();
				armyGXScale.PlayForward();
				
				InvokeRepeating("UpdateGXInfo",0.2f,0.02f);
			}
			
			
			Messages.TempItemInfos awardItem = new Messages.TempItemInfos();
			// The held count is read before AddItem, so the panel shows the reply's curNum minus
			// the amount already owned.
			if(reply.items != string.Empty)
			{
				awardItem = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
				if(awardItem.items != null)
				{
					for(int i = 0; i < awardItem.items.Length; i++)
					{
						if(awardItem.items[i] != null)
						{
							int preNum = Player.Instance.GetItemNumByExcelID(awardItem.items[i].id);
							GetAwardPanel.Instance.SetItemToPanel(awardItem.items[i].id,
													awardItem.items[i].curNum - preNum, false, false, false, false,true);
							Player.Instance.AddItem(awardItem.items[i]);
						}
					}
				}
			}
			
			GetAwardPanel.Instance.ShowAwardPanel();
			
			// The rows are taken around the old level, so the animation starts inside the
			// displayed level. levelNeedExp covers only the level+1 boundary, so at most one
			// level-up is animated.
			nowExp = reply.exp;
			fountArmyExp0 = DataTableManager.Instance.GetArmyExpByID(level -1);
			maxArmyExp0 = DataTableManager.Instance.GetArmyExpByID(level);
			nextArmyExp0 = DataTableManager.Instance.GetArmyExpByID(level + 1);
			nextArmyExp2 = DataTableManager.Instance.GetArmyExpByID(level +2);
			
			// Example: needexp 100, 300 and 600 for level, level+1 and level+2, with oldExp 250
			// and nowExp 400. That gives maxExp 200, nextMaxExp 300 and levelNeedExp 50.
			if(nextArmyExp2 != null)
			{
				maxExp = nextArmyExp0.needexp - maxArmyExp0.needexp;
				nextMaxExp = nextArmyExp2.needexp - nextArmyExp0.needexp;
				levelNeedExp = nextArmyExp0.needexp-oldExp;
			}
			else if(nextArmyExp2 == null && nextArmyExp0 != null)
			{
				maxLevelNeedExp = nextArmyExp0.needexp;
				maxExp = nextArmyExp0.needexp - maxArmyExp0.needexp;
				levelNeedExp = nextArmyExp0.needexp-oldExp;
			}

			// Continuing the example, change is 150, which is at least levelNeedExp.
			// stepExpChange1 is 1 (50 is not above 50) and stepExpChange2 is 100/50 = 2. oldExp
			// rises by 1 to 300, then by 2 to 400, ending at label "100/300".
			change = nowExp - oldExp;
			if(nextArmyExp2 != null || nextArmyExp2 == null && nextArmyExp0 != null)
			{		
				if(change < levelNeedExp)
				{
					if(change > 50)
					{
						stepExpChange1 = change/50;
					}
					else
					{
						stepExpChange1 = 1;
					}
				}
				else
				{
					if(levelNeedExp > 50)
					{
						stepExpChange1 = levelNeedExp/50;
					}
					else
					{
						stepExpChange1 = 1;
					}
					if(change - levelNeedExp > 50)
					{
						stepExpChange2 = (change - levelNeedExp)/50;
					}
					else
					{
						stepExpChange2 = 1;
					}
				}
				armyExpScale.ResetToBeginning();
				armyExpScale.PlayForward();
				InvokeRepeating("UpdateExpInfo",0.2f,0.02f);
			}
			else
			{
				if(change > 50)
				{
					stepExpChange1 = change/50;
				}
				else
				{
					stepExpChange1 = 1;
				}
				armyExpScale.ResetToBeginning();
				armyExpScale.PlayForward();
				InvokeRepeating("UpdateExpInfo",0.2f,0.02f);
			}
			
			// 军祭奠信息
			getAwardInfo();
			nowHeavenJindu = reply.process;
			nowHeavenProgress.text = nowHeavenJindu.ToString();			// 玄天军祭奠进度值
			nowHeavenNum.text = reply.sacrifcemembernum + "/" + reply.membernum;	// 参与玄天军祭奠人数
			
			maxHeavenJindu = awardProgress[3] + 20;			// 军祭奠最大进度
			
			// 军队祭奠进度条
			if(nowHeavenJindu < awardProgress[0])
			{
				armyHeavenJindu.value = (nowHeavenJindu / awardProgress[0]) * progressValue[0];
			}
			else if(nowHeavenJindu < awardProgress[1])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[0]) / (awardProgress[1] - awardProgress[0]) * (progressValue[1] - progressValue[0]) + progressValue[0];
			}
			else if(nowHeavenJindu < awardProgress[2])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[1]) / (awardProgress[2] - awardProgress[1]) * (progressValue[2] - progressValue[1]) + progressValue[1];
			}
			else if(nowHeavenJindu <= awardProgress[3])
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[2]) / (awardProgress[3] - awardProgress[2]) * (progressValue[3] - progressValue[2]) + progressValue[2];
			}
			else
			{
				armyHeavenJindu.value = (nowHeavenJindu - awardProgress[3]) / maxHeavenJindu + progressValue[3];
			}
			if(armyHeavenJindu.value > 1)
			{
				armyHeavenJindu.value = 1;
			}
			
			UpdataJinDu();
			
			// 祭祀是否开启军队祭奠
			Player.Instance.PPTL.isSacrifice = 1;
		}
		else if(reply.result == "haveSacrifice")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80263),0);
		}
		else if(reply.result == "nomoney")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80262),0);
		}
		else if(reply.result == "nogold")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80264),0);
		}
		else if(reply.result == "errorVip")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80265),0);
		}
		Player.Instance.PPTL.isSacrifice = 0;
	}
	
	// 玄天祭奠奖励信息
	public void SetHeavenInfoToAwardPanel(int level, int process)
	{
		// Looks up the award row for this award level and threshold. It copies its three item ids
		// and counts into the PPTL arrays for the award panel to read, and every id passes through
		// unchanged.
		JisiAwardData jisiData = DataTableManager.Instance.GetJisiAwardDataByLvAndPrs(level,process);
		int[] itemId = new int[3];
		itemId[0] = jisiData.itemid1;
		itemId[1] = jisiData.itemid2;
		itemId[2] = jisiData.itemid3;
		int[] itemNum = new int[3];
		itemNum[0] = jisiData.itemnum1;
		itemNum[1] = jisiData.itemnum2;
		itemNum[2] = jisiData.itemnum3;
		int[] itemIDs = new int[3];
		int[] itemNums = new int[3];
		
		for(int i = 0; i < 3; i++)
		{
			if(itemId[i] == 1)
			{
				itemIDs[i] = 1;
			}
			else if(itemId[i] == 2)
			{
				itemIDs[i] = 2;
			}
			else if(itemId[i] == 3)
			{
				itemIDs[i] = 3;
			}
			else
			{
				itemIDs[i] = itemId[i];
			}
			itemNums[i] = itemNum[i];
		}
		
		Player.Instance.PPTL.JisiitemID = itemIDs;
		Player.Instance.PPTL.JisiitemNum = itemNums;
		
	}
	
	/// <summary>
	/// Finds the first award row for hevenAwardLevel and treats the next three consecutive ids as
	/// the remaining thresholds, so the table must list a level's four rows contiguously.
	/// </summary>
	public void getAwardInfo()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad0 = DataTableManager.Instance.GetJisiAwardDataByID(getID);
		JisiAwardData ad1 = DataTableManager.Instance.GetJisiAwardDataByID(getID + 1);
		JisiAwardData ad2 = DataTableManager.Instance.GetJisiAwardDataByID(getID + 2);
		JisiAwardData ad3 = DataTableManager.Instance.GetJisiAwardDataByID(getID + 3);
		armyHeavenProgress1.text = DataTableManager.Instance.GetTxtDataByID(80266)+ad0.jisiProcess.ToString();
		armyHeavenProgress2.text = DataTableManager.Instance.GetTxtDataByID(80266)+ad1.jisiProcess.ToString();
		armyHeavenProgress3.text = DataTableManager.Instance.GetTxtDataByID(80266)+ad2.jisiProcess.ToString();
		armyHeavenProgress4.text = DataTableManager.Instance.GetTxtDataByID(80266)+ad3.jisiProcess.ToString();
		awardProgress[0] = ad0.jisiProcess;
		awardProgress[1] = ad1.jisiProcess;
		awardProgress[2] = ad2.jisiProcess;
		awardProgress[3] = ad3.jisiProcess;
	}
	
	/// <summary>
	/// Opens the first threshold's reward view with its live state from scoreGet. The local level
	/// holds a process value and hides the field of the same name.
	/// </summary>
	public void GetScoreAward0()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(scoreGet[0],level);
		}
	}
	
	/// <summary>
	/// Same as GetScoreAward0 for the second consecutive award row.
	/// </summary>
	public void GetScoreAward1()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 1);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(scoreGet[1],level);
		}
	}
	
	/// <summary>
	/// Same as GetScoreAward0 for the third consecutive award row.
	/// </summary>
	public void GetScoreAward2()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 2);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(scoreGet[2],level);
		}
	}
	
	/// <summary>
	/// Same as GetScoreAward0 for the fourth consecutive award row.
	/// </summary>
	public void GetScoreAward3()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 3);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(scoreGet[3],level);
		}
	}
	
	/// <summary>
	/// Preview variant for the first threshold. It passes state 2 to the award panel whatever
	/// scoreGet holds.
	/// </summary>
	public void ShowScoreAward0()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID);
		int level = ad.jisiProcess;
		
		// 祭祀是否可领取奖励（提示是否可以领取军祭) 1不能领取  2可以领取
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(2,level);
		}
	}
	
	/// <summary>
	/// Preview variant for the second threshold, with the same fixed state.
	/// </summary>
	public void ShowScoreAward1()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 1);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(2,level);
		}
	}
	
	/// <summary>
	/// Preview variant for the third threshold, with the same fixed state.
	/// </summary>
	public void ShowScoreAward2()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 2);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(2,level);
		}
	}
	
	/// <summary>
	/// Preview variant for the fourth threshold, with the same fixed state.
	/// </summary>
	public void ShowScoreAward3()
	{
		JisiAwardData awardData = DataTableManager.Instance.GetJisiAwardDataByLv(hevenAwardLevel);
		int getID = awardData.id;
		JisiAwardData ad = DataTableManager.Instance.GetJisiAwardDataByID(getID + 3);
		int level = ad.jisiProcess;
		
		SetHeavenInfoToAwardPanel(hevenAwardLevel, level);
		
		if(ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyHeavenAwardPanel(2,level);
		}
	}
	
	/// <summary>
	/// The reply holds final balances. Each delta is taken against the current player value before
	/// its setter runs, and zero deltas add nothing to the award panel.
	/// </summary>
	public void OnGetSacrificeAwardMsgReply(GetSacrificeAwardMsgReply reply)
	{
		if(reply.result == "ok")
		{
			if(reply.gold - Player.Instance.GOLD != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold,
												reply.gold - Player.Instance.GOLD, false, false, false, false, false);
				Player.Instance.SetGold(reply.gold);
			}
			if(reply.money - Player.Instance.MONEY != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money,
												reply.money - Player.Instance.MONEY, false, false, false, false, false);
				Player.Instance.SetMoney(reply.money);
			}
			if(reply.myarmypt - Player.Instance.PLAYERSAVEINFO.armyPoint != 0)
			{
				GetAwardPanel.Instance.SetItemToPanel(CommonItemID.armyPoint,
												reply.myarmypt - Player.Instance.PLAYERSAVEINFO.armyPoint, false, false, false, false, false);
				Player.Instance.PLAYERSAVEINFO.armyPoint = reply.myarmypt;
				gongxianLabel.text = Player.Instance.PLAYERSAVEINFO.armyPoint.ToString();
			}
			Messages.TempItemInfos awardItem = new Messages.TempItemInfos();
			if(reply.awards != string.Empty)
			{
				awardItem = JsonReader.Deserialize<Messages.TempItemInfos>(reply.awards);
				if(awardItem.items != null)
				{
					for(int i = 0; i < awardItem.items.Length; i++)
					{
						if(awardItem.items[i] != null)
						{
							int preNum = Player.Instance.GetItemNumByExcelID(awardItem.items[i].id);
							GetAwardPanel.Instance.SetItemToPanel(awardItem.items[i].id,
													awardItem.items[i].curNum - preNum, false, false, false, false, false);
							Player.Instance.AddItem(awardItem.items[i]);
						}
					}
				}
			}
			GetAwardPanel.Instance.ShowAwardPanel();
			// The claimed list from this reply replaces getaward, so UpdataJinDu marks the
			// just-claimed threshold as taken.
			getaward = reply.getAwardLevelList;
			UpdataJinDu();
			
			if(ArmyMainPanel.Instance)
			{
				ArmyMainPanel.Instance.SetArmyHeavenFlagHide();
			}
			
			// 玄天军祭奠是否已领取奖励
			Player.Instance.PPTL.isGetAward = 1;
		}
		else if(reply.result == "errorhavegetaward ")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80248),0);
		}
		else if(reply.result == "errorBagFull ")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905),0);
		}
		Player.Instance.PPTL.isGetAward = 0;
	}
	
	/// <summary>
	/// Recomputes every threshold's state from the current process and getaward, which must already
	/// be assigned by a reply.
	/// </summary>
	public void UpdataJinDu()
	{
		for(int i = 0; i < 4; i++)
		{
			scoreGet[i] = 0;
			if(nowHeavenJindu >= awardProgress[i])
			{
				int num = awardProgress[i];
				// Find returns the matching value, or 0 when none matches, so the comparison with
				// num decides whether this threshold was claimed.
				int score = getaward.Find(p => p == num);
				if(getaward.Count != 0 && score == num)
				{
					award[i].gameObject.SetActive(false);
					empty[i].SetActive(true);
					scoreGet[i] = 2;
				}
				else
				{
					award[i].gameObject.SetActive(true);
					awardBK[i].SetActive(true);
					empty[i].SetActive(false);
					scoreGet[i] = 1;
				}
			}
			else
			{
				// Not yet reached: the icon stays visible but its background and claimed overlay
				// are hidden.
				award[i].gameObject.SetActive(true);
				awardBK[i].SetActive(false);
				empty[i].SetActive(false);
				scoreGet[i] = 0;
			}
		}
	}
	
	/// <summary>
	/// Table rows 1 to 3 are the three tiers. addnum1, addnum2 and addnum3 feed the progress,
	/// experience and contribution bonus labels, and castnum feeds the cost label.
	/// </summary>
	public void UpdataHeavenInfo()
	{
		JisiData jisiData0 = DataTableManager.Instance.GetJisiDataByID(1);
		JisiData jisiData1 = DataTableManager.Instance.GetJisiDataByID(2);
		JisiData jisiData2 = DataTableManager.Instance.GetJisiDataByID(3);
		
		qingtongJindu.text = DataTableManager.Instance.GetTxtDataByID(80267) + "+"+ jisiData0.addnum1;
		qingtongExp.text = DataTableManager.Instance.GetTxtDataByID(80268) +"+"+ jisiData0.addnum2;
		qingtongGongxian.text = DataTableManager.Instance.GetTxtDataByID(80269) +"+"+ jisiData0.addnum3;
		qingtongCost.text = jisiData0.castnum.ToString();
		
		liuliJindu.text = DataTableManager.Instance.GetTxtDataByID(80267)+"+"+jisiData1.addnum1;
		liuliExp.text = DataTableManager.Instance.GetTxtDataByID(80268)+"+"+jisiData1.addnum2;
		liuliGongxian.text = DataTableManager.Instance.GetTxtDataByID(80269)+"+"+jisiData1.addnum3;
		liuliCost.text = jisiData1.castnum.ToString();
		
		xuantianJindu.text = DataTableManager.Instance.GetTxtDataByID(80267)+"+"+jisiData2.addnum1;
		xuantianExp.text = DataTableManager.Instance.GetTxtDataByID(80268)+"+"+jisiData2.addnum2;
		xuantianGongxian.text = DataTableManager.Instance.GetTxtDataByID(80269)+"+"+jisiData2.addnum3;
		xuantianCost.text = jisiData2.castnum.ToString();
	}
	
	public void SetEffectState(bool b)
	{
		// Sets every object in the list to the given state; an empty list does nothing.
		for(int i = 0; i < ArmyHeavenEffect.Count; i++)
		{
			ArmyHeavenEffect[i].SetActive(b);
		}
	}
	
	//添加玄天祭奠规则说明
	public void ShowRule()
	{
		// Shows rule text 146 only when the rule panel exists.
		if(RuleTextPanel.Instance)
		{
			RuleTextPanel.Instance.Show(146);
		}
	}
}
