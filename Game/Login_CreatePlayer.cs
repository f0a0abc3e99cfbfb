/*
 * Runs the character-creation screen. The player picks one of two figures by clicking or dragging.
 * OnClickNan and OnClickNv share the sex field (0 or 1), which picks both the random-name pool and
 * the "sex" value sent. OnClickCreate checks the role name against a server switch, a weighted
 * length limit, special and bad words, and robot names. It then sends CreatePlayer with save data
 * and device details. OnCreatePlayerCallBack, registered in Start, loads the returned save and
 * switches the game logic mode.
 */
using Messages;
using UnityEngine;
using System.Diagnostics;

public class Login_CreatePlayer : PanelCommon
{
    public static Login_CreatePlayer Instance;
    public UIInput nameInput;
    public UIButton enter;

    public UIPanel nanPanel;
    public UITexture[] nanZhuJue;
    public TweenRotation nanDao;
    public TweenRotation nanLingJian;
    public GameObject effectNan;

    public UIPanel nvPanel;
    public UITexture[] nvZhuJue;
    public TweenRotation nvRightDao;
    public TweenPosition nvLeftDao;
    public GameObject effectNv;

    public GameObject oldObj;
    public UILabel oldName;

    public GameObject nanDescribe;
    public GameObject nvDescribe;

    public GameObject Nan;
    public GameObject Woman;
    public UILabel nantext;
    public UILabel nvtext;
    public UIEventListener select;
    public UIEventListener selectNv;
    public UIEventListener selecrNan;

    /// <summary>
    /// Starts at 0, so the first OnClickNan call in OnEnable does not reroll the name.
    /// </summary>
    private int sex;

    private void Awake()
    {
        Instance = this;
        // Adds the RandomNameManager that OnEnable and RandomName read through its Instance.
        gameObject.AddComponent<RandomNameManager>();
    }

    private void Start()
    {
        // Three drag areas share one rule: a leftward drag selects the first figure and a
        // rightward drag selects the second.
        select.onDrag = ChangeDrag;
        selectNv.onDrag = ChangeNvDrag;
        selecrNan.onDrag = ChangeNanDrag;
        NetworkManager.Instance.createPlayerNetWork.OnTRCallBack = OnCreatePlayerCallBack;
        nameInput.label.multiLine = false;

        // The panel starts hidden and is shown later through the PanelCommon base.
        Hide();
    }

    void OnEnable()
    {
        OnClickNan();
        // The name is refilled on every open. If Player.Instance already has a role name, that
        // name is shown in oldObj and replaces the random one.
        string name = RandomNameManager.Instance.GetRandomName(ENUM_PROFESSION.Pro_Pro0);
        nameInput.value = name;
        nameInput.gameObject.SetActive(true);
        enter.gameObject.SetActive(true);

        if (Player.Instance != null)
        {
            if (Player.Instance.roleName != null && Player.Instance.roleName != string.Empty)
            {
                oldObj.SetActive(true);
                oldName.text = Player.Instance.roleName;
                nameInput.value = Player.Instance.roleName;
            }
            else
            {
                oldObj.SetActive(false);
            }
        }
        else
        {
            oldObj.SetActive(false);
        }
    }

    public void OnClickNan()
    {
        // A new random name is drawn only when the sex actually changes, so clicking the already
        // chosen figure keeps the typed name.
        if (sex != 0)
        {
            sex = 0;
            RandomName();
        }

        // The chosen figure's panel gets the higher depth (1003 against 1002), so NGUI draws it in
        // front. The other figure is greyed to half colour, its tweens reset, and it is moved back
        // and scaled to 0.8.
        nanPanel.depth = 1003;
        nvPanel.depth = 1002;

        for (int i = 0; i < nanZhuJue.Length; i++)
        {
            nanZhuJue[i].color = new Color(1, 1, 1);
        }
        nanDao.PlayForward();
        nanLingJian.PlayForward();

        for (int i = 0; i < nvZhuJue.Length; i++)
        {
            nvZhuJue[i].color = new Color(0.5f, 0.5f, 0.5f);
        }
        nvRightDao.ResetToBeginning();
        nvLeftDao.ResetToBeginning();


        Nan.transform.localPosition = new Vector3(60, -50, 0);
        Nan.transform.localScale = new Vector3(1f, 1f, 1f);
        Woman.transform.localPosition = new Vector3(-120, -50, 0);
        Woman.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        effectNan.SetActive(true);
        nanDescribe.SetActive(true);
        effectNv.SetActive(false);
        nvDescribe.SetActive(false);
        // The description comes from text table entry 10246 here and 10247 for the other figure.
        // The unused label is emptied.
        string content = DataTableManager.Instance.GetTxtDataByID(10246);
        nantext.text = content;
        nvtext.text = string.Empty;
    }
    public void OnClickNv()
    {
        if (sex != 1)
        {
            sex = 1;
            RandomName();
        }

        nanPanel.depth = 1002;
        nvPanel.depth = 1003;

        
        for (int i = 0; i < nanZhuJue.Length; i++)
        {
            nanZhuJue[i].color = new Color(0.5f, 0.5f, 0.5f);
        }
        nanDao.ResetToBeginning();
        nanLingJian.ResetToBeginning();

        for (int i = 0; i < nvZhuJue.Length; i++)
        {
            nvZhuJue[i].color = new Color(1, 1, 1);
        }
        nvRightDao.PlayForward();
        nvLeftDao.PlayForward();


        Nan.transform.localPosition = new Vector3(200, -50, 0);
        Nan.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        Woman.transform.localPosition = new Vector3(50, -50, 0);
        Woman.transform.localScale = new Vector3(1f, 1f, 1f);

        effectNan.SetActive(false);
        nanDescribe.SetActive(false);
        effectNv.SetActive(true);
        nvDescribe.SetActive(true);

        string content = DataTableManager.Instance.GetTxtDataByID(10247);
        nantext.text = string.Empty;
        nvtext.text =  content;

    }

