using UnityEngine;
using Messages;

/// <summary>
/// 操作装备界面类
/// </summary>
public class EquipPanel : PanelCommon
{
    /// <summary>
    /// 背景
    /// </summary>
    public GameObject bk;

    /// <summary>
    /// 装备信息类型
    /// </summary>
    ENUM_BAGTYPE oldType = ENUM_BAGTYPE.BAGTYPE_EQUIP;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
    }

    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="type">界面类型</param>
    public void OpenPanel(int type)
    {
        if (type == 2)
        {
            OpenEquip();
        }
        switch ((ENUM_BAGTYPE)type)
        {
            case ENUM_BAGTYPE.BAGTYPE_EQUIP:
                OpenEquip();
                break;
        }
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show()
    {
        base.Show();
        switch (oldType)
        {
            case ENUM_BAGTYPE.BAGTYPE_EQUIP:
                OpenEquip();
                break;
        }
        base.Show();
    }

    /// <summary>
    /// 开打装备界面
    /// </summary>
    public void OpenEquip()
    {
        oldType = ENUM_BAGTYPE.BAGTYPE_EQUIP;
        ItemContainer.Instance.OpenPanel(ENUM_BAGTYPE.BAGTYPE_EQUIP, bk);
    }

    /// <summary>
    /// 打开护符界面
    /// </summary>
    public void OpenTalisman()
    {
        Debug.LogError("已经废弃");
    }

    /// <summary>
    /// 打开卡片界面
    /// </summary>
    public void OpenCard()
    {
        Hide();
        CardPanel.Instance.Show(true);
    }
}
