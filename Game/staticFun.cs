/*
 * Static helpers that set UI sprites and labels for items, cards, currencies and numbers from star
 * tiers and DataTableManager records. Most helpers map a star value to an index in one of the
 * sprite name tables below, using star - 1 or a clamped variant. They start icon loading as a
 * coroutine on StaticInstance.Instance, because a static method has no MonoBehaviour of its own to
 * run it. The tables are static fields, so cnNum calls DataTableManager when the class is first
 * used, and the text table must be readable by then.
 */
using UnityEngine;

public class staticFun : MonoBehaviour
{
	/// <summary>
	/// Digit strings for PostNum: index 0 is written for an inner zero, indices 1 to 9 are digit
	/// texts, index 10 is the tens marker and index 11 the hundreds marker.
	/// </summary>
	private static string[] cnNum = new string[]{"零",
												   DataTableManager.Instance.GetTxtDataByID(81041),
												   DataTableManager.Instance.GetTxtDataByID(81042),
												   DataTableManager.Instance.GetTxtDataByID(81043),
												   DataTableManager.Instance.GetTxtDataByID(81044),
												   DataTableManager.Instance.GetTxtDataByID(81045),
												   DataTableManager.Instance.GetTxtDataByID(81046),
												   DataTableManager.Instance.GetTxtDataByID(81047),
												   DataTableManager.Instance.GetTxtDataByID(81048),
												   DataTableManager.Instance.GetTxtDataByID(81049),
												   "拾",
												   "佰" };

	/// <summary>
	/// Star sprite names used by UpdateItemStarInfo at index star - 2.
	/// </summary>
	private static string[] starNames = new string[]{"Com_Star_Bai",
													 "Com_Star_Lv",
													 "Com_Star_Lan",
													 "Com_Star_Zi",
												 	 "Com_Star_Cheng",
													 "Com_Star_Fen",
													 "Com_Star_Jin"};


	/// <summary>
	/// Frame sprite names per star tier, at index star - 1 with star 0 or below mapped to 0. There
	/// are eight entries, so a star above 8 falls outside the table.
	/// </summary>
	private static string[] itemNames = new string[]{
													 "Com_Hui",
													 "Com_Bai",
													 "Com_Lv",
													 "Com_Lan",
													 "Com_Zi",
													 "Com_Cheng",
													 "Com_Fen",
													 "Com_Jin"};

	private static string[] itemIconBk = new string[]{"Com_BK_Hui",
													  "Com_BK_Bai",
													  "Com_BK_Lv",
													  "Com_BK_Lan",
													  "Com_BK_Zi",
													  "Com_BK_Cheng",
													  "Com_BK_Hong",
													  "Com_BK_Jin"};

	private static string[] cardPanelIconBk = new string[]{"Com_Card_Hui",
													  		"Com_Card_Bai",
													  		"Com_Card_Lv",
													  		"Com_Card_Lan",
													  		"Com_Card_Zi",
													  		"Com_Card_Cheng",
													  		"Com_Card_Hong"};

	private static string[] scrapName = new string[]{"Scrap_Bai",
													 "Scrap_Bai",
													 "Scrap_Lv",
													 "Scrap_Lan",
													 "Scrap_Zi",
													 "Scrap_Cheng",
													 "Scrap_Fen",
													 "Scrap_Jin"};

	private static string saleBgName = "UI_Common_Shou_";
	private static string[] saleBgNames = new string[]{"Lv",
		"Lan",
		"Zi",
		"Cheng",
		"Hong",
		"Jin"};
	/// <summary>
	/// Builds a numeral string for 0 to 999: the hundreds digit plus its marker, then the tens
	/// digit plus its marker, then the units digit. A tens digit of 1 gets only the marker, so 15
	/// gives cnNum[10] + cnNum[5], and 105 gives cnNum[1] + cnNum[11] + cnNum[0] + cnNum[5]. Zero
	/// and every negative n give an empty string, and n of 1200 or more indexes past the table.
	/// </summary>
	public static string PostNum(int n)
	{
		string str = string.Empty;
		int high = n / 100;
		
		if(high > 0)
		{
			str = cnNum[high];
			str += cnNum[11];
		}
		
		int mid = n % 100;
		mid = mid / 10;
		// The tens part is written when there is a tens digit, or when a hundreds digit and a
		// units digit need an inner zero between them.
		if(mid > 0 || (high > 0 && n % 10 > 0))
		{
			if(high > 0 && mid == 0)
			{
				str += cnNum[mid];
			}
			else
			{
				if(mid == 1)
				{
				}
				else
				{
					if(mid > 0)
						str += cnNum[mid];
				}	
			}
			if(mid > 0)
				str += cnNum[10];
		}
		
		int low = n % 10;
		
		if(low > 0)
			str += cnNum[low];

		return str;
	}

