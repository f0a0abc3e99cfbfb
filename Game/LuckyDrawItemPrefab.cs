/*
 * Sets up one reward slot shown after a lucky draw and animates it into place. SetItem looks up
 * the id in the item table first and then the card table, and fills the icon, name, count, shard
 * badge, box marker and sale background. A card that LuckyDrawPanel does not list as new is shown
 * as its shard item instead. SetTweenTime picks tween duration, start rotation and path from a
 * slot index, and PlayAll restarts the three tweens, so SetTweenTime has to run before PlayAll.
 * HideAll collapses the slot and PlayEffect lights one effect chosen by star rating.
 */
using UnityEngine;

public class LuckyDrawItemPrefab : MonoBehaviour 
{
	public GameObject bk;
	
	public UILabel nameLabel;
	public UISprite scrap;
	public UISprite salebg;
	public GameObject box;
	public UILabel Num;
	public GameObject[] effects;

	public UISprite bg;
	private UISprite itemIconS;
	private UISprite bkS;

	public BaseData myItem;
	public int myNum;
	
	public ITEMTYPE  myItemType;
	
	private GameObject effect;
	
	public TweenScale myScale;
	public TweenRotation  myRotation;
	public TweenPosition   myPosition;
	
	public bool isNeedAnalyze;
	/// <summary>
	/// The UISprite on this object is the item icon, and bk must carry a UISprite for the frame;
	/// both are fetched once and reused by every SetItem call.
	/// </summary>
	void Awake ()
	{
		itemIconS = GetComponent<UISprite> ();
		bkS = bk.GetComponent<UISprite> ();
	}
	
	public void SetItem (int itemid,int num = 1)
	{
		BaseData baseItem = null;
		// SPECIALITEMBEGIN only marks the entry as not a card, since later branches test for CARD
		// alone.
		myItemType = ITEMTYPE.SPECIALITEMBEGIN;
		myNum = num ;
		baseItem = DataTableManager.Instance.GetItemDataByID (itemid);
		if (null == baseItem) {
			myItemType = ITEMTYPE.CARD;
              baseItem = DataTableManager.Instance.GetCardDataByID (itemid);
		}
		if (null != baseItem) {
			myItem = baseItem;
			if (myItemType == ITEMTYPE.CARD) {
				// With no panel instance every card counts as new, so it is shown as a full card
				// rather than as shards.
				if (!LuckyDrawPanel.Instance || LuckyDrawPanel.Instance.IsNewCard (myItem.id)) {
					staticFun.UpdateItemIconInfo (nameLabel, bkS, itemIconS,bg,(CardData)baseItem);
					if (null != salebg) {
						salebg.enabled = false;
					}
					scrap.enabled = false;
					box.SetActive (false);
					if (num <= 1) {
						Num.gameObject.SetActive (false);
					} else {
						Num.gameObject.SetActive (true);
						Num.text = "x" + num.ToString ();
					}
				} else {
					// An already owned card is shown as its shard item, and the count comes from
					// the card's stoneConvert rather than num.
					int cardScrapID = DataTableManager.Instance.FindCardScrapID (myItem.id);
					ItemData cardScrapData = DataTableManager.Instance.GetItemDataByID (cardScrapID);
					int alertNum = ((CardData)baseItem).stoneConvert;
					
					staticFun.UpdateItemIconInfo (nameLabel, bkS, itemIconS,bg,cardScrapData);
					if (null != salebg) {
						salebg.enabled = false;
					}
					scrap.enabled = false;
					box.SetActive (false);
					// Here the count shows whenever num is at least 1, e.g. num 1 with
					// stoneConvert 10 shows "x10".
					if (num < 1) {
						Num.gameObject.SetActive (false);
					} else {
						Num.gameObject.SetActive (true);
						Num.text = "x" + alertNum.ToString();
					}
					staticFun.UpdateItemScrapIcon (scrap, cardScrapData.star);
	                scrap.enabled = true;
				}			
			} else {
				// Money and gold use their own icon helpers, which also get num and the Num label;
				// the name is then set from the item's text id.
				if (baseItem.id == CommonItemID.money) {
					staticFun.UpdateMoneyIconInfo(num,nameLabel,true,Num,bkS, itemIconS,bg);
                  nameLabel.text=DataTableManager.Instance.GetTxtDataByID(((ItemData)baseItem).name);
			} else if (baseItem.id == CommonItemID.gold) {
				staticFun.UpdateGoldIconInfo(num,nameLabel,true,Num,bkS, itemIconS,bg);
                nameLabel.text=DataTableManager.Instance.GetTxtDataByID(((ItemData)baseItem).name);
			}
			else
			{
					staticFun.UpdateItemIconInfo(nameLabel,bkS,itemIconS,bg,(ItemData)baseItem);
				}
					
				// Non-card entries came from the item table, so these ItemData casts hold in this
				// branch.
				if (((ItemData)baseItem).itemType == ITEMTYPE.EQUIPSCRAP || ((ItemData)baseItem).itemType == ITEMTYPE.CARDSCRAP) {
						staticFun.UpdateItemScrapIcon (scrap, ((ItemData)baseItem).star);
				    	scrap.enabled = true;
					} else {
				    	scrap.enabled = false;
					}
				
				 // The box marker shows for item types within STOREBEGIN..STOREEND inclusive,
				 // compared as enum integer values.
				 if ((int)((ItemData)baseItem).itemType >= (int)ITEMTYPE.STOREBEGIN && (int)((ItemData)baseItem).itemType <= (int)ITEMTYPE.STOREEND) {
						box.SetActive (true);
					} else {
				    	box.SetActive (false);
					}
				// A single item shows no count; two or more show "x" and the number.
				if (num <= 1) {
					Num.gameObject.SetActive (false);

				} else {
					Num.gameObject.SetActive (true);
                    Num.text = "x" + num.ToString();

				}
				// salebg is optional on the prefab, so every use is null-checked.
				if (null != salebg) {
					if ((int)((ItemData)baseItem).itemType >= (int)(ITEMTYPE.SCRAPBEGIN)  && (int)((ItemData)baseItem).itemType <= (int)(ITEMTYPE.SCRAPEND)) 
					{
						salebg.enabled = true;
					 	staticFun.UpdateItemSaleBg (salebg, ((ItemData)baseItem).star);
					}
					else
					{
						salebg.enabled = false;
					}
				}
				
			}
		}
		else
		{
			Debug.LogError("抽奖道具背包中未找到！id:"+itemid);
		}
	}
	/// <summary>
	/// Turntable mode uses five columns: pos 7 gives column 2, row 1, so the target is (380, -135),
	/// and the rotation starts at -90 because 2 &lt; 3. Otherwise pos 0 is a separate slot delayed
	/// by one duration plus delay, and other positions use six columns from pos-1. For example pos
	/// 8 gives (150, -150), and since (7/3)%2 is 0 it rotates from -90. Only pos 0 sets delays.
	/// </summary>
	public void SetTweenTime (float duration, float delay, int pos, int isTurnTable = 0)
	{
		myScale.duration = duration;
		myRotation.duration = duration;
		myPosition.duration = duration;
		if (isTurnTable != 0) {
			if ((pos % 5) < 3) {
				myRotation.from = new Vector3 (0, 0, -90);
			} else {
				myRotation.from = new Vector3 (0, 0, 90);
			}
			myPosition.from = new Vector3 (380, 140, 0);
			myPosition.to = new Vector3 ((150 * (pos % 5) + 80), (-150 * (pos / 5) + 15), 0);
		} else {
			if (0 == pos) {
				myScale.delay = duration* 1 + delay;
				myRotation.delay = duration* 1 + delay;
				myPosition.delay = duration* 1 + delay;
				
				myRotation.from = new Vector3 (0, 0, 90);
				
				myPosition.from = new Vector3 (0, 0, 0);
				myPosition.to = new Vector3 (-9, 70, 0);
			
			} else {
				if (((pos - 1) / 3) % 2 == 0) {
					myRotation.from = new Vector3 (0, 0, -90);
				} else {
					myRotation.from = new Vector3 (0, 0, 90);
				}
				myPosition.from = new Vector3 (375, 125, 0);
				myPosition.to = new Vector3 ((150 * ((pos - 1) % 6)), (-150 * ((pos - 1) / 6)), 0);
			}
		}
	}
	/// <summary>
	/// The caller gives the path directly; the rotation start follows the same five-column rule,
	/// and delays are left untouched.
	/// </summary>
	public void SetTweenTime (float duration, Vector3 sPosition, Vector3 ePosition, int pos)
	{
		myScale.duration = duration;
		myRotation.duration = duration;
		myPosition.duration = duration;
		if ((pos % 5) < 3) {
			myRotation.from = new Vector3 (0, 0, -90);
		} 
		else {
			myRotation.from = new Vector3 (0, 0, 90);
		}
		myPosition.from = sPosition;
		myPosition.to = ePosition;
	}
	public void HideAll ()
	{
		foreach (GameObject go in effects) {
			go.SetActive (false);
		}
		// Zero scale hides the slot until the scale tween plays it back in.
		gameObject.transform.localScale = new Vector3 (0, 0, 0);
	}
	public void PlayAll ()
	{
		// Each tween is reset before playing so that repeated calls start again from its from
		// values.
		myScale.ResetToBeginning ();
		myScale.PlayForward ();
		myRotation.ResetToBeginning ();
		myRotation.PlayForward ();
		myPosition.ResetToBeginning ();
		myPosition.PlayForward ();
	}
	
