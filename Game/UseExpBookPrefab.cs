/*
 * One card cell in the exp-book panel, showing level, exp and team marks and running a hold-to-use
 * loop. StartUseBook waits 0.1 s before calling UseOneExpBook. Each round takes books from the
 * selected stack and spreads their exp over timed CardAddExp ticks, applied to local copies of
 * level and exp. When a round ends, another starts if the press is still held; otherwise SendMsg
 * gives the card the total exp and reports the books used. useBookState tracks the press: 1
 * waiting, 2 using, 3 stopping, 4 dragged.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseExpBookPrefab : MonoBehaviour 
{
	public UISprite cardIcon;
	
	public UISprite cardIconBk;

    public GameObject equip;

    public UILabel levelLabel;
    
    public UILabel nameLabel;

	public UILabel tipslabel;


	public UISlider expSlider;

	public UILabel expLabel;

	public TweenPosition levelUpPosition;

	public TweenAlpha levelUpAlpha;

	private Card myCard;
	private Item curBook;

	/// <summary>
	/// Exp added on each tick. What the division leaves over is kept in supplyExp and added on the
	/// last tick.
	/// </summary>
	private int timesAddExp;
	private int addExpNeedTimes;
	/// <summary>
	/// Total books used since StartUseBook, applied and reported by SendMsg.
	/// </summary>
	private int useBookNum;
	private int addExpTimes;
	private int supplyExp;
	private int useBookState;
	private float addSpaceTime;
	private int curTimesUseNum;
	/// <summary>
	/// Rounds started since StartUseBook. This count sets both the books per round and the ticks
	/// per round.
	/// </summary>
	private int allUseBookTimes;

	/// <summary>
	/// Display copies of the card's exp and level. The animation advances these before the real
	/// card receives any exp.
	/// </summary>
	private int cardExp;
	private int cardLevel;

	private bool isPlaying;
	public GameObject heji;
	public GameObject jiangyuan;

	public void UpdateInfo(Card card)
	{
        myCard = card;
		cardExp = myCard.cardExp;
		cardLevel = myCard.cardLevel;
		heji.SetActive(false);
		jiangyuan.SetActive(false);
		if (myCard == null)
		{
			return;
		}		
		staticFun.UpdateCardPanelIcon(cardIcon, cardIconBk, card);
		levelLabel.text = "LV:" + card.cardLevel;
		if (card.cardAdvLevel > 0)
		{
			nameLabel.text = staticFun.GetCardLevelName(card.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(card.name) + "+" + card.cardAdvLevel;
			nameLabel.color = FontColorManager.instance.GetItemNameColorByStar(card.STAR);
		}
		else
		{
			nameLabel.text = DataTableManager.Instance.GetTxtDataByID(card.name);
			nameLabel.color = FontColorManager.instance.GetItemNameColorByStar(card.STAR);
		}
		// A card can be upgraded only while it is below both its own max level and the player's
		// level.
		if (card.cardLevel < card.levelMax && cardLevel < Player.Instance.LEVEL)
		{
			tipslabel.text = DataTableManager.Instance.GetTxtDataByID(81502);//可升级			
			tipslabel.color = Color.green;
			var cardLevelInfo = DataTableManager.Instance.GetCardLevel(card.cardLevel);
			expSlider.value = (float)(card.cardExp) / (float)(cardLevelInfo.exp);
			expLabel.gameObject.SetActive(true);
			expLabel.text = card.cardExp.ToString() + "/" + cardLevelInfo.exp.ToString();
		}
		else
		{
			tipslabel.text = DataTableManager.Instance.GetTxtDataByID(81503);//无法升级	
			tipslabel.color = Color.red;
			expSlider.value = 1.0f;
			expLabel.gameObject.SetActive(false);

		}
		//合击将援标记，装备在上阵武将上的武将不显示
		List<Card> team = new List<Card>();
		for (int i = 6; i < 10; i++)
		{
			Card _card = Player.Instance.EquipItems[i] as Card;
			if (_card == null)
			{
				continue;
			}
			_card.isEquip = true;
			team.Add(_card);
		}
		for (int i = 0; i < team.Count; i++)
		{			
			// The combo mark is set when this card's combo partner id is a team card, or when a
			// team card's combo partner is this card.
			CardData myCardData = DataTableManager.Instance.GetCardDataByID(card.itemSaveInfo.id);
			if (myCardData.superskillcardid == team[i].ID)
			{
                heji.SetActive(true);
                break;
			}
			else
			{
				CardData cardData = DataTableManager.Instance.GetCardDataByID(team[i].ID);
				if (card.itemSaveInfo.id == cardData.superskillcardid)
				{
					heji.SetActive(true);
					break;
				}
			}
		}
		// Support marks are checked only when no combo mark was found, so a card shows at most one
		// of the two.
		if (!heji.activeSelf)
		{
			for (int i = 0; i < team.Count; i++)
			{
				for (int j = 0; j < team[i].patrner.Length;j++)
				{
					if (card.itemSaveInfo.id == team[i].patrner[j].cardid)
					{
						jiangyuan.SetActive(true);
						break;
					}
				}
			}
		}

		// Equipped cards show only the equip mark.
		if (myCard.isEquip)
		{
			equip.SetActive(true);
			heji.SetActive(false);
			jiangyuan.SetActive(false);
		}
		else
		{
			equip.SetActive(false);
		}
	}

	public void PlayLevelUp()
	{
		levelUpPosition.ResetToBeginning();
		levelUpAlpha.ResetToBeginning();
		levelUpPosition.PlayForward();
		levelUpAlpha.PlayForward();
	}

	public void UseOneExpBook()
	{
		// At a level cap, any books already used are sent and the cannot-upgrade notice is shown.
		if (cardLevel >= myCard.levelMax || cardLevel >= Player.Instance.LEVEL)
		{
			useBookState = 3;
			if (useBookNum > 0)
			{
				SendMsg();
			}
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81503), 0);
			return;
		}

		if (null == NormalPanel.Instance)
		{
			return;
		}
		curBook = NormalPanel.Instance.GetCurItem();
		// Only items with ids from 30008 to 30013 are accepted as exp books.
		if (curBook == null || curBook.ID > 30013 || curBook.ID < 30008)
		{
			return;
		}
		// Books per round grow with the number of rounds, clamped from 1 to 8. After 80 rounds, 80
		// / 40 + 1 = 3.
		curTimesUseNum = allUseBookTimes / 40 + 1;
		if (curTimesUseNum >= 8)
		{
			curTimesUseNum = 8;
		}
		else if (curTimesUseNum <= 0)
		{
			curTimesUseNum = 1;
		}
		int itemNum = Player.Instance.GetItemNumByExcelID(curBook.ID);
		if (itemNum <= 0)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81504), 0);
			useBookState = 3;
			if (useBookNum > 0)
			{
				SendMsg();
			}
			return;
		}
		else if (itemNum <= curTimesUseNum)
		{
			// A smaller stack limits the round to what remains.
			curTimesUseNum = itemNum;
		}
		var dataItem = DataTableManager.Instance.GetSpecialUseItemByID(curBook.ID);
		if (dataItem == null)
		{
			return;
		}
		if (useBookState != 2)
		{
			useBookState = 2;
		}
		useBookNum = useBookNum + curTimesUseNum;
		allUseBookTimes++;
		// Both branches deduct the same count. When the stack is used up the whole bag view
		// refreshes; otherwise only the count text updates.
		if (curBook.CURNUM <= curTimesUseNum)
		{
			Player.Instance.MinusItemNum(curBook.ID, curTimesUseNum);
			BagPanel.Instance.Refresh();
		}
		else
		{
			Player.Instance.MinusItemNum(curBook.ID, curTimesUseNum);
			NormalPanel.Instance.UpdatNumText();
		}
		// Ticks per round shrink as rounds go on, with a minimum of 1. On round 13 with 150 exp,
		// 10 - 13 / 2 = 4 ticks, each adding 150 / 4 = 37, and the last tick also adds 150 - 4 *
		// 37 = 2.
		addExpNeedTimes = 10 - allUseBookTimes / 2;
		if (addExpNeedTimes <= 0)
		{
			addExpNeedTimes = 1;
		}
		timesAddExp = (dataItem.num * curTimesUseNum) / addExpNeedTimes;
		supplyExp = (dataItem.num * curTimesUseNum) - addExpNeedTimes * timesAddExp;
		addExpTimes = 0;
		addSpaceTime = 0.02f;
		Invoke("CardAddExp", addSpaceTime);
		isPlaying = true;
	}

	public void CardAddExp()
	{
		if (cardLevel >= myCard.levelMax || cardLevel >= Player.Instance.LEVEL)
		{
			useBookState = 3;
			SendMsg();
			CancelInvoke("CardAddExp");
			return;
		}

		addExpTimes += 1;
		bool isLvUp = false;
		var curCardLevelInfo = DataTableManager.Instance.GetCardLevel(cardLevel);
		int expNeedNextLv = curCardLevelInfo.exp;
		cardExp += timesAddExp;
		if (addExpTimes >= addExpNeedTimes)
		{
			cardExp += supplyExp;
		}
		// Several levels can be gained in one tick. Each level subtracts that level's requirement,
		// and the loop stops at either cap.
		while (cardExp >= expNeedNextLv && cardLevel < myCard.levelMax && cardLevel < Player.Instance.LEVEL)
		{
			cardExp -= expNeedNextLv;
			cardLevel++;
			expNeedNextLv = DataTableManager.Instance.GetCardLevel(cardLevel).exp;
			isLvUp = true;
		}
		if (cardLevel >= myCard.levelMax || cardLevel >= Player.Instance.LEVEL)
		{
			// At a cap, the leftover exp is dropped from the display.
			cardExp = 0;
		}
		if (isLvUp == true)
		{
			levelLabel.text = "LV:" + cardLevel;
			PlayLevelUp();
		}
		if (cardLevel < myCard.levelMax && cardLevel < Player.Instance.LEVEL)
		{
			tipslabel.text = DataTableManager.Instance.GetTxtDataByID(81502);//可升级			
			tipslabel.color = Color.green;
			expSlider.value = (float)(cardExp) / (float)(expNeedNextLv);
			expLabel.gameObject.SetActive(true);
			expLabel.text = cardExp.ToString() + "/" + expNeedNextLv.ToString();
		}
		else
		{
			tipslabel.text = DataTableManager.Instance.GetTxtDataByID(81503);//无法升级	
			tipslabel.color = Color.red;
			expSlider.value = 1.0f;
			expLabel.gameObject.SetActive(false);
			// Reaching a cap ends the round at once.
			addExpTimes = addExpNeedTimes;
		}
		if (addExpTimes >= addExpNeedTimes)
		{
			
			// After the last tick, a held press (state 2) starts another round; any other state
			// stops the loop and sends the result.
			if (useBookState != 2)
			{				
				CancelInvoke("CardAddExp");
				isPlaying = false;
				SendMsg();
			}
			else
			{
				CancelInvoke("CardAddExp");
				isPlaying = false;
				UseOneExpBook();
			}
		}
		else
		{			
			// Schedules the next tick 0.02 s later.
			CancelInvoke("CardAddExp");
			Invoke("CardAddExp", addSpaceTime);
		}
	}

	public void StartUseBook()
	{
		// Presses during a running animation are ignored.
		if (isPlaying == true)
			return;
		timesAddExp = 0;
		useBookNum = 0;
		useBookState = 1;
		curTimesUseNum = 1;
		allUseBookTimes = 0;
		Invoke("UseOneExpBook", 0.1f);
	}
	public void StopUseBook()
	{
		// If the press is released before the 0.1 s delay, the pending start is cancelled and
		// exactly one round runs. State 3 then ends the loop after that round.
		if (useBookState == 1)
		{
			CancelInvoke("UseOneExpBook");
			UseOneExpBook();
			useBookState = 3;
		}
		else if (useBookState == 2)
		{
			// While using, state 3 lets the current round finish and then send.
			useBookState = 3;
		}
		else if (useBookState == 3)
		{
			//意想不到的情况
			return;
		}
		else if (useBookState == 4)
		{
			//拖动过头了
			return;
		}
	}

	public void DrogEventSet()
	{
		// A drag during the start delay cancels it without using any book.
		if (useBookState == 1)
		{
			CancelInvoke("UseOneExpBook");
			useBookState = 4;
		}
	}

	public void SendMsg()
	{
		var item = DataTableManager.Instance.GetSpecialUseItemByID(curBook.ID);
		// The real card receives the book's table value times all books used, independent of the
		// animated ticks.
		myCard.GetExp(item.num * useBookNum);
		Player.Instance.RefreshBattleScore();
		Player.Instance.SendUseSepcialItemMsg(curBook.ID, curBook.MongodbID, useBookNum.ToString(), myCard.MongodbID, string.Empty);
	}
}
