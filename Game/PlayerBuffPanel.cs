/*
 * Shows the player's buff attributes in eight fixed label slots, laid out in either a two-column
 * grid or a one-column grid, behind a background sprite sized to the number of entries. Awake
 * builds the slots once. Show reads the attribute array and line type from Player.Instance.PPTL
 * and hands them to ShowInit. ShowInit moves the slots to the matching grid, sizes the background,
 * then fills some slots and hides the rest. In OneVSThousand mode, Start also turns each id in
 * Player.Instance.lkkBuffs into a Buff on the player and starts the time limit; TimeOver handles
 * the limit running out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBuffPanel : PanelCommon
{
    private static PlayerBuffPanel instance;
    public static PlayerBuffPanel Instance { get { return instance; } }
    public GameObject buffPrefab;
    public UIGrid TwoUg;
    public UIGrid OneUg;
    [HideInInspector]
    public int nowLineType = (int)LineType.Two_line;
    public UISprite sprite;        //背景图

    /// <summary>
    /// Background heights for the two-column layout, indexed by row count from 0 to 4.
    /// </summary>
    private int[] twoHeight = new int[] { 0, 28, 55, 85, 115 };

    /// <summary>
    /// Background heights for the one-column layout, indexed by entry count from 0 to 8.
    /// </summary>
    private int[] oneHeight = new int[] { 0, 28, 56, 84, 112, 140, 168, 196, 224 };

    /// <summary>
    /// buffList and labelList are parallel: entry k of each belongs to the same slot created in
    /// Awake.
    /// </summary>
    private List<GameObject> buffList;
    private List<BuffLabelPrefab> labelList;
    private void Awake()
    {
        instance = this;
        buffList = new List<GameObject>();
        labelList = new List<BuffLabelPrefab>();
        // Eight slots, matching ShowInit's 2*4 limit, its hide loop and the last index of
        // oneHeight.
        for (int i = 0; i < 8; ++i)
        {
            GameObject go = NGUITools.AddChild(TwoUg.gameObject, buffPrefab);
            labelList.Add(go.GetComponent<BuffLabelPrefab>());
            buffList.Add(go);
        }
    }

    void Start()
    {
        if (LogicManage.Instance.m_eMode == LOGICMODE.OneVSThousand)
        {
            //给Player添加Buff
            for (int i = 0; i < Player.Instance.lkkBuffs.Count; i++)
            {
                // An id with no DropBuffData, or whose DamageData is missing or has buffactiontype
                // 0, adds no buff and leaves HP untouched.
                int buffid = Player.Instance.lkkBuffs[i];
                DropBuffData dbdata = DataTableManager.Instance.GetDropBuffDataByID(buffid);
                if (dbdata == null)
                {
                    continue;
                }
                DamageData dmgdata = DataTableManager.Instance.GetDamageDataByID(dbdata.Damageid);
                if (dmgdata != null && dmgdata.buffactiontype != 0)
                {
                    SkillEffect effect = new SkillEffect();
                    // Only the entry at list position 0 can get the effect prefab. If that entry
                    // is skipped above, no buff gets one.
                    if (i == 0)
                    {
                        // The prefab is loaded from the effects folder by the table's effect name.
                        // If it is not found, the buff is still added without a prefab.
                        GameObject effectctrl = Resources.Load("Prefabs/Effect/" + dbdata.effect) as GameObject;
                        if (effectctrl != null)
                        {
                            effect.effectPrefab = effectctrl;
                        }
                    }
                    effect.offset = Vector3.zero;
                    effect.rotation = Vector3.zero;
                    effect.scale = Vector3.one;
                    BuffData buffdata = DataTableManager.Instance.GetBuffDataByID(dmgdata.buffid);
                    //Buff使用的参数都是本身的，无论这是主动buff，被动buff，一次buff还是持续buff
                    //持续buff改变属性
                    Buff mybuff = new Buff(Player.Instance.gameObject, null, Player.Instance, Player.Instance, dmgdata, buffdata, BeAttack_Type.Type_None, effect);
                    // Use type, LKK source and id are set before AddBuff and FirstAddEffect run.
                    mybuff.damageUsedType = (BUFFUSEDTYPE)buffdata.bufftype;
                    mybuff.sourceType = BUFFSOURCETYPE.LKK;
                    mybuff.sourceId = buffid;
                    Player.Instance.AddBuff(mybuff);
                    mybuff.FirstAddEffect();
                    //lkk buff 激活时同时对玩家加血
                    Player.Instance.HP = Player.Instance.HPMax;
                }
            }
            if (ShowPanel.Inst)
            {
                // The panel is requested in the two-column layout. Without ShowPanel the buffs are
                // still applied.
                ShowPanel.Inst.ShowPlayerBuffPanel((int)LineType.Two_line);
            }
            StartCoroutine(StartFight());
        }

    }

    IEnumerator StartFight()
    {
        // Starts the LKK time limit 0.1 seconds after Start, with TimePanel.lkkMaxTime as its
        // length.
        yield return new WaitForSeconds(0.1f);
        TimePanel.instance.InitTimePanel(TimePanel.lkkMaxTime, (int)TIMEPANELTYPE.LKK);
    }


    /// <summary>
    /// 限时时间到
    /// </summary>
    public void TimeOver()
    {
        //杀死玩家
        PlayerController.instance.DeathNow();
    }

    #region 界面刷新
    /// <summary>
    /// 刷新预设位置
    /// </summary>
    void RefreshPrefabPos(int type)
    {
        if (nowLineType == type)
        {
            return;
        }
        nowLineType = type;
        if (nowLineType == (int)LineType.One_line)
        {
            foreach (var obj in buffList)
            {
                // Slots destroyed elsewhere compare as null through UnityEngine.Object and are
                // skipped.
                if (obj)
                {
                    obj.transform.parent = OneUg.transform;
                }
            }
            OneUg.Reposition();
        }
        else
        {
            foreach (var obj in buffList)
            {
                if (obj)
                {
                    obj.transform.parent = TwoUg.transform;
                }
            }
            TwoUg.Reposition();
        }
    }

    /// <summary>
    /// 界面信息初始化
    /// </summary>
    /// <param name="buffDatas"></param>
    public void ShowInit(AttrData[] buffDatas, int type)
    {
        if (type != nowLineType)
        {
            RefreshPrefabPos(type);
        }
        if (type == (int)LineType.One_line)
        {
            // Only the one-column branch moves the background and sets its width to 196. The
            // two-column branch keeps whatever position and width were set before.
            sprite.transform.localPosition = new Vector3(-470f, -165f, 0);
            sprite.width = 2 * 98;
            // An empty array or an INVALID first entry hides the background, but the fill loop
            // below still runs.
            if (buffDatas.Length <= 0 || buffDatas[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
            {
                sprite.enabled = false;
            }
            else
            {
                sprite.enabled = true;
                // Height counts the whole array, nulls and zero values included, capped at 8: 3
                // entries give 56, and 12 give 224.
                sprite.height = oneHeight[buffDatas.Length > oneHeight.Length - 1 ? oneHeight.Length - 1 : buffDatas.Length];
            }

        }
        else
        {
            if (buffDatas.Length <= 0 || buffDatas[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
            {
                sprite.enabled = false;
            }
            else
            {
                sprite.enabled = true;
                // Rows are entries halved, rounding up, capped at 4: 5 entries give 3 rows and
                // height 85.
                int index = (buffDatas.Length + 1) / 2;
                sprite.height = twoHeight[index > twoHeight.Length - 1 ? twoHeight.Length - 1 : index];
            }

        }
        //先全部赋值显示
        int j = 0;
        for (int i = 0; i < buffDatas.Length; ++i)
        {
            if (buffDatas[i] == null)
            {
                continue;
            }
            int max = 2 * 4;
            if (j >= max)
            {
                break;
            }
            // Only non-null entries with a non-zero value and a non-null label take a slot, so j
            // counts filled slots. For example, values 5, 0, 7 fill slots 0 and 1.
            if (labelList[j] != null && buffDatas[i].value != 0 && j < max)
            {
                labelList[j].Init(buffDatas[i]);
                buffList[j].SetActive(true);
                j++;
            }
        }
        //隐藏多余的东西
        for (int i = j; i < 8; ++i)
        {
            if (i < 8)
            {
                buffList[i].SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// 界面显示
    /// </summary>
    public override void Show()
    {
        // With no attribute array, nothing is filled and base.Show is not called.
        if(Player.Instance.PPTL.buffAtrr == null) return;
        AttrData[] buffDatas = Player.Instance.PPTL.buffAtrr;
        int type = Player.Instance.PPTL.pbpLineType;
        ShowInit(buffDatas, type);
        // Repositions the grid that holds the slots, after ShowInit has changed which slots are
        // active.
        if (nowLineType == (int)LineType.One_line)
        {
            OneUg.Reposition();
        }
        else
        {
            TwoUg.Reposition();
        }
        base.Show();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
}
