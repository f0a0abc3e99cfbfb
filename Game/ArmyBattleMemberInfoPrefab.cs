/*
 * Fills one row of the siege ranking list with a player's name, level, attack count, kill count,
 * head icon and VIP border, or hides the row when given no data. Awake caches the row's
 * UIDragScrollView so that UpdateInfo can point it at the panel's scroll view, letting drags on
 * the row scroll the list.
 */
using UnityEngine;
using Messages;

public class ArmyBattleMemberInfoPrefab : MonoBehaviour
{
	public UISprite rankIcon;
	public UILabel rankLabel;
	public UISprite headBK;
	public UISprite headIcon;
	public UISprite headVIPBorder;
	public UILabel killNum;
	public UILabel attackNum;
	public UILabel playerName;
	public UILabel level;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	
	UIDragScrollView myDrag;
	void Awake()
	{
		myDrag=GetComponent<UIDragScrollView>();
	}
	
	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81590) + ":";		//杀敌额:
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81589) + ":";		//蛮族围城战攻击次数:
	}
	
	void Update()
	{
	}
	
	public void UpdateInfo(ArmyWarInfo info, UIScrollView scrollView)
	{
		if(info != null)
		{
			gameObject.SetActive(true);
			playerName.text = info.playerName;
			level.text = info.level.ToString();
			attackNum.text = info.armyWarNum.ToString();
			
			// Uses the same formatting as the panel's own total, so 2500000 shows as 250 followed
			// by text 80224.
			if(info.killEnemy < 1000000)
			{
				killNum.text = info.killEnemy.ToString();
			}
			else
			{
				killNum.text = (info.killEnemy/10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
			}
			
			// The message's numeric profession field is cast to ENUM_PROFESSION.
			headIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fashion_id,(ENUM_PROFESSION)info.pro);
			
			Player.Instance.VipIcon(info.viplevel,headVIPBorder);
			myDrag.scrollView=scrollView;
		}
		else
		{
			// A null entry hides the row instead of leaving stale data visible.
			gameObject.SetActive(false);
		}
	}
}
