/*
 * Fills the card detail view, which has three tabs: attributes, gifts and partners. Refresh
 * computes the shown stats and chooses the skill and super-skill text. The choice depends on
 * whether the card's god weapon is active and whether a linked super card is owned. Refresh then
 * fills the gift list and rebuilds the partner entries from a prefab. ShowAttr, ShowGift and
 * ShowPatrner each call HideAll first, so only one tab is visible at a time. ChoosePatrner and
 * UnChoosePatrner keep at most one partner entry highlighted.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardAttrShow : MonoBehaviour
{
    /// <summary>
    /// The card most recently passed to Refresh. InitContentGift reads it, so Refresh has to set it
    /// first.
    /// </summary>
    private Card mItem;

    public GameObject attrDragScroll;
    public GameObject attr;
    public UITable attrTable;

    public List<UILabel> baseAttrV;
    public UILabel level;
    public List<UILabel> advAttr;
    public List<UILabel> advAttrV;
    public UILabel skillDiscribe;

    public GameObject superSkill;
    public UILabel superSkillDiscribe;

    public GameObject giftDragScroll;
    public GameObject gift;
    public GameObject[] giftGO;
    public UISprite[] giftIcon;
    public UILabel[] giftName;
    public UILabel[] giftDes;

    public GameObject patrner;
    public UIGrid patrnerGrid;
    public GameObject cardPatrnerPrefab;
    
    /// <summary>
    /// Cached in Awake from the attr and gift objects so the Show methods can reset the scroll
    /// position.
    /// </summary>
    private UIScrollView attrView;
    private UIScrollView giftView;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    void Awake()
    {
        attrView = attr.GetComponent<UIScrollView>();
        giftView = gift.GetComponent<UIScrollView>();
        
    }

    /// <summary>
    /// Fills the eight static captions from the text table, each followed by a colon.
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80563)+":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80564) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80565) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80566) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80567) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81568) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80568) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80569) + ":";
        

    }

    /// <summary>
    /// A null card leaves the view unchanged. Otherwise every section is rebuilt from the given
    /// card.
    /// </summary>
    public void Refresh(Card item)
    {
        if (item == null)
        {
            return;
        }

        mItem = item;

        // Assumes at least three base values on the card and three labels, and prints each rounded
        // with no decimals.
        for (int i=0; i<3; ++i)
        {
            baseAttrV[i].text = mItem.baseAttrVal[i].ToString("f0");
        }

        // The level cap shown is the lower of the card's maximum and the player's level. For
        // example, card max 80, player level 60 and card level 45 show "45/60".
        int maxLevel = mItem.levelMax;

        if(Player.Instance.LEVEL < mItem.levelMax)
        {
            maxLevel = Player.Instance.LEVEL;
        }

        level.text = mItem.itemSaveInfo.cardLevel.ToString() + "/" + maxLevel.ToString();
        
        // Four advanced attributes are shown. Each name comes from the tooltip entry that matches
        // the attribute's type.
        for (int i = 0; i < 4; ++i)
        {
            EffectTootipsData effectdata = DataTableManager.Instance.GetEffectTootipsDataByID((int)mItem.advAttr[i].type);

            advAttr[i].text = DataTableManager.Instance.GetTxtDataByID(effectdata.prefixid) + ":";

            float tempAttrVal = mItem.advAttr[i].value;

            // Only type 0 is scaled, using the player's nation gift bonus in parts per 10000. For
            // example, a bonus of 500 turns 2000 into 2000 × 10500 / 10000 = 2100.
            if ((int)mItem.advAttr[i].type == 0)
            {
                tempAttrVal = tempAttrVal * (10000 + Player.Instance.GetGiftAddHP(mItem.nation)) / 10000;

                // Seven-star cards get an extra multiplier. It adds up the values of the unlocked
                // gifts, meaning the first cardAdvLevel entries, whose effect is 774, and scales
                // by the same per-10000 rule.
                if (mItem.STAR == 7)
				{
					int precent = 0;
					
					for(int k = 0; k < mItem.cardAdvLevel; k++)
					{
						AdvAttrData tempAdvAttr = DataTableManager.Instance.GetAdvAttrDataTable(mItem.gift[k]);
						
						if(tempAdvAttr != null)
						{
							if(tempAdvAttr.effect == 774)
							{
								precent = precent + (int)tempAdvAttr.value;
							}
						}
					}
					
					tempAttrVal = tempAttrVal * (10000 + precent) / 10000;
				}
            }

            advAttrV[i].text = tempAttrVal.ToString("f0");
        }
		// The god-weapon path is used only when its data exists and activeState is 1. Any other
		// case falls through to the plain skill text below.
		godweaponData tempData = DataTableManager.Instance.GetgodweaponDataByID(item.godWeapon);
		if(tempData!=null && item.godWeaponInfo.activeState == 1)
		{
			int[] skillTextIDs = new int[6];
			skillTextIDs [0] = tempData.skilltextID0;
			skillTextIDs [1] = tempData.skilltextID1;
			skillTextIDs [2] = tempData.skilltextID2;
			skillTextIDs [3] = tempData.skilltextID3;
			skillTextIDs [4] = tempData.skilltextID4;
			skillTextIDs [5] = tempData.skilltextID5;
			
			int[] superSkillTextIDs = new int[6];
			superSkillTextIDs [0] = tempData.superskilltextID0;
			superSkillTextIDs [1] = tempData.superskilltextID1;
			superSkillTextIDs [2] = tempData.superskilltextID2;
			superSkillTextIDs [3] = tempData.superskilltextID3;
			superSkillTextIDs [4] = tempData.superskilltextID4;
			superSkillTextIDs [5] = tempData.superskilltextID5;
			
			// The weapon's star level picks one of six text ids, so starLevel is used directly as
			// an index into 0–5.
			skillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(skillTextIDs [item.godWeaponInfo.starLevel]);
			
			
			// A supercardID of -1 means the super-skill text comes from this card's own weapon.
			// Any other value points to a card the player has to own.
			if (tempData.supercardID == -1) {
				
				// A -1 text id at this star level hides the super-skill block.
				if (superSkillTextIDs [item.godWeaponInfo.starLevel] != -1) {
				superSkill.SetActive(true);
				superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID (superSkillTextIDs [item.godWeaponInfo.starLevel]);
				CardData superSkillData = DataTableManager.Instance.GetSuperSkillData (mItem.superSkill, mItem.ID);
                if (superSkillData != null)
                {

                    // Adds the super skill's name in formatted text after the description. When
                    // superskillcardid is positive, a second formatted part is added instead of a
                    // closing bracket.
                    string superSkill = string.Format(DataTableManager.Instance.GetTxtDataByID(80217), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                    if (superSkillData.superskillcardid > 0)
                    {
                        superSkill += string.Format(DataTableManager.Instance.GetTxtDataByID(80218), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                    }
                    else
                    {
                        superSkill += "]";
                    }

                    superSkillDiscribe.text += superSkill;

                }

				}else{
					superSkill.SetActive(false);
				}
				
			}else{
				// The linked card is looked for among owned bag cards and equip slots 6–9. With no
				// match, superCard stays a freshly constructed Card, and its god-weapon state
				// decides whether anything more is shown.
				Card superCard = new Card ();
				List<Card> allCardData = new List<Card> ();
				foreach (Card data in Player.Instance.CardBagItems) {
					
					if(data.haveCard)
					{
						allCardData.Add(data);
					}
				}
				for(int i = 6;i<10;i++)
				{
					Card  tempCardItem=new Card();
					if(Player.Instance.EquipItems[i] !=null)
					{
						tempCardItem=Player.Instance.EquipItems[i] as Card;
						allCardData.Add(tempCardItem);
					}
				}
				// The loop does not break, so if several cards share the id, the last one found
				// wins.
				for (int i = 0; i < allCardData.Count; i++) {
					if(allCardData [i].ID == tempData.supercardID)
					{
						superCard = allCardData[i];
					}
				}
				if(superCard.godWeaponState)
				{
					
					godweaponData superCardGodWeaponData = DataTableManager.Instance.GetgodweaponDataByID(superCard.godWeapon);
					// When the linked card's weapon is active, its super-skill text for its own
					// star level replaces the description. The name suffix still comes from this
					// card's super skill.
					if(superCardGodWeaponData!=null && superCard.godWeaponInfo.activeState == 1)
					{
						int[] superCardTextIDs = new int[6];
						superCardTextIDs [0] = superCardGodWeaponData.superskilltextID0;
						superCardTextIDs [1] = superCardGodWeaponData.superskilltextID1;
						superCardTextIDs [2] = superCardGodWeaponData.superskilltextID2;
						superCardTextIDs [3] = superCardGodWeaponData.superskilltextID3;
						superCardTextIDs [4] = superCardGodWeaponData.superskilltextID4;
						superCardTextIDs [5] = superCardGodWeaponData.superskilltextID5;
						if (superCardTextIDs [superCard.godWeaponInfo.starLevel] != -1) {
						superSkill.SetActive(true);
						superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID (superCardTextIDs [superCard.godWeaponInfo.starLevel]);
						CardData superSkillData = DataTableManager.Instance.GetSuperSkillData (mItem.superSkill, mItem.ID);
                            if (superSkillData != null)
                            {
                                string superSkill = string.Format(DataTableManager.Instance.GetTxtDataByID(80217), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                if (superSkillData.superskillcardid > 0)
                                {
                                    superSkill += string.Format(DataTableManager.Instance.GetTxtDataByID(80218), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                }
                                else
                                {
                                    superSkill += "]";
                                }

                                superSkillDiscribe.text += superSkill;
                            }

						}else{
							superSkill.SetActive(false);
						}
					} else { 
						SkillData skillDataSuper = DataTableManager.Instance.GetSkillDataByID(mItem.superSkill);
						if (skillDataSuper != null) {
							superSkill.SetActive(true);
							superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID (skillDataSuper.textID);
							
							CardData superSkillData = DataTableManager.Instance.GetSuperSkillData (mItem.superSkill, mItem.ID);
                            if (superSkillData != null)
                            {
                                 string superSkill = string.Format(DataTableManager.Instance.GetTxtDataByID(80217), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                
                                    if (superSkillData.superskillcardid > 0)
                                    {
                                        superSkill += string.Format(DataTableManager.Instance.GetTxtDataByID(80218), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                    }
                                    else
                                    {
                                        superSkill += "]";
                                    }

                                    superSkillDiscribe.text += superSkill;
                            }
                            
						} else {
							superSkill.SetActive(false);
						}
					}
				}
				
			}
		}
		else
		{
			// Without an active god weapon, the first entry of skill gives the skill text. The
			// super skill's own text is shown when it exists, and hidden otherwise.
			SkillData skillData = DataTableManager.Instance.GetSkillDataByID(mItem.skill[0]);
			if (skillData != null)
			{
				skillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(skillData.textID);
			}
			
			SkillData skillDataSuper = DataTableManager.Instance.GetSkillDataByID(mItem.superSkill);
			if (skillDataSuper != null) {
				superSkill.SetActive(true);
				superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID (skillDataSuper.textID);
				
				CardData superSkillData = DataTableManager.Instance.GetSuperSkillData (mItem.superSkill, mItem.ID);
                if (superSkillData != null)
                {
                    string superSkill = string.Format(DataTableManager.Instance.GetTxtDataByID(80217), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                    if (superSkillData.superskillcardid > 0)
                    {
                        superSkill += string.Format(DataTableManager.Instance.GetTxtDataByID(80218), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                    }
                    else
                    {
                        superSkill += "]";
                    }

                    superSkillDiscribe.text += superSkill;
                }
			} else {
				superSkill.SetActive(false);
			}
			// Even without an active weapon on this card, an owned linked card whose weapon is
			// active can replace the super-skill text.
			if(tempData!=null)
			{
				Card superCard = new Card ();
				List<Card> allCardData = new List<Card> ();
				foreach (Card data in Player.Instance.CardBagItems) {
					
					if(data.haveCard )
					{
						allCardData.Add(data);
					}
				}
				for(int i = 6;i<10;i++)
				{
					Card  tempCardItem=new Card();
					if(Player.Instance.EquipItems[i] !=null)
					{
						tempCardItem=Player.Instance.EquipItems[i] as Card;
						allCardData.Add(tempCardItem);
					}
				}
				for (int i = 0; i < allCardData.Count; i++) {
					if(allCardData [i].ID == tempData.supercardID)
					{
						superCard = allCardData[i];
					}
				}
				if(superCard.godWeaponState)
				{

                    godweaponData superCardGodWeaponData = DataTableManager.Instance.GetgodweaponDataByID(superCard.godWeapon);
					if(superCardGodWeaponData!=null && superCard.godWeaponInfo.activeState == 1)
					{
						int[] superCardTextIDs = new int[6];
						superCardTextIDs [0] = superCardGodWeaponData.superskilltextID0;
						superCardTextIDs [1] = superCardGodWeaponData.superskilltextID1;
						superCardTextIDs [2] = superCardGodWeaponData.superskilltextID2;
						superCardTextIDs [3] = superCardGodWeaponData.superskilltextID3;
						superCardTextIDs [4] = superCardGodWeaponData.superskilltextID4;
						superCardTextIDs [5] = superCardGodWeaponData.superskilltextID5;
						if (superCardTextIDs [superCard.godWeaponInfo.starLevel] != -1) {
						superSkill.SetActive(true);
						superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID (superCardTextIDs [superCard.godWeaponInfo.starLevel]);

                                CardData superSkillData = DataTableManager.Instance.GetSuperSkillData(mItem.superSkill, mItem.ID);
                            if (superSkillData != null)
                            {
                                string superSkill = string.Format(DataTableManager.Instance.GetTxtDataByID(80217), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                if (superSkillData.superskillcardid > 0)
                                {
                                    superSkill += string.Format(DataTableManager.Instance.GetTxtDataByID(80218), DataTableManager.Instance.GetTxtDataByID(superSkillData.name));
                                }
                                else
                                {
                                    superSkill += "]";
                                }

                                superSkillDiscribe.text += superSkill;
                            }
						}else{
							superSkill.SetActive(false);
						}
						
					}
					
				}
			}
			
		}
        // Gift entries are rebuilt before the partner list, and both read mItem.
        InitContentGift();

        // Instances from the previous Refresh are destroyed right away, before the new ones are
        // added to the same grid.
        for (int i = 0; i < patrnerItems.Count; ++i)
        {
            DestroyImmediate(patrnerItems[i]);
        }

        patrnerItems.Clear();
        // Partner slots are filled in order and stop at the first empty one. patrnerList keeps
        // each entry at its slot index so ChoosePatrner can find it.
        for (int i = 0; i < mItem.patrner.Length; ++i)
        {
            if (mItem.patrner[i] != null)
            {
                GameObject go = Instantiate(cardPatrnerPrefab) as GameObject;

                if (go != null)
                {
                    CardPatrnerShow cardPatrnerShow = go.GetComponent<CardPatrnerShow>();

                    if (cardPatrnerShow != null)
                    {
                        cardPatrnerShow.InitPatrnerInfo(i, mItem.patrner[i], mItem.GetPatrnerLevel(i));

                        patrnerList[i] = cardPatrnerShow;

                        patrnerGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        patrnerItems.Add(go);
                    }
                }
            }
            else
            {
                break;
            }
        }

        // Re-lays out the grid once, after all children are added.
        patrnerGrid.Reposition();
    }

    /// <summary>
    /// Fills each gift slot from the card's gift ids and hides any slot whose id has no data.
    /// </summary>
    private void InitContentGift()
    {
        int giftLevel = mItem.itemSaveInfo.cardAdvLevel;

        for (int i = 0; i < giftGO.Length; ++i)
        {
            AdvAttrData advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(mItem.gift[i]);

            if (advAttrData != null)
            {
                giftGO[i].SetActive(true);

                bool isActivated = false;

                // A gift counts as unlocked when its index is below the advance level. Level 2
                // unlocks gifts 0 and 1 only.
                if (giftLevel > i)
                {
                    isActivated = true;
                }
                else
                {
                    isActivated = false;
                }

                IconData advIconData = DataTableManager.Instance.GetIconDataByID(advAttrData.icon);
                // Icons load asynchronously on this component, and the tint is applied right away
                // to show the locked state.
                StartCoroutine(IconManage.instance.SetIcon(advIconData.atlas, giftIcon[i], advIconData.name, true));

                if (isActivated)
                {
                    giftIcon[i].color = Color.white;
                }
                else
                {
                    giftIcon[i].color = Color.black;
                }

                string tempName = DataTableManager.Instance.GetTxtDataByID(advAttrData.name);

                giftName[i].text = "【" + tempName + "】:";
                if (isActivated)
                {
                    giftName[i].color = new Color(0.9921568627f, 0.8274509804f, 0.3568627451f);
                }
                else
                {
                    giftName[i].color = new Color(0.5725490196f, 0.5725490196f, 0.5725490196f);
                }

                giftDes[i].text = DataTableManager.Instance.GetTxtDataByID(advAttrData.describe);
                if (isActivated)
                {
                    giftDes[i].color = new Color(0.01568627451f, 0.8235294118f, 0.2392156863f);
                }
                else
                {
                    // A locked gift's description gets an extra formatted line that uses the
                    // one-based slot number.
                    giftDes[i].text += string.Format(DataTableManager.Instance.GetTxtDataByID(80219), i + 1);
                    giftDes[i].color = new Color(0.5725490196f, 0.5725490196f, 0.5725490196f);
                }
            }
            else
            {
                giftGO[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides all three tab bodies and their drag areas and closes any open partner panel.
    /// </summary>
    private void HideAll()
    {
        attrDragScroll.SetActive(false);
        attr.SetActive(false);

        giftDragScroll.SetActive(false);
        gift.SetActive(false);

        patrner.SetActive(false);

        if (CardPatrnerPanel.Instance != null)
        {
            CardPatrnerPanel.Instance.Hide();
        }
    }

    /// <summary>
    /// Resets the table layout and scroll position after activation so the content starts at the
    /// top.
    /// </summary>
    public void ShowAttr()
    {
        HideAll();

        attr.SetActive(true);
        attrTable.Reposition();

        attrDragScroll.SetActive(true);
        attrView.ResetPosition();

    }

    public void ShowGift()
    {
        HideAll();

        gift.SetActive(true);

        giftDragScroll.SetActive(true);
        giftView.ResetPosition();
    }

    public void ShowPatrner()
    {
        HideAll();

        patrner.SetActive(true);
    }

    private List<GameObject> patrnerItems = new List<GameObject>();
    private CardPatrnerShow[] patrnerList = new CardPatrnerShow[4];

    /// <summary>
    /// Ignores indexes outside the array, empty slots, and a tap on the entry that is already
    /// selected. Otherwise it unhighlights the previous entry and selects the new one, which also
    /// opens its panel.
    /// </summary>
    public void ChoosePatrner(int index)
    {
        if (patrnerList.Length > index
            && patrnerList[index] != null
            && choosePatrner != patrnerList[index])
        {
            if (choosePatrner != null)
            {
                choosePatrner.UnSelectPrefab();
            }

            choosePatrner = patrnerList[index];
            patrnerList[index].OnSelectPrefab();
        }
    }

    /// <summary>
    /// The one highlighted partner entry, or null when none is selected.
    /// </summary>
    private CardPatrnerShow choosePatrner;

    public void UnChoosePatrner()
    {
        if (choosePatrner != null)
        {
            choosePatrner.UnSelectPrefab();
            choosePatrner = null;
        }
    }

}
