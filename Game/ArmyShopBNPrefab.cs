/*
 * Draws one tab button of the army shop and opens that tab's panel when clicked. UpdateInfo shows
 * exactly one of two sprites, icon when atlasType is 0 and icon2 otherwise. It also sets the name
 * and selection background, and shows the red flag when state is 0 or less, except on the hot
 * shop. GoMyPanel does nothing for NullPanel. For DiscountShop it asks ArmyShopPanel to request
 * discount items and clears the flag, and otherwise it switches the panel type.
 */
using UnityEngine;

public class ArmyShopBNPrefab : MonoBehaviour 
{
    public UISprite icon;
    public UISprite icon2;
    public UISprite pitchBK;
    public UILabel nameLabel;
    public UISprite redFlag;
    /// <summary>
    /// Set by UpdateInfo; decides what GoMyPanel opens.
    /// </summary>
    public ARMYSHOPTYPE panelType;

    public void UpdateInfo(bool pitchBKShow, ARMYSHOPTYPE type, string shopName, int atlasType, string iconName, int state)
    {

        if (atlasType == 0)
        {
            icon.gameObject.SetActive(true);
            icon.spriteName = iconName;
            icon.MakePixelPerfect();
            icon2.gameObject.SetActive(false);
        }
        else
        {
            icon2.gameObject.SetActive(true);
            icon2.spriteName = iconName;
            icon2.MakePixelPerfect();
            icon.gameObject.SetActive(false);
        }
        panelType = type;
        nameLabel.text = shopName;
        if (pitchBKShow)
            pitchBK.gameObject.SetActive(true);
        else
            pitchBK.gameObject.SetActive(false);

        bool isStateShow = (state <= 0) ? true : false;

        if (type == ARMYSHOPTYPE.HotShop)
            isStateShow = false;

        SetRedFlagState(isStateShow);
    }

    public void Setstate(bool state)
    {
        pitchBK.gameObject.SetActive(state);
    }



    public void GoMyPanel()
    {
        if (panelType != ARMYSHOPTYPE.NullPanel)
        {
            if (panelType != ARMYSHOPTYPE.DiscountShop)
            {
                ArmyShopPanel.Instance.ChangePanelType(panelType);
            }
            else
            {
                ArmyShopPanel.Instance.SendGetArmyDiscountItemMsg();
                SetRedFlagState(false);
            }
        }
    }

    public void SetRedFlagState(bool state)
    {
        redFlag.gameObject.SetActive(state);
    }

}
