/*
 * Shows one partner bonus taken from Player.Instance.PPTL. Show copies cppData and cppLevel into
 * private fields and fills the labels before base.Show, so the panel appears already filled. Level
 * 0 shows unActiveObj with empty current-bonus labels. Levels 1 to 15 show the current bonus, the
 * next bonus and a level-up hint. Level 16 and above turns on every maxLevelObj and hides the next
 * bonus and both hints. Hiding also clears the partner choice on CardInfoPanel when that panel
 * exists.
 */
using UnityEngine;

public class CardPatrnerPanel : PanelCommon {
	public UILabel describe;
	public UILabel attrName;
	public UILabel attr;
	public GameObject unActiveObj;
	public UILabel nextAttrName;
	public UILabel nextAttr;
	public GameObject[] maxLevelObj;
	public GameObject levelUpObj;
	public UILabel levelUpCard;
	public UILabel levelUp;
	public GameObject getCardObj;
	public UILabel getCard;
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	public UILabel txtLabel8;
	public UILabel txtLabel9;
	public static CardPatrnerPanel Instance;
	private SuitData mySuitData;
	private int myLevel;
	void Awake()
	{
		Instance = this;
		txtLabel1.text=DataTableManager.Instance.GetTxtDataByID(81646);
		txtLabel2.text=DataTableManager.Instance.GetTxtDataByID(81647);
		txtLabel3.text=DataTableManager.Instance.GetTxtDataByID(81648);
		txtLabel4.text=DataTableManager.Instance.GetTxtDataByID(81649);
		txtLabel5.text=DataTableManager.Instance.GetTxtDataByID(81650);
		// Only this caption gets a trailing colon added in code; the others use the table text as
		// it is.
		txtLabel6.text=DataTableManager.Instance.GetTxtDataByID(81651)+":";
		txtLabel7.text=DataTableManager.Instance.GetTxtDataByID(80629);
		txtLabel8.text=DataTableManager.Instance.GetTxtDataByID(81306);
		txtLabel9.text=DataTableManager.Instance.GetTxtDataByID(81306);
		// Awake calls Hide, so CardInfoPanel, if it already exists, also has its partner choice
		// cleared at startup.
		Hide();
	}
	public override void Show()
	{
		// Fresh values are read on every Show, and UpdateInfo depends on these fields, so it must
		// not run before the first Show.
		mySuitData = Player.Instance.PPTL.cppData;
		myLevel = Player.Instance.PPTL.cppLevel;
		UpdateInfo();
		base.Show();
	}
	public override void Hide()
	{
		//if this panel hide, hide another panel
		if(CardInfoPanel.Instance != null)
		{
			CardInfoPanel.Instance.UnChoosePatrner();
		}
		base.Hide();
	}
	private void UpdateInfo()
	{
		describe.text = DataTableManager.Instance.GetTxtDataByID(mySuitData.description);
		if(myLevel > 0)
		{
			unActiveObj.SetActive(false);
			// The attribute row comes from the suit's ID for the current level; if no row is
			// found, attrName and attr keep whatever text they had before.
			AdvAttrData dataTable = DataTableManager.Instance.GetAdvAttrDataTable(mySuitData.GetAttrID(myLevel));
			if(dataTable != null)
			{
				EffectTootipsData effectTootipsData = DataTableManager.Instance.GetEffectTootipsDataByID(dataTable.effect);
				if (effectTootipsData != null)
				{
                     attrName.text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectTootipsData.prefixid));
				}
				if(AttrData.IsPercent(dataTable.effect))
				{
					// Percent effects are stored times 100, so a value of 1230 becomes 12.3 and
					// prints as "+12%" with "f0".
					attr.text = string.Format("+{0}%", (dataTable.value / 100f).ToString("f0"));
				}
				else
				{
					attr.text = string.Format("+{0}", dataTable.value.ToString("f0"));
				}
			}
		}
		else
		{
			unActiveObj.SetActive(true);
			attrName.text = string.Empty;
			attr.text = string.Empty;
		}
		// 16 is treated as the top level: there is no next bonus to show, and the hints below are
		// hidden by the same check.
		if(myLevel >= 16)
		{
			foreach(GameObject go in maxLevelObj)
			{
				go.SetActive(true);
			}
			nextAttrName.text = string.Empty;
			nextAttr.text = string.Empty;
		}
		else
		{
			foreach(GameObject go in maxLevelObj)
			{
				go.SetActive(false);
			}
			// The preview uses the row for myLevel + 1. With no row, both next labels keep their
			// earlier text.
			AdvAttrData nextTable = DataTableManager.Instance.GetAdvAttrDataTable(mySuitData.GetAttrID(myLevel + 1));
			if(nextTable != null)
			{
				EffectTootipsData effectTootipsData = DataTableManager.Instance.GetEffectTootipsDataByID(nextTable.effect);
				if (effectTootipsData != null)
				{

					nextAttrName.text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectTootipsData.prefixid));
				}
				if(AttrData.IsPercent(nextTable.effect))
				{
					nextAttr.text = string.Format("+{0}%", (nextTable.value / 100f).ToString("f0"));
				}
				else
				{
					nextAttr.text = string.Format("+{0}", nextTable.value.ToString("f0"));
				}
			}
		}
		// Exactly one of three states follows: maxed (no hint), not yet unlocked (getCardObj names
		// the card to obtain) or unlocked (levelUpObj names the card and the level).
		if(myLevel >= 16)
		{
			levelUpObj.SetActive(false);
			getCardObj.SetActive(false);
		}
		else if(myLevel < 1)
		{
			levelUpObj.SetActive(false);
			getCardObj.SetActive(true);
			//need deblokade card
			CardData cardData = DataTableManager.Instance.GetCardDataByID(mySuitData.cardid);
			if(cardData != null)
			{
				getCard.text = DataTableManager.Instance.GetTxtDataByID(cardData.name);
			}
		}
		else
		{
			levelUpObj.SetActive(true);
			getCardObj.SetActive(false);
			//need levelUp card
			CardData cardData = DataTableManager.Instance.GetCardDataByID(mySuitData.cardid);
			if(cardData != null)
			{
				levelUpCard.text = DataTableManager.Instance.GetTxtDataByID(cardData.name);
			}
			// Text 81077 is used as a format string, with myLevel filling {0}.
			levelUp.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81077), myLevel);
		}
	}
}
