/*
 * Maps a profession and a fashion ID to the fashion shape data used for icons, through two table
 * lookups.
 */
using UnityEngine;

//主角形象: 按职业和时装ID取外形数据(头像、对话头像)
public class PlayerShowManage : MonoBehaviour {

    public static PlayerShowManage instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A fashionID of 0 or below becomes 40000. If no mapping row exists, the method returns null.
    /// Pro_Pro1 takes proShapeID1, and any other profession takes proShapeID0.
    /// </summary>
    public FashionEquipShapeData GetIconData(ENUM_PROFESSION pro, int fashionID)
    {
        if (fashionID <= 0)
        {
            fashionID = 40000;
        }
        ProFashionMapData mapData = DataTableManager.Instance.GetproFashionMapDataByID(fashionID);
        if (mapData == null)
        {
            return null;
        }
        int shapeID = pro == ENUM_PROFESSION.Pro_Pro1 ? mapData.proShapeID1 : mapData.proShapeID0;
        return DataTableManager.Instance.GetFashionShapeDataByID(shapeID);
    }
}
