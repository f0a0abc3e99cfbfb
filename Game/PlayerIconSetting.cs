/*
 * Resolves a fashion ID and profession to an icon row and loads it into the UIWidget on this
 * GameObject. It returns silently when either lookup fails.
 */
using UnityEngine;

//玩家头像: 按时装ID和职业显示头像(挂在UISprite/UITexture上)
public class PlayerIconSetting : MonoBehaviour {

    public void SetNeedShowIcon(int fashionID, ENUM_PROFESSION pro)
    {
        FashionEquipShapeData shapeData = PlayerShowManage.instance.GetIconData(pro, fashionID);
        if (shapeData == null)
        {
            return;
        }
        IconData iconData = DataTableManager.Instance.GetIconDataByID(shapeData.manicons0);
        if (iconData == null)
        {
            return;
        }
        UIWidget widget = GetComponent<UIWidget>();
        // A UITexture takes a whole texture; any other widget takes a named sprite from an atlas.
        if (widget is UITexture)
        {
            StartCoroutine(IconManage.instance.SetIcon(iconData.texture, widget));
        }
        else
        {
            StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, widget, iconData.name));
        }
    }
}
