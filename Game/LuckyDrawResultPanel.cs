/*
 * Shows the outcome of a lucky draw: a single gold or diamond draw, or a multi-item draw laid out
 * in a grid. Show reads the draw type and awarded items from the player, then UpdateInfo fills the
 * item slots and starts the box tweens. HideAllPrefab either reveals the single slot at once or
 * starts a timed reveal of the grid slots through ShowNextItem. Any card pauses the reveal and
 * hands the card to GetAwardPanel. ShowPanelGO ends playback, clears both playing flags and brings
 * back the draw-again button and tips, and only then can the panel hide.
 */
using UnityEngine;
using System.Collections;

public class LuckyDrawResultPanel : PanelCommon
{
    public GameObject itemPrefab;//道具prefab

    //common
    public GameObject oneResult;//单抽
    public GameObject oneTip;
    public GameObject tenResult;//十连抽
    public UIGrid tenResultGrid;//10连抽十个prefab父层的UIGrid
    public GameObject tenTip;
    public GameObject glint;//旋转光晕
    public GameObject button;//继续抽卡按钮
    public UILabel againLabel;//继续抽卡按钮的标签
    public UILabel againCost;//继续抽卡按钮的消费
    public GameObject goldIcon;//金币图标
    public GameObject diamondIcon;//钻石图标

    //cost
    public GameObject costItem;//消耗道具
    public GameObject drawPoint;//剩余抽卡点数
    public UILabel itemNum;
    public UILabel luckyDrawPiont;
    //抽卡特效
    public TweenRotation boxRotation;      //旋转动画
    public TweenPosition boxPosition;      //移动动画
    public TweenScale boxScale;            //缩放动画

    public GameObject boxPic1;             //宝箱图片
    public GameObject boxPic2;
    public AddUIEffect effect;             //抽到卡牌用的光晕

    //text
    public UILabel txtLabel1;              //道具
    public UILabel txtLabel2;              //抽卡点
    public UILabel txtLabel3;             //今天再剩
    public UILabel txtLabel4;             //次免费单抽
    public UILabel txtLabel5;             //晚上6点重置
    public UILabel txtLabel6;             //剩余                 

    //one result    
    LuckyDrawItemPrefab[] itemPrefabs = new LuckyDrawItemPrefab[13];
    private int curIndex = 0; //index for play, begin from 0
    /// <summary>
    /// isPlaying marks the timed grid reveal and isPlaying1 marks the single reveal; while either
    /// is set, Hide and HidePanel do nothing.
    /// </summary>
    private bool isPlaying = false; //is playing result animation
    private bool isPlaying1 = false; //is playing result animation
    /// <summary>
    /// Delay before the first repeating ShowNextItem call: 1.75 s when a grid reveal starts, and
    /// 0.2 s once a card has paused it.
    /// </summary>
    private float delayTime;

    //single 
    private static LuckyDrawResultPanel instance;
    private int luckyDrawType;
    private Award[] resultItems;

    /// <summary>
    /// Real time of the last accepted draw-again click, used to drop clicks less than a second
    /// apart.
    /// </summary>
    private float cliceTime;//记录上一次点击时间，大于1s之后再继续点击抽卡

    public static LuckyDrawResultPanel Instance
    {
        get { return instance; }
    }


    void Awake()
    {
        // The static Instance points at the most recently awakened panel.
        instance = this;

        float perTime = 0.2f;

        //single
        GameObject tempGO = NGUITools.AddChild(oneResult, itemPrefab);
        if (tempGO != null)
        {
            itemPrefabs[0] = tempGO.GetComponent<LuckyDrawItemPrefab>();
            tempGO.transform.localScale = Vector3.zero;
            tempGO.transform.localPosition = Vector3.zero;
            
            itemPrefabs[0].SetTweenTime(perTime,0.25f, 0,0);
        }

        for (int i = 1; i < itemPrefabs.Length; i++)
        {
            // Grid slots are instantiated and then attached to the grid instead of being made with
            // AddChild, and they also start at scale zero.
            GameObject tempGO1 = Instantiate(itemPrefab) as GameObject;
            if (tempGO1 != null)
            {
                // 10 result
                tenResultGrid.AddChild(tempGO1.transform);
                tempGO1.transform.localScale = Vector3.zero;
                itemPrefabs[i] = tempGO1.GetComponent<LuckyDrawItemPrefab>();
                itemPrefabs[i].SetTweenTime(perTime, 0, i,0);
            }
        }
        // Repositioning once after all twelve children are added lays out the grid before its
        // first display.
        tenResultGrid.Reposition();
        // Both playing flags are still false at this point, so this Hide call is not blocked.
        Hide();
    }

