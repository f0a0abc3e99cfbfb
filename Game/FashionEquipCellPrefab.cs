/*
 * A grid cell showing up to two fashion items side by side, a first slot and a second slot whose
 * fields end in T, under one suit name. UpdateAllFashion clears both stored items, sets the suit
 * name from the first item and shows or hides each slot; UpdateInfo and UpdateInfoT fill an icon,
 * its enhancement background, level, equipped marker and greyed-out state. The select handlers
 * report the slot's item ID to FashionEquipPanel, which then drives the selection and equip
 * markers through the Set methods.
 */
using UnityEngine;

/// <summary>
/// 时装装备预制
/// </summary>
public class FashionEquipCellPrefab : MonoBehaviour
{
    public UISprite iconFrame;//图标背景
    public UISprite iconBK;//图标的底图
    public UISprite icon;//图标
    public UISprite iconFlag;//装备标记
    public UISprite levlBK;//强化的背景色
    public UILabel fashionName;//时装名称
    public UILabel levelNum;//强化等级
    public UISprite selectFlag;//被选中标记
    public GameObject ungetFlag;//未获得标记
    public UISprite iconFrameT;//图标背景
    public UISprite iconBKT;//图标的底图
    public UISprite iconT;//图标
    public UISprite iconFlagT;//装备标记
    public UISprite levlBKT;//强化的背景色
    public UILabel fashionNameT;//时装名称
    public UILabel levelNumT;//强化等级
    public UISprite selectFlagT;//被选中标记
    public GameObject ungetFlagT;//未获得标记
    public UILabel suitName;//套装名称
    public UILabel txtLabel;//文字显示

    /// <summary>
    /// Stays null for an empty slot; SelectSelf and SelectSelfT read fitem from these, so they rely
    /// on the slot having been filled.
    /// </summary>
    FashionEquip myFE;
    FashionEquip myFET;

    //时装强化颜色 ：白 绿 蓝 紫 橙 金 到10强化前为白 强化10后为绿 15为蓝 20为紫 25为橙 30为金
    static string[] itemIntensifyBg = new string[]
        {"Hui", "Main_ZhuangbeiqianghuaBg_bai", "Main_ZhuangbeiqianghuaBg_lv",
        "Main_ZhuangbeiqianghuaBg_lan", "Main_ZhuangbeiqianghuaBg_zi",
        "Main_ZhuangbeiqianghuaBg_cheng", "Main_ZhuangbeiqianghuaBg_fen",
        "Main_ZhuangbeiqianghuaBg_jinn"};

    // Use this for initialization
    void Start()
    {
    }


