/*
 * A timed popup listing attribute changes and activation notices taken from Player.Instance.PPTL.
 * Awake builds a pool of eight AttrLabelPrefab rows under the grid once. Show reads the pending
 * attributes, type and item and calls ShowInit. ShowInit hides every row, lets InitPanleInfo fill
 * the leading rows with notices chosen by type, and then appends attribute rows starting from the
 * index it returns. A DelayHide coroutine hides the panel 2.2 seconds after each Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AttrPanel : PanelCommon
{
    public GameObject attrPrefab;
    public UIGrid ug;

    /// <summary>
    /// Parallel to labelList: the same index refers to the same pooled row. This list toggles
    /// visibility while labelList fills text.
    /// </summary>
    List<GameObject> attrList;
    List<AttrLabelPrefab> labelList;

    static AttrPanel instance;
    public static AttrPanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Singleton reference assigned on Awake, so the last instance to wake is the one returned.
        instance = this;
        attrList = new List<GameObject>();
        labelList = new List<AttrLabelPrefab>();
        // The eight rows are created once and reused on every show. No row is added or destroyed
        // later.
        for (int i = 0; i < 8; i++)
        {
            GameObject newObj = NGUITools.AddChild(ug.gameObject, attrPrefab);
            labelList.Add(newObj.GetComponent<AttrLabelPrefab>());
            attrList.Add(newObj);
        }
        // Hidden at the end of Awake so the panel starts closed until Show is called.
        Hide();
    }

    public void ShowInit(AttrData[] attrDatas,int type,BaseItem item)
    {
        // Every row is hidden first so rows from the previous show do not linger.
        for (int i = 0; i < attrList.Count; ++i)
        {
            attrList[i].SetActive(false);
        }
        int index = InitPanleInfo(type,item);
        
        if (attrDatas != null)
        {
            for (int i = 0; i < attrDatas.Length; ++i)
            {
                if (attrDatas[i] == null)
                    continue;
                // Attribute rows stop once index reaches 7. If the notices already used slot 7 or
                // beyond, no attribute rows are added at all.
                int maxIndex = 7;
                if (index >= maxIndex)
                    break;
                if(labelList[index]!=null)
                {
                    // Only values whose magnitude exceeds 0.09 are shown. For example, 0.05 and
                    // -0.09 are skipped, while 0.1 and -0.1 are shown.
                    if ((attrDatas[i].value > 0.0f&&attrDatas[i].value>0.09f) || (attrDatas[i].value < 0.0f&&attrDatas[i].value<-0.09f))
                    {
                        if (index < maxIndex)
                        {
                            labelList[index].Init(attrDatas[i]);
                            attrList[index].SetActive(true);
                            index++;
                        }
                    }
                }
            }
        }
	}

    public int InitPanleInfo(int type, BaseItem item)
    {
        // The return value is the number of rows filled, and ShowInit continues from it.
        int index = 0; //用于计数
        int minstar = GameConfigManager.gameConfig.minEquipStar; //3星的星数
        int minintensify = GameConfigManager.gameConfig.minIntensifyLv; //锻造
        int minRefine = GameConfigManager.gameConfig.minRefineLv; //精炼
        bool isbeActive = true;

        // Scans equip slots 0 to 5. Each minimum starts from its config value and can only go
        // down, so if every item is above the config, the config values stand. Intensify uses
        // BASELEVEL and refine uses ADVLEVEL. Any empty slot clears isbeActive.
        for (int k = 0; k < 6; k++)//佩戴装备信息
        {
            Item tempItem = Player.Instance.EquipItems[k] as Item;
            if (null != tempItem)
            {
                if (tempItem.STAR < minstar)
                {
                    minstar = tempItem.STAR;
                }

                if (tempItem.BASELEVEL < minintensify)
                {
                    minintensify = tempItem.BASELEVEL;
                }
                if (tempItem.ADVLEVEL < minRefine)
                {
                    minRefine = tempItem.ADVLEVEL;
                }
            }
            else
            {
                isbeActive = false;
            }
        }

        switch (type)
        {
            case 0://激活
                // Type 0 adds no notices unless all six slots are filled.
                if (!isbeActive)
                {
                    break;
                }

                #region --激活信息
                if (labelList[index] != null)
                {
                    // The star notice always comes first. The intensify notice is added when the
                    // minimum base level is at least 10, and the refine notice when the minimum
                    // refine is at least 2. For example, minimums of 12 and 1 produce two rows.
                    if (minintensify >= 10 && minRefine >= 2)
                    {
                        labelList[index].InitItem(minstar);
                        attrList[index].SetActive(true);
                        index++;

                        labelList[index].InitItem1(minintensify);
                        attrList[index].SetActive(true);
                        index++;

                        labelList[index].InitItem2(minRefine);
                        attrList[index].SetActive(true);
                        index++;


                    }
                    else if (minintensify >= 10 && minRefine < 2)
                    {
                        labelList[index].InitItem(minstar);
                        attrList[index].SetActive(true);
                        index++;

                        labelList[index].InitItem1(minintensify);
                        attrList[index].SetActive(true);
                        index++;

                    }
                    else if (minintensify < 10 && minRefine >= 2)
                    {
                        labelList[index].InitItem(minstar);
                        attrList[index].SetActive(true);
                        index++;

                        labelList[index].InitItem2(minRefine);
                        attrList[index].SetActive(true);
                        index++;
                    }
                    else if (minintensify < 10 && minRefine < 2)
                    {
                        labelList[index].InitItem(minstar);
                        attrList[index].SetActive(true);
                        index++;
                    }
                
                }
                #endregion
                break;

            case 1://基础突破
                if (labelList[index] != null)
                {
                    // Rounds down to a multiple of ten, as InitItem1 does. The intensify notice
                    // appears only when that row's id differs from PPTL.intensifyLv and all slots
                    // are filled. The base breakthrough row is always added.
                    int level = minintensify / 10 * 10;
                    IntensifyAppendData iad = DataTableManager.Instance.GetIntensifyAppendDataByID(level); 
                    if(iad!=null)
                    {
                        if (iad.id != Player.Instance.PPTL.intensifyLv && isbeActive)
                        {
                            labelList[index].InitItem1(minintensify);
                            attrList[index].SetActive(true);
                            index++;
                        }
                    }
                    labelList[index].InitItem3(item);
                    attrList[index].SetActive(true);
                    index++;
                }
                break;

            case 2://进阶突破card
                if (labelList[index] != null)
                {
                    // The same highest-row scan as InitItem2, here compared with PPTL.refineLv
                    // before the refine notice is added.
                    RefineAppendData rad = null;
                    for (int i = 2; i <= GameConfigManager.gameConfig.minRefineLv; i++)
                    {
                        RefineAppendData rad1 = DataTableManager.Instance.GetRefineAppendDataByID(i);
                        if (minRefine >= i && rad1 != null)
                        {
                            rad = rad1;

                        }
                    }
                    if (rad != null)
                    {
                        if (rad.id != Player.Instance.PPTL.refineLv && isbeActive)
                        {
                            labelList[index].InitItem2(minRefine);
                            attrList[index].SetActive(true);
                            index++;
                        }
                    }
                    labelList[index].InitItem4(item);
                    attrList[index].SetActive(true);
                    index++;
                }
                break;

            case 3://card羁绊变化
                {
                    // A null item passes the cast as null. A non-null item that is not a Card
                    // throws InvalidCastException.
                    Card cd = (Card)item;
                    if (cd != null)
                    {
                        // Each of the four partner slots with a level above 0 adds one type 0 row.
                        for (int i = 0; i < 4; ++i)//10魂卡（4羁绊）战斗整卡，可以触发羁绊  , type==1 使用魂卡，可以触发羁绊
                        {
                            if (cd.GetPatrnerLevel(i) > 0)
                            {
                                labelList[index].InitCard(cd.patrner[i].id, 0);
                                attrList[index].SetActive(true);
                                index++;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("AttrPanel显示羁绊变化，Card为空！id:" + (item == null ? "null" : item.ID.ToString()));
                    }

                }
                break;

            case 4://魂卡狗带变化
                {
                    Card cd = (Card)item;
                    if (cd != null)
                    {
                        // First pass: for each active partner, searches card slots 6 to 9 for the
                        // partner's card. The break stops after the first match, so each partner
                        // adds at most one type 2 row.
                        for (int i = 0; i < 4; ++i)//card&羁绊 激活  大于10
                        {
                            if (cd.GetPatrnerLevel(i) > 0)
                            {
                                for (int j = 6; j < 10; ++j)
                                {
                                    Card cd1 = Player.Instance.EquipItems[j] as Card;
                                    if (cd1 == null)
                                    {
                                        continue;
                                    }
                                    if (cd.patrner[i].cardid == cd1.ID)
                                    {
                                        labelList[index].InitCard(cd.patrner[i].id, 2);
                                        attrList[index].SetActive(true);
                                        index++;
                                        break;
                                    }
                                }
                            }
                        }

                        // Second pass: every other equipped card whose partner list names this
                        // card adds one type 2 row per matching partner entry.
                        for (int k = 6; k < 10; k++)
                        {
                            Card cd1 = Player.Instance.EquipItems[k] as Card;
                            if (cd1 == null || cd1.ID == cd.ID)
                            {
                                continue;
                            }
                            for (int j = 0; j < 4; ++j)//card&羁绊 激活
                            {
                                if (cd1.patrner[j].cardid == cd.ID)
                                {
                                    labelList[index].InitCard(cd1.patrner[j].id, 2);
                                    attrList[index].SetActive(true);
                                    index++;
                                }
                            }  
                        }
                    }
                    else
                    {
                        Debug.LogError("Card为空！id:" + (item == null ? "null" : item.ID.ToString()));
                    }
                    //魂库
                    if (labelList[index] != null)
                    {
                        // Added after the partner rows even when the cast gave null, since item
                        // itself is passed.
                        labelList[index].InitItem5(item);
                        attrList[index].SetActive(true);
                        index++;
                    }
                }
                break;

            case 5://魂卡技能
                //魂库
                if (labelList[index] != null)
                {
                    labelList[index].InitItem6(item);
                    attrList[index].SetActive(true);
                    index++;
                }
                break;

            // Type 6 adds no notices, so ShowInit shows only attribute rows.
            case 6:
                break;
            case 7://卡牌升级，羁绊变化
                {
                    Card cardOfData = (Card)item;
                    if (cardOfData != null)
                    {
                        for (int iLoop = 0; iLoop < 4; ++iLoop)
                        {
                            // This test uses >= 0, unlike the other cases, so partners at level 0
                            // count too. A type 0 row still needs the partner's card to be
                            // equipped in slots 6 to 9.
                            if (cardOfData.GetPatrnerLevel(iLoop) >= 0)
                            {
                                for (int k = 6; k < 10; ++k)//card&羁绊 激活
                                {
                                    Card cd1 = Player.Instance.EquipItems[k] as Card;
                                    if (cd1 == null)
                                    {
                                        continue;
                                    }
                                    if (cardOfData.patrner[iLoop].cardid == cd1.ID)
                                    {
                                        labelList[index].InitCard(cardOfData.patrner[iLoop].id, 0);
                                        attrList[index].SetActive(true);
                                        index++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("AttrPanel显示羁绊变化，card为空！id:" + item.ID);
                    }

                }
                break;

            case 8://卡片羁绊变化
                {
                    Card temCarData = (Card)item;
                    if (temCarData != null)
                    {
                        for (int k = 0; k < 4; ++k)
                        {
                            // Each active partner adds one row in the type 1 format.
                            if (temCarData.GetPatrnerLevel(k) > 0)
                            {
                                labelList[index].InitCard(temCarData.patrner[k].id, 1);
                                attrList[index].SetActive(true);
                                index++;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("AttrPanel显示羁绊变化，CardData为空！id:" + item.ID);
                    }
                    

                }
                break;
        }
        return index;
    }

    public override void Show()
    {
        AttrData[] attrDatas = Player.Instance.PPTL.apTempAttr;
        BaseItem baseItem = Player.Instance.PPTL.apItem;
        int type = Player.Instance.PPTL.apType;

        // Type 7 may show even with null attributes. Any other type with null attributes returns
        // without showing.
        if (Player.Instance.PPTL.apType != 7 && Player.Instance.PPTL.apTempAttr == null)
        {
            return;
        }

        base.Show();
        ShowInit(attrDatas,type,baseItem);
        // Placed at the same fixed local position on every show.
        transform.localPosition = new Vector3(0.0f,50.0f,0.0f);
        // Stopping by name before starting means a repeated Show restarts the 2.2 second timer
        // instead of running a second one.
        StopCoroutine("DelayHide");
        StartCoroutine("DelayHide");
        // Repositions after the rows are toggled so the grid lays out the rows for this show.
        ug.Reposition();
	}

    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(2.2f);
        Hide();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