    void Start()
    {
        // Label texts come from the text table by numeric ID; the first two get a colon appended.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80096)+":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80484) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80684);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80685);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80686);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80680);
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.LuckyDrawResult;
        }
        // The type picks the layout: 1 is the single gold draw, 2 the single diamond draw and 3
        // the multi draw.
        luckyDrawType = Player.Instance.PPTL.ldrpType;
        resultItems = Player.Instance.PPTL.ldrpItems;

        base.Show();
        boxPic1.SetActive(true);
        boxPic2.SetActive(false);
        // The card glow is stopped and hidden on every Show, so an effect left from an earlier
        // draw never carries over.
        effect.Stop();
        effect.gameObject.SetActive(false);
        boxPosition.gameObject.SetActive(false);
        
        UpdateInfo();
    }

    public override void Hide()
    {
        // Hiding is refused while a reveal runs; the panel can only close after ShowPanelGO clears
        // both flags.
        if (isPlaying) return;
        if (isPlaying1) return;
        base.Hide();
    }

    public void HidePanel()
    {
        if (isPlaying) return;
        if (isPlaying1) return;

        Hide();

        // During the matching guide step, closing this panel moves the guide on in LuckyDrawPanel.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_LuckyDraw2 && LuckyDrawPanel.Instance!= null)
        {
            LuckyDrawPanel.Instance.GuideLuckDraw2();
        }
    }

    void Update()
    {
        if (glint.activeSelf)
        {
            // Spins the halo at 30 degrees per second, clockwise about z, scaled by frame time so
            // speed does not depend on frame rate.
            glint.transform.Rotate(new Vector3(0f,0f,-30f * Time.deltaTime));
        }
    }

    void UpdateInfo()
    {
        // The box object is activated before its tweens are reset, and the reset puts all three
        // tweens back to their start for every draw.
        boxPosition.gameObject.SetActive(true);
        boxPosition.ResetToBeginning();
        boxRotation.ResetToBeginning();
        boxScale.ResetToBeginning();
        luckyDrawPiont.text = LuckyDrawPanel.Instance.GetLuckyDrawPoint.ToString();
        switch (luckyDrawType)
        {
            case 1:
                oneResult.SetActive(true);
                tenResult.SetActive(false);
                oneTip.SetActive(true);
                againLabel.text = DataTableManager.Instance.GetTxtDataByID(80687);

                againCost.text = LuckyDrawPanel.Instance.goldCost.ToString();

                goldIcon.SetActive(true);
                diamondIcon.SetActive(false);
                // Only the gold draw shows the consumed item, whose count is read from the player
                // by its item ID.
                costItem.SetActive(true);
                itemNum.text = Player.Instance.GetItemNumByExcelID(30005).ToString();
                drawPoint.SetActive(true);
                itemPrefabs[0].SetItem(resultItems[0].id, resultItems[0].num);
                HideAllPrefab(luckyDrawType);
                
                break;
            case 2:
                oneResult.SetActive(true);
                tenResult.SetActive(false);
                oneTip.SetActive(true);
                againLabel.text = DataTableManager.Instance.GetTxtDataByID(80687);

                againCost.text = LuckyDrawPanel.Instance.diamondCost.ToString();
                
                goldIcon.SetActive(false);
                diamondIcon.SetActive(true);
                drawPoint.SetActive(true);
                itemPrefabs[0].SetItem(resultItems[0].id, resultItems[0].num);
                HideAllPrefab(luckyDrawType);

                break;
            case 3:
                oneResult.SetActive(false);
                tenResult.SetActive(true);
                tenTip.SetActive(true);
                againLabel.text = DataTableManager.Instance.GetTxtDataByID(81360);

                againCost.text = LuckyDrawPanel.Instance.tenCost.ToString();

                goldIcon.SetActive(false);
                diamondIcon.SetActive(true);
                drawPoint.SetActive(true);
                // Builds a random order of the indices 0 to 11. Each round takes a random pick
                // from the 12 - j entries still unpicked, then shifts the entries after it one
                // place left and marks the freed last slot with -1. Example: at j = 0 with
                // randIndex 3, shuffledOrder[0] becomes 3 and unpicked becomes 0,1,2,4,...,11,-1.
                int[] unpicked = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
                int[] shuffledOrder = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
                for (int j = 0; j < 12; j++)
                {
                    int randIndex = Random.Range(0, 12 - j);
                    
                    shuffledOrder[j] = unpicked[randIndex];
                    for (int k = randIndex; k < 12 - j; k++)
                    {
                        if (k == 11 - j)
                        {
                            unpicked[k] = -1;
                            continue;
                        }
                        unpicked[k] = unpicked[k + 1];
                    }
                }
                for (int i = 0; i < resultItems.Length; i++)
                {
                    // The limit is 12 because slot 0 belongs to the single result.
                    if (i >= itemPrefabs.Length - 1)
                    {
                        Debug.LogError("抽到" + resultItems.Length + "个道具，只能显示" + (itemPrefabs.Length-1) + "个！");
                        break;
                    }

                    // Grid slot i + 1 gets the item at the shuffled position, so the award order
                    // is randomized on screen.
                    itemPrefabs[i + 1].SetItem(resultItems[shuffledOrder[i]].id, resultItems[shuffledOrder[i]].num);
                }
                HideAllPrefab(luckyDrawType);

                boxPosition.PlayForward();
                boxScale.PlayForward();
                break;
        }
        // The button, tips and cost widgets enabled in the switch are all switched off again here,
        // and ShowPanelGO turns the right ones back on once the reveal ends.
        button.SetActive(false);
        oneTip.SetActive(false);
        tenTip.SetActive(false);
        costItem.SetActive(false);
        drawPoint.SetActive(false);
        boxRotation.PlayForward();
    }

    public void ChangePic()
    {
        boxPic2.SetActive(true);
        boxPic1.SetActive(false);
        effect.gameObject.SetActive(true);
        effect.Play();
    }

    public void HideAllPrefab(int type)
    {
        switch (type)
        {
            case 1:
                // A single draw reveals at once: slot 0 plays right away, and ShowPanelGO clears
                // isPlaying1 one second later.
                isPlaying = false;
                isPlaying1 = true;
   
                itemPrefabs[0].HideAll();
                itemPrefabs[0].PlayAll();
                if (itemPrefabs[0].myItemType == ITEMTYPE.CARD)
                {
                    // isFirstread is true when LuckyDrawPanel is missing or IsNewCard returns
                    // false for this card.
                    bool isFirstread = false;
                    if (LuckyDrawPanel.Instance && LuckyDrawPanel.Instance.IsNewCard(itemPrefabs[0].myItem.id))
                    {
                        isFirstread = false;
                    }
                    else
                    {
                        isFirstread = true;
                    }

                    CancelInvoke("ShowNextItem");
                    GetAwardPanel.Instance.SetItemToPanel(itemPrefabs[0].myItem.id, 1, true, isFirstread, false, false, false);
                    // The award panel is filled now but opened 0.2 s later by ShowGetCardPanel.
                    Invoke("ShowGetCardPanel", 0.2f);
                }
                Invoke("ShowPanelGO", 1f);
                break;
            case 2:
                isPlaying = false;
                isPlaying1 = true;
              
                itemPrefabs[0].HideAll();
                itemPrefabs[0].PlayAll();
                if (itemPrefabs[0].myItemType == ITEMTYPE.CARD)
                {
                    bool isFirstread = false;
                    if (LuckyDrawPanel.Instance && LuckyDrawPanel.Instance.IsNewCard(itemPrefabs[0].myItem.id))
                    {
                        isFirstread = false;
                    }
                    else
                    {
                        isFirstread = true;
                    }

                    CancelInvoke("ShowNextItem");
                    GetAwardPanel.Instance.SetItemToPanel(itemPrefabs[0].myItem.id, 1, true, isFirstread, false, false, false);
                    Invoke("ShowGetCardPanel", 0.2f);
                }
                Invoke("ShowPanelGO", 1f);
                break;
            case 3:
                // Every grid slot is hidden first, including ones that got no item this draw, and
                // is revealed one by one later.
                for (int i = 1; i < itemPrefabs.Length; i++)
                {
                    itemPrefabs[i].HideAll();
                }

                curIndex = 1;
                isPlaying = true;
                isPlaying1 = false;
                // The reveal starts at slot 1 after 1.75 s, which lets the box animation play
                // first.
                delayTime = 1.75f;
                StartContinuPlay();
                break;
        }
    }

    public void StartContinuPlay()
    {
        if (isPlaying)
        {
            // Does nothing unless a grid reveal is active; after that, one slot is revealed every
            // 0.2 s.
            InvokeRepeating("ShowNextItem", delayTime, 0.2f); 
        }
    }

    public void ShowNextItem()
    {
        // A card stops the repeating reveal and opens GetAwardPanel after 0.2 s. delayTime drops
        // to 0.2 so a later StartContinuPlay resumes after 0.2 s instead of 1.75 s.
        if (itemPrefabs[curIndex].myItemType == ITEMTYPE.CARD)
        {
            bool isFirstread = false;
            if (LuckyDrawPanel.Instance && LuckyDrawPanel.Instance.IsNewCard(itemPrefabs[curIndex].myItem.id))
            {
                isFirstread = false;
            }
            else
            {
                isFirstread = true;
            }
            
            CancelInvoke("ShowNextItem");
            GetAwardPanel.Instance.SetItemToPanel(itemPrefabs[curIndex].myItem.id, 1, true, isFirstread, false, false, false);
            Invoke("ShowGetCardPanel", 0.2f);
            delayTime = 0.2f;
        }

        itemPrefabs[curIndex].PlayAll();
        curIndex++;
        // After slot 12 plays, curIndex reaches 13 (the array length). The repeat is cancelled,
        // the index goes back to 1, and DelayDo calls ShowPanelGO 0.2 s later.
        if (curIndex == itemPrefabs.Length)
        {
            StartCoroutine("DelayDo");
            CancelInvoke("ShowNextItem");
            curIndex = 1;
        }
    }

    IEnumerator DelayDo()
    {
        // The short wait lets the last slot's own reveal start before the button and tips appear.
        yield return new WaitForSeconds(0.2f);
        ShowPanelGO();
    }

    public void ShowGetCardPanel()
    {
        GetAwardPanel.Instance.ShowAwardPanel();
    }

    public void StopPlay()
    {
        // Cancels the pending reveal and clears both flags, so the panel can hide and a new draw
        // can start from slot 1.
        CancelInvoke("ShowNextItem");
        isPlaying = false;
        isPlaying1 = false;
        curIndex = 1;
    }

    /// <summary>
    /// Ends either reveal by clearing both flags, so Hide works again. It then shows the button and
    /// the tips or cost widgets for the current type, the same set UpdateInfo switched off.
    /// </summary>
    public void ShowPanelGO()
    {
        isPlaying = false;
        isPlaying1 = false;
        button.SetActive(true);
        switch (luckyDrawType)
        {
            case 1:
                oneTip.SetActive(true);
                costItem.SetActive(true);
                drawPoint.SetActive(true);
                break;
            case 2:
                oneTip.SetActive(true);
                drawPoint.SetActive(true);
                break;
            case 3:
                tenTip.SetActive(true);
                drawPoint.SetActive(true);
                break;
        }
    }

    public void OnLuckyDrawAgain()
    {
        if (LuckyDrawPanel.Instance == null)
            return;

        // realtimeSinceStartup ignores timeScale, so the one-second throttle holds even when game
        // time is slowed. Example: a click at 5.0 s is accepted and one at 5.6 s is dropped.
        // Because the dropped click leaves cliceTime unchanged, a click at 6.0 s is accepted.
        float tim = Time.realtimeSinceStartup;
        if (tim - cliceTime < 1)
        {
            return;
        }
        cliceTime = tim;
       
        switch (luckyDrawType)
        {
            case 1:
                // Any grid reveal still running is stopped before the same draw type is asked for
                // again from LuckyDrawPanel.
                if (isPlaying)
                {
                    StopPlay();
                }
                LuckyDrawPanel.Instance.OnGoldLuckyDraw();
                break;
            case 2:
                if (isPlaying)
                {
                    StopPlay();
                }
                LuckyDrawPanel.Instance.OnDiamondLuckyDraw();
                break;
            case 3:
                if (isPlaying)
                {
                    StopPlay();
                }
                LuckyDrawPanel.Instance.OnTenLuckyDraw();
                break;
        }
    }

    public void SetBoxEffectState(bool state)
    {
        // Only turns the glow object on or off; unlike ChangePic and Show, it does not play or
        // stop the effect.
        effect.gameObject.SetActive(state);
    }
}