    /// <summary>
    /// 更新全部的时装
    /// </summary>
    public void UpdateAllFashion(FashionEquip equip1, FashionEquip equip2)
    {
        // Both references are cleared first so a slot passed as null keeps no item from an earlier
        // call.
        myFE = null;
        myFET = null;

        if (equip1 != null)
        {
            // The suit name comes only from the first item and is blank when the first slot is
            // empty.
            suitName.text = DataTableManager.Instance.GetTxtDataByID(equip1.fitem.fashionData.suitName);
        }
        else
        {
            suitName.text = string.Empty;
        }

        // The frame object is toggled per slot, which shows or hides that slot's icon parts.
        if (equip1 != null)
        {
            iconFrame.gameObject.SetActive(true);
            UpdateInfo(equip1);
        }
        else
        {
            iconFrame.gameObject.SetActive(false);
        }

        if (equip2 != null)
        {
            iconFrameT.gameObject.SetActive(true);
            UpdateInfoT(equip2);
        }
        else
        {
            iconFrameT.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// 更新信息
    /// </summary>
    public void UpdateInfo(FashionEquip equip)
    {
        myFE = equip;

        if (myFE != null)
        {
            staticFun.UpdateItemIconInfo(fashionName, iconFrame, icon, iconBK, myFE.fitem);
            // The background is indexed by STAR - 1, so STAR 1 gives "Hui" and STAR 8 the last
            // entry; STAR must lie between 1 and 8.
            levlBK.spriteName = itemIntensifyBg[myFE.fitem.STAR - 1];
            // The level number is written even when it is 0; only its background is hidden in that
            // case.
            levelNum.text = myFE.fitem.BASELEVEL.ToString();
            if (myFE.fitem.BASELEVEL > 0)
            {
                levlBK.gameObject.SetActive(true);
            }
            else
            {
                levlBK.gameObject.SetActive(false);
            }

            if (myFE.isEquip)
            {
                iconFlag.gameObject.SetActive(true);
            }
            else
            {
                iconFlag.gameObject.SetActive(false);
            }

            // Items the player does not own get the unget marker and a black tint on frame,
            // background and icon; owned items are reset to white.
            if (myFE.isHave)
            {
                ungetFlag.SetActive(false);
                this.iconFrame.color = Color.white;
                this.iconBK.color = Color.white;
                this.icon.color = Color.white;
            }
            else
            {
                ungetFlag.SetActive(true);
                //未获得要显示黑色
                this.iconFrame.color = Color.black;
                this.iconBK.color = Color.black;
                this.icon.color = Color.black;
            }
        }
    }

    /// <summary>
    /// 更新信息
    /// </summary>
    public void UpdateInfoT(FashionEquip equip)
    {
        myFET = equip;

        if (myFET != null)
        {
            staticFun.UpdateItemIconInfo(fashionNameT, iconFrameT, iconT, iconBKT, myFET.fitem);
            // Same STAR - 1 mapping as the first slot, so STAR must lie between 1 and 8.
            levlBKT.spriteName = itemIntensifyBg[myFET.fitem.STAR - 1];
            levelNumT.text = myFET.fitem.BASELEVEL.ToString();
            if (myFET.fitem.BASELEVEL > 0)
            {
                levlBKT.gameObject.SetActive(true);
            }
            else
            {
                levlBKT.gameObject.SetActive(false);
            }

            if (myFET.isEquip)
            {
                iconFlagT.gameObject.SetActive(true);
            }
            else
            {
                iconFlagT.gameObject.SetActive(false);
            }

            // Same owned and not-owned tinting as the first slot.
            if (myFET.isHave)
            {
                ungetFlagT.SetActive(false);
                this.iconFrameT.color = Color.white;
                this.iconBKT.color = Color.white;
                this.iconT.color = Color.white;
            }
            else
            {
                ungetFlagT.SetActive(true);
                //未获得要显示黑色
                this.iconFrameT.color = Color.black;
                this.iconBKT.color = Color.black;
                this.iconT.color = Color.black;
            }
        }
    }

    /// <summary>
    /// 选中自己
    /// </summary>
    public void SelectSelf()
    {
        if (FashionEquipPanel.Instance)
        {
            // Passes the first slot's item ID; FashionEquipPanel decides what selection follows.
            FashionEquipPanel.Instance.SetCurSelect(myFE.fitem.ID);
        }
    }

    /// <summary>
    /// icon被选中
    /// </summary>
    public void SelectSelfT()
    {
        if (FashionEquipPanel.Instance)
        {
            // Passes the second slot's item ID.
            FashionEquipPanel.Instance.SetCurSelect(myFET.fitem.ID);
        }
    }

    /// <summary>
    /// 设置方框选中状态
    /// </summary>
    /// <param name="state"></param>
    public void SetSelectState(bool state)
    {
        // The Set methods only toggle markers and store no state; FashionEquipPanel holds the
        // selection.
        selectFlag.gameObject.SetActive(state);
    }

    /// <summary>
    /// 设置装备状态
    /// </summary>
    public void SetEquipState(bool state)
    {
        iconFlag.gameObject.SetActive(state);
    }

    /// <summary>
    /// 设置方框选中状态
    /// </summary>
    public void SetSelectStateT(bool state)
    {
        selectFlagT.gameObject.SetActive(state);
    }

    /// <summary>
    /// 设置装备状态
    /// </summary>
    public void SetEquipStateT(bool state)
    {
        iconFlagT.gameObject.SetActive(state);
    }
}
