/*
 * Runs a cross-server team battle in which two teams from CrossPKManage fight one pair at a time
 * on two fixed spawn points. Start spawns the first member of each side and starts InitPanelInfo,
 * which waits for JjcBattlePanel and then runs StartFight to unpause both AIs. Update watches for
 * a death and records the kill. It then either spawns the loser's next member through
 * SetNextFightL or SetNextFightR, which heal the survivor first, or sends the end message once a
 * side has no members left. The server reply fills the reward list and opens the result panel, or
 * returns to the capital on an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages; 

public class CrossPKController : MonoBehaviour
{
    /// <summary>
    /// Chosen per fighter by roleSex: playerPrefab when roleSex is "0", playerPrefabNv for any
    /// other value.
    /// </summary>
    public GameObject playerPrefab;
    public GameObject playerPrefabNv;
    
    public  Transform playerOnePos;
    public Transform playerTwoPos;

    /// <summary>
    /// Starting skill-point rate, copied into skillPointRateL and skillPointRateR in Start; those
    /// copies, not this field, are passed to JjcBattlePanel on each hit.
    /// </summary>
    public int skillPointRate = 100;

    /// <summary>
    /// Assigned in Awake, so a second controller in the scene would replace the first.
    /// </summary>
    public static CrossPKController instance;

    //本次出场我方 和对方次数 
    List<int> teamKillNumL = new List<int>();
    /// <summary>
    /// Each list holds one slot per team member, filled with zeros in Start and indexed by that
    /// member's position in teamL or teamR, so a member's kills and damage stay recorded after it
    /// is replaced.
    /// </summary>
    List<long> teamDamageL = new List<long>();
    List<int> teamKillNumR = new List<int>();
    List<long> teamDamageR = new List<long>();

    /// <summary>
    /// Filled from CrossPKManage in Start; currentIndexL and currentIndexR point at the fighter
    /// each team has in the arena.
    /// </summary>
    List<MultiserverKofPlayerInfo> teamL = new List<MultiserverKofPlayerInfo>();
    List<MultiserverKofPlayerInfo> teamR = new List<MultiserverKofPlayerInfo>();
    private int skillPointRateL = 0;
    private int skillPointRateR = 0;

    /// <summary>
    /// The live fighter objects. The loser's object is destroyed and recreated for its next member,
    /// while the winner's object and components are kept for the next round.
    /// </summary>
    private GameObject playerPKL;
    private GameObject playerPKR;

    PlayerPK pkPersonL;
    PlayerPK pkPersonR;

    PlayerPKAIState pkStateL;
    PlayerPKAIState pkStateR;

    PlayerPKAI pkAIL;
    PlayerPKAI pkAIR;

    NameAndHP nameAndHPL;
    NameAndHP nameAndHPR;

    TitleIcon titleIconL;
    TitleIcon titleIconR;

    /// <summary>
    /// Index of each team's current fighter, which also equals how many of that team's members have
    /// been defeated; it reaches the team's Count only when the side has lost everyone.
    /// </summary>
    int currentIndexL = 0;
    int currentIndexR = 0;
    /// <summary>
    /// Set when a round ends so Update stops checking deaths and casting skills until StartFight
    /// clears it for the next round; also set when the manager is missing so Update never runs its
    /// body.
    /// </summary>
    bool haveDone = false;

    /// <summary>
    /// Copied from the server reply in OnEndMultiserverKofMsgReply and passed to the result panel.
    /// </summary>
    public int isVictory = 0;
    public float[] fixHPPer;
    public int[] fixSkillRate;
    public float[] fixDamage;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Without the manager there are no teams to fight, so the scene returns to the capital and
        // haveDone keeps Update idle.
        if (CrossPKManage.instance == null)
        {
            Debug.LogError("跨服PK场景管理器丢失！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            haveDone = true;
            return;
        }

        // Both teams need at least one member, since element 0 of each is read below without a
        // check.
        teamL = CrossPKManage.instance.myTeam;
        teamR = CrossPKManage.instance.otherTeam;
        for (int l = 0; l < teamL.Count; l++)
        {
            teamKillNumL.Add(0);
            teamDamageL.Add(0);
        }
        for (int r = 0; r < teamR.Count; r++)
        {
            teamKillNumR.Add(0);
            teamDamageR.Add(0);
        }

        currentIndexL = 0;
        currentIndexR = 0;
        haveDone = false;
        skillPointRateL = skillPointRate;
        skillPointRateR = skillPointRate;

        // Two HUD copies are made from each prefab, one per side; if a prefab fails to load, the
        // matching fields stay null and InitPKPlayer skips that HUD.
        GameObject nameAndHPPre = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;
        if (nameAndHPPre != null)
        {
            GameObject nameAndHPObj1 = NGUITools.AddChild(HUDRoot.go, nameAndHPPre);
            nameAndHPL = nameAndHPObj1.GetComponent<NameAndHP>();

            GameObject nameAndHPObj2 = NGUITools.AddChild(HUDRoot.go, nameAndHPPre);
            nameAndHPR = nameAndHPObj2.GetComponent<NameAndHP>();
        }

        GameObject titleIconPre = Resources.Load("Prefabs/UI/PKTitleIcon") as GameObject;
        if (titleIconPre != null)
        {
            GameObject titleIconObj1 = NGUITools.AddChild(HUDRoot.go, titleIconPre);
            titleIconL = titleIconObj1.GetComponent<TitleIcon>();

            GameObject titleIconObj2 = NGUITools.AddChild(HUDRoot.go, titleIconPre);
            titleIconR = titleIconObj2.GetComponent<TitleIcon>();
        }

        //生成战斗角色
        if(teamL[currentIndexL].roleSex == "0")
        {
            playerPKL = Instantiate(playerPrefab) as GameObject;
        }
        else
        {
            playerPKL = Instantiate(playerPrefabNv) as GameObject;
        }
        if (teamR[currentIndexR].roleSex == "0")
        {
            playerPKR = Instantiate(playerPrefab) as GameObject;
        }
        else
        {
            playerPKR = Instantiate(playerPrefabNv) as GameObject;
        }
        // Each check below leaves for the capital and stops setup before anything later is wired
        // up.
        if (playerPKL == null || playerPKR == null)
        {
            Debug.LogError("生成PK角色失败！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        //角色脚本
        pkPersonL = playerPKL.GetComponent<PlayerPK>();
        pkPersonR = playerPKR.GetComponent<PlayerPK>();
        if (pkPersonL == null || pkPersonR == null)
        {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        //PK角色的状态脚本
        pkStateL = playerPKL.GetComponent<PlayerPKAIState>();
        pkStateR = playerPKR.GetComponent<PlayerPKAIState>();
        if (pkStateL == null || pkStateR == null)
        {
            Debug.LogError("PK角色缺少State脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        //PK角色的AI脚本
        pkAIL = playerPKL.GetComponent<PlayerPKAI>();
        pkAIR = playerPKR.GetComponent<PlayerPKAI>();
        if (pkAIL == null || pkAIR == null)
        {
            Debug.LogError("PK角色缺少AI脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        InitPKPlayer(teamL[currentIndexL], playerPKL, "PlayerPKOne", pkPersonL, nameAndHPL, pkStateL, titleIconL);
        InitPKPlayer(teamR[currentIndexR], playerPKR, "PlayerPKTwo", pkPersonR, nameAndHPR, pkStateR, titleIconR);

        //到指定位置
        playerPKL.transform.position = playerOnePos.position;
        playerPKL.transform.rotation = playerOnePos.rotation;
        playerPKR.transform.position = playerTwoPos.position;
        playerPKR.transform.rotation = playerTwoPos.rotation;
        // Camera shake is turned off only for the right fighter.
        pkAIR.isShakeCamera = false;
        // Each AI targets the other fighter while lockTarget is its own spawn point; both stay
        // paused until StartFight.
        pkAIL.SetCurrentTarget(playerPKR, true);
        pkAIR.SetCurrentTarget(playerPKL, true);
        pkAIL.lockTarget = playerOnePos.gameObject;
        pkAIR.lockTarget = playerTwoPos.gameObject;
        pkAIL.Paused = true;
        pkAIR.Paused = true;
        // The callbacks are crossed: the left AI's reports are credited to the right team's
        // current member and the right AI's to the left team's.
        pkAIL.OnCrossPKDamage = AddTeamDamageL;
        pkAIR.OnCrossPKDamage = AddTeamDamageR;

        // initType 0 marks the opening round; SetNextFightL and SetNextFightR pass 1 and 2.
        StartCoroutine(InitPanelInfo(playerPKL, playerPKR,0));

        // The reply handler is registered here, before Update can reach SendEndMultiserverKofMsg.
        NetworkManager.Instance.endMultiserverKofMsg.OnTRCallBack = OnEndMultiserverKofMsgReply;
    }

    /// <summary>
    /// Configures a freshly spawned fighter from its server info: character script, tag, fashion
    /// model, name and HP bar, title icon, then weapon state. Used by Start and by both
    /// SetNextFight coroutines.
    /// </summary>
    private void InitPKPlayer(MultiserverKofPlayerInfo playerInfo,GameObject playerPK,string playerTag,PlayerPK pkPerson,NameAndHP nameAndHP,PlayerPKAIState pkState,TitleIcon titleIcon)
    {
        pkPerson.Init(playerInfo);

        playerPK.tag = playerTag;

        int fashionId = -1;

        int profession = -1;
        // roleSex must hold an integer string, or int.Parse throws a FormatException; the prefab
        // choice treats only "0" specially.
        profession = int.Parse(playerInfo.roleSex);

        // Only the first fashion-slot item counts; with none, fashionId stays -1 and the check
        // below skips loading a shape.
        for (int j = 0; j < playerInfo.equipItems.Count; j++)
        {
            if (playerInfo.equipItems[j].panelPos == eEquipPos.equip_fashion)
            {
                fashionId = playerInfo.equipItems[j].id;
                break;
            }
        }
        if (fashionId > 0)
        {
            playerPK.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)profession, fashionId);
        }

        if (nameAndHP != null)
        {
            nameAndHP.InitInfo(playerPK.transform, pkPerson.playerSaveInfo.name, 2.0f, false, 1.0f, 0.6235f, 0.6039f, 20);
        }

        if (titleIcon != null)
        {
            // Only the first equipped title is shown; an empty list leaves the icon uninitialised.
            List<int> titleEquipList = pkPerson.playerSaveInfo.titleEquipList;
            if (titleEquipList.Count > 0)
            {
                TitleAttrData equipTd = DataTableManager.Instance.GetTitleAttrDataID(titleEquipList[0]);//称号
                titleIcon.InitInfo(playerPK.transform, equipTd, 2.0f, false, 20);
            }
        }

        //切换到空手状态
        pkState.ChangeWeapon();
    }

    /// <summary>
    /// Publishes the current pair's name, profession and fashion id to Player.Instance, then
    /// initialises the panel and starts the round through StartFight. The killed counts given to
    /// the panel are the current indexes, that is, how many members each side has lost.
    /// </summary>
    IEnumerator InitPanelInfo(GameObject PKL, GameObject PKR, int initType)
    {
        Player.Instance.TalkerNameL = teamL[currentIndexL].roleName;
        Player.Instance.TalkerProL = int.Parse(teamL[currentIndexL].roleSex);
        // -1 means no fashion item, the same default InitPKPlayer uses.
        Player.Instance.TalkerFashionL = -1;
        for (int j = 0; j < teamL[currentIndexL].equipItems.Count; j++)
        {
            if (teamL[currentIndexL].equipItems[j].panelPos == eEquipPos.equip_fashion)
            {
                Player.Instance.TalkerFashionL = teamL[currentIndexL].equipItems[j].id;
                break;
            }
        }

        Player.Instance.TalkerNameR = teamR[currentIndexR].roleName;
        Player.Instance.TalkerProR = int.Parse(teamR[currentIndexR].roleSex);
        Player.Instance.TalkerFashionR = -1;
        for (int j = 0; j < teamR[currentIndexR].equipItems.Count; j++)
        {
            if (teamR[currentIndexR].equipItems[j].panelPos == eEquipPos.equip_fashion)
            {
                Player.Instance.TalkerFashionR = teamR[currentIndexR].equipItems[j].id;
                break;
            }
        }

        // Polls every 0.1 s instead of failing, so the round does not start until the panel
        // exists.
        while (JjcBattlePanel.instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        JjcBattlePanel.instance.InitInfo(PKL, PKR, initType);
        JjcBattlePanel.instance.SetTeamKilledL(currentIndexL);
        JjcBattlePanel.instance.SetTeamKilledR(currentIndexR);
        JjcBattlePanel.instance.CancelSeal();
        JjcBattlePanel.instance.StartCountDown();
        StartCoroutine(StartFight());
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    IEnumerator StartFight()
    {
        // WaitForSeconds(0) still defers the rest to a later frame, after the panel's countdown
        // has started.
        yield return new WaitForSeconds(0);
        if (ObjectPool.instance != null)
        {
            // Clears projectiles and effects left over from the previous round.
            ObjectPool.instance.UnActiveBullet();
            ObjectPool.instance.UnActiveBulletEffect();
        }

        TimePanel.instance.InitTimePanel(60, 8);

        // Also removes the invulnerability Update gave the previous round's winner.
        pkAIL.SetGod(false);
        pkAIR.SetGod(false);

        pkAIL.ClearSlowFrost();
        pkAIR.ClearSlowFrost();

        pkAIL.Locked = false;
        pkAIR.Locked = false;
        pkAIL.Paused = false;
        pkAIR.Paused = false;

        // Clearing haveDone last re-arms the death check in Update only once both fighters are
        // live.
        haveDone = false;
    }

    public void UnLockPlayer()
    {
        pkAIL.UnLockPlayer();
        pkAIR.UnLockPlayer();
    }

    public void AfterPlayerHitL()
    {
        if (JjcBattlePanel.instance != null)
        {
            JjcBattlePanel.instance.RandomAddSkillPointL(skillPointRateL);
        }
    }

    public void AfterPlayerHitR()
    {
        if (JjcBattlePanel.instance != null)
        {
            JjcBattlePanel.instance.RandomAddSkillPointR(skillPointRateR);
        }
    }

    /// <summary>
    /// Ends a timed-out round by calling DeathNow on the left fighter's AI only; the right fighter
    /// is not killed here, whatever the HP totals.
    /// </summary>
    public void TimeOver()
    {
        pkAIL.DeathNow();
    }

    /// <summary>
    /// Last auto-skill time per side in DateTime ticks (100 ns units); Update requires 5,000,000
    /// ticks, 0.5 s, between two skills of one side. Both start when the controller is created, so
    /// no skill fires in its first half second.
    /// </summary>
    long skillTickL = System.DateTime.Now.Ticks;
    long skillTickR = System.DateTime.Now.Ticks;
    /// <summary>
    /// Each frame, ends the round when either fighter is dead; otherwise lets each side auto-cast
    /// at most one ready card skill.
    /// </summary>
    void Update()
    {
        //退出处理
        if (haveDone) return;

        // Left is checked first, so if both fighters die in the same frame the round counts as the
        // left side's loss.
        if (pkPersonL.Death || pkPersonR.Death)
        {          
            JjcBattlePanel.instance.rebackBt.SetActive(false);
            TimePanel.instance.StopTime();
            // Set before branching so the round end is processed only once.
            haveDone = true;

            if (pkPersonL.Death)
            {
                // The winner's kill goes to its current slot and it is made invulnerable while the
                // replacement is set up. Example: teamL has 3 members and currentIndexL goes from
                // 2 to 3, which equals Count, so the match ends with 0.
                teamKillNumR[currentIndexR]++;
                pkAIR.SetGod(true);
                currentIndexL++;
                if(currentIndexL >= teamL.Count)
                {
                    SendEndMultiserverKofMsg(0);
                }
                else
                {
                    StartCoroutine(SetNextFightL());
                }
            }
            else
            {
                teamKillNumL[currentIndexL]++;
                pkAIL.SetGod(true);
                currentIndexR++;
                if (currentIndexR >= teamR.Count)
                {
                    // 1 means the left side won; currentIndexR now equals teamR.Count.
                    SendEndMultiserverKofMsg(1);
                }
                else
                {
                    StartCoroutine(SetNextFightR());
                }
            }
            return;
        }

        if (JjcBattlePanel.instance == null) return;

        // No skills are cast during the panel's countdown.
        if (JjcBattlePanel.instance.isCountDownTime) return;

        //必杀只会有一个 如同时技能普通战斗一样
        for (int i = 0; i < JjcBattlePanel.instance.battleCardSkillsL.Length; i++)
        {
            BattleCardSkill skill = JjcBattlePanel.instance.battleCardSkillsL[i];

            if (skill != null && skill.CanUse())
            {
                // The first usable, unsealed skill is cast; if 0.5 s has not passed, no later
                // skill in the loop can pass either, since they share the same timer.
                if(System.DateTime.Now.Ticks - skillTickL >= 5000000 && !skill.isSeal)
                {
                    skill.UseSkill();
                    skillTickL = System.DateTime.Now.Ticks;
                    break;
                }
            }
        }

        for (int i = 0; i < JjcBattlePanel.instance.battleCardSkillsR.Length; i++)
        {
            BattleCardSkill skill = JjcBattlePanel.instance.battleCardSkillsR[i];

            if (skill != null && skill.CanUse())
            {
                if (System.DateTime.Now.Ticks - skillTickR >= 5000000 && !skill.isSeal)
                {
                    skill.UseSkill();
                    skillTickR = System.DateTime.Now.Ticks;
                    break;
                }
            }
        }
    }

    //轮数表示输出
    private void AddTeamDamageL(long damage)
    {
        // Bound to the left AI's damage callback but credits the right team's current member; once
        // currentIndexR reaches teamDamageR.Count the amount is dropped.
        if (currentIndexR < teamDamageR.Count)
        {
            teamDamageR[currentIndexR]+= damage;
        }
    }

    //轮数表示输出
    private void AddTeamDamageR(long damage)
    {
        // Bound to the right AI's callback and credits the left team's current member; amounts
        // after the left team is exhausted are dropped.
        if (currentIndexL < teamDamageL.Count)
        {
            teamDamageL[currentIndexL] += damage;
        }
    }

    /// <summary>
    /// Replaces a defeated left fighter: heals the surviving right fighter, rebuilds the left one
    /// for teamL[currentIndexL], resets both to their spawn points and starts the next round with
    /// initType 1.
    /// </summary>
    IEnumerator SetNextFightL()
    {
        // Waits for the whole heal coroutine, about 3 s, before the loser is removed.
        yield return StartCoroutine(AddPersonRHP());
        // DestroyImmediate removes the object at once, before playerPKL is reassigned in the same
        // frame.
        DestroyImmediate(playerPKL);

        //生成战斗角色
        if (teamL[currentIndexL].roleSex == "0")
        {
            playerPKL = Instantiate(playerPrefab) as GameObject;
        }
        else
        {
            playerPKL = Instantiate(playerPrefabNv) as GameObject;
        }
        if (playerPKL == null)
        {
            Debug.LogError("生成PK角色失败！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //角色脚本
        pkPersonL = playerPKL.GetComponent<PlayerPK>();
        if (pkPersonL == null)
        {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //PK角色的状态脚本
        pkStateL = playerPKL.GetComponent<PlayerPKAIState>();
        if (pkStateL == null)
        {
            Debug.LogError("PK角色缺少State脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //PK角色的AI脚本
        pkAIL = playerPKL.GetComponent<PlayerPKAI>();
        if (pkAIL == null)
        {
            Debug.LogError("PK角色缺少AI脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        InitPKPlayer(teamL[currentIndexL], playerPKL, "PlayerPKOne", pkPersonL, nameAndHPL, pkStateL, titleIconL);

        //到指定位置
        playerPKL.transform.position = playerOnePos.position;
        playerPKL.transform.rotation = playerOnePos.rotation;
        // The surviving right fighter is also moved back to its spawn point.
        playerPKR.transform.position = playerTwoPos.position;
        playerPKR.transform.rotation = playerTwoPos.rotation;
        pkAIR.isShakeCamera = false;
        pkAIL.SetCurrentTarget(playerPKR, true);
        // The survivor is retargeted because its old target object was destroyed.
        pkAIR.SetCurrentTarget(playerPKL, true);
        pkAIL.lockTarget = playerOnePos.gameObject;
        pkAIR.lockTarget = playerTwoPos.gameObject;
        pkAIL.Paused = true;
        pkAIR.Paused = true;
        // Only the new left AI needs its damage callback; the right AI keeps the one set earlier.
        pkAIL.OnCrossPKDamage = AddTeamDamageL;
        pkAIL.ResetAni();
        pkAIR.ResetAni();

        // Buffs on both fighters are cleared so none carry into the next round.
        pkPersonL.ClearBuff();
        pkPersonR.ClearBuff();

        StartCoroutine(InitPanelInfo(playerPKL, playerPKR, 1));
    }

    /// <summary>
    /// Mirror of SetNextFightL for a defeated right fighter: heals the left survivor, rebuilds the
    /// right fighter, rehooks only the right damage callback and passes initType 2.
    /// </summary>
    IEnumerator SetNextFightR()
    {
        yield return StartCoroutine(AddPersonLHP());
        DestroyImmediate(playerPKR);

        //生成战斗角色
        if (teamR[currentIndexR].roleSex == "0")
        {
            playerPKR = Instantiate(playerPrefab) as GameObject;
        }
        else
        {
            playerPKR = Instantiate(playerPrefabNv) as GameObject;
        }
        if (playerPKR == null)
        {
            Debug.LogError("生成PK角色失败！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //角色脚本
        pkPersonR = playerPKR.GetComponent<PlayerPK>();
        if (pkPersonR == null)
        {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //PK角色的状态脚本
        pkStateR = playerPKR.GetComponent<PlayerPKAIState>();
        if (pkStateR == null)
        {
            Debug.LogError("PK角色缺少State脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        //PK角色的AI脚本
        pkAIR = playerPKR.GetComponent<PlayerPKAI>();
        if (pkAIR == null)
        {
            Debug.LogError("PK角色缺少AI脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }

        InitPKPlayer(teamR[currentIndexR], playerPKR, "PlayerPKTwo", pkPersonR, nameAndHPR, pkStateR, titleIconR);

        //到指定位置
        playerPKL.transform.position = playerOnePos.position;
        playerPKL.transform.rotation = playerOnePos.rotation;
        playerPKR.transform.position = playerTwoPos.position;
        playerPKR.transform.rotation = playerTwoPos.rotation;
        pkAIR.isShakeCamera = false;
        pkAIL.SetCurrentTarget(playerPKR, true);
        pkAIR.SetCurrentTarget(playerPKL, true);
        pkAIL.lockTarget = playerOnePos.gameObject;
        pkAIR.lockTarget = playerTwoPos.gameObject;
        pkAIL.Paused = true;
        pkAIR.Paused = true;
        pkAIR.OnCrossPKDamage = AddTeamDamageR;
        pkAIL.ResetAni();
        pkAIR.ResetAni();

        pkPersonL.ClearBuff();
        pkPersonR.ClearBuff();

        StartCoroutine(InitPanelInfo(playerPKL, playerPKR, 2));
    }

    /// <summary>
    /// IsSuessce is 1 when the right team was exhausted and 0 when the left was.
    /// </summary>
    public void SendEndMultiserverKofMsg(int IsSuessce)
    {
        EndMultiserverKofMsg req = new EndMultiserverKofMsg();
        req.isVictory = IsSuessce;
        if (CrossPKManage.instance != null)
        {
            req.token = CrossPKManage.instance.Token;
        }
        else
        {
            // Token 0 is sent when the manager is gone.
            req.token = 0;
        }
        // playerKillNum is the kill count of the first teamL entry whose roleMongoId matches the
        // local player; if none matches, the field keeps its default.
        for(int i=0;i<teamL.Count;i++)
        {
            if(teamL[i].roleMongoId == Player.Instance.MongodbID)
            {
                req.playerKillNum = teamKillNumL[i];
                break;
            }
        }
        // currentIndexR counts defeated opponents. Example: against 3 opponents a win sends 3, and
        // a loss after knocking out one sends 1.
        req.teamKillNum = currentIndexR;

        NetworkManager.Instance.endMultiserverKofMsg.SendMessage(req);
    }

    /// <summary>
    /// Rebuilt for every successful reply and passed to the result panel.
    /// </summary>
    List<BaseItem> myItems = new List<BaseItem>();
    /// <summary>
    /// On "ok", fills myItems with a Kof-point entry for any rise in points and one entry per award
    /// item whose inventory count actually rose, then opens the result panel after a delay. Any
    /// other result returns to the capital after 1 s, with a notice for the known error codes.
    /// </summary>
    public void OnEndMultiserverKofMsgReply(EndMultiserverKofMsgReply reply)
    {
        if (reply.result == "ok")
        {
            isVictory = reply.isVictory;
            // The difference is taken before KofPoint is overwritten. Example: old 1200 and reply
            // 1250 give 50, shown as a kofPoint item with count 50; a drop or no change adds
            // nothing.
            int pointChange = reply.point - Player.Instance.KofPoint;
            Player.Instance.KofPoint = reply.point;

            myItems.Clear();
            if (pointChange > 0)
            {
                BaseItem item = Player.Instance.CreateItem(CommonItemID.kofPoint);
                if (item != null)
                {
                    item.itemSaveInfo.curNum = pointChange;
                    myItems.Add(item);
                }
            }

            int id = -1;
            int num = 0;
            if (reply.award != null && reply.award.type == "item")
            {
                TempItemInfos tmp = new TempItemInfos();
                //add item
                tmp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.award.value);
                foreach (ItemSaveInfo t in tmp.items)
                {
                    id = -1;
                    // The shown amount is measured from the inventory before and after AddItem,
                    // not read from t. Example: 3 held before and 8 after shows 5; if the count
                    // does not rise, the item is left out.
                    int pre = Player.Instance.GetItemNumByExcelID(t.id);
                    Player.Instance.AddItem(t);
                    int post = Player.Instance.GetItemNumByExcelID(t.id);
                    num = post - pre;
                    if (num > 0)
                    {
                        id = t.id;
                    }
                    if (id > 0)
                    {
                        BaseItem item = Player.Instance.CreateItem(id);
                        if (item != null)
                        {
                            item.itemSaveInfo.curNum = num;
                            myItems.Add(item);
                        }
                    }
                }
            }

            // Started by name, so StopCoroutine with the same string can stop it.
            StartCoroutine("OpenJjcResultPanel");
        }
        else
        {
            if (reply.result == "errorlevel")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
                StartCoroutine(ResultDelay());
            }
            else if (reply.result == "errortime")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80137));
                StartCoroutine(ResultDelay());
            }
            else if (reply.result == "errornum")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80138));
                StartCoroutine(ResultDelay());
            }
            else if (reply.result == "errorinfo")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80139));
                StartCoroutine(ResultDelay());
            }
            else if (reply.result == "errortoken")
            {
                // errortoken shows the same text as errorinfo.
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80139));
                StartCoroutine(ResultDelay());
            }
            else
            {
                // Unknown result codes show no notice but still leave the scene.
                StartCoroutine(ResultDelay());
            }
        }
    }

    IEnumerator OpenJjcResultPanel()
    {
        yield return new WaitForSeconds(1.5f);

        // Only the left team's kill and damage lists are handed to the manager, and only after the
        // delay.
        CrossPKManage.instance.myTeamKillNum = teamKillNumL;
        CrossPKManage.instance.myTeamDamage = teamDamageL;

        ShowPanel.Inst.ShowJjcResultPanel(myItems, isVictory, 0);
    }

    IEnumerator ResultDelay()
    {
        yield return new WaitForSeconds(1.0f);
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    /// <summary>
    /// Pauses 2 s, heals the right fighter by multiserver_kof_recover_hp percent of HPMax capped at
    /// HPMax, then pauses 1 s more. Example: HPMax 1234 at 25 gives (int)308.5 = 308.
    /// </summary>
    IEnumerator AddPersonRHP()
    {
        yield return new WaitForSeconds(2.0f);
        if (pkPersonR != null)
        {
            pkPersonR.HP += (int)(pkPersonR.HPMax * ((float)GameConfigManager.gameConfig.multiserver_kof_recover_hp / 100));
            if(pkPersonR.HP>= pkPersonR.HPMax)
            {
                pkPersonR.HP = pkPersonR.HPMax;
            }
        }
        else
        {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            // With the character script gone, the scene is left and the second pause is skipped.
            yield break;
        }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// The same heal for the left survivor, run before a new right fighter is spawned.
    /// </summary>
    IEnumerator AddPersonLHP()
    {
        yield return new WaitForSeconds(2.0f);
        if (pkPersonL != null)
        {
            pkPersonL.HP += (int)(pkPersonL.HPMax * ((float)GameConfigManager.gameConfig.multiserver_kof_recover_hp / 100));
            if (pkPersonL.HP >= pkPersonL.HPMax)
            {
                pkPersonL.HP = pkPersonL.HPMax;
            }
        }
        else
        {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            yield break;
        }
        yield return new WaitForSeconds(1.0f);
    }
}