	public void PlayEffect ()
	{
		if (null == myItem) {
			return;
		}
		
		// Money maps to star 4, which is below the effect threshold, and gold maps to star 6,
		// which lights effects[4].
		int star = 0;
		if (myItemType == ITEMTYPE.CARD) {
			star = ((CardData)myItem).star;
		} else if (myItem.id == CommonItemID.money) {
			star = 4;
		}
		else if (myItem.id == CommonItemID.gold) {
			star = 6;
		}
		else {
			star = ((ItemData)myItem).star;
		}
		
		// The effect index is star minus 2, so star 5 uses effects[3]; ratings below 5 or past the
		// array end light nothing.
		if (star >= 5 && star - 2 < effects.Length) {
			effects [star  -  2].SetActive (true);
		}
	}
	
	/// <summary>
	/// This applies the same new-card test as SetItem, so the tip matches the icon: a shard tip for
	/// an owned card, a card tip otherwise.
	/// </summary>
	public void ShowItemTips ()
	{
		if (null != myItem) {
			if (myItemType == ITEMTYPE.CARD) {
				if (!LuckyDrawPanel.Instance || LuckyDrawPanel.Instance.IsNewCard (myItem.id)) {
					TipsPanel.Instance.ShowItemTipsAtCurPos (myItem.id, false);
				} else {
					int cardScrapID = DataTableManager.Instance.FindCardScrapID (myItem.id);
					ItemData cardScrapData = DataTableManager.Instance.GetItemDataByID (cardScrapID);
					TipsPanel.Instance.ShowItemTipsAtCurPos (cardScrapData.id, false);
				}
			} else {
				TipsPanel.Instance.ShowItemTipsAtCurPos (myItem.id, false);
			}
		} else {
			return;
		}
	}
	
	public void HidePanel ()
	{
		TipsPanel.Instance.Hide ();
	}
}
