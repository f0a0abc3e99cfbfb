/*
 * Runs the in-battle HUD for the siege, robbery, friend PK and grab-grain fights. It builds four
 * card-skill widgets per side and hooks them to each fighter's anger events. It also handles the
 * left player's swipe weapon rotation, refills a twelve-pip awake-point gauge over time, and draws
 * a boss health bar split into segments, with a background bar that drains behind it. Awake sets
 * the static Instance, creates the widgets and starts the refill timer. InitInfo must run next,
 * because it records the weapon-button positions that ChangeWeaponDrag reuses and fills the
 * widgets that RandomAddSkillPoint and UseSkill reach by index. ShowBossHP sets the segment state
 * that Update reads every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class SiegeBattlePanel : PanelCommon
{
    /// <summary>
    /// Static handle set in Awake; ConsumeAwakePoint works on the gauge through it rather than
    /// through this.
    /// </summary>
    public static SiegeBattlePanel Instance;

    public UISprite iconSpriteL;
    public UISprite iconSpriteR;
    public GameObject touchObjectL;
    public ChangeWeaponState daoButtonL;
    public ChangeWeaponState fuziButtonL;
    public ChangeWeaponState yusanButtonL;

    public ChangeWeaponState daoButtonR;
    public ChangeWeaponState fuziButtonR;
    public ChangeWeaponState yusanButtonR;

    /// <summary>
    /// Local positions of the left weapon buttons, taken from the scene layout in InitInfo before
    /// any button moves. ChangeWeaponDrag slides the buttons between these three points, so they
    /// stay zero until InitInfo has run.
    /// </summary>
    private Vector3 upButtonPositionL;
    private Vector3 leftButtonPositionL;
    private Vector3 rightButtonPositionL;

    /// <summary>
    /// Same three layout points for the right fighter's weapon buttons, also read once in InitInfo.
    /// </summary>
    private Vector3 upButtonPositionR;
    private Vector3 leftButtonPositionR;
    private Vector3 rightButtonPositionR;

    public GameObject prefab;
    public UIGrid uiGridL;
    public UIGrid uiGridR;
    [HideInInspector]
    public BattleCardSkill[] battleCardSkillsL;
    [HideInInspector]
    public BattleCardSkill[] battleCardSkillsR;

    public GameObject bossHPGO;
    public UILabel bossName;
    public UIProgressBar[] bossHPBk;
    public UIProgressBar[] bossHP;
    public UILabel hpNum;
    /// <summary>
    /// Rate per second at which the background boss bar drains in Update, in bar-fill units (1 =
    /// one whole segment).
    /// </summary>
    public float bossHPSpeed;

    /// <summary>
    /// Boss whose HP drives the bar; null makes Update empty the first bar.
    /// </summary>
    private Monster bossState;

    /// <summary>
    /// Number of segments the boss HP is split into, taken from the boss's hppotnum.
    /// </summary>
    private int bossHPNumMax;
    /// <summary>
    /// Segments still holding HP this frame, rounded up, so a partly hit segment still counts.
    /// </summary>
    private int bossHPNum;
    /// <summary>
    /// Segment count at the last bar swap; it only ever moves down.
    /// </summary>
    private int lastHPNum;
    /// <summary>
    /// Segment the background bar is still draining; it can lag behind bossHPNum by more than one
    /// while it catches up.
    /// </summary>
    private int bkHPNum;
    /// <summary>
    /// HP held by one segment, HPMax / bossHPNumMax.
    /// </summary>
    private float oneToHP;
    private UIProgressBar curHP;
    private UIProgressBar curHPBk;
    private UIProgressBar nextHP;
    private UIProgressBar nextHPBk;
    /// <summary>
    /// Maps segment index to a bar in bossHP/bossHPBk (index modulo bar count), so a few bars are
    /// reused for many segments.
    /// </summary>
    private int[] hpPotIndex;

    private GameObject[] skillInfosL = new GameObject[4];
    private GameObject[] skillInfosR = new GameObject[4];

    public GameObject fightTips;

    public PlayerBloodFrame playerBloodL;
    public PlayerBloodFrame playerBloodR;
    public GameObject playerSkillR;

    private PlayerAnimatorEvent playerAnimatorEventL;
    private PlayerAnimatorEvent playerAnimatorEventR;

    private PlayerController playerController;
    private PlayerPKAI playerAIR;

    /// <summary>
    /// Count of filled card slots 6..9 for each side, set in InitInfo and used as the loop bound of
    /// RandomAddSkillPoint.
    /// </summary>
    private int cardSkillNumL;
    private int cardSkillNumR;

    [HideInInspector]
    public int awakePoint = 0;
    /// <summary>
    /// Pip count at the last redraw, so InvokeAwakePoint plays effects only for pips gained since
    /// then.
    /// </summary>
    public int lastPos = 0;

    public GameObject[] countDown;

    public UISprite[] usAwakePoint = new UISprite[12];
    public AddUIEffect[] poseEffect = new AddUIEffect[12];

    public GameObject Center;
    public GameObject rebackBt;
    /// <summary>
    /// Tracks whether the Center menu is open; MainMenu flips it and pauses or resumes time to
    /// match.
    /// </summary>
    bool activeCenter = false;

    public GameObject otherIcon;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;

    /// <summary>
    /// Realtime stamp of the last accepted swipe, for the 0.5 s gap in ChangeWeaponDrag.
    /// </summary>
    private float tempTickCount;
    /// <summary>
    /// Game-time stamp of the last accepted spend, for the 0.2 s gap in ConsumeAwakePoint.
    /// </summary>
    private float consumeTime;

    /// <summary>
    /// Fills the static labels from the text table, starts the gauge full, and prepares widgets and
    /// overlays before any fight data arrives.
    /// </summary>
    void Awake()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80753);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80754);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80755);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80755);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80366);

        awakePoint = 12;
        // First refill tick after 3 s, then every 3 s; InvokeAwakePoint cancels it once the gauge
        // is full.
        InvokeRepeating("InvokeAwakePoint", 3.0f, 3);

        Instance = this;

        for (int i = 0; i < countDown.Length; i++)
        {
            countDown[i].gameObject.SetActive(false);
        }

        // Widgets must exist before InitInfo, which binds cards into battleCardSkillsL/R.
        InitPrefabToGrid();

        // Menu starts closed, and the give-up button stays hidden until DelayCountDownFight shows
        // it.
        Center.SetActive(activeCenter);
        rebackBt.SetActive(false);

        if (ShowPanel.Inst != null)
        {
            ShowPanel.Inst.ShowPlayerBuffPanel(2);
        }
    }

    /// <summary>
    /// Makes four skill widgets per side from prefab under the two grids: left at full scale, right
    /// at 0.7. With no prefab it returns early, leaving the skill arrays unset. Reposition lays the
    /// grid out again after all children are added.
    /// </summary>
    private void InitPrefabToGrid()
    {
        skillInfosL = new GameObject[4];
        if (!prefab)
            return;

        battleCardSkillsL = new BattleCardSkill[4];
        for (int i = 0; i < skillInfosL.Length; i++)
        {
            GameObject uiPrefab = Instantiate(prefab) as GameObject;
            if (uiPrefab != null)
            {
                skillInfosL[i] = uiPrefab;
                uiGridL.AddChild(uiPrefab.transform);
                uiPrefab.transform.localScale = new Vector3(1, 1, 1);
                battleCardSkillsL[i] = uiPrefab.GetComponent<BattleCardSkill>();
            }
        }
        uiGridL.Reposition();

        skillInfosR = new GameObject[4];
        battleCardSkillsR = new BattleCardSkill[4];
        for (int i = 0; i < skillInfosR.Length; i++)
        {
            GameObject uiPrefab = Instantiate(prefab) as GameObject;
            if (uiPrefab != null)
            {
                skillInfosR[i] = uiPrefab;
                uiGridR.AddChild(uiPrefab.transform);
                uiPrefab.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                battleCardSkillsR[i] = uiPrefab.GetComponent<BattleCardSkill>();
            }
        }
        uiGridR.Reposition();
    }

    /// <summary>
    /// Sets the panel up for one fight. It picks the overlay and opening talk for the mode, lays
    /// out each side's three weapon buttons so the current weapon sits in the up position, and
    /// binds the cards in equip slots 6..9 to skill widgets and anger events. It also routes each
    /// fighter's AfterBuildBullet to the mode's PK controller. A null playerL aborts everything; a
    /// null playerR skips only the right side.
    /// </summary>
    public void InitInfo(GameObject playerL, GameObject playerR)
    {
        if (playerL == null)
            return;

        // PvP-style modes show the right fighter's blood and skill row and hide the boss bar; a
        // siege boss fight hides the right fighter's UI instead.
        if (SiegeManager.instance.siegeType == SiegeType.robbery || SiegeManager.instance.siegeType == SiegeType.friendpk || LogicManage.Instance.m_eMode == LOGICMODE.GrabGrain)
        {
            bossHPGO.SetActive(false);
            fightTips.SetActive(true);
            playerBloodR.gameObject.SetActive(true);
            playerSkillR.SetActive(true);

			if (SiegeManager.instance.siegeType == SiegeType.robbery)
			{
				StartCoroutine(SiegePlayerTalk());
			}
			if (LogicManage.Instance.m_eMode == LOGICMODE.GrabGrain)
			{
				StartCoroutine(GrabGrainPlayerTalk());
			}
			if (LogicManage.Instance.m_eMode == LOGICMODE.FriendPK)
			{
				StartCoroutine(PlayerFriendPK());
			}
        }
        else if (SiegeManager.instance.siegeType == SiegeType.siegeboss)
        {
            fightTips.SetActive(false);
            playerBloodR.gameObject.SetActive(false);
            playerSkillR.SetActive(false);
            StartCoroutine(SiegeBossTalk());
        }

        int slot = 0;
		BaseItem card = null;
        //攻击PK
		playerAnimatorEventL = playerL.GetComponent<PlayerAnimatorEvent>();
        playerController = playerL.GetComponent<PlayerController>();

        // Swipes on the touch area rotate the left weapon; see ChangeWeaponDrag.
        UIEventListener.Get(touchObjectL).onDrag = ChangeWeaponDrag;
		// Positions are read before Show/Hide move the buttons, so they hold the untouched layout:
		// dao at up, fuzi at left, yusan at right.
		upButtonPositionL = daoButtonL.transform.localPosition;
		leftButtonPositionL = fuziButtonL.transform.localPosition;
		rightButtonPositionL = yusanButtonL.transform.localPosition;
		
		// Initial layout per weapon: GONGJIAN puts yusan up, dao left, fuzi right; FUZI puts fuzi
		// up, yusan left, dao right; SHUANGDAO keeps the base layout. The clockwise and
		// counter-clockwise moves in ChangeWeaponDrag assume this arrangement.
		switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
		{
			case ENUM_WEAPONTYPE.GONGJIAN:
				
				daoButtonL.Hide(leftButtonPositionL);
				
				fuziButtonL.Hide(rightButtonPositionL);
				
				yusanButtonL.Show(upButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.FUZI:
				
				daoButtonL.Hide(rightButtonPositionL);
				
				fuziButtonL.Show(upButtonPositionL);
				
				yusanButtonL.Hide(leftButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.SHUANGDAO:

				daoButtonL.Show(upButtonPositionL);
				
				fuziButtonL.Hide(leftButtonPositionL);
				
				yusanButtonL.Hide(rightButtonPositionL);
				
				break;
				
		}

		if (playerR != null)
		{
	        PlayerPK playerPK = playerR.GetComponent<PlayerPK>();
            playerAnimatorEventR = playerR.GetComponent<PlayerAnimatorEvent>();
            playerAIR = playerR.GetComponent<PlayerPKAI>();

			upButtonPositionR = daoButtonR.transform.localPosition;
			leftButtonPositionR = fuziButtonR.transform.localPosition;
			rightButtonPositionR = yusanButtonR.transform.localPosition;
			
			switch (playerPK.playerSaveInfo.weapontype)
			{
			case ENUM_WEAPONTYPE.GONGJIAN:
				
				daoButtonR.Hide(leftButtonPositionR);
				
				fuziButtonR.Hide(rightButtonPositionR);
				
				yusanButtonR.Show(upButtonPositionR);
				
				break;
				
			case ENUM_WEAPONTYPE.FUZI:
				
				daoButtonR.Hide(rightButtonPositionR);
				
				fuziButtonR.Show(upButtonPositionR);
				
				yusanButtonR.Hide(leftButtonPositionR);
				
				break;
				
			case ENUM_WEAPONTYPE.SHUANGDAO:
				
				daoButtonR.Show(upButtonPositionR);
				
				fuziButtonR.Hide(leftButtonPositionR);
				
				yusanButtonR.Hide(rightButtonPositionR);
				
				break;
			}
			// Equip slot 10 supplies the item ID for the opponent's icon; the sex field is cast to
			// ENUM_PROFESSION for the call.
			if (playerPK.EquipItems[10] != null) 
			{
				otherIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(playerPK.EquipItems[10].ID, (ENUM_PROFESSION)playerPK.playerSaveInfo.sex);
			}
            //卡片技能
	        cardSkillNumR = 0;
	        for (int i = 6; i < 10; i++)
	        {
				if (playerPK.EquipItems[i] != null)
	            {
	                cardSkillNumR++;
	            }
	        }

            slot = 0;
            // Anger events are cleared before binding so a repeated InitInfo does not stack
            // handlers.
            playerAnimatorEventR.OnAttackAnger0 = null;
            playerAnimatorEventR.OnAttackAnger1 = null;
            playerAnimatorEventR.OnAttackAnger2 = null;
            playerAnimatorEventR.OnAttackAnger3 = null;
            // Each widget takes the next slot from slot onward that holds a card and whose Init
            // succeeds, and binds to that slot's anger event. slot carries over between widgets,
            // so cards fill widgets in order with gaps skipped. Example: cards only in slots 7 and
            // 9 put widget 0 on slot 1 (event 1) and widget 1 on slot 3 (event 3); widgets 2 and 3
            // find slot at 4 or more and are hidden.
            foreach (BattleCardSkill i in battleCardSkillsR)
            {
                if (i != null)
                {
					while (slot < 4)
					{
						if (i != null)
						{
							card = playerPK.EquipItems[6 + slot];
	                    	if (card != null && i.Init(playerPK.playerSaveInfo, card.itemSaveInfo, false, true))
	                    	{
	                        	if (slot == 0)
	                        	{
	                            	playerAnimatorEventR.OnAttackAnger0 += i.OnAttackAnger;
	                        	}
	                        	else if (slot == 1)
	                        	{
	                            	playerAnimatorEventR.OnAttackAnger1 += i.OnAttackAnger;
	                        	}
	                        	else if (slot == 2)
	                        	{
	                            	playerAnimatorEventR.OnAttackAnger2 += i.OnAttackAnger;
	                        	}
	                        	else if (slot == 3)
	                        	{
	                            	playerAnimatorEventR.OnAttackAnger3 += i.OnAttackAnger;
	                        	}
	                        	// Right widgets fire through the opponent AI's UseCardSkill; the
	                        	// left ones use PlayerController.
	                        	i.UseCardSkill = playerAIR.UseCardSkill;
	                        	i.gameObject.SetActive(true);
	                        	break;
	                    	}
	                    	slot++;
						}
					}
                    if (slot >= 4)
                    {
                        i.gameObject.SetActive(false);
                    }
                    // Moves past the slot just bound so the next widget starts after it.
                    slot++;
                }
            }

			// Bullet hits report to the controller of the running mode, which is also the one
			// Reback ends.
			if (LogicManage.Instance.m_eMode == LOGICMODE.GrabGrain)
			{
				playerAnimatorEventR.AfterBuildBullet = GrabGrainPKController.instance.AfterPlayerHitR;
			}
			else
			{
				playerAnimatorEventR.AfterBuildBullet = SiegePKController.instance.AfterPlayerHitR;
			}

            playerBloodR.person = playerPK;
        }

        Show();

        //卡片技能
        cardSkillNumL = 0;
        // Same card count and binding as the right side, but for the local Player, whose widgets
        // are set up for the player side by the Init flags.
        for (int i = 6; i < 10; i++)
        {
			if (Player.Instance.EquipItems[i] != null)
            {
                cardSkillNumL++;
            }
        }

        slot = 0;
        playerAnimatorEventL.OnAttackAnger0 = null;
        playerAnimatorEventL.OnAttackAnger1 = null;
        playerAnimatorEventL.OnAttackAnger2 = null;
        playerAnimatorEventL.OnAttackAnger3 = null;
        foreach (BattleCardSkill i in battleCardSkillsL)
        {
            if (i != null)
            {
				while (slot < 4)
				{
					if (i != null)
					{
						card = Player.Instance.EquipItems[6 + slot];
                    	if (card != null && i.Init(Player.Instance.PLAYERSAVEINFO, card.itemSaveInfo,true, false))
                    	{
                        	if (slot == 0)
                        	{
                            	playerAnimatorEventL.OnAttackAnger0 += i.OnAttackAnger;
                        	}
                        	else if (slot == 1)
                        	{
                            	playerAnimatorEventL.OnAttackAnger1 += i.OnAttackAnger;
                        	}
                        	else if (slot == 2)
                        	{
                            	playerAnimatorEventL.OnAttackAnger2 += i.OnAttackAnger;
                        	}
                        	else if (slot == 3)
                        	{
                            	playerAnimatorEventL.OnAttackAnger3 += i.OnAttackAnger;
                        	}
                        	// Tapping a left widget runs the local PlayerController's card skill.
                        	i.UseCardSkill = playerController.UseCardSkill;
                        	i.gameObject.SetActive(true);
                        	break;
                    	}
                    	slot++;
					}
				}
                if (slot >= 4)
                {
                    i.gameObject.SetActive(false);
                }
                slot++;
            }
        }

		if (LogicManage.Instance.m_eMode == LOGICMODE.GrabGrain)
		{
			playerAnimatorEventL.AfterBuildBullet = GrabGrainPKController.instance.AfterPlayerHitL;
		}
		else
		{
			playerAnimatorEventL.AfterBuildBullet = SiegePKController.instance.AfterPlayerHitL;
		}

        playerBloodL.person = Player.Instance;
    }

    /// <summary>
    /// Gives each of the first cardSkillNumL left widgets 12 anger with chance rate in 100, else 1.
    /// Random.Range(0, 100) returns 0..99, so rate 30 passes on 31 of 100 values; rate 100 or more
    /// always gives 12, and a negative rate never does.
    /// </summary>
    public void RandomAddSkillPointL(int rate)
    {
        if (cardSkillNumL < 1)
        {
            return;
        }

        for (int i = 0; i < cardSkillNumL; i++)
        {
            if (rate >= UnityEngine.Random.Range(0, 100))
            {
                battleCardSkillsL[i].OnAttackAnger(12);
            }
            else
            {
                battleCardSkillsL[i].OnAttackAnger(1);
            }
        }
    }

    /// <summary>
    /// UseSkill0..3 forward a button tap to the left widget at that index, checking only the array
    /// length.
    /// </summary>
    public void UseSkill0()
    {
        if (battleCardSkillsL.Length > 0)
        {
            battleCardSkillsL[0].UseSkill();
        }
    }

    public void UseSkill1()
    {
        if (battleCardSkillsL.Length > 1)
        {
            battleCardSkillsL[1].UseSkill();
        }
    }

    public void UseSkill2()
    {
        if (battleCardSkillsL.Length > 2)
        {
            battleCardSkillsL[2].UseSkill();
        }
    }

    public void UseSkill3()
    {
        if (battleCardSkillsL.Length > 3)
        {
            battleCardSkillsL[3].UseSkill();
        }
    }

    /// <summary>
    /// Right-side twin of RandomAddSkillPointL, limited by cardSkillNumR.
    /// </summary>
    public void RandomAddSkillPointR(int rate)
    {
        if (cardSkillNumR < 1)
        {
            return;
        }

        for (int i = 0; i < cardSkillNumR; i++)
        {
            if (rate >= UnityEngine.Random.Range(0, 100))
            {
                battleCardSkillsR[i].OnAttackAnger(12);
            }
            else
            {
                battleCardSkillsR[i].OnAttackAnger(1);
            }
        }
    }

    /// <summary>
    /// Turns a swipe into a one-step weapon rotation for the left player, at most once per 0.5 s of
    /// real time, so it still works while timeScale is 0.
    /// </summary>
    void ChangeWeaponDrag(GameObject go, Vector2 delta)
    {
		float now = Time.realtimeSinceStartup;
		if (now - tempTickCount < 0.5)
		{
			return;
		}
		tempTickCount = now;
        Vector2 diagonal = new Vector2(1, 1);
		float angle = Vector2.Angle(diagonal, delta);
		// The y component of Cross((1,1,1),(dx,dy,1)) is dx − 1, so only the horizontal drag
		// decides. dx below 0.9 is clockwise and dx above 1.1 counter-clockwise; 0.9..1.1 does
		// nothing. Example: delta (−5, 3) gives crossY −6, so the clockwise branch runs. The angle
		// is only logged.
		float crossY = Vector3.Cross(new Vector3(1, 1, 1), new Vector3(delta.x, delta.y, 1)).y;

		Debug.LogWarning (angle);
		Debug.LogWarning("111-" + crossY);

		//顺时针
		if (crossY < -0.1)
		{
			// Clockwise order SHUANGDAO → GONGJIAN → FUZI → SHUANGDAO. The new weapon's button
			// slides from right to up, the old one from up to left, and the third from left to
			// right.
			switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
			{
			case ENUM_WEAPONTYPE.SHUANGDAO:
				
				ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
				
				daoButtonL.Hide(upButtonPositionL, leftButtonPositionL);
				
				fuziButtonL.HidePosition(leftButtonPositionL, rightButtonPositionL);
				
				yusanButtonL.Show(rightButtonPositionL, upButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.GONGJIAN:
				
				ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
				
				daoButtonL.HidePosition(leftButtonPositionL, rightButtonPositionL);
				
				fuziButtonL.Show(rightButtonPositionL, upButtonPositionL);
				
				yusanButtonL.Hide(upButtonPositionL, leftButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.FUZI:
				
				ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
				
				daoButtonL.Show(rightButtonPositionL, upButtonPositionL);
				
				fuziButtonL.Hide(upButtonPositionL, leftButtonPositionL);
				
				yusanButtonL.HidePosition(leftButtonPositionL, rightButtonPositionL);
				break;
				
			}
		}
		//逆时针
		else if (crossY > 0.1)
		{
			// Counter-clockwise order SHUANGDAO → FUZI → GONGJIAN → SHUANGDAO: buttons move left
			// to up, up to right, and right to left.
			switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
			{
			case ENUM_WEAPONTYPE.SHUANGDAO:
				
				ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
				
				daoButtonL.Hide(upButtonPositionL, rightButtonPositionL);
				
				fuziButtonL.Show(leftButtonPositionL, upButtonPositionL);
				
				yusanButtonL.HidePosition(rightButtonPositionL, leftButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.GONGJIAN:
				
				ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
				
				daoButtonL.Show(leftButtonPositionL, upButtonPositionL);
				
				fuziButtonL.HidePosition(rightButtonPositionL, leftButtonPositionL);
				
				yusanButtonL.Hide(upButtonPositionL, rightButtonPositionL);
				
				break;
				
			case ENUM_WEAPONTYPE.FUZI:
				
				ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
				
				daoButtonL.HidePosition(rightButtonPositionL, leftButtonPositionL);
				
				fuziButtonL.Hide(upButtonPositionL, rightButtonPositionL);
				
				yusanButtonL.Show(leftButtonPositionL, upButtonPositionL);
				
				break;
				
			}
		}
    }

	/// <summary>
	/// Switches the local Player's weapon and swaps the left icon sprite; asking for the weapon
	/// already held does nothing.
	/// </summary>
	public void ChangeWeapon(ENUM_WEAPONTYPE type)
	{
		if (Player.Instance.PLAYERLOCALINFO.WeaponType != type)
		{
			switch (type)
			{
			case ENUM_WEAPONTYPE.SHUANGDAO:
				Player.Instance. ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
				iconSpriteL.spriteName = "UI_shuangdaojihuotubiao_01";
				break;
				
			case ENUM_WEAPONTYPE.GONGJIAN:
				Player.Instance.ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
				iconSpriteL.spriteName = "UI_shuangdaojihuotubiao_01";
				break;
				
			case ENUM_WEAPONTYPE.FUZI:
				Player.Instance.ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
				iconSpriteL.spriteName = "UI_futoujihuotubiao_01";
				break;
			}
		}
	}

    /// <summary>
    /// Calls FailClear on all eight widgets, so both arrays must have been built by
    /// InitPrefabToGrid.
    /// </summary>
    public void CloseSkillEffect()
    {
        for (int i = 0; i < battleCardSkillsL.Length; i++)
        {
            battleCardSkillsL[i].FailClear();
        }

        for (int i = 0; i < battleCardSkillsR.Length; i++)
        {
            battleCardSkillsR[i].FailClear();
        }
    }

    /// <summary>
    /// Spends num awake points and returns true, or returns false without spending. It refuses a
    /// second call within 0.2 s of game time, and it shows a notice when fewer than num points are
    /// held. Example: 12 held and num 4 restart the refill timer, leave 8, and light 8 pips.
    /// </summary>
    public bool ConsumeAwakePoint(int num)
    {
		float now = Time.time;
		if (now - consumeTime < 0.2)
		{
			return false;
		}
		consumeTime = now;
        if (Instance.awakePoint < num)
        {
            EmptyAwakePoint();
            return false;
        }

        // At 12 the refill timer has already cancelled itself, so it is restarted here; the first
        // new point then arrives 3 s after the spend.
        if (Instance.awakePoint >= 12)
        {
            CancelInvoke("InvokeAwakePoint");
            InvokeRepeating("InvokeAwakePoint", 3.0f, 3);
        }

        Instance.awakePoint -= num;
        Instance.RefreshAwakePoint();

        return true;
    }

    public void EmptyAwakePoint()
    {
        BattleNoticePanel.Instance.ShowUpText(DataTableManager.Instance.GetTxtDataByID(80928));
    }

    /// <summary>
    /// Redraws all twelve pips from awakePoint and syncs lastPos, so the refill effects later play
    /// only for pips gained after this.
    /// </summary>
    public void RefreshAwakePoint()
    {
        for (int i = 0; i < 12; i++)
        {
            if (usAwakePoint[i] != null)
            {
                if (i < awakePoint)
                {
                    usAwakePoint[i].spriteName = "Battle_XuLiDou";
                }
                else
                {
                    usAwakePoint[i].spriteName = "Battle_XuLiDou_Kong";
                }
            }
        }

        lastPos = awakePoint;
    }

    /// <summary>
    /// Timer tick: adds one point, capped at 12, redraws the pips, and plays the effect of each
    /// newly filled pip from lastPos up to awakePoint − 1. Example: lastPos 8 and awakePoint 9 play
    /// poseEffect[8].
    /// </summary>
    public void InvokeAwakePoint()
    {
		awakePoint = awakePoint >= 12 ? 12 : awakePoint + 1;
        for (int i = 0; i < 12; i++)
        {
            if (usAwakePoint[i] != null)
            {
                if (i < awakePoint)
                {
                    usAwakePoint[i].spriteName = "Battle_XuLiDou";
                }
                else
                {
                    usAwakePoint[i].spriteName = "Battle_XuLiDou_Kong";
                }
            }
        }

        if (lastPos < awakePoint)
        {
            for (int j = 0; j < (awakePoint - lastPos); j++)
            {
                poseEffect[lastPos + j].Play();
            }
        }

        lastPos = awakePoint;
        // Stops the repeating refill once full; ConsumeAwakePoint starts it again.
        if (awakePoint >= 12)
        {
            CancelInvoke("InvokeAwakePoint");
            return;
        }
    }

    /// <summary>
    /// Starts the fight overlay and its hide step together; both wait zero seconds and so resume on
    /// a later frame.
    /// </summary>
    public void StartCountDown()
    {
        StartCoroutine(DelayCountDownFight());
        StartCoroutine(HideCountDown());
    }

	/// <summary>
	/// Opening talk for friend PK, started only when a SceneTalkManager exists.
	/// </summary>
	private IEnumerator PlayerFriendPK()
	{
		if (SceneTalkManager.instance != null)
		{
			StartCoroutine(NewSceneTalkPanel.instance.StartTalk(240, true));
		}

		yield return null;
	}

	private IEnumerator GrabGrainPlayerTalk()
	{
		if (SceneTalkManager.instance != null)
		{
			// Random.Range over 0..100 makes the two grab-grain talks about equally likely.
			if (UnityEngine.Random.Range(0f, 100f) <= 50f)
			{
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(200, true));
			}
			else
			{
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(206, true));
			}
		}

		yield return null;
	}

    private IEnumerator SiegePlayerTalk()
    {
        if (SceneTalkManager.instance != null)
        {
            StartCoroutine(NewSceneTalkPanel.instance.StartTalk(207, true));
        }

        yield return null;
    }

    /// <summary>
    /// Picks the boss-fight talk by FightCityID 0..3; any other ID starts no talk.
    /// </summary>
    private IEnumerator SiegeBossTalk()
    {
		if (SceneTalkManager.instance != null)
		{
			switch (SiegeManager.instance.FightCityID)
			{
			case 0:
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(198, true));
				break;
			case 1:
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(203, true));
				break;
			case 2:
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(204, true));
				break;
			case 3:
				StartCoroutine(NewSceneTalkPanel.instance.StartTalk(205, true));
				break;
			}
		}

		yield return null;
    }
	
    /// <summary>
    /// DelayCountDown3/2/1 show countDown[2], then [1], then [0] at 0.5, 1.5 and 2.5 s after each
    /// is started, each hiding the one before.
    /// </summary>
    IEnumerator DelayCountDown3()
    {
        yield return new WaitForSeconds(0.5f);
        countDown[2].gameObject.SetActive(true);
    }

    IEnumerator DelayCountDown2()
    {
        yield return new WaitForSeconds(1.5f);
        countDown[2].gameObject.SetActive(false);
        countDown[1].gameObject.SetActive(true);
    }

    IEnumerator DelayCountDown1()
    {
        yield return new WaitForSeconds(2.5f);
        countDown[1].gameObject.SetActive(false);
        countDown[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the give-up button, hides countDown[0], and shows countDown[4] for friend PK or
    /// countDown[3] otherwise; countDown needs at least five entries.
    /// </summary>
    IEnumerator DelayCountDownFight()
    {
        yield return new WaitForSeconds(0);

        rebackBt.SetActive(true);

        countDown[0].gameObject.SetActive(false);
        if (SiegeManager.instance.siegeType == SiegeType.friendpk)
        {
            countDown[4].gameObject.SetActive(true);
        }
        else
        {
            countDown[3].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides both fight overlays after a zero wait.
    /// </summary>
    IEnumerator HideCountDown()
    {
        yield return new WaitForSeconds(0);
        countDown[3].gameObject.SetActive(false);
        countDown[4].gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the pause menu. Opening it sets timeScale to 0. Closing sets it back to 1 only if it
    /// is below 0.1, so any other scale above that is left as it is.
    /// </summary>
    public void MainMenu()
    {
        activeCenter = !activeCenter;
        Center.SetActive(activeCenter);

        if (activeCenter)
        {
            Time.timeScale = 0;
        }
        else
        {
            if (Time.timeScale < 0.1f)
            {
                Time.timeScale = 1;
            }
        }
    }

    /// <summary>
    /// Gives up the fight by calling TimeOver on the current mode's controller, then resets
    /// timeScale, which the open menu had set to 0, and closes the menu.
    /// </summary>
    public void Reback()
    {
        if (LogicManage.Instance.m_eMode == LOGICMODE.GrabGrain)
        {
            GrabGrainPKController.instance.TimeOver();
        }
        else
        {
            SiegePKController.instance.TimeOver();
        }
        Time.timeScale = 1;
        Center.SetActive(false);
    }

    /// <summary>
    /// Starts the segmented boss bar. It resets every bar and zeroes its depth, then fills the top
    /// segment (depth 3 over its background at 2) and the one below it (depth 1). bossHP and
    /// bossHPBk must be the same length, since both are indexed in the same loop.
    /// </summary>
    public void ShowBossHP(string name, Monster state)
    {
        bossHPGO.SetActive(true);
        bossName.text = name;
        bossState = state;
        // The background, last and max counts all start at the segment count; "Nx" shows only when
        // more than one segment is left.
        bkHPNum = lastHPNum = bossHPNumMax = state.PERSONDATA.hppotnum;
        if (bkHPNum > 1)
        {
            hpNum.text = bkHPNum + "x";
        }
        else
        {
            hpNum.text = string.Empty;
        }
        for (int i = 0; i < bossHPBk.Length; i++)
        {
            bossHPBk[i].value = 0;
            bossHPBk[i].GetComponent<UIWidget>().depth = 0;
            bossHP[i].value = 0;
            bossHP[i].GetComponent<UIWidget>().depth = 0;
        }
        // Example: HPMax 3000, 3 segments and 2 bars give oneToHP 1000 and hpPotIndex [0,1,0]. The
        // top segment uses bar 0 and the next uses bar 1.
        oneToHP = (float)bossState.HPMax / bossHPNumMax;
        hpPotIndex = new int[bossHPNumMax];
        for (int i = 0; i < bossHPNumMax; i++)
        {
            hpPotIndex[i] = i % bossHPBk.Length;
        }
        if (bossHPNumMax > 0)
        {
            curHP = bossHP[hpPotIndex[bossHPNumMax - 1]];
            curHPBk = bossHPBk[hpPotIndex[bossHPNumMax - 1]];
            if (bossHPNumMax > 1)
            {
                nextHP = bossHP[hpPotIndex[bossHPNumMax - 2]];
            }
            else
            {
                nextHP = null;
            }
        }
        else
        {
            curHP = null;
            curHPBk = null;
            nextHP = null;
        }

        // With zero segments all three bars stay null and nothing is filled.
        if (curHP != null)
        {
            curHP.value = 1;
            curHP.GetComponent<UIWidget>().depth = 3;
        }
        if (curHPBk != null)
        {
            curHPBk.value = 1;
            curHPBk.GetComponent<UIWidget>().depth = 2;
        }

        if (nextHP != null)
        {
            nextHP.value = 1;
            nextHP.GetComponent<UIWidget>().depth = 1;
        }

        bossHPGO.SetActive(true);
    }

    /// <summary>
    /// Each frame, while the boss bar is active, works out how many segments hold HP, swaps the
    /// front bars when that count changes, sets the front fill, and then drains the background bar
    /// toward it.
    /// </summary>
    void Update()
    {
        if (bossHPGO != null)
        {
            if (bossHPGO.activeSelf)
            {
                if (bossState != null)
                {
                    // Rounds up: HP 1500 with oneToHP 1000 gives 1, and 1000 < 1500 raises it to
                    // 2. HP 2000 stays at 2. The raise is capped at the segment count.
                    bossHPNum = (int)(bossState.HP / oneToHP);
                    if (bossHPNum * oneToHP < (int)bossState.HP)
                    {
                        if (bossHPNum < hpPotIndex.Length)
                        {
                            ++bossHPNum;
                        }
                    }
                    // On a count change the old front bars are emptied and sent to depth 0, then
                    // the bars for the new top two segments take depths 3 and 1. The next bar is
                    // replaced only if one was set before.
                    if (lastHPNum != bossHPNum)
                    {
                        curHP.GetComponent<UIWidget>().depth = 0;
                        if (nextHP)
                        {
                            nextHP.GetComponent<UIWidget>().depth = 0;
                        }
                        curHP.value = 0;
                        if (nextHP)
                        {
                            nextHP.value = 0;
                        }
                        if (bossHPNum > 1)
                        {
                            curHP = bossHP[hpPotIndex[bossHPNum - 1]];
                            if (nextHP)
                            {
                                nextHP = bossHP[hpPotIndex[bossHPNum - 2]];
                            }
                            curHP.GetComponent<UIWidget>().depth = 3;
                            if (nextHP)
                            {
                                nextHP.GetComponent<UIWidget>().depth = 1;
                            }
                            if (nextHP)
                            {
                                nextHP.value = 1;
                            }
                        }
                        else if (bossHPNum > 0)
                        {
                            curHP = bossHP[hpPotIndex[bossHPNum - 1]];
                            curHP.GetComponent<UIWidget>().depth = 3;
                        }
                    }
                    if (curHP != null)
                    {
                        if (bossHPNum > 0)
                        {
                            // Fill is the share of the current segment left: HP 1500 in segment 2
                            // gives (1500 − 1000) / 1000 = 0.5.
                            curHP.value = (bossState.HP - (bossHPNum - 1) * oneToHP) / oneToHP;
                        }
                        else
                        {
                            curHP.value = bossState.HP / oneToHP;
                        }
                    }
                }
                else
                {
                    // With no boss state the count drops to 0 and the first bar is emptied.
                    bossHPNum = 0;
                    bossHP[0].value = 0;
                }

                if (bossHPNum < lastHPNum)
                {
                    lastHPNum = bossHPNum;
                }

                // Drains the background bar at bossHPSpeed per second while it shows more than the
                // front bar or is segments behind. When it catches up within the same segment, it
                // is clamped to the front fill.
                if (bkHPNum > 0)
                {
                    if (curHPBk.value != curHP.value || bkHPNum > bossHPNum)
                    {
                        curHPBk.value -= bossHPSpeed * Time.deltaTime;
                        if (bkHPNum == bossHPNum)
                        {
                            if (curHPBk.value < curHP.value)
                            {
                                curHPBk.value = curHP.value;
                            }
                        }

                        // When the background empties a segment, it moves down one: the old next
                        // bar is cleared, the new top two background bars are refilled, and the
                        // "Nx" label is updated. nextHPBk stays null until this first happens.
                        if (curHPBk.value <= 0)
                        {
                            bkHPNum--;
                            if (nextHPBk != null)
                            {
                                nextHPBk.value = 0;
                            }
                            if (bkHPNum > 1)
                            {
                                nextHPBk = bossHPBk[hpPotIndex[bkHPNum - 2]];
                                nextHPBk.value = 1;
                            }
                            if (bkHPNum > 0)
                            {
                                curHPBk = bossHPBk[hpPotIndex[bkHPNum - 1]];
                                curHPBk.value = 1;
                            }
                            if (bkHPNum > 1)
                            {
                                hpNum.text = bkHPNum + "x";
                            }
                            else
                            {
                                hpNum.text = string.Empty;
                            }
                        }

                        // Depth order against the front bar at 3: while the background is two or
                        // more segments behind, its bars draw at 5 and 4, over the front. One
                        // behind puts the current background at 5 and the next at 2. Caught up
                        // puts it back at 2 with the next at 0, under the front bar.
                        if (bkHPNum - bossHPNum > 1)
                        {
                            if (nextHPBk != null)
                            {
                                nextHPBk.GetComponent<UIWidget>().depth = 4;
                            }
                            if (curHPBk.GetComponent<UIWidget>().depth != 5)
                            {
                                curHPBk.GetComponent<UIWidget>().depth = 5;
                            }
                        }
                        else if (bkHPNum - bossHPNum > 0)
                        {
                            if (nextHPBk != null)
                            {
                                nextHPBk.GetComponent<UIWidget>().depth = 2;
                            }
                            if (curHPBk.GetComponent<UIWidget>().depth != 5)
                            {
                                curHPBk.GetComponent<UIWidget>().depth = 5;
                            }
                        }
                        else
                        {
                            if (nextHPBk != null)
                            {
                                nextHPBk.GetComponent<UIWidget>().depth = 0;
                            }
                            if (curHPBk.GetComponent<UIWidget>().depth != 2)
                            {
                                curHPBk.GetComponent<UIWidget>().depth = 2;
                            }
                        }
                    }

                }
            }

        }
    }
}
