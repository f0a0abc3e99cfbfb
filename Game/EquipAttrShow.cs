/*
 * Fills an equipment detail view from an Item: icon, name, up to three base attributes, up to
 * three advanced attributes, an optional god attribute and a description text. Start must run
 * before Refresh, because Refresh writes through the label lists that Start builds from the first
 * three transforms of each list. Each section or row is shown or hidden by setting its transform's
 * y scale to 1 or 0 through OpenWidget and CloseWidget. An attribute whose type is
 * EFFECTTYPE_INVALID counts as absent, and display text comes from DataTableManager lookups by ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipAttrShow : MonoBehaviour {
	public UILabel equipName;
	public UITexture uiTexture;

	public Transform basePanel;
	public UILabel baseLevel;
	public List<Transform> baseAttr;
	public List<Transform> baseAttrV;
	public List<Transform> baseAttrA;

	/// <summary>
	/// Filled by Start from the matching transform lists; Refresh uses baseAttrLable.Count as its
	/// number of base rows.
	/// </summary>
	private List<UILabel> baseAttrLable = new List<UILabel>();
	private List<UILabel> baseAttrVLable = new List<UILabel>();
	private List<UILabel> baseAttrALable = new List<UILabel>();

	public Transform advPanel;
	public UILabel advLevel;
	public List<Transform> advAttr;
	public List<Transform> advAttrV;
	
	private List<UILabel> advAttrLable = new List<UILabel>();
	private List<UILabel> advAttrVLable = new List<UILabel>();
	
	public Transform godAttrPanel;
	public UILabel godAttr;
	public UILabel godAttrAdd;
	public UILabel godAttrNum;

	public UILabel synopsisText;

	// Use this for initialization
	void Start () 
	{
		// Reads exactly three entries from each list, so each inspector list needs at least three
		// transforms, each carrying a UILabel.
		for (int i = 0; i < 3; ++i)
		{
			baseAttrLable.Add(baseAttr[i].GetComponent<UILabel>());
			baseAttrVLable.Add(baseAttrV[i].GetComponent<UILabel>());
			baseAttrALable.Add(baseAttrA[i].GetComponent<UILabel>());
		}

		for (int i = 0; i < 3; ++i)
		{
			advAttrLable.Add(advAttr[i].GetComponent<UILabel>());
			advAttrVLable.Add(advAttrV[i].GetComponent<UILabel>());
		}
	}

	public void Refresh(Item item)
	{
		if (item == null)
		{
			return;
		}

		IconData iconData = DataTableManager.Instance.GetIconDataByID(item.ICON);
		// Cleared before the coroutine starts so the previous item's texture is not left in place
		// while SetIcon runs.
		uiTexture.mainTexture = null;
		StartCoroutine(IconManage.instance.SetIcon(iconData.texture,uiTexture,null,true));
		equipName.text = DataTableManager.Instance.GetTxtDataByID(item.NAME);
		
		float realAttrValue;


		// The first base attribute decides the whole base panel: if it is invalid the panel is
		// hidden and no base rows are written.
		if (item.baseAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
		{
			if (basePanel.localScale.y > 0)
			{
				CloseWidget(basePanel);
			}

		}
		else
		{
			if (basePanel.localScale.y < 1)
			{
				OpenWidget(basePanel);
			}
			
			// Shows the base level against twice the player level, e.g. BASELEVEL 5 at player
			// level 20 gives "5/40".
			baseLevel.text = item.BASELEVEL + "/" + Player.Instance.LEVEL * 2;
			
			for (int i = 0; i < baseAttrLable.Count; ++i)
			{
				if (item.baseAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
				{
					// The value and addition rows follow the name row's scale, so all three are
					// opened or closed together.
					if (baseAttr[i].localScale.y > 0)
					{
						CloseWidget(baseAttr[i]);
						CloseWidget(baseAttrV[i]);
						CloseWidget(baseAttrA[i]);
					}
				}
				else
				{
					if (baseAttr[i].localScale.y < 1)
					{
						OpenWidget(baseAttr[i]);
						OpenWidget(baseAttrV[i]);
						OpenWidget(baseAttrA[i]);
					}
					
					EffectTootipsData propertyData = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.baseAttr[i].type);
					baseAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(propertyData.prefixid));
					// The value grows linearly with base level: value 500, BASELEVEL 3 and
					// valueAdd 100 give 800. A percent attribute shows 800/100 as "8%", and its
					// per-level addition is also divided by 100.
					realAttrValue = item.baseAttr[i].value + item.BASELEVEL * item.baseAttr[i].valueAdd;
					if (item.baseAttr[i].IsPercent()) 
					{
						baseAttrVLable[i].text = string.Format( "{0}%",(realAttrValue/100).ToString("f0"));
						baseAttrALable[i].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80220), (item.baseAttr[i].valueAdd/100).ToString("f0"));
					}
					else
					{
						baseAttrVLable[i].text = realAttrValue.ToString();
						baseAttrALable[i].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80221), item.baseAttr[i].valueAdd.ToString("f0"));
					}
				}
			}
		}
		
		// As with the base attributes, an invalid first advanced attribute hides the whole
		// advanced panel; rows 1 and 2 are then checked one by one.
		if (item.advAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
		{
			if (advPanel.localScale.y > 0)
			{
				CloseWidget(advPanel);
			}
		}
		else
		{
			if (advPanel.localScale.y < 1)
			{
				OpenWidget(advPanel);
			}

			// Row 0 is valid whenever this branch runs, so it is only ever opened here.
			if (advAttr[0].localScale.y < 1)
			{
				OpenWidget(advAttr[0]);
				OpenWidget(advAttrV[0]);
			}
			
			advLevel.text = item.ADVLEVEL.ToString();
			EffectTootipsData propertyData = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.advAttr[0].type);
			advAttrLable[0].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(propertyData.prefixid));
			// Same linear rule as the base rows but scaled by ADVLEVEL, with the plain value
			// rounded to a whole number by "f0".
			realAttrValue = item.advAttr[0].value + item.ADVLEVEL * item.advAttr[0].valueAdd;
			if (item.advAttr[0].IsPercent()) 
			{
				advAttrVLable[0].text = string.Format("{0}%",(realAttrValue/100).ToString("f0"));
			}
			else
			{
				advAttrVLable[0].text = realAttrValue.ToString("f0");
			}
			
			if (item.advAttr[1].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
			{
				if(advAttr[1].localScale.y > 0)
				{
					CloseWidget(advAttr[1]);	
					CloseWidget(advAttrV[1]);
				}
			}
			else
			{
				if(advAttr[1].localScale.y < 1)
				{
					OpenWidget(advAttr[1]);	
					OpenWidget(advAttrV[1]);
				}

				advLevel.text = item.ADVLEVEL.ToString();
				EffectTootipsData propertyData1 = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.advAttr[1].type);
				advAttrLable[1].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(propertyData1.prefixid));
				realAttrValue = item.advAttr[1].value + item.ADVLEVEL * item.advAttr[1].valueAdd;
				if (item.advAttr[1].IsPercent()) 
				{
					advAttrVLable[1].text = string.Format("{0}%",(realAttrValue/100).ToString("f0"));
				}
				else
				{
					advAttrVLable[1].text = realAttrValue.ToString("f0");
				}
			}
			
			if (item.advAttr[2].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
			{
				if(advAttr[2].localScale.y > 0)
				{
					CloseWidget(advAttr[2]);	
					CloseWidget(advAttrV[2]);
				}
			}
			else
			{
				if(advAttr[2].localScale.y < 1)
				{
					OpenWidget(advAttr[2]);	
					OpenWidget(advAttrV[2]);
				}
				
				advLevel.text = item.ADVLEVEL.ToString();
				EffectTootipsData propertyData2 = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.advAttr[2].type);
				advAttrLable[2].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(propertyData2.prefixid));
				realAttrValue = item.advAttr[2].value + item.ADVLEVEL * item.advAttr[2].valueAdd;
				if (item.advAttr[2].IsPercent()) 
				{
					advAttrVLable[2].text = string.Format("{0}%",(realAttrValue/100).ToString("f0"));
				}
				else
				{
					advAttrVLable[2].text = realAttrValue.ToString("f0");
				}
			}				
		}
		
		// Without a god attribute the panel is hidden, the description is set and the method
		// returns, so the description line at the end runs only on the other path.
		if (item.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
		{
			CloseWidget(godAttrPanel);
			synopsisText.text = DataTableManager.Instance.GetTxtDataByID(item.DES);
			return;
		}
		else
		{
			OpenWidget(godAttrPanel);
			
			godAttr.gameObject.SetActive(true);
			godAttrAdd.gameObject.SetActive(true);
			
			GodAttrData datagodattr;
			// The god attribute record comes from the item table entry for the saved item ID;
			// item.godAttr only decides visibility.
			ItemData data1 = DataTableManager.Instance.GetItemDataByID(item.itemSaveInfo.id);
			datagodattr = DataTableManager.Instance.GetGodAttrDataByID(data1.godAttr);
			
			EffectTootipsData godattreff = DataTableManager.Instance.GetEffectTootipsDataByID(datagodattr.attr);
			realAttrValue = item.CalcGodAttr(datagodattr, item.itemSaveInfo.advLevel);
			godAttrAdd.text = " + " + realAttrValue.ToString();
			
			// GetGodLevel's result is shifted by one for display and shown against a fixed 10,
			// e.g. a result of 2 shows "( 3/10)".
			int godlevel = Item.GetGodLevel(item.itemSaveInfo.advLevel)+1;
			godAttrNum.text = "( " + godlevel + "/" + 10 + ")";
			
			godAttr.text = DataTableManager.Instance.GetTxtDataByID(godattreff.prefixid).ToString();
		}

        synopsisText.text = DataTableManager.Instance.GetTxtDataByID(item.DES);
	}

	/// <summary>
	/// Hides a widget by collapsing its y scale to 0 while keeping x and z; OpenWidget restores y
	/// to 1. Refresh tests localScale.y against these two values to find the current state.
	/// </summary>
	private void CloseWidget(Transform widget)
	{
		Vector3 local = widget.localScale;
		local.y = 0;
		widget.localScale = local;
	}
	
	private void OpenWidget(Transform widget)
	{
		Vector3 local = widget.localScale;
		local.y = 1;
		widget.localScale = local;
	}


}