	/// <summary>
	/// Activates the first sprites, one per star, and hides the rest. All visible sprites share one
	/// name chosen by star: star 3 uses starNames[1], while star 1 or a star above
	/// starSprite.Length + 1 uses starNames[0].
	/// </summary>
	public static void UpdateItemStarInfo(UISprite[] starSprite, int star)
	{
		for (int i = 0; i < starSprite.Length; ++i)
		{
			if (star > i)
			{
				starSprite[i].gameObject.SetActive(true);

				if (star > 1 && star < starSprite.Length + 2)
				{
					starSprite[i].spriteName = starNames[star - 2];
				}
				else
				{
					starSprite[i].spriteName = starNames[0];
				}
			}
			else
			{
				starSprite[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// MakePixelPerfect runs after the atlas and name are set so the size matches the new sprite.
	/// </summary>
	public static void AddIconBG(UIAtlas atlas, UISprite iconBg, string iconbkname)
	{
		iconBg.atlas = atlas;
		iconBg.spriteName = iconbkname;
		iconBg.MakePixelPerfect();
	}

	/// <summary>
	/// Sets the frame, the optional name label and the optional background from item.STAR, then
	/// loads the icon through a coroutine. name and iconBg may be null, but iconBK and icon are
	/// used without a check. When gmShowID is set, the item ID is appended after a full-width
	/// colon.
	/// </summary>
	public static void UpdateItemIconInfo(UILabel name, UISprite iconBK, UISprite icon, UISprite iconBg, Item item)
	{
		iconBK.spriteName = itemNames[item.STAR <= 0 ? 0 : item.STAR - 1];
		if(name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(item.STAR);
			name.text = DataTableManager.Instance.GetTxtDataByID(item.NAME);
            if (Player.Instance.gmShowID)
            {
                name.text = name.text + "：" + item.ID;
            }
		}

		if(iconBg !=null)
		{
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[item.STAR <= 0 ? 0 : item.STAR - 1]);
		}

		IconData iconData = DataTableManager.Instance.GetIconDataByID(item.ICON);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	/// <summary>
	/// Same steps as the Item overload, reading the card's STAR, name, ID and icon.
	/// </summary>
	public static void UpdateItemIconInfo(UILabel name, UISprite iconBK, UISprite icon, UISprite iconBg, Card item)
	{
		iconBK.spriteName = itemNames[item.STAR <= 0 ? 0 : item.STAR - 1];
		if (name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(item.STAR);
			name.text = DataTableManager.Instance.GetTxtDataByID(item.name);
            if (Player.Instance.gmShowID)
            {
                name.text = name.text + "：" + item.ID;
            }
		}

		if (iconBg != null)
		{
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[item.STAR <= 0 ? 0 : item.STAR - 1]);
		}

		IconData iconData = DataTableManager.Instance.GetIconDataByID(item.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	/// <summary>
	/// Same steps for a BaseItemDate, reading its lower-case star, name, id and icon fields.
	/// </summary>
	public static void UpdateItemIconInfo(UILabel name, UISprite iconBK, UISprite icon, UISprite iconBg, BaseItemDate item)
	{
		iconBK.spriteName = itemNames[item.star <= 0 ? 0 : item.star - 1];
		if (name != null && item != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(item.star);
			name.text = DataTableManager.Instance.GetTxtDataByID(item.name);
            if (Player.Instance.gmShowID)
            {
                name.text = name.text + "：" + item.id;
            }
		}

		if (iconBg != null)
		{
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[item.star <= 0 ? 0 : item.star - 1]);
		}

		IconData iconData = DataTableManager.Instance.GetIconDataByID(item.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	/// <summary>
	/// Same steps with the icon ID, display text and star passed in directly, and no ID suffix.
	/// </summary>
	public static void UpdateIconInfo(UILabel name, UISprite iconBK, UISprite icon, UISprite iconBg, int iconID, string nametxt, int star)
	{
		iconBK.spriteName = itemNames[star <= 0 ? 0 : star - 1];
		if (name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(star);
			name.text = nametxt;
		}
		
		if (iconBg != null)
		{
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[star <= 0 ? 0 : star - 1]);
		}
		
		IconData iconData = DataTableManager.Instance.GetIconDataByID(iconID);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	public static void UpdatePlayerFashionIcon(UISprite icon, int iconID)
	{
		IconData iconData = DataTableManager.Instance.GetIconDataByID(iconID);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	/// <summary>
	/// Uses the first card frame for unowned cards or star 0 and below. Otherwise it uses star - 1,
	/// clamped to the last of the seven frames, so star 9 uses the seventh.
	/// </summary>
	public static void UpdateCardPanelIcon(UISprite icon, UISprite iconBk, Card card)
	{
		if (!card.haveCard || card.STAR <= 0)
		{
			iconBk.spriteName = cardPanelIconBk[0];
		}
		else
		{
			if (card.STAR > cardPanelIconBk.Length)
			{
				iconBk.spriteName = cardPanelIconBk[cardPanelIconBk.Length - 1];
			}
			else
			{
				iconBk.spriteName = cardPanelIconBk[card.STAR - 1];
			}
		}

		IconData iconData = DataTableManager.Instance.GetIconDataByID(card.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
	}

	/// <summary>
	/// Uses the same frame choice as the overload above, and also sets the name label and tints the
	/// icon white when owned or black when not.
	/// </summary>
	public static void UpdateCardPanelIcon(UILabel name,  UISprite icon, UISprite iconBk, CardData carddata, bool isHave)
	{
		if(name!=null && carddata!=null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(carddata.star);
			name.text = DataTableManager.Instance.GetTxtDataByID(carddata.name);
            if (Player.Instance.gmShowID)
            {
                name.text = name.text + "：" + carddata.id;
            }
		}
	
		if (!isHave || carddata.star <= 0)
		{
			iconBk.spriteName = cardPanelIconBk[0];
		}
		else
		{
			if (carddata.star > cardPanelIconBk.Length)
			{
				iconBk.spriteName = cardPanelIconBk[cardPanelIconBk.Length - 1];
			}
			else
			{
				iconBk.spriteName = cardPanelIconBk[carddata.star - 1];
			}
		}
		
		IconData iconData = DataTableManager.Instance.GetIconDataByID(carddata.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
		
		if (isHave)
		{
			icon.color = Color.white;			
		}
		else
		{
			icon.color = Color.black;			
		}
	}
	
	/// <summary>
	/// Clamps star into the scrap table: star 0 or less and star 1 both give the first entry, and
	/// star 2 gives the same name from the second entry.
	/// </summary>
	public static void UpdateItemScrapIcon(UISprite icon, int star)
	{
		if (icon != null)
		{
			if (star <= 0)
			{
				icon.spriteName = scrapName[0];
			}
			else
			{
				if (star > scrapName.Length)
				{
					icon.spriteName = scrapName[scrapName.Length - 1];
				}
				else
				{
					icon.spriteName = scrapName[star - 1];
				}
			}
		}
	}

	/// <summary>
	/// Appends a suffix to saleBgName: star 2 or less uses the first suffix, stars 3 to 8 use index
	/// star - 3 (e.g. star 5 uses saleBgNames[2]), and higher stars use the last.
	/// </summary>
	public static void UpdateItemSaleBg(UISprite icon, int star)
	{
		if (icon != null)
		{
			if (star <= 2)
			{
				icon.spriteName = saleBgName + saleBgNames[0];
			}
			else
			{
				if (star > saleBgNames.Length + 2)
				{
					icon.spriteName = saleBgName + saleBgNames[saleBgNames.Length - 1];
				}
				else
				{
					icon.spriteName = saleBgName + saleBgNames[star - 3];					
				}
			}
		}
	}

	/// <summary>
	/// Shows gold at the fixed sixth star tier: itemNames[5], itemIconBk[5] and the name colour for
	/// star 6. Nothing changes if the gold item record is missing.
	/// </summary>
	public static void UpdateGoldIconInfo(int gold, UILabel name, bool isShowx, UILabel num, UISprite iconBK, UISprite icon, UISprite iconBg)
	{
		ItemData itemData = DataTableManager.Instance.GetItemDataByID(CommonItemID.gold);
		if (itemData == null)
		{
			return;
		}
		
		IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
		
		iconBK.spriteName = itemNames[5];
		if (num != null)
		{
			num.color = FontColorManager.instance.GetItemNameColorByStar(6);
		}
		
		if (name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(6);
		}		
		
		if (iconBg != null)
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[5]);
		
		if(null != num)
		{
			// With isShowx the amount is prefixed with x and turned green, replacing the tier
			// colour set above; an amount of 0 or less clears the label in both modes.
			if(isShowx)
			{
				if(gold > 0)
				{
					num.text = "x" + gold.ToString();
					num.color = new Color(0f, 1f, 0f);
				}
				else
				{
					num.text = string.Empty;
				}
			}
			else
			{
				if(gold > 0)
					num.text = gold.ToString();
				else
					num.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Same as UpdateGoldIconInfo for the silver note item, also at the sixth tier.
	/// </summary>
	public static void UpdateSilverIconInfo(int silver, UILabel name, bool isShowx, UILabel num, UISprite iconBK, UISprite icon, UISprite iconBg)
	{
		ItemData itemData = DataTableManager.Instance.GetItemDataByID(CommonItemID.silvernote);
		if (itemData == null)
		{
			return;
		}
		
		IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
		
		iconBK.spriteName = itemNames[5];
		if (num != null)
		{
			num.color = FontColorManager.instance.GetItemNameColorByStar(6);
		}
		
		if (name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(6);
		}		
		
		if (iconBg != null)
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[5]);
		
		if(null != num)
		{
			if(isShowx)
			{
				if(silver > 0)
				{
					num.text = "x" + silver.ToString();
					num.color = new Color(0f, 1f, 0f);
				}
				else
				{
					num.text = string.Empty;
				}
			}
			else
			{
				if(silver > 0)
					num.text = silver.ToString();
				else
					num.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Same pattern for money, but at the fourth star tier: itemNames[3], itemIconBk[3] and the
	/// name colour for star 4.
	/// </summary>
	public static void UpdateMoneyIconInfo(int money, UILabel name, bool isShowx, UILabel num, UISprite iconBK, UISprite icon, UISprite iconBg)
	{
		ItemData itemData = DataTableManager.Instance.GetItemDataByID(CommonItemID.money);
		if(itemData == null)
		{
			return;
		}
		
		IconData iconData = DataTableManager.Instance.GetIconDataByID(itemData.icon);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, icon, iconData.name));
		
		iconBK.spriteName = itemNames[3];
		if(num != null)
		{
			num.color = FontColorManager.instance.GetItemNameColorByStar(4);
		}

		if (name != null)
		{
			name.color = FontColorManager.instance.GetItemNameColorByStar(4);
		}		
		
		if(iconBg !=null)
			AddIconBG(iconBK.atlas, iconBg, itemIconBk[3]);
		
		if(null != num)
		{
			if(isShowx)
			{
				if(money > 0)
				{
					num.text = "x" + money.ToString();
					num.color = new Color(0f, 1f, 0f);
				}
				else
				{
					num.text = string.Empty;
				}
			}
			else
			{
				if(money > 0)
					num.text = money.ToString();
				else
					num.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Maps a card advance level to a prefix text by range. Levels 3 or less and above 15 give an
	/// empty string; 4 to 5, 6 to 7, 8 to 9, 10, 11 to 12, 13 to 14 and 15 give texts 80334 to
	/// 80340 in order, so level 11 gives 80338.
	/// </summary>
	public static string GetCardLevelName(int level)
	{
		string realValue = string.Empty;
		if (level <= 3)
		{
			realValue = string.Empty;
		}
		else if (level <= 5)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80334);
		}
		else if (level <= 7)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80335);
		}
		else if (level <= 9)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80336);
		}
		else if (level <= 10)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80337);
		}
		else if (level <= 12)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80338);
		}
		else if (level <= 14)
		{
			realValue = DataTableManager.Instance.GetTxtDataByID(80339);
		}
		else if (level <= 15) {
			realValue = DataTableManager.Instance.GetTxtDataByID (80340);
		}
		return realValue;
	}
}
