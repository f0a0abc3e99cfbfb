/*
 * Runs the god-weapon screen for one card. Show stores the card and weapon ID and asks the server
 * for that weapon's data. On success, each reply handler keeps the returned GodWeaponSaveInfo in
 * myGWInfo, writes it into the player's godweaponBag, resets the card's attributes and redraws a
 * tab. One set of buttons is shared by an activation view, used while activeState is 0, and the
 * intensify, star-up and recast/resolve views used once the weapon is active. Button actions only
 * send requests, so inventory, money and battle-score changes happen in the reply handlers
 * registered in Start. Intensify needs PutInStone to have staged item counts first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class GodWeaponPanel : PanelCommon
{
    /// <summary>
    /// Singleton reference. Awake sets it, so whichever panel woke last is the one other code
    /// reaches through Instance.
    /// </summary>
    static GodWeaponPanel instance;
    public static GodWeaponPanel Instance
    {
        get
        {
            return instance;
        }
    }


    //神兵界面信息（肖像、星度、强化等级）
    public UISprite godWeaponTexture;//神兵
    /// <summary>
    /// Star icons at the top of the screen. UpdateGodWeaponInfo and UpdateStarInfo light the first
    /// starLevel of them and dim the rest, and hide them all while the weapon is not active.
    /// </summary>
    public UISprite[] star;//神兵星度显示(0-5)
    /// <summary>
    /// The card whose weapon is shown. Show sets it and Hide clears it. UpdateGodWeaponInfo and the
    /// reply handlers replace it with the player's own copy, looked up by MongodbID.
    /// </summary>
    Card myCard = null;
    //按钮信息
    public GameObject activeBT;//激活按钮
    public GameObject intensifyBT;//强化按钮
    public GameObject addStarBT;//升星按钮
    public GameObject recastBT;//重铸按钮
    public GameObject resolveBT;//分解按钮


    //激活神兵界面
    public GameObject infoPanel;
    /// <summary>
    /// Shows activation progress: the number of the activation item the player owns divided by the
    /// number required.
    /// </summary>
    public UISlider expSlider;
    public UILabel expLabel;

    //基本信息
    public UILabel nameLabel;//神兵名称
    public List<UILabel> baseAttrLable;//神兵属性
    public List<UILabel> baseAttrVLable;
    //星级属性
    public List<UILabel> starAttrLable;//神兵属性
    public List<UILabel> starAttrVLable;

    //神兵天赋
    public UILabel talentAttrLabel;


    //神兵强化界面

    public GameObject intensifyPanel;
    public GameObject advCostInfo;

    /// <summary>
    /// Progress inside the current intensify level. The sibling leveExpAddSlider previews that
    /// progress after the staged items are added.
    /// </summary>
    public UISlider levelExpSlider;

    public UISlider leveExpAddSlider;

    public UILabel level;

    public UILabel advExpLabel;

    /// <summary>
    /// Visual effect shown for one second after a successful intensify. Awake, Hide,
    /// RecastGodWeapon and ResolveGodWeapon switch it off.
    /// </summary>
    public GameObject intensifyEffect;

    //强化消耗道具信息
    public UILabel nowLevel;
    public UILabel nextLevel;

    //神兵强化属性
    public List<UILabel> advBaseAttrLable;//神兵属性
    /// <summary>
    /// The four current intensify attribute values. nextAdvBaseAttrVLable holds the previewed
    /// values for the next level, matched by index.
    /// </summary>
    public List<UILabel> advBaseAttrVLable;
    public List<UILabel> nextAdvBaseAttrVLable;

    //神兵强化道具信息
    public UISprite[] itemIcons;//道具图标
    public UISprite[] itemIconBks;
    public UISprite[] itemIconBgs;
    public UISprite[] noItems;

    public UISprite advMoneySprite;
    public UILabel advMoneyNum;

    //神兵星属性
    public List<UILabel> advStarAttrLable;//神兵属性
    public List<UILabel> advStarAttrVLable;

    //神兵天赋
    public UILabel advTalentAttrLabel;




    //神兵升星界面

    public GameObject addStarPanel;

    /// <summary>
    /// The star-up cost block. UpdateStarInfo hides it once starLevel reaches 5.
    /// </summary>
    public GameObject costInfo;

    //神兵星度显示(0-5)
    public UISprite[] nowStar;
    /// <summary>
    /// Preview of the star row after one more star: one more star lit than nowStar, or all stars
    /// lit at 5.
    /// </summary>
    public UISprite[] nextStar;

    //升星属性
    public List<UILabel> starBaseAttrLable;//神兵属性
    public List<UILabel> starBaseAttrVLable;
    /// <summary>
    /// Eight rows. Indices 0-3 show star percentage bonuses and 4-7 show flat intensify values, and
    /// each has a next-star preview at the same index.
    /// </summary>
    public List<UILabel> nextStarBaseAttrVLable;

    //神兵天赋属性
    public UILabel nowTalentLevel;
    public UILabel nextTalentLevel;

    //神兵天赋属性1
    public UILabel nowTalentLevel1;
    public UILabel nextTalentLevel1;

    //升星消耗道具信息
    public UILabel starNeedLevel;

    public UISprite starItemIcon1;//道具图标
    public UISprite starItemIconBk1;
    public UISprite starItemIconBg1;
    public UILabel starItemName1;
    public UILabel starItemNum1;


    public UISprite starItemIcon2;//道具图标
    public UISprite starItemIconBk2;
    public UISprite starItemIconBg2;
    public UILabel starItemName2;
    public UILabel starItemNum2;

    public UISprite starMoneySprite;
    public UILabel starMoneyNum;



    //神兵重铸界面
    public GameObject recastPanel;
    //重铸信息
    public UISprite recastMoneySprite;
    public UILabel recastMoneyNum;

    public GameObject showItem;  //要显示的道具
    /// <summary>
    /// Recast and resolve both list their returned items in this grid. prefabList keeps the
    /// instantiated entries so they can be reused.
    /// </summary>
    public UIScrollView infoView;
    public UIGrid infoGrid;

    /// <summary>
    /// Recast and resolve share these two labels and the recastPanel, and each fills them with its
    /// own text IDs.
    /// </summary>
    public UILabel tipsLabel;
    public UILabel recastLabel;



    //激活强化升星重铸中显示字体
    public UILabel txtLabel1;//激活
    /// <summary>
    /// Fixed captions for each tab, set once in Start from the text table. Several tabs use the
    /// same text IDs because each tab has its own copy of the caption labels.
    /// </summary>
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4; 
    public UILabel txtLabel5;//强化
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;//升星
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;

    /// <summary>
    /// Latest weapon state from the server. Each successful reply replaces it, and every view and
    /// request reads the weapon ID, quality, exp and star level from here.
    /// </summary>
    GodWeaponSaveInfo myGWInfo = new GodWeaponSaveInfo();

    /// <summary>
    /// Unity runs Awake before Start. Calling Hide here keeps the panel closed until Show is
    /// called, and also clears myCard.
    /// </summary>
    public void Awake()//在start前且挂载物体初始化时执行
    {
        instance = this;//创建单例
        intensifyEffect.SetActive(false);
        Hide();

    }

    /// <summary>
    /// The callbacks are assigned with =, which replaces any earlier handler. After this, replies
    /// for these six messages reach only this panel's handlers.
    /// </summary>
    public void Start()
    {
        NetworkManager.Instance.requestGetWeaponInfoMsg.OnTRCallBack = OnRequestGetWeaponInfoMsgReply;
        NetworkManager.Instance.requestActiveGodWeaponMsg.OnTRCallBack = OnRequestActiveGodWeaponMsgReply;
        NetworkManager.Instance.requestIntensifyGodWeaponMsg.OnTRCallBack = OnRequestIntensifyGodWeaponMsgReply;
        NetworkManager.Instance.requestUpStarGodWeaponMsg.OnTRCallBack = OnRequestUpStarGodWeaponMsgReply;
        NetworkManager.Instance.requsetRebornGodWeaponMsg.OnTRCallBack = OnRequsetRebornGodWeaponMsgReply;
        NetworkManager.Instance.requsetResolveGodWeaponMsg.OnTRCallBack = OnRequsetResolveGodWeaponMsgReply;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80576);//基础属性
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80577);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81625);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80586);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80576);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80577);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81625);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80579);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80576);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80577);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81625);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80581);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80570);

    }

 
    
    
    //输入参数神兵信息(weaponid和card)
    public void Show(Card card, int weaponID)
    {
		// Records this screen as the current panel type on the main menu, if the main menu exists.
		if(MainMenuPanel.Instance!=null)
		    MainMenuPanel.Instance.panelType=PANELTYPE.GodWeaponPanel;
        // The panel opens right away. Weapon data is filled in only when
        // OnRequestGetWeaponInfoMsgReply arrives.
        base.Show();//显示界面
        //请求服务器发送神兵信息

        Messages.RequestGetWeaponInfoMsg msg = new Messages.RequestGetWeaponInfoMsg();
        // The request carries both IDs. The card is stored locally because the reply handlers use
        // its MongodbID to find the player's copy of the card.
        msg.godweaponid = weaponID;
        msg.cardid = card.ID;
        myCard = card;
        // Also recorded on the player's PPTL object, so code outside this panel can tell which
        // card and weapon were last opened.
        Player.Instance.PPTL.GWCardID = myCard.ID;
        Player.Instance.PPTL.godWeaponId = weaponID;
        NetworkManager.Instance.requestGetWeaponInfoMsg.SendMessage(msg) ;

    }
    /// <summary>
    /// Clears the card reference, refreshes the card list if that panel is open so it reflects any
    /// weapon changes, and turns off the intensify effect before the base class hides the panel.
    /// </summary>
    public override void Hide()
    {//重写隐藏

        myCard = null;

        if (CardPanel.Instance != null && CardPanel.Instance.IsShow()) 
            CardPanel.Instance.UpdateCardList();

        intensifyEffect.SetActive(false);

        base.Hide();
       
    }
    /// <summary>
    /// Reply to the request sent by Show. On "ok" it stores the weapon, updates the bag and
    /// redraws. Any other result is shown as a raw notice.
    /// </summary>
    public void OnRequestGetWeaponInfoMsgReply(Messages.RequestGetWeaponInfoMsgReply reply)
    {//从服务器取得神兵
        if (reply.result == "ok")
        {
            myGWInfo = reply.godWeaponinfo;

            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            // Bag sync used by every reply handler. The loop collects IDs and replaces the entry
            // with the same ID, stopping at that match. If none matches, Find returns 0 (int's
            // default), the comparison fails and the weapon is appended. Example: bag IDs [5, 8]
            // and reply ID 9 give no match, so 9 is added.
            for (int i = 0; i <Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if ( foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);


            UpdateGodWeaponInfo(myGWInfo);//更新界面
        }
        else
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(reply.result, 0);
        }
        
    }
    /// <summary>
    /// Redraws the info tab. myCard must already be set by Show, because Hide sets it to null and
    /// this method reads myCard.MongodbID first. The card gets myGWInfo, not the info parameter,
    /// while the display reads info; every caller passes myGWInfo.
    /// </summary>
    public void UpdateGodWeaponInfo(GodWeaponSaveInfo info)
    {//更新界面信息

        ////激活界面信息更新
        Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;
        card.godWeaponInfo = myGWInfo;
        card.ResetAttr();
        myCard = card;
        //按钮更新
        infoPanel.SetActive(true);
        intensifyPanel.SetActive(false);
        addStarPanel.SetActive(false);
        recastPanel.SetActive(false);
        //界面信息更新
        godweaponData dataWeapon = DataTableManager.Instance.GetgodweaponDataByID(info.id);
        nameLabel.text = DataTableManager.Instance.GetTxtDataByID(dataWeapon.name);//神兵名字
        // With no icon record the sprite is disabled instead of left showing an old image.
        // Otherwise the icon loads through a coroutine on StaticInstance, so it can appear a frame
        // or more later.
        IconData iconData = DataTableManager.Instance.GetIconDataByID(dataWeapon.iconID);//神兵图标
        if (iconData != null)
        {
            godWeaponTexture.enabled = true;

            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(
                iconData.atlas,
                godWeaponTexture,
                iconData.name,
                true,
                false,
                false));
        }
        else
        {
            godWeaponTexture.enabled = false;
        }

        //武器星级更新
        if (info.activeState == 0)
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].gameObject.SetActive(false);
            }

            activeBT.SetActive(true);
            intensifyBT.SetActive(false);
            addStarBT.SetActive(false);
            recastBT.SetActive(false);
            resolveBT.SetActive(false);


            godWeaponTexture.color = Color.black;

            //设置四个基础属性
            if (dataWeapon != null)
            {
                int[] skillID ={dataWeapon.giftskillTxtID0, dataWeapon.giftskillTxtID1,dataWeapon.giftskillTxtID2, dataWeapon.giftskillTxtID3, dataWeapon.giftskillTxtID4, dataWeapon.giftskillTxtID5};
                int havenum = Player.Instance.GetItemNumByExcelID(dataWeapon.activeStuffID);
                //设置激活经验条
                if (info.activeState == 0)
                {
                    // NGUI color tags: "[ff0000]" colors the owned count red when short,
                    // "[00ff00]" colors it green, and "[-]" ends the color. Example: owning 3 of
                    // 10 gives a red "3/10" and a slider value of 0.3.
                    if (havenum < dataWeapon.activeStuffNum)
                        expLabel.text = "[ff0000]" + havenum + "[-]" + "/" + dataWeapon.activeStuffNum;
                    else
                        expLabel.text = "[00ff00]" + havenum + "[-]" + "/" + dataWeapon.activeStuffNum;

                    expSlider.value = havenum * 1.0f / (float)dataWeapon.activeStuffNum;
                }

                //属性ID
                int[] atteibuteID ={dataWeapon.attributeID1, dataWeapon.attributeID2,dataWeapon.attributeID3, dataWeapon.attributeID4,};
                //属性value
                int[] atteibuteValue ={ dataWeapon.attributeValue1, dataWeapon.attributeValue2,dataWeapon.attributeValue3, dataWeapon.attributeValue4,};
                // Draws the four table base attributes. The matching star rows show "0%" because
                // an inactive weapon has no star bonus. Each attribute ID is mapped to a text
                // prefix through EffectTootipsData.
                for (int i = 0; i < 4; i++)
                {//基础属性
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(atteibuteID[i]);
                    baseAttrLable[i].text = (DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":");
                    baseAttrVLable[i].text = (atteibuteValue[i]).ToString();
                    //星级属性
                    starAttrLable[i].text = (DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":");
                    starAttrVLable[i].text = ("0%");
                }
                //天赋属性
                talentAttrLabel.text = DataTableManager.Instance.GetTxtDataByID(skillID[0]);
   
            }

          
        }
        else if (info.activeState == 1)
        {//如果神兵激活，则显示亮星星
            // An active weapon lights the stars below starLevel. Example: starLevel 2 lights stars
            // 0 and 1 and dims the rest. MakePixelPerfect resizes each sprite to fit its new
            // image.
            for (int i = 0; i < star.Length; i++)
            {
                star[i].gameObject.SetActive(true);

                if (i < info.starLevel)
                    star[i].spriteName = "Main_ShenBing_XingXing";
                else
                    star[i].spriteName = "Main_ShenBing_XingXing2";
                star[i].MakePixelPerfect();
            }

            godWeaponTexture.color = Color.white;

            // An active weapon always ends on the intensify tab, so infoPanel stays visible only
            // for weapons that are not active.
            IntensifyGodWeapon();//神兵激活，进入强化界面
        }



    }

    /// <summary>
    /// =================================武器激活功能相关函数===========================
    /// </summary>

    public void ActiveWeapon()
    {//激活神兵界面
        if (ShowPanel.Inst)
            ShowPanel.Inst.ShowActiveGodWeaponPanel(myCard, myGWInfo.id);
    }
    /// <summary>
    /// Applies an activation. It updates the weapon, battle score and bag, then settles the cost
    /// entries and re-attaches the weapon to the card before redrawing. It also opens the attribute
    /// panel and closes the activation panel.
    /// </summary>
    public void OnRequestActiveGodWeaponMsgReply(Messages.RequsetActiveGodWeaponMsgReply reply)
    {//从服务器请求激活神兵
        if (reply.result == "ok")
        {
            myGWInfo = reply.godWeaponinfo;
            // A battlePoint of -1 means no new score was sent, so the current score is kept.
            if(reply.battlePoint!=-1)
                Player.Instance.BATTLESCROE = reply.battlePoint;
           
            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            for (int i = 0; i < Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if (foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);

            List<CastInfo> totalcase = new List<CastInfo>();
            totalcase = reply.castinfo;
            
            
            Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;

            if (card != null)
            {
                //扣除道具
                for (int i = 0; i < totalcase.Count; i++)
                {
                    if (totalcase[i].castID == 1)
                    {
                        Player.Instance.SetMoney(totalcase[i].castNum);
                    }
                    else
                    {
                        int havenum = Player.Instance.GetItemNumByExcelID(totalcase[i].castID);
                        int castnum = totalcase[i].castNum;
                        Player.Instance.MinusItemNum(totalcase[i].castID, havenum - castnum);
                    }
                }
                //激活武器
                bool isEquip = card.isEquip;
                int panelPos = -1;
                if (isEquip)
                    panelPos = Player.Instance.TackOffItem(card);

                card.godWeaponInfo = myGWInfo;
                card.ResetAttr();
                myCard = card;

                if (isEquip)
                    Player.Instance.PutOnItem(card, panelPos);

                UpdateGodWeaponInfo(myGWInfo);//更新神兵界面
                if (ShowPanel.Inst)
                    ShowPanel.Inst.ShowAttrPanel(EquipType.godWeapon, myCard);
                // This line reads ActiveGodWeaponPanel.Instance without a null check, unlike the
                // other panels used here.
                if (ActiveGodWeaponPanel.Instance.IsShow())
                    ActiveGodWeaponPanel.Instance.Hide();
            }



        }
        else if (reply.result == "errorNoActiveStuff")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81300), 0);
        }
        else if (reply.result == "errorNoGodWeapon")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81301), 0);
        }
        else if (reply.result == "errorIsActive")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81302), 0);
        }
        else
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(reply.result, 0);
        }
        
    }

    /// <summary>
    /// =============================武器强化功能相关函数===================
    /// </summary>
    public void IntensifyGodWeapon()
    {//神兵强化界面
        //按键的设置
        activeBT.SetActive(false);
        intensifyBT.SetActive(true);
        addStarBT.SetActive(true);
        recastBT.SetActive(true);
        resolveBT.SetActive(true);

        //界面的设置
        infoPanel.SetActive(false);
        intensifyPanel.SetActive(true);
        addStarPanel.SetActive(false);
        recastPanel.SetActive(false);
        UpdateIntensifyInfo(myGWInfo);//更新强化信息
    }


    /// <summary>
    /// Intensify items staged by PutInStone, counted per tier. Intensify sends these counts to the
    /// server. UpdateIntensifyInfo and a successful intensify reply reset them to 0, so any refresh
    /// discards a staged selection.
    /// </summary>
    private int puthighNum, putmidNum, putlowNum;
    /// <summary>
    /// Redraws the intensify tab from the weapon's total exp. The level is derived from exp by the
    /// card, and the exp table gives the exp threshold for each level by quality.
    /// </summary>
    public void UpdateIntensifyInfo(GodWeaponSaveInfo info)
    {//更新神兵强化界面信息

        godweaponData dataWeapon = DataTableManager.Instance.GetgodweaponDataByID(info.id);
        //神兵相关数据
        godweaponIntensifyData intensifiyData = new godweaponIntensifyData();

        //等级信息
        int levelByCardNow = myCard.GetGodIntensifyLevelByExp(info.quality,info.intensifyExp);
        
        //神兵强化消耗
        nowLevel.text = levelByCardNow + DataTableManager.Instance.GetTxtDataByID(80226);
        level.text = DataTableManager.Instance.GetTxtDataByID(80550) + levelByCardNow;
        //判断是否为玩家武将强化上限
        if (levelByCardNow >= 200)
        {//如果等级到上限则图片置满
            nextLevel.text = levelByCardNow + DataTableManager.Instance.GetTxtDataByID(80226);
            advCostInfo.gameObject.SetActive(false);

        }
        else
        {
            advCostInfo.gameObject.SetActive(true);
            nextLevel.text = (levelByCardNow + 1) + DataTableManager.Instance.GetTxtDataByID(80226);
        }

        //神兵经验条
        if (levelByCardNow == 0)
        {
            //经验文本
            int havenum = info.intensifyExp;
            int totalnum = DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow+ 1).exp;

            advExpLabel.text = havenum + "/" + totalnum;
            levelExpSlider.value = (float)(info.intensifyExp ) / DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow + 1).exp;
        }
        else if (levelByCardNow >= 200)
        {//如果等级到上限则图片置满
            advExpLabel.text = info.intensifyExp + "/-";
            levelExpSlider.value = 1;
        }
        else
        {
            //经验文本
            advExpLabel.text = (info.intensifyExp - DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow).exp) + "/" +
                              (DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow + 1).exp - DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow).exp);
            //经验条
            levelExpSlider.value = ((float)info.intensifyExp - (float)DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow).exp) /
                                    ((float)DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow + 1).exp - (float)DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, levelByCardNow).exp);

        }
        //膨胀基础属性
        leveExpAddSlider.value = 0;
        for (int i = 0; i < 4; i++)
        {
            // Labels take their types from the card's godWeaponAdvAttr and their values from
            // addGodWeaponAttr, which were refreshed by ResetAttr before this tab was drawn.
            EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)myCard.godWeaponAdvAttr[i].type);
            advBaseAttrLable[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":";
            advBaseAttrVLable[i].text = ((int)myCard.addGodWeaponAttr[i].value).ToString();
            //膨胀属性增加
            if (levelByCardNow < 200)
            {//属性随着等级增长，基础属性*整体增长系数
                intensifiyData = DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(info.quality, (levelByCardNow + 1));
                // Next-level value = current + the table increase for level+1 + the base attribute
                // multiplied by the config factor, cut to an int. Example: current 120, table
                // increase 10, base 50 and factor 0.2 give 120 + 10 + 10 = 140.
                int[] addValue ={intensifiyData.increaseArributeValue1 + (int)(dataWeapon.attributeValue1 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor * 1.0f),
                                 intensifiyData.increaseArributeValue2 + (int)(dataWeapon.attributeValue2 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor * 1.0f),
                                 intensifiyData.increaseArributeValue3 + (int)(dataWeapon.attributeValue3 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor * 1.0f),
                                 intensifiyData.increaseArributeValue4 + (int)(dataWeapon.attributeValue4 * GameConfigManager.gameConfig.godWeaponInsentifyAddAtributeFacor * 1.0f)};
                nextAdvBaseAttrVLable[i].text = ((int)(myCard.addGodWeaponAttr[i].value + addValue[i])).ToString();
            }
            else
            {
                nextAdvBaseAttrVLable[i].text = DataTableManager.Instance.GetTxtDataByID(81070);
            }
        }

        //武器道具膨胀

        //膨胀消耗道具初始化
        putlowNum = 0;
        putmidNum = 0;
        puthighNum = 0;
        // Empties every item slot and hides the cost, so the tab starts with nothing staged.
        for (int i = 0; i < itemIcons.Length; i++)
        {
            itemIcons[i].gameObject.SetActive(false);
            noItems[i].gameObject.SetActive(true);
        }
        advMoneySprite.gameObject.SetActive(false);
        advMoneyNum.gameObject.SetActive(false);


        //神兵强化属性
        godweaponData weaponData = DataTableManager.Instance.GetgodweaponDataByID(info.id);
        if (weaponData != null)
        {
            //星级天赋
            int[] skillID ={weaponData.giftskillTxtID0, weaponData.giftskillTxtID1,
                                weaponData.giftskillTxtID2, weaponData.giftskillTxtID3,weaponData.giftskillTxtID4,weaponData.giftskillTxtID5};
            //升级道具数目(战力膨胀暂时无)
            int havenum = Player.Instance.GetItemNumByExcelID(weaponData.activeStuffID);

            //属性加成
            for (int i = 0; i < 4; i++)
            {
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)myCard.godWeaponStarAttr[i].type);
                advStarAttrLable[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":";
                // Star bonus values are divided by 100 and cut to an int before the "%" sign is
                // added. Example: 1250 shows as "12%".
                advStarAttrVLable[i].text = ((int)(myCard.godWeaponStarAttr[i].value / 100.0f)).ToString() + "%";
            }
            //天赋属性
            advTalentAttrLabel.text = DataTableManager.Instance.GetTxtDataByID(skillID[info.starLevel]);
        }

    }

    /// <summary>
    /// Auto-fills up to five intensify slots from the player's stock. It favors higher tiers and
    /// stops at the first item that would reach the target exp. It then draws the slots and the
    /// money cost and previews the exp bar.
    /// </summary>
    public void PutInStone()
    {//神兵膨胀 自动放入
       
        // Intensify level is capped at twice the card level. Example: a level-30 card cannot go
        // past level 60, so staging is refused there.
        if (myCard.GetGodIntensifyLevelByExp(myGWInfo.quality,myGWInfo.intensifyExp) >= (myCard.cardLevel * 2))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81303), 0);
            return;
        }

        godweaponIntensifyData intensifiyData = new godweaponIntensifyData();

        int lowExp = GameConfigManager.gameConfig.godWeaponInsentifyExp_Low;
        int MiddleExp = GameConfigManager.gameConfig.godWeaponInsentifyExp_Middle;
        int HighExp = GameConfigManager.gameConfig.godWeaponInsentifyExp_High;
        float intensifyFactory = GameConfigManager.gameConfig.godWeaponInsentifyFactor;
        //膨胀道具的数目

        int nowintensifyExp = 0;//神兵现有经验值
        nowintensifyExp = myGWInfo.intensifyExp;

        //级数
        int levelByCardNow = myCard.GetGodIntensifyLevelByExp(myGWInfo.quality, myGWInfo.intensifyExp);
       
        // The target is the cumulative exp threshold at level cardLevel * 2, the same cap checked
        // above.
        intensifiyData = DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(myGWInfo.quality, (myCard.cardLevel * 2));//app端需要强化级数为等级*2

        //玩家现有的膨胀道具 ，如果没有膨胀道具，则不自动添加，没有到上限，则放入现有道具
        int addlowNum = Player.Instance.GetItemNumByExcelID(30142);
        int addmidNum = Player.Instance.GetItemNumByExcelID(30143);
        int addhighNum = Player.Instance.GetItemNumByExcelID(30144);
        if (addlowNum <= 0 && addmidNum <= 0 && addhighNum <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81304), 0);
            return;
        }

        //添加一次就进行校验循环五次（即可手动自动输入膨胀物品）
        int[] isHave = new int[5] { 0, 0, 0, 0, 0 };
        // Each slot takes the highest tier still in stock. The first slot always takes an item,
        // even if it goes past the target. A later item that would reach the target makes the slot
        // `continue`, and while that tier is still in stock every remaining slot does the same.
        // Example: exp 100, target 500, high tier 150 gives 250, 400, then 550 ≥ 500 is skipped,
        // so 2 high items are staged.
        for (int i = 0; i < 5; i++)
        {
            if (addhighNum > 0)
            {
                if (nowintensifyExp + HighExp >= intensifiyData.exp)
                {//如果已有经验加上 道具经验小于最大值继续加入
                    if (i == 0)
                    {
                        isHave[i] = 1;
                        nowintensifyExp += HighExp;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    isHave[i] = 1;
                    nowintensifyExp += HighExp;
                }
                addhighNum -= 1;
            }
            else if (addmidNum > 0)
            {
                if (nowintensifyExp + MiddleExp >= intensifiyData.exp)
                {//如果已有经验加上 道具经验小于最大值继续加入
                    if (i == 0)
                    {
                        isHave[i] = 2;
                        nowintensifyExp += MiddleExp;
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    isHave[i] = 2;
                    nowintensifyExp += MiddleExp;
                }
                addmidNum -= 1;
            }
            else if (addlowNum > 0)
            {
                if (nowintensifyExp + lowExp >= intensifiyData.exp)
                {//如果已有经验加上 道具经验小于最大值继续加入
                    if (i == 0)
                    {
                        isHave[i] = 3;
                        nowintensifyExp += lowExp;
                    }
                    else
                    {
                        continue;
                    }

                }
                else
                {
                    isHave[i] = 3;
                    nowintensifyExp += lowExp;
                }
                addlowNum -= 1;
            }
            else
                break;
        }
        int highNum = 0;
        int midNum = 0;
        int lowNum = 0;
        //膨胀消耗道具初始化
        putlowNum = 0;
        putmidNum = 0;
        puthighNum = 0;
        // Turns the slot codes into the per-tier counts that Intensify sends.
        for (int i = 0; i < isHave.Length; i++)
        {
            if (isHave[i] == 1)
            {
                puthighNum++;
            }
            else if (isHave[i] == 2)
            {
                putmidNum++;
            }
            else if (isHave[i] == 3)
            {
                putlowNum++;
            }
        }

        //显示添加的道具
        highNum = puthighNum;
        midNum = putmidNum;
        lowNum = putlowNum;

        // Draws the slots in order, high tier first, then mid, then low, and stops at the first
        // slot with nothing left to show. The background is shrunk to 0.7 to fit the slot.
        for (int i = 0; i < itemIcons.Length; i++)
        {
            if (highNum > 0)
            {
                itemIcons[i].gameObject.SetActive(true);
                noItems[i].gameObject.SetActive(false);

                //更新道具图标（高级强化道具）
                BaseItemDate data = DataTableManager.Instance.GetItemDataByID(30144);
                if (data != null)
                {
                    staticFun.UpdateItemIconInfo(null,
                                          itemIconBks[i],
                                          itemIcons[i],
                                          itemIconBgs[i],
                                          data);
                    itemIconBgs[i].transform.localScale = new Vector3(0.7f,0.7f,0.7f);
                }
                highNum--;
            }
            else if (midNum > 0)
            {
                itemIcons[i].gameObject.SetActive(true);
                noItems[i].gameObject.SetActive(false);

                //更新道具图标（中级强化道具）
                BaseItemDate data = DataTableManager.Instance.GetItemDataByID(30143);
                if (data != null)
                {
                    staticFun.UpdateItemIconInfo(null,
                                          itemIconBks[i],
                                          itemIcons[i],
                                          itemIconBgs[i],
                                          data);
                    itemIconBgs[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                midNum--;
            }
            else if (lowNum > 0)
            {
                itemIcons[i].gameObject.SetActive(true);
                noItems[i].gameObject.SetActive(false);

                //更新道具图标（低级强化道具）
                BaseItemDate data = DataTableManager.Instance.GetItemDataByID(30142);
                if (data != null)
                {
                    staticFun.UpdateItemIconInfo(null,
                                          itemIconBks[i],
                                          itemIcons[i],
                                          itemIconBgs[i],
                                          data);
                    itemIconBgs[i].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                lowNum--;
            }
            else
            {
                break;
            }
        }

        //至少有一个有了内容，才会出现膨胀消耗的游戏币
        if (puthighNum != 0 || putmidNum != 0 || putlowNum != 0)
        {
            advMoneySprite.gameObject.SetActive(true);
            advMoneyNum.gameObject.SetActive(true);

            //计算膨胀所花费的货币数目
            float cost = (puthighNum * HighExp + putmidNum * MiddleExp + putlowNum * lowExp) * intensifyFactory;
            advMoneyNum.text = cost.ToString();
            if (Player.Instance.MONEY < cost)
                advMoneyNum.color = new Color(1.0f, 0.0f, 0.0f);
            else
                advMoneyNum.color = new Color(0.0f, 1.0f, 0.0f);



            //经验条如果为0或者为200到level + 1的经验计算方式统一
            if (levelByCardNow == 0)
            {
                //神兵经验条
                leveExpAddSlider.value = ((float)myGWInfo.intensifyExp + (float)(puthighNum * HighExp + putmidNum * MiddleExp + putlowNum * lowExp))
                                          / DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(myGWInfo.quality, levelByCardNow + 1).exp;
            }
            else if (levelByCardNow >= 200)
            {//如果等级到上限则图片置满
                levelExpSlider.value = 1;
            }
            else
            {
                //神兵经验条
                leveExpAddSlider.value = (myGWInfo.intensifyExp + puthighNum * HighExp + putmidNum * MiddleExp + putlowNum * lowExp - DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(myGWInfo.quality, levelByCardNow).exp) /
                                          ((float)DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(myGWInfo.quality, levelByCardNow + 1).exp - (float)DataTableManager.Instance.GetgodweaponIntensifyDataByQualityAndLV(myGWInfo.quality, levelByCardNow).exp);
            }
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81304), 0);
        }

    }

    /// <summary>
    /// Switches to the star-up tab with the same button set as the intensify tab.
    /// </summary>
    public void UpStarGodWeapon()
    {//神兵升星界面
        //按键的设置
        activeBT.SetActive(false);
        intensifyBT.SetActive(true);
        addStarBT.SetActive(true);
        recastBT.SetActive(true);
        resolveBT.SetActive(true);

        //界面的设置
        infoPanel.SetActive(false);
        intensifyPanel.SetActive(false);
        addStarPanel.SetActive(true);
        recastPanel.SetActive(false);

        UpdateStarInfo(myGWInfo);
    }
    /// <summary>
    /// Redraws the star-up tab. The cost row comes from the next star's table row, or from the
    /// current row at 5 stars. Attribute rows pair the current values from the card with the next
    /// star's increases.
    /// </summary>
    public void UpdateStarInfo(GodWeaponSaveInfo info)
    {//更新界面显示信息

        godweaponData dataWeapon = DataTableManager.Instance.GetgodweaponDataByID(info.id);
        //神兵基础属性 星级天赋
        if (dataWeapon.startextID0 != -1)
        {//针对不同神兵不同属性指定别的类型
            nowTalentLevel.gameObject.SetActive(true);
            nowTalentLevel.text = DataTableManager.Instance.GetTxtDataByID(dataWeapon.startextID0) + "LV" + (info.starLevel+2);
        }
        else
        {
            nowTalentLevel.gameObject.SetActive(false);
        }
        if (dataWeapon.startextID1 != -1)
        {//针对不同神兵不同属性指定别的类型
            nowTalentLevel1.gameObject.SetActive(true);
            nowTalentLevel1.text = DataTableManager.Instance.GetTxtDataByID(dataWeapon.startextID1) + "LV" + (info.starLevel+2);
        }
        else
        {
            nowTalentLevel1.gameObject.SetActive(false);
        }


        //进入本界面则代表已经激活神兵，显示现有星数
        for (int i = 0; i < star.Length; i++)
        {

            if (i < info.starLevel)
            {
                star[i].spriteName = "Main_ShenBing_XingXing";//武器星级更新
                nowStar[i].spriteName = "Main_ShenBing_XingXing";//武器星级更新
            }
            else
            {
                star[i].spriteName = "Main_ShenBing_XingXing2";
                nowStar[i].spriteName = "Main_ShenBing_XingXing2";
            }

            star[i].MakePixelPerfect();
            nowStar[i].MakePixelPerfect();
        }

        for (int i = 0; i < star.Length; i++)
        {
            // Below 5 stars the preview lights one more star than now. At 5 stars it lights them
            // all.
            if (info.starLevel < 5)
            {//如果小于5则显示下一颗亮星
                if (i < info.starLevel + 1)
                    nextStar[i].spriteName = "Main_ShenBing_XingXing";//武器星级更新
                else
                    nextStar[i].spriteName = "Main_ShenBing_XingXing2";
            }
            else
            {
                nextStar[i].spriteName = "Main_ShenBing_XingXing";
            }
            nextStar[i].MakePixelPerfect();
        }


        //升星条件-需要级数会产生变化
        //神兵星级现有参数
        godweaponStarData starData = DataTableManager.Instance.GetgodweaponStarDataByQualityAndStar(info.quality, info.starLevel);
        //神兵星级下级参数
        godweaponStarData nextstarData = DataTableManager.Instance.GetgodweaponStarDataByQualityAndStar(info.quality, info.starLevel + 1);

        godweaponStarData starData2;
        // starData2 is the row whose costs and required level are shown: the next star below 5,
        // otherwise the current star.
        if (info.starLevel < 5)
        {
            starData2 = DataTableManager.Instance.GetgodweaponStarDataByQualityAndStar(info.quality, info.starLevel + 1);//app端需要升星级数为启用级数为条件
            nextTalentLevel.text = "Lv" + (info.starLevel + 3).ToString();
            nextTalentLevel1.text = "Lv" + (info.starLevel + 3).ToString();
        }
        else
        {
            starData2 = DataTableManager.Instance.GetgodweaponStarDataByQualityAndStar(info.quality, info.starLevel);//app端需要升星级数为启用级数为条件
            nextTalentLevel.text = DataTableManager.Instance.GetTxtDataByID(81306);
            nextTalentLevel1.text = DataTableManager.Instance.GetTxtDataByID(81306);
        }
        //神兵星级对应需求武将等级
        if (myCard.GetGodIntensifyLevelByExp(info.quality, info.intensifyExp) >= starData2.needlevel)
        {
            starNeedLevel.text = "[00ff00]" + myCard.GetGodIntensifyLevelByExp(info.quality, info.intensifyExp) + "/" + starData2.needlevel.ToString();
        }
        else
        {
            starNeedLevel.text = "[ff0000]" + myCard.GetGodIntensifyLevelByExp(info.quality, info.intensifyExp) + "[-][00ff00]/" + starData2.needlevel.ToString();
        }

        //道具相关 道具表/升星后数值变化表


        //道具1
        starItemData1 = DataTableManager.Instance.GetItemDataByID(starData2.castItemID1);
        if (starItemData1 != null)
        {

            staticFun.UpdateItemIconInfo(starItemName1,
                                      starItemIconBk1,
                                      starItemIcon1,
                                      starItemIconBg1, starItemData1);
            //名字
            starItemName1.text = DataTableManager.Instance.GetTxtDataByID(starItemData1.name);
            //额外消耗道具数目

            if (Player.Instance.GetItemNumByExcelID(starItemData1.id) >= starData2.castItemNum1)
            {
                starItemNum1.text = "[00ff00]" + Player.Instance.GetItemNumByExcelID(starItemData1.id).ToString() + "/" + starData2.castItemNum1;
            }
            else
            {
                starItemNum1.text = "[ff0000]" + Player.Instance.GetItemNumByExcelID(starItemData1.id).ToString() + "[-][00ff00]/" + starData2.castItemNum1;
            }

        }
        if (info.starLevel < 5)
            costInfo.SetActive(true);
        else
            costInfo.SetActive(false);

        //道具2
        godweaponData wdata = DataTableManager.Instance.GetgodweaponDataByID(info.id);
        
        // Item 2 is always the weapon's own activation item, with the count from the star table.
        starItemData2 = DataTableManager.Instance.GetItemDataByID(wdata.activeStuffID);
        if (starItemData2 != null)
        {
            staticFun.UpdateItemIconInfo(starItemName2,
                                       starItemIconBk2,
                                       starItemIcon2,
                                       starItemIconBg2, starItemData2);
            //名字
            starItemName2.text = DataTableManager.Instance.GetTxtDataByID(starItemData2.name);
            //额外消耗道具数目

            if (Player.Instance.GetItemNumByExcelID(starItemData2.id) >= starData2.castItemNum2)
            {
                starItemNum2.text = "[00ff00]" + Player.Instance.GetItemNumByExcelID(starItemData2.id).ToString() + "/" + starData2.castItemNum2;
            }
            else
            {
                starItemNum2.text = "[ff0000]" + Player.Instance.GetItemNumByExcelID(starItemData2.id).ToString() + "[-][00ff00]/" + starData2.castItemNum2;
            }
        }

        //消耗游戏币数目
        if (Player.Instance.MONEY >= starData2.castItemNum3)
        {
            starMoneyNum.text = "[00ff00]" + starData2.castItemNum3;
        }
        else
        {
            starMoneyNum.text = "[ff0000]" + starData2.castItemNum3;
        }


        //神兵属性加成
        int[] attributeID ={starData.increaseArributeID1,starData.increaseArributeID2,starData.increaseArributeID3,starData.increaseArributeID4,starData.increaseArributeID5,starData.increaseArributeID6,starData.increaseArributeID7,starData.increaseArributeID8};
        int[] attributeValue ={starData.increaseArributeValue1,starData.increaseArributeValue2,starData.increaseArributeValue3,starData.increaseArributeValue4,starData.increaseArributeValue5,starData.increaseArributeValue6,starData.increaseArributeValue7,starData.increaseArributeValue8};
        // Rows 0-3: the current star bonus is shown as value/100 percent. The preview adds the
        // next row's increase, also divided by 100. Example: 1200 + 300 shows "12%" then "15%".
        for (int i = 0; i < 4; i++)
        {
            EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(attributeID[i]);
            starBaseAttrLable[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":";
            starBaseAttrVLable[i].text = (int)myCard.godWeaponStarAttr[i].value / 100 + "%";
            //升星后神兵数据
            if (nextstarData != null)
            {
                int[] nextattributeValue ={nextstarData.increaseArributeValue1,nextstarData.increaseArributeValue2,nextstarData.increaseArributeValue3,nextstarData.increaseArributeValue4,nextstarData.increaseArributeValue5,nextstarData.increaseArributeValue6,nextstarData.increaseArributeValue7,nextstarData.increaseArributeValue8};
                nextStarBaseAttrVLable[i].text = (int)(myCard.godWeaponStarAttr[i].value / 100.0f + nextattributeValue[i] / 100.0f) + "%";
            }
            else
            {
                nextStarBaseAttrVLable[i].text = DataTableManager.Instance.GetTxtDataByID(81307);
            }
        }

        //神兵升级属性加成
        for (int i = 4; i < 8; i++)
        {
            EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(attributeID[i]);
            starBaseAttrLable[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + ":";
            starBaseAttrVLable[i].text = ((int)myCard.addGodWeaponAttr[i - 4].value).ToString();
            //升星后神兵数据
            if (nextstarData != null)
            {
                int[] nextattributeValue ={nextstarData.increaseArributeValue1,nextstarData.increaseArributeValue2,nextstarData.increaseArributeValue3,nextstarData.increaseArributeValue4,nextstarData.increaseArributeValue5,nextstarData.increaseArributeValue6,nextstarData.increaseArributeValue7,nextstarData.increaseArributeValue8};
                nextStarBaseAttrVLable[i].text = ((int)(myCard.addGodWeaponAttr[i - 4].value + nextattributeValue[i])).ToString();
            }
            else
            {
                nextStarBaseAttrVLable[i].text = DataTableManager.Instance.GetTxtDataByID(81307);
            }

        }
    }

    //道具判断-提示点击
    public void ShowItemTips1()
    {
        if (starItemData1 != null)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(starItemData1.id, false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }
    public void ShowItemTips2()
    {
        if (starItemData2 != null)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(starItemData2.id, false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }
    public void HideTips()
    {//hide
        if (TipsPanel.Instance)
            TipsPanel.Instance.Hide();
    }



    //  神兵重铸界面

    public void RecastGodWeapon()
    {//重铸神兵
        // Recast is offered only above intensify level 1. ResolveGodWeapon accepts only levels at
        // 1 or below, so each level allows only one of the two.
        if (myCard.GetGodIntensifyLevelByExp(myGWInfo.quality, myGWInfo.intensifyExp) <= 1)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81308), 0);
            return;
        }

        recastPanel.SetActive(true);
        intensifyEffect.SetActive(false);
        UpdateRecastInfo(myGWInfo);

    }
    public void HideRecast()
    {//关闭重铸界面
        recastPanel.SetActive(false);
    }
    /// <summary>
    /// Lists what a recast returns, from the weapon's consumeStuffs. Entries whose use is 1 are
    /// skipped. castID 1 becomes a money entry, and other IDs are listed only if the item table
    /// knows them.
    /// </summary>
    public void UpdateRecastInfo(GodWeaponSaveInfo infos)
    {//神兵重铸界面 消耗和返回
        tipsLabel.text = DataTableManager.Instance.GetTxtDataByID(80582);
        recastLabel.text = DataTableManager.Instance.GetTxtDataByID(80583);

        recastMoneySprite.gameObject.SetActive(true);//用于放消耗的游戏币图片表示

        BaseItemDate data = new BaseItemDate();
        obList.Clear();
        List<CastInfo_Adv> castInfoAdv = infos.consumeStuffs;


        for (int i = 0; i < castInfoAdv.Count; i++)
        {
            int moneyNum = 0;
            int itemNum = 0;
            
            if (castInfoAdv[i].castID == 1 && castInfoAdv[i].use != 1)
            {
                moneyNum += castInfoAdv[i].castNum;
                int returnMoneyNum = moneyNum;
                if (returnMoneyNum > 0)
                {
                    ShowObjectInfo showObject = new ShowObjectInfo();
                    showObject.id = CommonItemID.money;
                    showObject.num = returnMoneyNum;
                    obList.Add(showObject);
                }
            }
            else if (castInfoAdv[i].use != 1)
            {
                data = DataTableManager.Instance.GetItemDataByID(castInfoAdv[i].castID);
                itemNum += castInfoAdv[i].castNum;
                if (data != null)
                {
                    ShowObjectInfo showObject = new ShowObjectInfo();
                    showObject.id = data.id;
                    showObject.num = itemNum;
                    obList.Add(showObject);
                }

            }
        }

        // Reuses grid entries: all are hidden, the first obList.Count are re-initialised and
        // shown, and extra entries are created through AddPrefabToGrid.
        for (var i = 0; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }
        if (obList.Count == 0)
        {
            return;
        }
        for (var i = 0; i < obList.Count; i++)
        {
            if (i < prefabList.Count)
            {
                prefabList[i].SetActive(true);

                ShowItemInfo itemInfo = prefabList[i].GetComponent<ShowItemInfo>();
                if (null != itemInfo)
                {
                    itemInfo.Init(obList[i].id, obList[i].num);
                }
            }
            else
            {
                AddPrefabToGrid(obList[i]);
            }
        }
    }
    /// <summary>
    /// Creates one grid entry from the showItem template with its name hidden, keeps it in
    /// prefabList for reuse, parents it to the grid and sets its scale to one.
    /// </summary>
    private void AddPrefabToGrid(ShowObjectInfo info)
    {//格子添加精灵
        if (info == null)
        {
            return;
        }
        GameObject tmpGameObj = Instantiate(showItem) as GameObject;
        if (tmpGameObj != null)
        {
            var itemInfo = tmpGameObj.GetComponent<ShowItemInfo>();

            itemInfo.showName = false;
            itemInfo.Init(info.id, info.num);

            prefabList.Add(tmpGameObj);
            infoGrid.AddChild(tmpGameObj.transform);
            tmpGameObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Shared confirm action for the recast panel. A full bag stops it first. An equipped card has
    /// its attributes saved in PPTL.oldAttr. The level then decides the request: above 1 sends
    /// recast, otherwise resolve.
    /// </summary>
    public void Recast()
    {//点击重铸
        //判断背包是否满
        if (Player.Instance.BagFull())//如果玩家背包满
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        
        //重铸前，记录玩家属性
        if (myCard.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        //向服务器发送重铸请求
        if (myCard.GetGodIntensifyLevelByExp(myGWInfo.quality, myGWInfo.intensifyExp) > 1)
        {//级数大于1则重铸
            Messages.RequsetRebornGodWeaponMsg msg = new Messages.RequsetRebornGodWeaponMsg();
            msg.godweaponid = myGWInfo.id;
            msg.cardid = myCard.ID;
            NetworkManager.Instance.requsetRebornGodWeaponMsg.SendMessage(msg);
        }
        else
        {//等级不足则分解 出售
            Messages.RequsetReSolveGodWeaponMsg msg = new Messages.RequsetReSolveGodWeaponMsg();
            msg.godweaponid = myGWInfo.id;
            msg.cardid = myCard.ID;
            NetworkManager.Instance.requsetResolveGodWeaponMsg.SendMessage(msg);
        }
            
    }
    //重铸回复
    void OnRequsetRebornGodWeaponMsgReply(Messages.RequsetRebornGodWeaponMsgReply reply)
    {
        if (reply.result == "ok")
        {

            //更新玩家武器属性信息
            myGWInfo = reply.godWeaponinfo;
            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            for (int i = 0; i < Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if (foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);
   
            myCard.ResetGodWeaponAttr(myGWInfo);

            //更新玩家战力
            if (reply.battlePoint != -1)
                Player.Instance.BATTLESCROE = reply.battlePoint;


            List<CastInfo> totalcase = new List<CastInfo>();
            totalcase = reply.castinfo;


            Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;

             //扣除道具
            if (card != null)
            {
                // Entries hold new totals. Each gain is queued from the old total before the new
                // one is set. Example: money 1000 with a new total of 1500 shows +500. castID 2
                // sets gold without an award entry. Items add the difference, for example owning 2
                // with a total of 5 adds 3.
                for (int i = 0; i < totalcase.Count; i++)
                {
                    if (totalcase[i].castID == 1)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, totalcase[i].castNum - Player.Instance.MONEY, false, false, false, false, false);
                        Player.Instance.SetMoney(totalcase[i].castNum);
                    }
                    else if (totalcase[i].castID == 2)
                    {
                        Player.Instance.SetGold(totalcase[i].castNum);
                    }
                    else
                    {
                        int havenum = Player.Instance.GetItemNumByExcelID(totalcase[i].castID);
                        Player.Instance.CreateAddItem(totalcase[i].castID, totalcase[i].castNum - havenum);
                        GetAwardPanel.Instance.SetItemToPanel(totalcase[i].castID, totalcase[i].castNum - havenum, false, false, false, false, false);
                    }
                }
            }

            //激活武器
            bool isEquip = card.isEquip;
            int panelPos = -1;
            if (isEquip)
                panelPos = Player.Instance.TackOffItem(card);

            card.godWeaponInfo = myGWInfo;
            card.ResetAttr();
            myCard = card;

            if (isEquip)
                Player.Instance.PutOnItem(card, panelPos);

            UpdateGodWeaponInfo(myGWInfo);//更新神兵界面
            if (ShowPanel.Inst)
                ShowPanel.Inst.ShowAttrPanel(EquipType.godWeapon, myCard);
            GetAwardPanel.Instance.ShowAwardPanel();
        }
        else
        {
            // A gold shortage opens the pay panel instead of a notice.
            if (reply.result == "errorNoGold")
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }
            else if (reply.result == "errorNoGodWeapon")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81301), 0);
            }
            else if (reply.result == "errorNoActive")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80629), 0);
            }
            else
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(reply.result, 0);
            }
        }

    }







    //神兵膨胀相关函数
    public void Intensify()
    {//点击膨胀按钮请求消息
        if (puthighNum == 0 && putmidNum == 0 && putlowNum == 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81309), 0);
            return;
        }
        //膨胀前，记录玩家属性
        if (myCard.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        //想服务器发送膨胀请求
        Messages.RequsetIntensifyGodWeaponMsg msg = new Messages.RequsetIntensifyGodWeaponMsg();
        msg.godweaponid = myGWInfo.id;
        msg.cardid = myCard.ID;
        msg.stuffhighNum = puthighNum;
        msg.stuffMidNum = putmidNum;
        msg.stuffLowNum = putlowNum;
        NetworkManager.Instance.requestIntensifyGodWeaponMsg.SendMessage(msg);
    }
    /// <summary>
    /// Applies an intensify. It uses the same total-based cost settlement as activation, clears the
    /// staged counts, redraws the intensify tab and plays the effect for one second.
    /// </summary>
    public void OnRequestIntensifyGodWeaponMsgReply(Messages.RequsetIntensifyGodWeaponMsgReply reply)
    {//神兵强化消息返回
        if (reply.result == "ok")
        {
            myGWInfo = reply.godWeaponinfo;

            //更新玩家战力
            if (reply.battlePoint != -1)
                Player.Instance.BATTLESCROE = reply.battlePoint;

            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            for (int i = 0; i < Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if (foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);


            List<CastInfo> totalcase = new List<CastInfo>();
            totalcase = reply.castinfo;


            Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;

            if (card != null)
            {
                //扣除道具
                for (int i = 0; i < totalcase.Count; i++)
                {
                    if (totalcase[i].castID == 1)
                    {
                        Player.Instance.SetMoney(totalcase[i].castNum);
                    }
                    else
                    {
                        int havenum = Player.Instance.GetItemNumByExcelID(totalcase[i].castID);
                        int castnum = totalcase[i].castNum;
                        Player.Instance.MinusItemNum(totalcase[i].castID, havenum - castnum);
                    }
                }

                //激活武器
                bool isEquip = card.isEquip;
                int panelPos = -1;
                if (isEquip)
                    panelPos = Player.Instance.TackOffItem(card);

                card.godWeaponInfo = myGWInfo;
                card.ResetAttr();
                myCard = card;

                if (isEquip)
                    Player.Instance.PutOnItem(card, panelPos);
                //清除膨胀加的数据
                putlowNum = 0;
                putmidNum = 0;
                puthighNum = 0;

                UpdateIntensifyInfo(myGWInfo);//更新界面属性

                if (ShowPanel.Inst)
                    ShowPanel.Inst.ShowAttrPanel(EquipType.godWeapon, myCard);//更新面板属性

                //显示膨胀光圈
                intensifyEffect.SetActive(true);
                StartCoroutine(DelayHideEffect());
            }
        }
        else if (reply.result == "errorNoMeony")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944), 0);
        }
        else if (reply.result == "errorNoGodWeapon")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81301), 0);
        }
        else if (reply.result == "errorNoStuff")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), 0);
        }
        else if (reply.result == "errorNoActive")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80629), 0);
        }
        else if (reply.result == "errorIntensifyLevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81310), 0);
        }
        else if (reply.result == "errorMaxStuffNum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81311), 0);
        }
        else
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(reply.result, 0);
        }

    }
    /// <summary>
    /// Hides the intensify effect one second after a successful intensify.
    /// </summary>
    IEnumerator DelayHideEffect()
    {
        yield return new WaitForSeconds(1);
        intensifyEffect.SetActive(false);
    }


  







    //神兵升星
    public void UpStar()
    {//升星点击
        //膨胀前，记录玩家属性
        if (myCard.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        //进行请求发送
        Messages.RequsetUpStarGodWeaponMsg msg = new Messages.RequsetUpStarGodWeaponMsg();
        msg.godweaponid = myGWInfo.id;
        msg.cardid = myCard.ID;
        NetworkManager.Instance.requestUpStarGodWeaponMsg.SendMessage(msg);
    }
    /// <summary>
    /// Applies a star-up the same way as intensify, then redraws the star-up tab instead of the
    /// intensify tab.
    /// </summary>
    public void OnRequestUpStarGodWeaponMsgReply(Messages.RequsetUpStarGodWeaponMsgReply reply)
    {//升星返回
        if (reply.result == "ok")
        {
            myGWInfo = reply.godWeaponinfo;

            //更新玩家战力
            if (reply.battlePoint != -1)
                Player.Instance.BATTLESCROE = reply.battlePoint;
           
            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            for (int i = 0; i < Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if (foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);


            List<CastInfo> totalcase = new List<CastInfo>();
            totalcase = reply.castinfo;


            Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;

            if (card != null)
            {
                //扣除道具
                for (int i = 0; i < totalcase.Count; i++)
                {
                    if (totalcase[i].castID == 1)
                    {
                        Player.Instance.SetMoney(totalcase[i].castNum);
                    }
                    else
                    {
                        int havenum = Player.Instance.GetItemNumByExcelID(totalcase[i].castID);
                        int castnum = totalcase[i].castNum;
                        Player.Instance.MinusItemNum(totalcase[i].castID, havenum - castnum);
                    }
                }


                //更新放入队伍里神兵
                bool isEquip = card.isEquip;
                int panelPos = -1;
                if (isEquip)
                    panelPos = Player.Instance.TackOffItem(card);

                card.godWeaponInfo = myGWInfo;
                card.ResetAttr();
                myCard = card;

                if (isEquip)
                    Player.Instance.PutOnItem(card, panelPos);

                UpdateStarInfo(myGWInfo);//更新界面属性

                if (ShowPanel.Inst)
                    ShowPanel.Inst.ShowAttrPanel(EquipType.godWeapon, myCard);//更新界面属性
            }
        }
        else if (reply.result == "errorNoActive")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80629), 0);
        }
        else if (reply.result == "errorNoGodWeapon")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81301), 0);
        }
        else if (reply.result == "errorNoStuff")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), 0);
        }
        else if (reply.result == "errorMaxStar")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81312), 0);
        }
        else if (reply.result == "errorLevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81313), 0);
        }
        else
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(reply.result, 0);
        }


    }



    /// <summary>
    /// ////=============规则提示==================
    /// </summary>
    public void ShowRuleText()
    {
        if (TipsPanel.Instance)
            TipsPanel.Instance.ShowStringTips(DataTableManager.Instance.GetTxtDataByID(164));//规则
    }


    /// <summary>
    /// === 神兵升级界面进入===
    /// </summary>
    public void GodWeaponShow()
    {
        infoPanel.SetActive(true);
        intensifyPanel.SetActive(false);
        addStarPanel.SetActive(false);
        recastPanel.SetActive(false);

        
        UpdateGodWeaponInfo(myGWInfo);


    }

    //消耗道具
    BaseItemDate starItemData1;
    BaseItemDate starItemData2;
    //返回道具
    List<ShowObjectInfo> obList = new List<ShowObjectInfo>();
    List<GameObject> prefabList = new List<GameObject>();
    List<BaseItem> itemList = new List<BaseItem>();//返回道具ID
    /// <summary>
    /// An item ID and count pair for one entry in the returned-items grid.
    /// </summary>
    public class ShowObjectInfo
    {
        public int id;
        public int num;
    }
    /// <summary>
    /// Resolve is allowed only at intensify level 1 or lower, the reverse of the recast check. It
    /// uses the same panel as recast, with different texts.
    /// </summary>
    public void ResolveGodWeapon()
    {//神兵分解界面
        if (myCard.GetGodIntensifyLevelByExp(myGWInfo.quality, myGWInfo.intensifyExp) > 1)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81314), 0);
            return;
        }

        intensifyEffect.SetActive(false);
        //显示分解界面
        recastPanel.SetActive(true);

        UpdateResolveInfo(myGWInfo);
    }

    /// <summary>
    /// The only resolve return listed is the weapon table's resolveGetNum, shown as
    /// CommonItemID.viePoint when it is above 0. The money sprite is hidden because nothing is
    /// spent.
    /// </summary>
    public void UpdateResolveInfo(GodWeaponSaveInfo infos)
    {//神兵分解界面 消耗和返回
        tipsLabel.text = DataTableManager.Instance.GetTxtDataByID(80584);
        recastLabel.text = DataTableManager.Instance.GetTxtDataByID(80585);

        recastMoneySprite.gameObject.SetActive(false);//用于放消耗的游戏币图片表示

        BaseItemDate data = new BaseItemDate();
        obList.Clear();
        //获得神兵武器表数据
        godweaponData godweaponData = DataTableManager.Instance.GetgodweaponDataByID(infos.id);
        int getNum = godweaponData.resolveGetNum;

        if (getNum > 0)
        {
            ShowObjectInfo showObject = new ShowObjectInfo();
            showObject.id = CommonItemID.viePoint;
            showObject.num = getNum;
            obList.Add(showObject);
        }

        for (var i = 0; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }
        if (obList.Count == 0)
        {
            return;
        }
        for (var i = 0; i < obList.Count; i++)
        {
            if (i < prefabList.Count)
            {
                prefabList[i].SetActive(true);

                ShowItemInfo itemInfo = prefabList[i].GetComponent<ShowItemInfo>();
                if (null != itemInfo)
                {
                    itemInfo.Init(obList[i].id, obList[i].num);
                }
            }
            else
            {
                AddPrefabToGrid(obList[i]);
            }
        }
    }

    /// <summary>
    /// Same checks as Recast: a full bag stops it, and an equipped card has its attributes saved.
    /// It always sends the resolve request.
    /// </summary>
    public void Resolve()
    {//点击分解
        //判断背包是否满
        if (Player.Instance.BagFull())//如果玩家背包满
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        //分解前，记录玩家属性
        if (myCard.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        //向服务器发送分解请求
        Messages.RequsetReSolveGodWeaponMsg msg = new Messages.RequsetReSolveGodWeaponMsg();
        msg.godweaponid = myGWInfo.id;
        msg.cardid = myCard.ID;
        NetworkManager.Instance.requsetResolveGodWeaponMsg.SendMessage(msg);
    }
    //分解回复
    void OnRequsetResolveGodWeaponMsgReply(Messages.RequsetReSolveGodWeaponMsgReply reply)
    {
        if (reply.result == "ok")
        {

            //更新玩家武器属性信息
            myGWInfo = reply.godWeaponinfo;
            //把神兵存在武器库中
            List<int> bagIDs = new List<int>();
            for (int i = 0; i < Player.Instance.PLAYERSAVEINFO.godweaponBag.Count; i++)
            {
                bagIDs.Add(Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id);
                if (Player.Instance.PLAYERSAVEINFO.godweaponBag[i].id == myGWInfo.id)
                {
                    Player.Instance.PLAYERSAVEINFO.godweaponBag[i] = myGWInfo;
                    break;
                }
            }

            int foundID = bagIDs.Find(x => x == myGWInfo.id);
            if (foundID != myGWInfo.id)//如果武器库中没有此ID则添加
                Player.Instance.PLAYERSAVEINFO.godweaponBag.Add(myGWInfo);

            myCard.ResetGodWeaponAttr(myGWInfo);
            //更新玩家战力
            if (reply.battlePoint != -1)
                Player.Instance.BATTLESCROE = reply.battlePoint;

            List<CastInfo> totalcase = new List<CastInfo>();
            totalcase = reply.castinfo;


            Card card = Player.Instance.GetItemByMongodbID(myCard.MongodbID) as Card;

             //扣除道具
            if (card != null)
            {
                for (int i = 0; i < totalcase.Count; i++)
                {
                    if (totalcase[i].castID == 1)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, totalcase[i].castNum - Player.Instance.MONEY, false, false, false, false, false);
                        Player.Instance.SetMoney(totalcase[i].castNum);
                    }
                    else if (totalcase[i].castID == 2)
                    {
                        Player.Instance.SetGold(totalcase[i].castNum);
                    }
                    else if (totalcase[i].castID == 11)
                    {
                        GetAwardPanel.Instance.SetItemToPanel(CommonItemID.viePoint, totalcase[i].castNum - Player.Instance.PLAYERSAVEINFO.warcontribution, false, false, false, false, false);
                        Player.Instance.PLAYERSAVEINFO.warcontribution = totalcase[i].castNum;
                    }
                    else
                    {
                        int havenum = Player.Instance.GetItemNumByExcelID(totalcase[i].castID);
                        Player.Instance.CreateAddItem(totalcase[i].castID, totalcase[i].castNum - havenum);
                        GetAwardPanel.Instance.SetItemToPanel(totalcase[i].castID, totalcase[i].castNum - havenum, false, false, false, false, false);
                    }
                }
            }

            //激活武器
            bool isEquip = card.isEquip;
            int panelPos = -1;
            if (isEquip)
                panelPos = Player.Instance.TackOffItem(card);

            card.godWeaponInfo = myGWInfo;
            card.ResetAttr();
            myCard = card;

            if (isEquip)
                Player.Instance.PutOnItem(card, panelPos);

            UpdateGodWeaponInfo(myGWInfo);//更新神兵界面
            if (ShowPanel.Inst)
                ShowPanel.Inst.ShowAttrPanel(EquipType.godWeapon, myCard);
            GetAwardPanel.Instance.ShowAwardPanel();
        }
        else
        {
            if (reply.result == "errorNoGold")
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }
            else if (reply.result == "errorNoGodWeapon")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81301), 0);
            }
            else if (reply.result == "errorNoActive")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80629), 0);
            }
            else
            {
                if (NoticePanel.Instance)
                    NoticePanel.Instance.ShowNotice(reply.result, 0);
            }
        }

    }
}