    /// <summary>
    /// Shows the name input and hides the enter button.
    /// </summary>
    public void OnClickEnter()
    {
        nameInput.gameObject.SetActive(true);
        enter.gameObject.SetActive(false);
    }
    public void OnClickCreate()
    {
        // When the CREATEPLATER switch is off, creation stops here and the player is told to
        // choose another server.
        bool isCreatePlater = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CREATEPLATER);
        if (!isCreatePlater)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice("服务器太过火爆已停止创建角色，请选择其他服务器进入！", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
				return;
            }
            return;
            
        }

        if (nameInput.value == string.Empty)
        {
            NoticePanel.Instance.ShowNotice("请输入名字!", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
            return;
        }

        // Weighted length: each lowercase ASCII letter or digit counts 1, and any other character,
        // including uppercase letters and Chinese characters, counts 2. For example, "abcd" gives
        // 4 and passes. Three Chinese characters give 6 and pass. Seven Chinese characters give 14
        // and are rejected, as is "ab" at 2.
        int count = 0;
        for (int i = 0; i < nameInput.value.Length; i++)
        {
            char dd = nameInput.value[i];
            if ((dd >= 'a' && dd <= 'z') || (dd >= '0' && dd <= '9'))
            {
                ++count;
            }
            else
            {
                count = count + 2;
            }
        }

        if (!CheckSubmit.CheckRolename(nameInput.value))
        {
            NoticePanel.Instance.ShowNotice("名字有特殊字符，请重新输入！", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
            return;
        }

        if (count < 4 || count > 12)
        {
            NoticePanel.Instance.ShowNotice("名字需要2-6个字!", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
            return;
        }
        // BadWordManage is checked only if its instance exists. RobotName.Instance is used without
        // a presence check.
        if (BadWordManage.Instance && BadWordManage.Instance.IsHaveBadWord(nameInput.value))
        {
            NoticePanel.Instance.ShowNotice("名字有非法字符，请重新输入！", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
            return;
        }
        if (RobotName.Instance.IsRobotName(nameInput.value))
        {
            NoticePanel.Instance.ShowNotice("此用户名已存在，请重新输入用户名！", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
            return;
        }

        CreatePlayer createPlayerMsg = new CreatePlayer();
        createPlayerMsg.info["rolename"] = nameInput.value;
        // The sex field maps directly to the "0" or "1" string the server receives.
        if (sex == 0)
        {
            createPlayerMsg.info["sex"] = "0";
        }
        else
        {
            createPlayerMsg.info["sex"] = "1";
        }


        // The current save info goes along as JSON, with the entry step taken from
        // PLAYERENTRYINFO.
        createPlayerMsg.info["data"] = JsonFx.Json.JsonWriter.Serialize(Player.Instance.PLAYERSAVEINFO);
        createPlayerMsg.info["step"] = Player.Instance.PLAYERENTRYINFO.step;
		
        // Android sends platform "2" and everything else "1". Both branches otherwise fill the
        // same device fields: resolution as width*height, OS, network type, device identifier and
        // model.
        if (Application.platform == RuntimePlatform.Android)
        {
            createPlayerMsg.info["platform"] = "2";					
			createPlayerMsg.info["resolution"] = Screen.width.ToString () + "*" + Screen.height.ToString ();
			createPlayerMsg.info["os"] = SystemInfo.operatingSystem;
			// Network type is "4" on local area network reachability, "5" on carrier data and "0"
			// otherwise.
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				createPlayerMsg.info["network_type"] = "4";
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				createPlayerMsg.info["network_type"] = "5";
			}
			else
			{
				createPlayerMsg.info["network_type"] = "0";
			}		
			createPlayerMsg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
			createPlayerMsg.info["model"] = SystemInfo.deviceModel;
        }
		else
		{
			createPlayerMsg.info["platform"] = "1";					
			createPlayerMsg.info["resolution"] = Screen.width.ToString () + "*" + Screen.height.ToString ();
			createPlayerMsg.info["os"] = SystemInfo.operatingSystem;
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				createPlayerMsg.info["network_type"] = "4";
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				createPlayerMsg.info["network_type"] = "5";
			}
			else
			{
				createPlayerMsg.info["network_type"] = "0";
			}		
			createPlayerMsg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
			createPlayerMsg.info["model"] = SystemInfo.deviceModel;
		}
        MessageDispatcher.instance.SendMessage<CreatePlayer>(createPlayerMsg);
    }

    void OnCreatePlayerCallBack(CreatePlayerReply reply)
    {
        UnityEngine.Debug.Log("createplayer " + reply.result);
        // On "ok", the reply's info string is deserialized into PlayerSaveInfo to initialise and
        // reload the player. Logic mode becomes Guide when the IOSBUILD switch is off and Capital
        // when it is on.
        if (reply.result == "ok")
        {
            PlayerSaveInfo saveinfo = JsonFx.Json.JsonReader.Deserialize<PlayerSaveInfo>(reply.info);
            Player.Instance.Init(saveinfo);
            Player.Instance.ReloadData();

            //创建角色成功	
            bool isCompanyTest = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.IOSBUILD);
            if (isCompanyTest == false)
            {
           
                LogicManage.Instance.ChangeLogic(LOGICMODE.Guide);
            }
            else
            {
                LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            }
			// An entry step of "0" is moved to "1" after the mode change.
			string step1 = Player.Instance.PLAYERENTRYINFO.step;
			if (step1 == "0")//进入引导
			{
		        Player.Instance.PLAYERENTRYINFO.step = "1";
			}
            if (Player.Instance)
            {
                Player.Instance.RefreshBattleScore();
            }

            Hide();
        }
        else if (reply.result == "exist")
        {
            NoticePanel.Instance.ShowNotice("此用户名已存在，请从新输入用户名", (int)NoticePanel.NOTICETYPE.NOTICE_ONE);
        }
        else if (reply.result == "roleexist")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice("账号信息错误，请重新登录！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            }
            if (PlayerManager.instance)
            {
                PlayerManager.instance.DeletePlayerPrefab();
            }
            if (LogicManage.Instance)
            {
                LogicManage.Instance.ChangeLogic(LOGICMODE.Login);
            }
        }
    }

    public void RandomName()
    {
        // The sex value is cast straight to ENUM_PROFESSION, so 0 and 1 pick the name pools of the
        // first two professions.
        string name = RandomNameManager.Instance.GetRandomName((ENUM_PROFESSION)sex);
        nameInput.value = name;
    }

    public void UseOldName()
    {
        nameInput.value = oldName.text;
    }

    public void OnChangeName()
    {
        // When GetStringByteLength reports more than 12, the name is cut using the same 1/2
        // weighting as OnClickCreate. Characters are kept while the running count stays at or
        // below 12. For example, seven Chinese characters reach 12 after the sixth, 14 at the
        // seventh, and are cut to six.
        int value = CheckSubmit.GetStringByteLength(nameInput.value);

        if (value > 12)
        {
            string str = string.Empty;
            int count = 0;
            for (int i = 0; i < nameInput.value.Length; i++)
            {
                char dd = nameInput.value[i];
                if ((dd >= 'a' && dd <= 'z') || (dd >= '0' && dd <= '9'))
                {
                    ++count;
                }
                else
                {
                    count = count + 2;
                }
                if (count <= 12)
                {
                    str = str + nameInput.value[i];
                }
                else
                {
                    break;
                }
            }
            nameInput.value = str;
        }
    }

    void ChangeDrag(GameObject go, Vector2 delta)
    {
        // A zero horizontal delta changes nothing.
        if (delta.x < 0)
        {
            OnClickNan();

        }
        else if (delta.x > 0)
        {
            OnClickNv();
        }

    }

    void ChangeNanDrag(GameObject go, Vector2 delta)
    {
        if (delta.x < 0)
        {
            OnClickNan();
        }
        else if (delta.x > 0)
        {
            OnClickNv();
        }
    }

    void ChangeNvDrag(GameObject go, Vector2 delta)
    {
        if (delta.x > 0)
        {
            OnClickNv();
        }
        else if (delta.x < 0)
        {
            OnClickNan();

        }
    }
}
