/*
 * Shows the outcome of an advance-level upgrade for the card in Player.Instance.PPTL.carpcardInfo,
 * then plays an effect. It displays the level before and after, four attributes before and after,
 * and the gift tied to the new level. Old values come from a temporary Card rebuilt from the same
 * save info at cardAdvLevel - 1. The card must therefore already carry its raised level when Show
 * runs.
 */
using UnityEngine;

public class CardAdvResultPanel : PanelCommon {
	private static CardAdvResultPanel instance;
	
	//卡牌图标
	public UITexture cardIcon;
	public UILabel level;
	public UILabel levelNow;
	
	//替换前属性
	public UILabel[] advAttr;
	public UILabel[] advAttrAdd;
	public UILabel[] attrName;
	
	//替换后属性
	public GameObject skill;
	public UILabel skillName;
	public UISprite skillIcon;
	public UILabel skillDescribe;
	
	public AddUIEffect effect;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

    public static CardAdvResultPanel Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		instance = this;                
		Hide();
	}
	
	void Start() {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81570) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81571) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81572);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80365);

        attrName[0].text = DataTableManager.Instance.GetTxtDataByID(2);
		attrName[1].text = DataTableManager.Instance.GetTxtDataByID(3);
		attrName[2].text = DataTableManager.Instance.GetTxtDataByID(4);
		attrName[3].text = DataTableManager.Instance.GetTxtDataByID(5);
	}

	private Card selectCard;
	
	public override void Show() {		
		// With no card pending, Show returns before base.Show, leaving the panel hidden and the
		// effect unplayed.
		Card card = Player.Instance.PPTL.carpcardInfo;	
		if(card == null) {
			return;
		}
		base.Show();	
		selectCard = card;
		
		UpdateInfo();
		effect.Play();
	}
	
	public void UpdateInfo() {		
		if (selectCard == null) {
			return;
		}
		
        IconData icon=DataTableManager.Instance.GetIconDataByID(selectCard.icon);
        StartCoroutine(IconManage.instance.SetIcon(icon.texture, cardIcon));

		// Advance level 3 shows "2" as before and "3" as now.
		level.text = (selectCard.cardAdvLevel - 1).ToString() + "";
		levelNow.text = selectCard.cardAdvLevel.ToString();
		
		for (int i = 0; i < 4; ++i) {
			advAttrAdd[i].text = selectCard.advAttr[i].value.ToString("f0");
		}
		//替换前属性
		Card cardOld = new Card();

		CardData cardd = DataTableManager.Instance.GetCardDataByID(selectCard.itemSaveInfo.id);
		//===================神器属性加成====================
		System.Collections.Generic.List<GodWeaponSaveInfo> godweaponSaveInfos = Player.Instance.PLAYERSAVEINFO.godweaponBag;
		for (int i = 0; i < godweaponSaveInfos.Count; i++)
		{
			if (cardd != null && cardd.godweaponID == godweaponSaveInfos[i].id && godweaponSaveInfos[i].activeState == 1)
			{
				cardOld.godWeaponInfo = godweaponSaveInfos[i];
			}
		}
		cardOld.Init(selectCard.itemSaveInfo);
		cardOld.ResetAttr(cardOld.cardLevel, cardOld.STAR, cardOld.cardAdvLevel - 1, cardOld.cardSkillLevel, cardOld.GetPatrnerLevel(), cardOld.godWeaponInfo);
		
		for (int i = 0; i < 4; ++i) {
			advAttr[i].text = cardOld.advAttr[i].value.ToString("f0");
		}
		
		// Index cardAdvLevel - 1 is the gift the upgrade panel described before the level rose.
		AdvAttrData skilldata = DataTableManager.Instance.GetAdvAttrDataTable(selectCard.gift[selectCard.cardAdvLevel - 1]);
		if(skilldata != null)
		{
			IconData icon2 = DataTableManager.Instance.GetIconDataByID(skilldata.icon);
			if (icon2 != null) {
                base.StartCoroutine(IconManage.instance.SetIcon(icon2.atlas, skillIcon, icon2.name, false));
			}
			string attrName=DataTableManager.Instance.GetTxtDataByID(skilldata.name);
			skillName.text = "【" + attrName + "】";
			skillDescribe.text = DataTableManager.Instance.GetTxtDataByID(skilldata.describe);
		}
	}
}
