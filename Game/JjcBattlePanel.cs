/*
 * Runs the two-sided PK battle HUD. Awake builds four card-skill slots per side from a prefab and
 * fills the fixed labels. InitInfo then takes the left and right player objects and fills in
 * icons, battle-power labels, weapon buttons, cross-PK team rows and card skills, and hooks
 * animator callbacks to whichever PK controller is active. Later calls to RandomAddSkillPointL/R
 * charge those card skills, while the countdown, pause-menu and Reback methods drive match flow.
 * InitInfo relies on the slot arrays that Awake creates, so it must run after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JjcBattlePanel : PanelCommon {

    /// <summary>
    /// Set in Awake; other code reaches the panel through it, and the last panel to wake replaces
    /// any earlier one.
    /// </summary>
    public static JjcBattlePanel instance;
    public GameObject nengLiangDouL;
    public GameObject nengLiangDouR;

    /// <summary>
    /// Three weapon buttons per side. InitInfo reads their current local positions as the
    /// up/left/right slots and moves the equipped weapon's button into the up slot.
    /// </summary>
    public ChangeWeaponState daoButtonL;// 武器按钮
    public ChangeWeaponState fuziButtonL;
    public ChangeWeaponState yusanButtonL;
    public ChangeWeaponState daoButtonR;// 武器按钮
    public ChangeWeaponState fuziButtonR;
    public ChangeWeaponState yusanButtonR;
    /// <summary>
    /// These are captured in InitInfo just before the Show/Hide calls, so they hold the button
    /// layout as it is at that moment.
    /// </summary>
    private Vector3 upButtonPositionL;
    private Vector3 leftButtonPositionL;
    private Vector3 rightButtonPositionL;
    private Vector3 upButtonPositionR;
    private Vector3 leftButtonPositionR;
    private Vector3 rightButtonPositionR;

    public UIGrid cardSkillsL;
    public UIGrid cardSkillsR;
    public GameObject cardSkillPrefab;
    [HideInInspector]
    public BattleCardSkill[] battleCardSkillsL;
    [HideInInspector]
    public BattleCardSkill[] battleCardSkillsR;
    public PlayerBloodFrame playerBloodL;
    public PlayerBloodFrame playerBloodR;

    public GameObject[] countDown;
    /// <summary>
    /// HideCountDown sets this to false; nothing in this class sets it to true.
    /// </summary>
    public bool isCountDownTime { get; set; }

    private PlayerAnimatorEvent playerAnimatorEventL;
    private PlayerAnimatorEvent playerAnimatorEventR;
    private PlayerPKAI playerAIL;
    private PlayerPKAI playerAIR;

    public UILabel showZDLL;//左边战斗力
    public UILabel showZDLR;//右边战斗力

    /// <summary>
    /// Count of filled equip slots 6..9 for each side, recomputed by every InitInfo call; it limits
    /// which card-skill entries RandomAddSkillPoint may charge.
    /// </summary>
    int cardSkillNumL = 0;
    int cardSkillNumR = 0;
    public GameObject Center;
    public GameObject rebackBt;
    public PlayerIconSetting myIcon;
    public PlayerIconSetting otherIcon;
    /// <summary>
    /// Toggled by MainMenu; it starts false, so Awake hides the Center menu.
    /// </summary>
    private bool activeCenter = false;

    public GameObject crossPKTeamL;
    public List<PlayerIconSetting> teamHeadL;
    public List<UITexture> teamHeadIconL;
    public List<UILabel> teamNameL;
    public List<GameObject> teamKilledL;

    public GameObject crossPKTeamR;
    public List<PlayerIconSetting> teamHeadR;
    public List<UITexture> teamHeadIconR;
    public List<UILabel> teamNameR;
    public List<GameObject> teamKilledR;

    /// <summary>
    /// Shown when battle power reaches 1,000,000, because the label then holds the value divided by
    /// 10000.
    /// </summary>
    public GameObject WanL;
    public GameObject WanR;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;

    void Awake() {
        instance = this;
        nengLiangDouL.SetActive(false);
        nengLiangDouR.SetActive(false);

        // The brackets are NGUI colour markup; "[-]" closes the colour tag.
        txtLabel1.text = "[FFFF9E]" + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
        txtLabel2.text = "[FFFF9E]" + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80753);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80754);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80755);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80755);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80366);

        foreach (GameObject go in countDown) {
            go.gameObject.SetActive(false);
        }
        // The four entries here line up with the four equip slots 6..9 that InitInfo reads card
        // skills from.
        battleCardSkillsL = new BattleCardSkill[4];
        for (int i = 0; i < 4; i++) {
            GameObject obj = Instantiate(cardSkillPrefab) as GameObject;
            if (obj != null) {
                battleCardSkillsL[i] = obj.GetComponent<BattleCardSkill>();
                cardSkillsL.AddChild(obj.transform);
                obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }
        // Reposition lays out the grid once all four children have been added.
        cardSkillsL.Reposition();

        battleCardSkillsR = new BattleCardSkill[4];
        for (int j = 0; j < 4; j++) {
            GameObject obj = Instantiate(cardSkillPrefab) as GameObject;
            if (obj != null) {
                battleCardSkillsR[j] = obj.GetComponent<BattleCardSkill>();
                cardSkillsR.AddChild(obj.transform);
                obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }
        cardSkillsR.Reposition();
        Center.SetActive(activeCenter);
        rebackBt.SetActive(false);

        if (ShowPanel.Inst) {
            ShowPanel.Inst.ShowPlayerBuffPanel(1);
        }
    }

    /// <summary>
    /// An initType of 0 initialises card skills for both sides, 1 only the left side and 2 only the
    /// right side. Icons, power labels, weapon buttons and team rows are refreshed in every case.
    /// Both objects need a PlayerPK whose EquipItems covers indices 6..10. If either player is
    /// null, nothing is changed.
    /// </summary>
    public void InitInfo(GameObject playerL, GameObject playerR, int initType = 0)  // initType 1: left, 2 : right
    {
        if (playerL == null || playerR == null)
            return;
        PlayerPK saveL = playerL.GetComponent<PlayerPK>();
        PlayerPK saveR = playerR.GetComponent<PlayerPK>();

        // Equip slot 10 supplies the head icon ID; -1 is passed when that slot is empty.
        if (saveL.EquipItems[10] != null) {
            myIcon.SetNeedShowIcon(saveL.EquipItems[10].ID, (ENUM_PROFESSION)saveL.playerSaveInfo.sex);
        }
        else {
            myIcon.SetNeedShowIcon(-1, (ENUM_PROFESSION)saveL.playerSaveInfo.sex);
        }

        if (saveR.EquipItems[10] != null) {
            otherIcon.SetNeedShowIcon(saveR.EquipItems[10].ID, (ENUM_PROFESSION)saveR.playerSaveInfo.sex);
        }
        else {
            otherIcon.SetNeedShowIcon(-1, (ENUM_PROFESSION)saveR.playerSaveInfo.sex);
        }

        // Values below one million show as they are, for example 999999. Larger values are divided
        // by 10000 and shown with the Wan marker, so 2,345,678 becomes 234.
        long zdlNumL = saveL.playerSaveInfo.battleinfo.battle_point;

        if (zdlNumL < 1000000) {
            WanL.SetActive(false);
            showZDLL.text = "[FFFF9E]" + zdlNumL.ToString() + "[-]";
        }
        else {
            WanL.SetActive(true);
            zdlNumL = zdlNumL / 10000;
            showZDLL.text = "[FFFF9E]" + ((int)zdlNumL).ToString() + "[-]";
        }

        long zdlNumR = saveR.playerSaveInfo.battleinfo.battle_point;
        if (zdlNumR < 1000000) {
            WanR.SetActive(false);
            showZDLR.text = "[FFFF9E]" + zdlNumR.ToString() + "[-]";
        }
        else {
            WanR.SetActive(true);
            zdlNumR = zdlNumR / 10000;
            showZDLR.text = "[FFFF9E]" + ((int)zdlNumR).ToString() + "[-]";
        }
        playerAnimatorEventL = playerL.GetComponent<PlayerAnimatorEvent>();
        playerAnimatorEventR = playerR.GetComponent<PlayerAnimatorEvent>();
        playerAIL = playerL.GetComponent<PlayerPKAI>();
        playerAIR = playerR.GetComponent<PlayerPKAI>();

        upButtonPositionL = daoButtonL.transform.localPosition;
        leftButtonPositionL = fuziButtonL.transform.localPosition;
        rightButtonPositionL = yusanButtonL.transform.localPosition;
        upButtonPositionR = daoButtonR.transform.localPosition;
        leftButtonPositionR = fuziButtonR.transform.localPosition;
        rightButtonPositionR = yusanButtonR.transform.localPosition;
        // For example, FUZI puts the fuzi button up, sends dao to the right slot and yusan to the
        // left slot. Weapon types not listed leave all three buttons untouched.
        switch (saveL.playerSaveInfo.weapontype) {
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
        default:
            break;
        }
        switch (saveR.playerSaveInfo.weapontype) {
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
            default:
            break;
        }
        // In cross-PK, each team member gets a row. The teamHead/teamName/teamKilled lists must
        // hold at least as many entries as the team lists, and roleSex must parse as an integer,
        // or int.Parse throws.
        if (PKSceneManager.instance != null && PKSceneManager.instance.SceneType == PKSceneType.CrossPK && CrossPKManage.instance != null) {
            {
                rebackBt.SetActive(false);
                crossPKTeamL.SetActive(true);
                crossPKTeamR.SetActive(true);

                int icon;
                MultiserverKofPlayerInfo temp;
                int gender;
                for (int i = 0; i < CrossPKManage.instance.myTeam.Count; i++) {
                    icon = -1;
                    temp = CrossPKManage.instance.myTeam[i];
                    gender = int.Parse(temp.roleSex);
                    for (int j = 0; j < temp.equipItems.Count; j++) {
                        // The first equip item with panelPos 10 supplies the member's icon; if no
                        // item matches, the icon stays -1.
                        if (temp.equipItems[j].panelPos == 10) {
                            icon = temp.equipItems[j].id;
                            break;
                        }
                    }
                    teamHeadL[i].SetNeedShowIcon(icon, (ENUM_PROFESSION)gender);
                    teamNameL[i].text = temp.roleName;
                    teamKilledL[i].SetActive(false);
                }
                for (int i = 0; i < CrossPKManage.instance.otherTeam.Count; i++) {
                    icon = -1;
                    temp = CrossPKManage.instance.otherTeam[i];
                    gender = int.Parse(temp.roleSex);
                    for (int j = 0; j < temp.equipItems.Count; j++) {
                        if (temp.equipItems[j].panelPos == 10) {
                            icon = temp.equipItems[j].id;
                            break;
                        }
                    }

                    teamHeadR[i].SetNeedShowIcon(icon, (ENUM_PROFESSION)gender);
                    teamNameR[i].text = temp.roleName;
                    teamKilledR[i].SetActive(false);
                }
            }

        }
        else {
            crossPKTeamL.SetActive(false);
            crossPKTeamR.SetActive(false);
        }
        Show();

        // Random.Range with int arguments excludes the maximum, so the talk IDs picked are
        // 187..197 or 473..481.
        if (PKSceneManager.instance != null) {
            switch (PKSceneManager.instance.SceneType) {
                case PKSceneType.PK:
                case PKSceneType.CrossRank:
                case PKSceneType.VieWeapon:
                base.StartCoroutine(PlayerPkTalk());
                break;
                case PKSceneType.CrossPK:
                base.StartCoroutine(PlayerCrossPkTalk());
                break;
                default:
                break;
            }
        }
        cardSkillNumL = 0;
        cardSkillNumR = 0;
        // Counts filled card slots 6..9. The loops below fill UI entries from the front, so
        // entries 0..count-1 are the filled ones.
        for (int i = 6; i < 10; i++) {
            if (saveL.EquipItems[i] != null)
                cardSkillNumL++;
            if (saveR.EquipItems[i] != null)
                cardSkillNumR++;
        }

        // The index is shared across the foreach, so each UI entry takes the next equip slot that
        // initialises. For example, with slot 6 empty, 7 and 8 usable and 9 empty: entry 0 skips
        // index 0 and takes 1, entry 1 takes 2, entry 2 runs index past 3 and is hidden, and entry
        // 3 starts at 5 and is hidden.
        int index = 0;
        BaseItem temp_item = null;
        if (initType != 2) {
            // The anger callbacks are cleared before the card-skill entries are initialised again.
            playerAnimatorEventL.OnAttackAnger0 = null;
            playerAnimatorEventL.OnAttackAnger1 = null;
            playerAnimatorEventL.OnAttackAnger2 = null;
            playerAnimatorEventL.OnAttackAnger3 = null;
            foreach (BattleCardSkill temp in battleCardSkillsL) {
                if (temp != null) {
                    while (index < 4) {
                        if (temp != null) {
                            temp_item = saveL.EquipItems[6 + index];
                            // A slot that is empty, or whose Init returns false, is skipped and
                            // the next index is tried. The last Init argument is false for the
                            // left side and true for the right side.
                            if (temp_item != null && temp.Init(saveL.playerSaveInfo, temp_item.itemSaveInfo, false, false)) {
                                temp.UseCardSkill = playerAIL.UseCardSkill;
                                temp.gameObject.SetActive(true);
                                break;
                            }
                            else {
                                index++;
                            }
                        }
                    }
                    // Once the equip slots run out, the remaining UI entries are hidden.
                    if (index >= 4) {
                        temp.gameObject.SetActive(false);
                    }
                    index++;
                }
            }
            // Hit callbacks go to CrossPKController during cross-PK and to PKController otherwise.
            if (PKSceneManager.instance.SceneType == PKSceneType.CrossPK && CrossPKController.instance != null) {
                playerAnimatorEventL.AfterBuildBullet = CrossPKController.instance.AfterPlayerHitL;
            }
            else if (PKController.instance != null) {
                playerAnimatorEventL.AfterBuildBullet = PKController.instance.AfterPlayerHitL;
            }
        }

        index = 0;
        temp_item = null;
        if (initType != 1) {
            playerAnimatorEventR.OnAttackAnger0 = null;
            playerAnimatorEventR.OnAttackAnger1 = null;
            playerAnimatorEventR.OnAttackAnger2 = null;
            playerAnimatorEventR.OnAttackAnger3 = null;
            foreach (BattleCardSkill temp in battleCardSkillsR) {
                if (temp != null) {
                    while (index < 4) {
                        if (temp != null) {
                            temp_item = saveR.EquipItems[6 + index];
                            if (temp_item != null && temp.Init(saveR.playerSaveInfo, temp_item.itemSaveInfo, false, true)) {
                                temp.UseCardSkill = playerAIR.UseCardSkill;
                                temp.gameObject.SetActive(true);
                                break;
                            }
                            else {
                                index++;
                            }
                        }
                    }
                    if (index >= 4) {
                        temp.gameObject.SetActive(false);
                    }
                    index++;
                }
            }
            if (PKSceneManager.instance.SceneType == PKSceneType.CrossPK && CrossPKController.instance != null) {
                playerAnimatorEventR.AfterBuildBullet = CrossPKController.instance.AfterPlayerHitR;
            }
            else if (PKController.instance != null) {
                playerAnimatorEventR.AfterBuildBullet = PKController.instance.AfterPlayerHitR;
            }
        }
        // Each blood frame is bound to that side's PlayerPK.
        playerBloodL.person = saveL;
        playerBloodR.person = saveR;
    }

    /// <summary>
    /// Marks the first index members as killed by blackening their icon and showing the killed
    /// marker; index 2, for example, marks members 0 and 1. Members are never unmarked here, and
    /// teamHeadIconL must be at least as long as teamKilledL.
    /// </summary>
    public void SetTeamKilledL(int index) {
        for (int i = 0; i < teamKilledL.Count; i++) {
            if (i < index) {
                teamHeadIconL[i].color = Color.black;
                teamKilledL[i].SetActive(true);
            }
        }
    }

    public void SetTeamKilledR(int index) {
        for (int i = 0; i < teamKilledR.Count; i++) {
            if (i < index) {
                teamHeadIconR[i].color = Color.black;
                teamKilledR[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Calls FailClear on every card-skill entry of both sides.
    /// </summary>
    public void CloseSkillEffect() {
        foreach (BattleCardSkill temp in battleCardSkillsL) {
            temp.FailClear();
        }
        foreach (BattleCardSkill temp in battleCardSkillsR) {
            temp.FailClear();
        }
    }

    /// <summary>
    /// Each call increments attackTimes, and only every third call gets past the first check. Above
    /// 1200 the counter resets: at 1203 it becomes 0, and the "&gt;= 12" test then stops the
    /// all-slot bonus. On multiples of 12, every filled slot gains 12. A random filled slot then
    /// gains 12 more, so on those calls one slot gains twice.
    /// </summary>
    public void RandomAddSkillPointL(int rate) {
        playerAnimatorEventL.attackTimes++;
        if ((playerAnimatorEventL.attackTimes % 3) != 0) {
            return;
        }
        if (playerAnimatorEventL.attackTimes > 1200)
            playerAnimatorEventL.attackTimes = 0;
        if (cardSkillNumL < 1)
            return;
        if (playerAnimatorEventL.attackTimes % 12 == 0 && playerAnimatorEventL.attackTimes >= 12) {
            for (int i = 0; i < cardSkillNumL; i++) {
                battleCardSkillsL[i].OnAttackAnger(12);
            }
        }
        // Random.Range over ints excludes the maximum, so index falls in 0..cardSkillNumL-1, and
        // the guard above keeps this range from being empty.
        int index = UnityEngine.Random.Range(0, cardSkillNumL);
        if (index == 0) {
            if (battleCardSkillsL[0] != null)
                battleCardSkillsL[0].OnAttackAnger(12);
        }
        else if (index == 1) {
            if (battleCardSkillsL[1] != null)
                battleCardSkillsL[1].OnAttackAnger(12);
        }
        else if (index == 2) {
            if (battleCardSkillsL[2] != null)
                battleCardSkillsL[2].OnAttackAnger(12);
        }
        else if (index == 3) {
            if (battleCardSkillsL[3] != null)
                battleCardSkillsL[3].OnAttackAnger(12);
        }
    }

    /// <summary>
    /// Same counting as the left side, using the right side's counter, slot count and entries.
    /// </summary>
    public void RandomAddSkillPointR(int rate) {
        playerAnimatorEventR.attackTimes++;
        if ((playerAnimatorEventR.attackTimes % 3) != 0) {
            return;
        }
        if (playerAnimatorEventR.attackTimes > 1200)
            playerAnimatorEventR.attackTimes = 0;
        if (cardSkillNumR < 1)
            return;
        if (playerAnimatorEventR.attackTimes % 12 == 0 && playerAnimatorEventR.attackTimes >= 12) {
            for (int i = 0; i < cardSkillNumR; i++) {
                battleCardSkillsR[i].OnAttackAnger(12);
            }
        }
        int index = UnityEngine.Random.Range(0, cardSkillNumR);
        if (index == 0) {
            battleCardSkillsR[0].OnAttackAnger(12);
        }
        else if (index == 1) {
            battleCardSkillsR[1].OnAttackAnger(12);
        }
        else if (index == 2) {
            battleCardSkillsR[2].OnAttackAnger(12);
        }
        else if (index == 3) {
            battleCardSkillsR[3].OnAttackAnger(12);
        }
    }

    /// <summary>
    /// Shows the return button outside cross-PK and starts HideCountDown, which clears the final
    /// countdown object and isCountDownTime.
    /// </summary>
    public void StartCountDown() {
        if (PKSceneManager.instance != null && PKSceneManager.instance.SceneType != PKSceneType.CrossPK) {
            rebackBt.SetActive(true);
        }
        base.StartCoroutine(HideCountDown());
    }
    /// <summary>
    /// Each delay is measured from when the coroutine starts. If all of them start together, object
    /// [2] appears at 0.5s, [1] replaces it at 1.5s and [0] replaces that at 2.5s.
    /// </summary>
    IEnumerator DelayCountDown3() {
        yield return new WaitForSeconds(0.5f);
        countDown[2].gameObject.SetActive(true);
    }

    IEnumerator DelayCountDown2() {
        yield return new WaitForSeconds(1.5f);
        countDown[2].gameObject.SetActive(false);
        countDown[1].gameObject.SetActive(true);
    }

    IEnumerator DelayCountDown1() {
        yield return new WaitForSeconds(2.5f);
        countDown[1].gameObject.SetActive(false);
        countDown[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Swaps countdown object [0] for [3] and shows the return button outside cross-PK.
    /// </summary>
    IEnumerator DelayCountDownFight() {
        yield return new WaitForSeconds(0f);
        countDown[0].gameObject.SetActive(false);
        countDown[3].gameObject.SetActive(true);
        if (PKSceneManager.instance != null && PKSceneManager.instance.SceneType != PKSceneType.CrossPK) {
            rebackBt.SetActive(true);
        }
    }

    /// <summary>
    /// Even a zero-second WaitForSeconds delays this to a later frame.
    /// </summary>
    IEnumerator HideCountDown() {
        yield return new WaitForSeconds(0f);
        countDown[3].gameObject.SetActive(false);
        isCountDownTime = false;
    }

    /// <summary>
    /// Opening the menu pauses the game with timeScale 0. Closing it restores 1 only when the scale
    /// is below 0.1, so a scale such as 0.5 set elsewhere is left unchanged.
    /// </summary>
    public void MainMenu() {
        activeCenter = !activeCenter;

        Center.SetActive(activeCenter);
        if (activeCenter) {
            Time.timeScale = 0f;
        }
        else {
            if (Time.timeScale < 0.1f)
                Time.timeScale = 1f;
        }
    }
    /// <summary>
    /// Ends the match through the active controller's TimeOver, then restores normal time and hides
    /// the menu.
    /// </summary>
    public void Reback() {
        if (PKSceneManager.instance.SceneType == PKSceneType.CrossPK && CrossPKController.instance != null) {
            CrossPKController.instance.TimeOver();
        }
        else if (PKController.instance != null) {
            PKController.instance.TimeOver();
        }
        Time.timeScale = 1f;
        Center.SetActive(false);
    }
    /// <summary>
    /// Picks a random talk ID and starts it on NewSceneTalkPanel, but only when SceneTalkManager
    /// exists.
    /// </summary>
    IEnumerator PlayerPkTalk() {
        if (SceneTalkManager.instance != null) {
            base.StartCoroutine(NewSceneTalkPanel.instance.StartTalk(Random.Range(187, 198), true));
        }
        yield return null;
    }

    IEnumerator PlayerCrossPkTalk() {
        if (SceneTalkManager.instance != null) {
            base.StartCoroutine(NewSceneTalkPanel.instance.StartTalk(Random.Range(473, 482), true));
        }
        yield return null;
    }

    /// <summary>
    /// Passes CancelSeal to every non-null card-skill entry on both sides.
    /// </summary>
    public void CancelSeal() {
        for (int i = 0; i < battleCardSkillsL.Length; i++) {
            if (battleCardSkillsL[i] != null) {
                battleCardSkillsL[i].CancelSeal();
            }
        }
        for (int i = 0; i < battleCardSkillsR.Length; i++) {
            if (battleCardSkillsR[i] != null) {
                battleCardSkillsR[i].CancelSeal();
            }
        }
    }
}
