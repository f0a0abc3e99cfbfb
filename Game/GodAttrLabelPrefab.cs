/*
 * Fills one row of the god-attribute list. Awake loads ten names from the text table. Init(itemID,
 * index) reads the item's god attribute, computes the value for position index and formats a line.
 * The line's colour and icon tint depend on whether the player's gpItem advancement level reaches
 * the level that index requires.
 */
using System;
using UnityEngine;

public class GodAttrLabelPrefab : MonoBehaviour {

	public UILabel ulProperty;
	public UISprite godSprite;
	/// <summary>
	/// Indexed by the index Init receives, so that index must be 0 to 9.
	/// </summary>
	private string[] godName = new string[10];

	void Awake()
	{
		godName[0] = DataTableManager.Instance.GetTxtDataByID(80842);
		godName[1] = DataTableManager.Instance.GetTxtDataByID(80843);
		godName[2] = DataTableManager.Instance.GetTxtDataByID(80844);
		godName[3] = DataTableManager.Instance.GetTxtDataByID(80845);
		godName[4] = DataTableManager.Instance.GetTxtDataByID(80846);
		godName[5] = DataTableManager.Instance.GetTxtDataByID(80847);
		godName[6] = DataTableManager.Instance.GetTxtDataByID(80848);
		godName[7] = DataTableManager.Instance.GetTxtDataByID(80849);
		godName[8] = DataTableManager.Instance.GetTxtDataByID(80850);
		godName[9] = DataTableManager.Instance.GetTxtDataByID(80851);
	}

	public void Init(int itemID, int index)
	{
		// A negative id only logs an error; the row keeps its previous text.
		if (itemID < 0)
		{
			Debug.LogError("查找的神力ID有问题。");
			return;
		}
		//装备的当前神力信息
		ItemData it = DataTableManager.Instance.GetItemDataByID(itemID);
		//当前神力的属性表
		GodAttrData godAttrData = DataTableManager.Instance.GetGodAttrDataByID(it.godAttr);
		//索引对应的属性与数值
		int iValue = Item.CalcGodAttrPrefabByIndex(godAttrData, index);
		//对应的属性
		EffectTootipsData et = DataTableManager.Instance.GetEffectTootipsDataByID(godAttrData.attr);
		// Both branches format the same text entry 81299 with name, prefix text, value and
		// required level; only the NGUI colour prefix and the sprite tint, white when the level is
		// reached and black otherwise, differ.
		if (Player.Instance.PPTL.gpItem.itemSaveInfo.advLevel >= Item.GetAdvLeveByGodLevel(index))
		{
			ulProperty.text = "[EFE57B]" + String.Format(DataTableManager.Instance.GetTxtDataByID(81299),godName[index],DataTableManager.Instance.GetTxtDataByID(et.prefixid),iValue,Item.GetAdvLeveByGodLevel(index));
			godSprite.color = new Color(1,1,1,1);
		}
		else
		{
			ulProperty.text = "[949494]" + String.Format(DataTableManager.Instance.GetTxtDataByID(81299),godName[index],DataTableManager.Instance.GetTxtDataByID(et.prefixid),iValue,Item.GetAdvLeveByGodLevel(index));
			godSprite.color = Color.black;
        }
	}
}
