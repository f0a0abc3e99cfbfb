/*
 * Drives the in-battle HUD: up to four card-skill slots, a three-button weapon selector changed by
 * dragging, a regenerating row of awake points, a layered boss health bar with a lagging
 * background bar, a star-objective panel and a pause menu. Awake builds the hidden slot objects.
 * The InitSkillInfo coroutine started in Start fills those slots once the scene's player object
 * exists, and it also sets playerController for later calls. ShowBossHP sets up the boss bar
 * state, and Update advances it every frame. Instance is the shared reference, and
 * ConsumeAwakePoint reads and writes awakePoint through it.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class BattlePanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so the last panel to wake is the one stored here; ConsumeAwakePoint works on
	/// this reference rather than on the object it is called on.
	/// </summary>
	public static BattlePanel Instance;

	public GameObject Center;
	public UISprite iconSprite;
	/// <summary>
	/// Pause menu state; MainMenu flips it together with Center and the time scale.
	/// </summary>
	private bool activeCenter = false;

	/// <summary>
	/// 触发屏幕的特殊GameObject，用来实现换武器
	/// </summary>
	public GameObject touchObject;
	/// <summary>
	/// 三个武器图标的UI GameObject
	/// </summary>
	public ChangeWeaponState daoButton, fuziButton, yusanButton;

	public GameObject prefab;
	public UIGrid uiGrid;

	/// <summary>
	/// Card skills that initialized successfully, in slot order. InitSkillInfo fills this when it
	/// finishes, and UseSkill0 to UseSkill3 index into it.
	/// </summary>
	[HideInInspector]
	public BattleCardSkill[] battleCardSkills;

	/// <summary>
	/// Current awake points, from 0 up to DataConstAPI.MAXMAGIC; ConsumeAwakePoint spends them and
	/// InvokeAwakePoint regains them one at a time.
	/// </summary>
	[HideInInspector]
	public int awakePoint;

	/// <summary>
	/// Resting places of the three weapon buttons, copied from their scene positions in Start; the
	/// button of the equipped weapon sits at the up position.
	/// </summary>
	private Vector3 upButtonPosition = new Vector3(0, 0, 0);
	private Vector3 leftButtonPosition = new Vector3(0, 0, 0);
	private Vector3 rightButtonPosition = new Vector3(0, 0, 0);

	/// <summary>
	/// Awake point count the UI last showed; InvokeAwakePoint plays effects only for slots above
	/// it. Example: lastPos 2 and awakePoint rising to 3 plays only poseEffect[2].
	/// </summary>
	public int lastPos;

	public PlayerBloodFrame playerBlood;

	public GameObject bossHPGO;
	public UILabel bossName;
	public UIProgressBar[] bossHPBk;
	public UIProgressBar[] bossHP;
	public UILabel hpNum;
	public float bossHPSpeed;

	public GameObject minMap;
	public GameObject autoFightPanel;
	public GameObject autoFightCollider;
	public GameObject damageSum;
	public GameObject fame;
	public UILabel damageNum;
	public UILabel fameNum;
	public UILabel nameShow;

    public GameObject starGO;
	public TweenPosition starInfo;
	public UISprite starP0, starP1, starP2;
	public UILabel star0, star1, star2;
	public UIButton starBN;
	public UISprite infoBK;
	public bool isShow;

	public GameObject rebackBt;

	private GameObject[] skillInfos = new GameObject[4];
	public UISprite[] usAwakePoint = new UISprite[DataConstAPI.MAXMAGIC];
	public AddUIEffect[] poseEffect = new AddUIEffect[DataConstAPI.MAXMAGIC];
	private StringBuilder strBuilder = new StringBuilder();

	private PlayerAnimatorEvent playerAnimatorEvent;
	private PlayerController playerController;

	/// <summary>
	/// Boss whose HP feeds the layered bar; oneToHP is the HP in one layer and hpPotIndex maps
	/// layer numbers to bar widgets.
	/// </summary>
	private Monster bossState;
	private int bossHPNumMax;
	/// <summary>
	/// bossHPNum counts layers still holding HP, lastHPNum is last frame's count, bkHPNum is the
	/// layer the background trail is on, and oldBkHPNum is the count last written to hpNum.
	/// </summary>
	private int bossHPNum;
	private int lastHPNum;
	private int bkHPNum;
	private int oldBkHPNum;
	private long oneToHP;
	/// <summary>
	/// cur* are the widgets for the top layer and next* the layer below, drawn behind it so a
	/// drained top bar reveals the next one.
	/// </summary>
	private UIProgressBar curHP, curHPBk, nextHP, nextHPBk;
	private int[] hpPotIndex;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;

    void Awake()
    {
        Instance = this;
        awakePoint = DataConstAPI.MAXMAGIC;
        // Regain starts three seconds after wake and repeats every three seconds; because
        // awakePoint already starts full, the first tick only cancels the timer again.
        InvokeRepeating("InvokeAwakePoint", 3, 3);

        InitPrefabToGrid();

        // The return button stays hidden until the new-player guide reaches
        // NewPlayerGuideState.MAX.
        if (rebackBt != null && Player.Instance.NewPlayerGuide < NewPlayerGuideState.MAX)
        {
            rebackBt.SetActive(false);
        }

        if(txtLabel1 != null)
            txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80753);

        if (txtLabel2 != null)
            txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80754);

        if (txtLabel3 != null)
            txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80755);

        if (txtLabel4 != null)
            txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80755);

        if (txtLabel5 != null)
            txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80366);

        if (txtLabel6 != null)
            txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81758) + ":";
        if (txtLabel7 != null)
            txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(70760) + ":";
    }

	/// <summary>
	/// Instantiates each non-null skill prefab named on the player and runs OnStart on its
	/// BulletBase, then instantiates the boss death effect, so these assets are loaded before they
	/// are needed.
	/// </summary>
	void Preload()
	{
		for (int i=0; i<Player.Instance.skillPrefabName.Length; i++)
		{
			if (Player.Instance.skillPrefabName[i] != null)
			{
				GameObject skillPrefab = Resources.Load(Player.Instance.skillPrefabName[i]) as GameObject;
				GameObject obj = Instantiate(skillPrefab) as GameObject;
				BulletBase skillbullet = obj.GetComponentInChildren<BulletBase>();
				skillbullet.OnStart();
			}
		}

		GameObject bossDieEffect = Resources.Load("Prefabs/Effect/AniEffect/EF_Boss_Die") as GameObject;
		Instantiate(bossDieEffect);
	}

	private void InitPrefabToGrid()
	{
		// Four slots, one per equip position that InitSkillInfo checks; without a prefab they stay
		// null and InitSkillInfo skips them.
		skillInfos = new GameObject[4];
		if (!prefab)
		{
			return;
		}
		
		for (int i = 0; i < skillInfos.Length; i++)
		{
			GameObject obj = Instantiate(prefab) as GameObject;
			if (obj != null)
			{
				// Slots start hidden; InitSkillInfo shows only those that get a skill.
				obj.SetActive(false);
				skillInfos[i] = obj;
				uiGrid.AddChild(obj.transform);
			}
		}
		uiGrid.Reposition();
	}

	// Use this for initialization
	void Start()
	{
		if(starGO != null)
        {
            // The star objective panel is hidden in these modes and shown in all others.
            if(LogicManage.Instance.m_eMode == LOGICMODE.Campaign || LogicManage.Instance.m_eMode == LOGICMODE.OneVSThousand || LogicManage.Instance.m_eMode == LOGICMODE.BossHunting || LogicManage.Instance.m_eMode == LOGICMODE.DailyScene || LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene || LogicManage.Instance.m_eMode == LOGICMODE.OneChallenge)
            {
                starGO.SetActive(false);
            }
            else
            {
                starGO.SetActive(true);
            }
        }
        Center.SetActive(activeCenter);

		Show();

		UIEventListener.Get(touchObject).onDrag = ChangeWeaponDrag;

		upButtonPosition = daoButton.transform.localPosition;
		leftButtonPosition = fuziButton.transform.localPosition;
		rightButtonPosition = yusanButton.transform.localPosition;

		// Puts the equipped weapon's button at the up position. yusanButton goes with GONGJIAN,
		// fuziButton with FUZI and daoButton with SHUANGDAO, the same pairing ChangeWeaponDrag
		// uses.
		switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
		{
			case ENUM_WEAPONTYPE.GONGJIAN:
				{
					daoButton.Hide(leftButtonPosition);
					fuziButton.Hide(rightButtonPosition);
					yusanButton.Show(upButtonPosition);
					break;
				}
			case ENUM_WEAPONTYPE.FUZI:
				{
					daoButton.Hide(rightButtonPosition);
					fuziButton.Show(upButtonPosition);
					yusanButton.Hide(leftButtonPosition);
					break;
				}
			case ENUM_WEAPONTYPE.SHUANGDAO:
				{
					daoButton.Show(upButtonPosition);
					fuziButton.Hide(leftButtonPosition);
					yusanButton.Hide(rightButtonPosition);
					break;
				}
		}
		// Starts full to match awakePoint set in Awake, so no fill effects play on entry.
		lastPos = DataConstAPI.MAXMAGIC;
		StartCoroutine(InitSkillInfo());

        InitStarInfo();

        if(ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowPlayerBuffPanel((int)PLAYERBUFF.BEGIN);
        }

        if (autoFightCollider != null)
        {
            autoFightCollider.SetActive(false);
        }
		// The auto-fight panel shows only when the AUTOFIGHT switch is on, the mode is Battle and
		// the player level reaches autofight_open_level.
		if (autoFightPanel != null)
		{
            if (DataTableManager.Instance.GetSwitchState(SYSSWITCHER.AUTOFIGHT) == false)
            {
                autoFightPanel.SetActive(false);
            }
            else if (LogicManage.Instance && LogicManage.Instance.m_eMode == LOGICMODE.Battle)
            {
				if(Player.Instance.LEVEL>=GameConfigManager.gameConfig.autofight_open_level)
				{
					autoFightPanel.SetActive(true);
				}
				else
				{
					autoFightPanel.SetActive(false);
				}
            }
            else
			{
				autoFightPanel.SetActive(false);
			}
		}
	}
	// Update is called once per frame
	private void Update()
	{
		// Runs only after ShowBossHP has chosen a bar widget; a boss with no layers leaves curHP
		// null and skips all of this.
		if (bossHPGO != null && bossHPGO.activeSelf && curHP != null)
        {
            if (bossState != null)
            {
                // Rounds up to the number of layers still holding HP. Example: HPMax 1000 over 4
                // layers gives oneToHP 250; HP 620 gives 620/250 = 2, and since 500 < 620 the
                // count becomes 3.
                bossHPNum = (int)(bossState.HP / oneToHP);
                if ((bossHPNum * oneToHP) < bossState.HP && bossHPNum < hpPotIndex.Length)
                {
                    bossHPNum++;
                }
                // On a layer change the old widgets are cleared. The new top layer then goes to
                // depth 3, with the full layer below it at depth 1. nextHP is reassigned only
                // while it is non-null.
                if (lastHPNum != bossHPNum)
                {
                    curHP.GetComponent<UIWidget>().depth = 0;
                    if (nextHP) nextHP.GetComponent<UIWidget>().depth = 0;

                    curHP.value = 0;
                    if (nextHP) nextHP.value = 0;

                    if (bossHPNum > 1)
                    {
                        curHP = bossHP[hpPotIndex[bossHPNum - 1]];
                        if (nextHP) nextHP = bossHP[hpPotIndex[bossHPNum - 2]];

                        curHP.GetComponent<UIWidget>().depth = 3;
                        if (nextHP) nextHP.GetComponent<UIWidget>().depth = 1;

                        if (nextHP) nextHP.value = 1;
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
                        // Fraction of HP within the top layer. Example: HP 620 on layer 3 with
                        // oneToHP 250 gives (620 - 500) / 250 = 0.48.
                        curHP.value = (bossState.HP - (bossHPNum - 1) * oneToHP) / (float)oneToHP;
                    }
                    else
                    {
                        curHP.value = bossState.HP / (float)oneToHP;
                    }
                }
            }
            else
            {
                bossHPNum = 0;
                bossHP[0].value = 0;
            }
            if (bossHPNum != lastHPNum)
            {
                lastHPNum = bossHPNum;
            }
            // The background bar trails the real one. It drains at bossHPSpeed per second while it
            // sits above curHP on the same layer or is still on a higher layer.
            if (bkHPNum > 0)
            {
                if ((curHPBk.value > curHP.value && bkHPNum >= bossHPNum) || bkHPNum > bossHPNum)
                {
                    curHPBk.value -= bossHPSpeed * Time.deltaTime;
                    // On the same layer the trail stops at curHP instead of passing it.
                    if (bkHPNum == bossHPNum && curHPBk.value < curHP.value)
                    {
                        curHPBk.value = curHP.value;
                    }
                    // A drained background layer steps down one layer. The label shows a count
                    // like "3x" only above one layer, and oldBkHPNum avoids rebuilding the same
                    // text.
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
                            if (oldBkHPNum != bkHPNum)
                            {
                                strBuilder.Length = 0;
                                strBuilder.AppendFormat("{0}x", bkHPNum);
                                hpNum.text = strBuilder.ToString();
                                oldBkHPNum = bkHPNum;
                            }
                        }
                        else
                        {
							hpNum.text = string.Empty;
                            oldBkHPNum = bkHPNum;
                        }
                    }
                    // While the trail lags, depth 5 draws it above curHP (depth 3) so the lost
                    // part stays visible; once it has caught up it returns to depth 2, behind
                    // curHP.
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
                else if (bkHPNum < bossHPNum)
                {
                    // HP is on a higher layer than the trail, so the trail jumps straight to the
                    // real bar.
                    curHPBk.value = curHP.value;
                    bkHPNum = bossHPNum;
                    if (bkHPNum > 1)
                    {
                        if (oldBkHPNum != bkHPNum)
                        {
                            strBuilder.Length = 0;
                            strBuilder.AppendFormat("{0}x", bkHPNum);
                            hpNum.text = strBuilder.ToString();
                            oldBkHPNum = bkHPNum;
                        }
                    }
                    else
                    {
						hpNum.text = string.Empty;
                        oldBkHPNum = bkHPNum;
                    }
                }
            }
            else
            {
            }
        }
	}

	/// <summary>
	/// Fills the three star texts for the current scene and sizes the background to the longest
	/// text at 12 per character plus 150. Example: texts of 10, 18 and 7 characters give 18 × 12 +
	/// 150 = 366. Returns early if the scene data or the background is missing.
	/// </summary>
	private void InitStarInfo()
    {
        SceneData SD = DataTableManager.Instance.GetSceneDataByID(LogicManage.Instance.SceneNum);

        if (SD == null || infoBK == null)
        {
            return;
        }

        // Reset so the width comes only from this scene's texts.
        infoBK.width = 0;

        string starText = DataTableManager.Instance.GetTxtDataByID(SD.star0);

        if (star0 != null && starText != null)
        {
            if ((starText.Length * 12) > infoBK.width)
            {
                infoBK.width = starText.Length * 12;
            }
            star0.text = starText;
        }

        starText = DataTableManager.Instance.GetTxtDataByID(SD.star1);
        if (star1 != null && starText != null)
        {
            if ((starText.Length * 12) > infoBK.width)
            {
                infoBK.width = starText.Length * 12;
            }
            star1.text = starText;
        }

        starText = DataTableManager.Instance.GetTxtDataByID(SD.star2);
        if (star2 != null && starText != null)
        {
            if ((starText.Length * 12) > infoBK.width)
            {
                infoBK.width = starText.Length * 12;
            }
            star2.text = starText;
        }

        infoBK.width = infoBK.width + 150;

        // Starts closed: the tween returns to its beginning and isShow is false, so the next
        // OpenStarInfo opens the panel.
        if (null != starInfo && null != starBN)
        {
            starInfo.ResetToBeginning();
            starBN.SetState(UIButtonColor.State.Normal, true);
        }
        isShow = false;


    }

    /// <summary>
    /// Waits one frame at a time until the scene's player object exists, then takes its animator
    /// event and controller; UseSkill, LeaveBattle and the drag handler use what this sets.
    /// </summary>
    IEnumerator InitSkillInfo()
	{
		while (SceneObjectManager.Instance == null || SceneObjectManager.Instance.playerOne == null)
		{
			yield return null;
		}

		playerAnimatorEvent = SceneObjectManager.Instance.playerOne.GetComponent<PlayerAnimatorEvent>();
		playerController = SceneObjectManager.Instance.playerOne.GetComponent<PlayerController>();

		playerBlood.person = Player.Instance;

		int index = 0;
		if (playerAnimatorEvent != null)
		{
			// Cleared before binding so handlers from an earlier run do not stay subscribed.
			playerAnimatorEvent.OnAttackAnger0 = null;
			playerAnimatorEvent.OnAttackAnger1 = null;
			playerAnimatorEvent.OnAttackAnger2 = null;
			playerAnimatorEvent.OnAttackAnger3 = null;
		}

		System.Collections.Generic.List<BattleCardSkill> tempList = new System.Collections.Generic.List<BattleCardSkill>();
		foreach (var item in this.skillInfos)
		{
			if (item == null)
				continue;

			var skill = item.GetComponent<BattleCardSkill>();
			if (skill != null)
			{
				// Each slot scans forward through equip positions MAZHOU01 + index until one
				// initializes; index carries over between slots, so each position is used at most
				// once. Example: if only positions 1 and 3 initialize, slot 0 takes position 1
				// bound to OnAttackAnger1, slot 1 takes position 3 bound to OnAttackAnger3, and
				// slots 2 and 3 are hidden.
				while (index < 4)
				{
					if (skill != null)
					{
						ItemSaveInfo info = Player.Instance.GetEquipSaveInfoByPos((int)ENUM_EQUIPLEVELTYPE.MAZHOU01 + index);
						if (skill.Init(Player.Instance.PLAYERSAVEINFO, info, true, true))
						{
							tempList.Add(skill);

							if (index == 0)
							{
								// The delegate chosen follows the equip position, not the slot
								// number.
								playerAnimatorEvent.OnAttackAnger0 += skill.OnAttackAnger;
							}
							else if (index == 1)
							{
								playerAnimatorEvent.OnAttackAnger1 += skill.OnAttackAnger;
							}
							else if (index == 2)
							{
								playerAnimatorEvent.OnAttackAnger2 += skill.OnAttackAnger;
							}
							else if (index == 3)
							{
								playerAnimatorEvent.OnAttackAnger3 += skill.OnAttackAnger;
							}

							skill.UseCardSkill = playerController.UseCardSkill;
							item.SetActive(true);
							break;
						}
						else
						{
							index++;
						}

					}
				}
				if (index >= 4)
				{
					item.SetActive(false);
				}
				// Moves past the position just used so the next slot starts at the following one.
				index++;
			}
		}

		// Holds only slots that got a skill, so UseSkill0 fires the first skill found, whatever
		// its equip position.
		this.battleCardSkills = tempList.ToArray();

	}

	public void MainMenu()
	{
		// Opening pauses by setting the time scale to 0; closing restores 1 only when the scale is
		// below 0.1, leaving other scales unchanged.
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
				Time.timeScale = 1.0f;
			}
		}
	}

	public void Retry()
	{
		if (Time.timeScale < 0.1f)
		{
			Time.timeScale = 1.0f;
		}

		// Time is restored first because Time.timeScale is global and a paused scale would carry
		// into the reloaded scene.
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Restores a paused time scale to 1.
	/// </summary>
	public void ReturnCaptial()
	{
		if (Time.timeScale < 0.1f)
		{
			Time.timeScale = 1.0f;
		}

	}

	public void Quit()
	{
		Application.Quit();
	}

	public void LeaveBattle()
	{
		if (Time.timeScale < 0.1f)
		{
			Time.timeScale = 1.0f;
		}

		Center.SetActive(false);
		// Ends the battle by calling DeathNow on the controller that InitSkillInfo set.
		playerController.DeathNow();
	}

	/// <summary>
	/// Each button method fires a skill only if that many were found, so an empty slot does
	/// nothing.
	/// </summary>
	public void UseSkill0()
	{
		if (battleCardSkills.Length > 0)
		{
			battleCardSkills[0].UseSkill();
		}
	}

	public void UseSkill1()
	{
		if (battleCardSkills.Length > 1)
		{
			battleCardSkills[1].UseSkill();
		}
	}

	public void UseSkill2()
	{
		if (battleCardSkills.Length > 2)
		{
			battleCardSkills[2].UseSkill();
		}
	}

	public void UseSkill3()
	{
		if (battleCardSkills.Length > 3)
		{
			battleCardSkills[3].UseSkill();
		}
	}

	private float tempTickCount = 0;

	/// <summary>
	/// Drag handler on touchObject that cycles the weapon. It ignores drags while a card skill is
	/// running and for 0.5 s of real time after the last accepted drag. Real time keeps the limit
	/// working while the game is paused.
	/// </summary>
	private void ChangeWeaponDrag(GameObject go, Vector2 delta)
	{
		if (playerController != null && playerController.IsCardSkill)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		if (now - tempTickCount < 0.5)
		{
			return;
		}
		tempTickCount = now;
		
		Vector2 start = new Vector2(1, 1);    
		// The cross product's y term reduces to delta.x - 1. Example: delta (5, 0) gives 4 and
		// turns one way, delta (-3, 2) gives -4 and turns the other, and delta.x between 0.9 and
		// 1.1 does nothing.
		float dir = Vector3.Cross(new Vector3(1, 1, 1), new Vector3(delta.x, delta.y, 1)).y;
		// angle is only logged.
		float angle = Vector2.Angle(start, delta);

		Debug.LogWarning(angle);
		Debug.LogWarning("111-" + dir);

		// This turn goes SHUANGDAO to GONGJIAN to FUZI to SHUANGDAO. The incoming button moves
		// right to up, the outgoing one up to left, and the third left to right.
		if (dir < -0.1)
		{
			switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
			{
				case ENUM_WEAPONTYPE.SHUANGDAO:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
						daoButton.Hide(upButtonPosition, leftButtonPosition);
						fuziButton.HidePosition(leftButtonPosition, rightButtonPosition);
						yusanButton.Show(rightButtonPosition, upButtonPosition);
						break;
					}
				case ENUM_WEAPONTYPE.GONGJIAN:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
						daoButton.HidePosition(leftButtonPosition, rightButtonPosition);
						fuziButton.Show(rightButtonPosition, upButtonPosition);
						yusanButton.Hide(upButtonPosition, leftButtonPosition);
						break;
					}
				case ENUM_WEAPONTYPE.FUZI:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
						daoButton.Show(rightButtonPosition, upButtonPosition);
						fuziButton.Hide(upButtonPosition, leftButtonPosition);
						yusanButton.HidePosition(leftButtonPosition, rightButtonPosition);
						break;
					}
			}
		}
		else if (dir > 0.1)
		{
			// The opposite turn, with buttons moving left to up, up to right and right to left.
			switch (Player.Instance.PLAYERLOCALINFO.WeaponType)
			{
				case ENUM_WEAPONTYPE.SHUANGDAO:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
						daoButton.Hide(upButtonPosition, rightButtonPosition);
						fuziButton.Show(leftButtonPosition, upButtonPosition);
						yusanButton.HidePosition(rightButtonPosition, leftButtonPosition);
						break;
					}
				case ENUM_WEAPONTYPE.GONGJIAN:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
						daoButton.Show(leftButtonPosition, upButtonPosition);
						fuziButton.HidePosition(rightButtonPosition, leftButtonPosition);
						yusanButton.Hide(upButtonPosition, rightButtonPosition);
						break;
					}
				case ENUM_WEAPONTYPE.FUZI:
					{
						ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
						daoButton.HidePosition(rightButtonPosition, leftButtonPosition);
						fuziButton.Hide(upButtonPosition, rightButtonPosition);
						yusanButton.Show(leftButtonPosition, upButtonPosition);
						break;
					}
			}
		}
	}

	/// <summary>
	/// Does nothing when the type is already equipped; otherwise calls Player.Instance.ChangeWeapon
	/// and sets the icon sprite.
	/// </summary>
	public void ChangeWeapon(ENUM_WEAPONTYPE type)
	{
		if (Player.Instance.PLAYERLOCALINFO.WeaponType != type)
		{
			switch (type)
			{
				case ENUM_WEAPONTYPE.SHUANGDAO:
					{
						Player.Instance.ChangeWeapon(ENUM_WEAPONTYPE.SHUANGDAO);
						iconSprite.spriteName = "UI_shuangdaojihuotubiao_01";
						break;
					}
				case ENUM_WEAPONTYPE.GONGJIAN:
					{
						Player.Instance.ChangeWeapon(ENUM_WEAPONTYPE.GONGJIAN);
						iconSprite.spriteName = "UI_shuangdaojihuotubiao_01";
						break;
					}
				case ENUM_WEAPONTYPE.FUZI:
					{
						Player.Instance.ChangeWeapon(ENUM_WEAPONTYPE.FUZI);
						iconSprite.spriteName = "UI_futoujihuotubiao_01";
						break;
					}
			}
		}

	}

	/// <summary>
	/// Calls FailClear on every card skill found by InitSkillInfo.
	/// </summary>
	public void FailPass()
	{
		var skills = battleCardSkills;
		for (int i = 0; i < skills.Length; i++)
		{
			skills[i].FailClear();
		}
	}

	private float consumeTime = 0;
	/// <summary>
	/// Spends num points and returns whether it did. Each call records its time before checking
	/// points, so any call within 0.2 s of scaled time after the last one fails. A shortfall also
	/// shows the notice. Example: 3 points and num 2 leave 1.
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
		// The regain timer is cancelled at full, so spending from full restarts it with a fresh
		// three-second delay.
		if (Instance.awakePoint >= DataConstAPI.MAXMAGIC)
		{
			CancelInvoke("InvokeAwakePoint");
			InvokeRepeating("InvokeAwakePoint", 3, 3);
		}
		Instance.awakePoint -= num;
		Instance.RefreshAwakePoint();
		return true;
	}

	public void InvokeAwakePoint()
	{
		// Adds one point, never above MAXMAGIC, repaints the slots and plays fill effects for
		// newly filled ones, then stops the timer once full.
		awakePoint = awakePoint >= DataConstAPI.MAXMAGIC ? DataConstAPI.MAXMAGIC : (awakePoint + 1);
		for (int i = 0; i < DataConstAPI.MAXMAGIC; i++)
		{
			if (usAwakePoint[i] != null && i < awakePoint)
			{
				usAwakePoint[i].spriteName = "Battle_XuLiDou";
			}
			else if (usAwakePoint[i] != null)
			{
				usAwakePoint[i].spriteName = "Battle_XuLiDou_Kong";
			}
		}

		if (lastPos < awakePoint)
		{
			for (int i = 0; i < awakePoint - lastPos; i++)
			{
				if (poseEffect[lastPos + i])
				{
					poseEffect[lastPos + i].Play();
				}
			}
			
		}
		lastPos = awakePoint;

		if (awakePoint >= DataConstAPI.MAXMAGIC)
		{
			CancelInvoke("InvokeAwakePoint");
		}
	}

	/// <summary>
	/// Repaints without effects and moves lastPos to the current count, so later regain plays
	/// effects from there.
	/// </summary>
	public void RefreshAwakePoint()
	{
		for (int i = 0; i < DataConstAPI.MAXMAGIC; i++)
		{
			if (usAwakePoint[i] != null && i < awakePoint)
			{
				usAwakePoint[i].spriteName = "Battle_XuLiDou";
			}
			else if (usAwakePoint[i] != null)
			{
				usAwakePoint[i].spriteName = "Battle_XuLiDou_Kong";
			}
		}

		lastPos = awakePoint;
	}

	public void EmptyAwakePoint()
	{
		BattleNoticePanel.Instance.ShowUpText(DataTableManager.Instance.GetTxtDataByID(80928));
	}

	/// <summary>
	/// Sets up the layered bar for a boss. hppotnum gives the layer count, and oneToHP is HPMax
	/// split evenly by integer division. hpPotIndex cycles the widgets, so layer i uses widget i
	/// modulo their count. Example: 4 layers over 3 widgets give indexes 0, 1, 2, 0.
	/// </summary>
	public void ShowBossHP(string name, Monster state, int hpNumMax, bool isBossHunting = false)
	{
        bossHPGO.SetActive(true);

		bossName.text = name;
        bossState = state;
        if (LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene)
        {
            // In this mode the boss HP is taken from LogicManage before the layers are computed.
            bossState.HP = LogicManage.Instance.ArmyWarBossHP;
        }
        bossHPNumMax = state.PERSONDATA.hppotnum;
        oneToHP = bossHPNumMax > 0 ? bossState.HPMax / bossHPNumMax : bossState.HPMax;
        hpPotIndex = new int[bossHPNumMax];
        for (int i = 0; i < bossHPNumMax; i++)
        {
            hpPotIndex[i] = i % bossHPBk.Length;
        }
        if (bossHPNumMax > 0)
        {
            curHP = bossHP[hpPotIndex[bossHPNumMax - 1]];
            curHPBk = bossHPBk[hpPotIndex[bossHPNumMax - 1]];
            // With one layer, or HP within one layer, the bar starts on layer 0 with no layer
            // below.
            if (bossHPNumMax > 1 && bossState.HP > oneToHP)
            {
                nextHP = bossHP[hpPotIndex[bossHPNumMax - 2]];
                nextHPBk = bossHPBk[hpPotIndex[bossHPNumMax - 2]];
            }
            else
            {
                curHP = bossHP[hpPotIndex[0]];
                curHPBk = bossHPBk[hpPotIndex[0]];
                nextHP = nextHPBk = null;
            }
        }
        else
        {
            curHP = nextHP = null;
            curHPBk = nextHPBk = null;
        }

        // Boss hunting counts layers from the current HP; otherwise the counters start at the
        // maximum and Update works out the real layer on its next frame.
        if (isBossHunting)
        {
			bossHPNum = (int)(bossState.HP / oneToHP);
			if ((bossHPNum * oneToHP) < bossState.HP && bossHPNum < hpPotIndex.Length)
			{
				bossHPNum++;
			}
			bkHPNum = lastHPNum = bossHPNum;

			if (curHP != null && curHPBk != null)
			{
				if (bossHPNum > 0)
				{
					curHP.value = (bossState.HP - (bossHPNum - 1) * oneToHP) / (float)oneToHP;
					curHPBk.value = (bossState.HP - (bossHPNum - 1) * oneToHP) / (float)oneToHP;
				}
				else
				{
					curHP.value = bossState.HP / (float)oneToHP;
					curHPBk.value = bossState.HP / (float)oneToHP;
				}
			}
        }
        else
        {
            bkHPNum = lastHPNum = bossHPNumMax;
        }
        if (bkHPNum > 1)
        {
            hpNum.text = bkHPNum + "x";
        }
        else
        {
            hpNum.text = string.Empty;
        }

        // Clears every widget, then shows the chosen ones full with curHP at depth 3, curHPBk 2,
        // nextHP 1 and nextHPBk 0; Update sets curHP to its true fraction on the next frame.
        for (int i = 0; i < bossHPBk.Length; i++)
        {
            bossHPBk[i].value = 0;
            bossHPBk[i].GetComponent<UIWidget>().depth = 0;

            bossHP[i].value = 0;
            bossHP[i].GetComponent<UIWidget>().depth = 0;
        }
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
        if (nextHPBk != null)
        {
            nextHPBk.value = 1;
            nextHPBk.GetComponent<UIWidget>().depth = 0;
        }
	}

    public void UpdataStarInfo()
    {

        Color orange = new Color(0.0f, 1.0f, 0.0f, 1.0f);

						// 207 192 185
        Color grey = new Color((207.0f / 255.0f), (192.0f / 255.0f), (185.0f / 255.0f), 1.0f);

        string litStarSprite = "Battle_XingXing";
        string greyStarSprite = "Battle_XingXingBeiJing";

        // Star states are read fresh on each call. Met stars get the lit sprite and the color held
        // in orange; the rest get the grey sprite and color.
        if (SceneInfoManage.Instance.GetStarState(0))
        {
            starP0.spriteName = litStarSprite;
            star0.color = orange;
        }
        else
        {
            starP0.spriteName = greyStarSprite;
            star0.color = grey;
        }
        if (SceneInfoManage.Instance.GetStarState(1))
        {
            starP1.spriteName = litStarSprite;
            star1.color = orange;
        }
        else
        {
            starP1.spriteName = greyStarSprite;
            star1.color = grey;
        }
        if (SceneInfoManage.Instance.GetStarState(2))
        {
            starP2.spriteName = litStarSprite;
            star2.color = orange;
        }
        else
        {
            starP2.spriteName = greyStarSprite;
            star2.color = grey;
        }
    }

    /// <summary>
    /// Toggles the star panel tween and the button look by isShow, then refreshes the stars.
    /// </summary>
    public void OpenStarInfo()
    {
        if (null == starBN || null == starInfo)
        {
            return;
        }

        if (isShow)
        {
            starInfo.PlayReverse();
            starBN.SetState(UIButtonColor.State.Normal, true);
            isShow = false;
        }
        else
        {
            starInfo.PlayForward();
            starBN.SetState(UIButtonColor.State.Pressed, true);
            isShow = true;
        }

        UpdataStarInfo();
    }

    /// <summary>
    /// Only plays the tween back; isShow and the button state are left as they were, so the next
    /// OpenStarInfo still follows isShow.
    /// </summary>
    public void CloseStarInfo()
    {
        if (starInfo)
        {
            starInfo.PlayReverse();
        }
    }

	public void StartAutoFight()
	{
		if (AutoFight.Instance)
		{
			AutoFight.Instance.StartAutoFight();
		}
	}

	public void StopAutoFight()
	{
		if (AutoFight.Instance)
		{
			AutoFight.Instance.StopAutoFight();
		}
	}

	/// <summary>
	/// A null string leaves the label unchanged.
	/// </summary>
	public void DamageNum(string str)
	{
		if (str != null)
		{
			damageNum.text = str;
		}
	}

	public void Fame(string str)
	{
		if (str != null)
		{
			fameNum.text = str;
		}
	}

	#region Inherited members
	/// <summary>
	/// Shows the damage and fame rows only if PPTL.isShowDamageNum is set. The title uses the first
	/// option whose flag is set and stays unchanged if neither flag is. Either way base.Show runs
	/// last.
	/// </summary>
	public override void Show()
	{
		if (Player.Instance.PPTL.isShowDamageNum)
		{
			damageSum.SetActive(true);
			fame.SetActive(true);
			if(Player.Instance.PPTL.isShowMingWang)
			{
				nameShow.text = DataTableManager.Instance.GetTxtDataByID(70760) + "：";
			}
			else if(Player.Instance.PPTL.isShowArmyPoint)
			{
				nameShow.text = DataTableManager.Instance.GetTxtDataByID(80639) + "：";
			}
			else
			{
				
			}
		}
		else
		{
			if (damageSum != null)
			{
				damageSum.SetActive(false);
			}
			if (fame != null)
			{
				fame.SetActive(false);
			}
		}

		base.Show();
	}
    #endregion
}
