/*
 * A singleton panel that shows a waiting spinner while a request is pending and switches to an
 * error display when it fails. OnSendMsg records the send time and shows the panel, and
 * ShowSendMsg turns the spinner on one second later; OnReplyMsg clears the time and hides the
 * panel. While a send is pending, Update rotates the spinner. Once msgTimeOut passes without a
 * reply, Update calls SetErrorCode with a retry action that depends on the game server connection
 * and the logic mode. SetErrorCode, connectError and ServerMaintenance fill the message label and
 * lay out the two buttons through SetButtonPosition. Click hides the panel and runs the stored
 * action, while Quit empties both dispatcher queues and returns to Login mode.
 */
using UnityEngine;
using System.Collections;
using System;


public class WaitMsgPanel : PanelCommon
{
    public GameObject sprite;
    public float speed;
    public float waitTime;
    /// <summary>
    /// Set by the first Awake to run; any later instance removes its own component instead.
    /// </summary>
    public static WaitMsgPanel Instance;
    public UILabel label;
    public UILabel txtLabel = null;
    public UILabel returnLabel;
    public GameObject tishi = null;
    public GameObject leftButton = null;
    public GameObject rightButton = null;
    [HideInInspector]
    public bool onError;
    [HideInInspector]
    public ConnectServerType conType;
    /// <summary>
    /// Action that Click runs. SetErrorCode and ConnectServer(Action) replace it, and OnSendMsg and
    /// ServerMaintenance set it to null.
    /// </summary>
    System.Action callbak;
    /// <summary>
    /// Time.time of the last OnSendMsg, or 0 when no request is pending.
    /// </summary>
    float beginSendMsgTime;
    /// <summary>
    /// Seconds before a pending send counts as timed out. For example, a send at Time.time 10.0
    /// fires on the first frame after 17.0.
    /// </summary>
    float msgTimeOut = 7.0f;
    public int code;
    public int type;
    public static WaitMsgPanel instance
    {
        get { return Instance; }
    }

    /// <summary>
    /// Registers the singleton, sets the return button caption, hides the hint group and message
    /// label, and starts the panel hidden.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
        Debug.Log("WaitMsgPanel Awake ");
        returnLabel.text="返回登錄";
        tishi.SetActive(false);
        label.gameObject.SetActive(false);
        Hide();
    }

    void Update()
    {
        // Zero means no request is pending, so the spinner does not turn and no timeout is
        // checked.
        if (beginSendMsgTime != 0)
        {
            if (sprite.activeSelf)
            {
                // The step is scaled by frame time, so speed is in degrees per second around the z
                // axis.
                float step = speed * Time.deltaTime;
                sprite.transform.Rotate(Vector3.forward, step);
            }

            //超时
            if (beginSendMsgTime > 0 && Time.time - beginSendMsgTime > msgTimeOut)
            {
                if (ConnectTool.Instance.GameServerConnect)
                {
                    // The time is reset before the error is shown, so the timeout fires only once
                    // per send. The retry calls OnSendMsg, which starts a new timer.
                    beginSendMsgTime = 0;
                    SetErrorCode(300011, () =>
                    {
                        OnSendMsg();
                    });


                }
                else //游戏服务器没有连接上
                {
                    //可以看是城市呢 还是还在登录界面
                    if (LogicManage.Instance.m_eMode != LOGICMODE.Login)
                    {
                        beginSendMsgTime = 0;
                        // conType must be set before SetErrorCode, because the 300011 branch reads
                        // it to choose the message. Outside Login mode the retry reconnects
                        // through MessageDispatcher.
                        conType = ConnectServerType.Type_Reconnection;
                        SetErrorCode(300011, () =>
                        {
                            ConnectServer();
                            MessageDispatcher.instance.ReconnectionServer();
                        });

                    }
                    else if (LogicManage.Instance.m_eMode == LOGICMODE.Login)
                    {
                        beginSendMsgTime = 0;
                        // In Login mode the retry reconnects through LoginMessageDispatcher
                        // instead.
                        conType = ConnectServerType.Type_ReconnectionRegisterUserServer;
                        SetErrorCode(300011, () =>
                        {
                            ConnectServer();
                            LoginMessageDispatcher.instance.ReconnectionLoginServer();
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the panel in error state: the hint group and label are shown, the spinner is hidden,
    /// and the two-button layout is the default. The message and layout are then chosen by code and
    /// scene. Any code other than the four handled keeps the default layout and the label's
    /// previous text. In every branch the Capital scene is checked before Login mode.
    /// </summary>
    public void SetErrorCode(int code, System.Action callbak)
    {
        Debug.Log("SetErrorCode " + code);
        Show();
        Debug.Log("WaitMsgPanel SetErrorCode ");
        onError = true;
        tishi.SetActive(true);
        SetButtonPosition(0);
        sprite.SetActive(false);
        label.gameObject.SetActive(true);
        
        // The message comes from text table id 326. In the Capital scene both buttons show with
        // the reconnect caption; in Login mode only the right button shows, captioned close;
        // anywhere else only the left button shows.
        if (code == 100010)
        {
            string msg = DataTableManager.Instance.GetTxtDataByID(326);
            label.text = msg;
            if (IsMainScene())
            {
                txtLabel.text = "重新連接";
                SetButtonPosition(0);
            }
            else if (IsLoginScene())
            {
                txtLabel.text = "關閉";
                SetButtonPosition(2);
            }
            else
            {
                SetButtonPosition(1);
            }
        }
        else if (code == 200011)//网络不好
        {
            if (!PingBaidu())
            {
                label.text = "可能伺服器在維護中或您的網路狀態不好，請檢查網路后重試!";
            }
            else
            {
                label.text = "無法連接登錄伺服器，請喝杯茶休息片刻再試！";
            }
            if (IsMainScene())
            {
                txtLabel.text = "重新連接";
                SetButtonPosition(0);
            }
            else if (IsLoginScene())
            {
                txtLabel.text = "關閉";
                SetButtonPosition(2);
            }
            else
            {
                SetButtonPosition(1);
            }
        }
        else if (code == 300011)
        {
            if (PingBaidu())
            {
                if (conType == ConnectServerType.Type_Login || conType == ConnectServerType.Type_ReconnectionRegisterUserServer)
                {
                    label.text = "無法連接登錄伺服器，請喝杯茶休息片刻再試！";
                }
                else
                {
                    label.text = "您的網路狀況似乎不是很好，請檢查網路後重試！";
                }
            }
            else
            {
                label.text = "您的網路狀況似乎不是很好，請檢查網路後重試！";
            }
            if (IsMainScene())
            {
                txtLabel.text = "重新連接";
                SetButtonPosition(0);
            }
            else if (IsLoginScene())
            {
                txtLabel.text = "關閉";
                SetButtonPosition(2);
            }
            else
            {
                SetButtonPosition(1);
            }

        }
        else if (code == 400011)
        {
            // Falls back to a built-in message when table id 330 returns null. This code never
            // ends with the two-button layout.
            string info = DataTableManager.Instance.GetTxtDataByID(330);
            if (info == null)
            {
                info = "連接超時，請重新登錄！";
            }
            label.text = info;
            if (IsLoginScene())
            {
                txtLabel.text = "關閉";
                SetButtonPosition(2);
                Debug.Log("在登陆界面出现400011了！");
            }
            else
            {
                SetButtonPosition(1);
            }
        }
        // Stored so that Click runs the caller's action for this error.
        this.callbak = callbak;
    }

    /// <summary>
    /// Shows the panel with the spinner on and the hint group off, and stores the action. It calls
    /// base.Show directly, because this class's Show would turn the spinner off.
    /// </summary>
    public void ConnectServer(System.Action onErrorcallback)
    {
        sprite.SetActive(true);
        tishi.SetActive(false);
        callbak = onErrorcallback;
        base.Show();
    }

    /// <summary>
    /// Same as the overload but leaves the stored action unchanged; the timeout retries call it
    /// from inside that action.
    /// </summary>
    public void ConnectServer()
    {
        sprite.SetActive(true);
        tishi.SetActive(false);
        base.Show();
    }

    /// <summary>
    /// Fills an empty button caption with the reconnect text, then hides the hint group and
    /// spinner. Callers that need either one visible must activate it after this call.
    /// </summary>
    public override void Show()
    {
        if (txtLabel.text == string.Empty)
        {
            txtLabel.text = "重新連接";
        }
        tishi.gameObject.SetActive(false);
        sprite.SetActive(false);
        base.Show();
    }

    /// <summary>
    /// Starts a wait. The stored action is cleared and the send time is recorded for the timeout in
    /// Update. The spinner only appears after ShowSendMsg's one-second delay, so a reply within a
    /// second hides the panel before the spinner shows.
    /// </summary>
    public void OnSendMsg()
    {
        callbak = null;
        beginSendMsgTime = Time.time;
        Show();
        StartCoroutine(ShowSendMsg());
    }

    /// <summary>
    /// Zeroing the send time stops both the spin and the timeout check in Update.
    /// </summary>
    public void OnReplyMsg()
    {
        beginSendMsgTime = 0;
        onError = false;
        Hide();
    }


    /// <summary>
    /// An error display driven by conType rather than a code. It starts from the two-button layout,
    /// which stays in place in the Capital scene and for any conType with no branch below.
    /// </summary>
    public void connectError()
    {
        Debug.Log("SetErrorCode " + code);
        Show();
        onError = true;
        tishi.SetActive(true);
        SetButtonPosition(0);
        sprite.SetActive(false);
        label.gameObject.SetActive(true);

        if (PingBaidu())
        {
            if (conType == ConnectServerType.Type_Login || conType == ConnectServerType.Type_ReconnectionRegisterUserServer)
            {
                label.text = "無法連接登錄伺服器，請喝杯茶休息片刻再試！";
            }
            else
            {
                label.text = "您的網路狀況似乎不是很好，請檢查網路後重試！";
            }
        }
        else
        {
            label.text = "您的網路狀況似乎不是很好，請檢查網路後重試！";
        }


        // Login and Reconnection use the short reconnect caption in Login mode; GameServer uses
        // the close caption.
        if (conType == ConnectServerType.Type_Login)
        {
            tishi.gameObject.SetActive(true);
            sprite.SetActive(false);


            if (IsLoginScene())
            {
                txtLabel.text = "重連";
                SetButtonPosition(2);
            }
            else if (!IsMainScene())
            {
                SetButtonPosition(1);


            }
        }
        else if (conType == ConnectServerType.Type_GameServer)
        {
            tishi.gameObject.SetActive(true);
            sprite.SetActive(false);

            if (IsLoginScene())
            {
                txtLabel.text = "關閉";
                SetButtonPosition(2);
            }
            else if (!IsMainScene())
            {
                SetButtonPosition(1);
            }
        }
        else if (conType == ConnectServerType.Type_Reconnection)
        {
            tishi.gameObject.SetActive(true);
            sprite.SetActive(false);

            if (IsLoginScene())
            {
                txtLabel.text = "重連";
                SetButtonPosition(2);
            }
            else if (!IsMainScene())
            {
                SetButtonPosition(1);
            }



        }
    }

    IEnumerator ShowSendMsg()
    {
        yield return new WaitForSeconds(1.0f);
        sprite.SetActive(true);
    }

    /// <summary>
    /// The panel is hidden first. When conType is GameServer the method returns without running the
    /// stored action; otherwise the action runs if one is set.
    /// </summary>
    public void Click()
    {
        Hide();
        onError = false;
        if (conType == ConnectServerType.Type_GameServer)
        {
            return;
        }
		if (callbak != null)
		{
            callbak();
        }
	}
	/// <summary>
	/// Empties whichever dispatcher queues exist, deletes the player prefab, switches logic to
	/// Login, then hides the panel.
	/// </summary>
	public void Quit()
	{
		onError = false;
        if (MessageDispatcher.instance)
        {
            MessageDispatcher.instance.CleanMsgQueue();
        }
        if (LoginMessageDispatcher.instance)
        {
            LoginMessageDispatcher.instance.CleanMsgQueue();       
        }
		PlayerManager.instance.DeletePlayerPrefab();
		LogicManage.Instance.ChangeLogic(LOGICMODE.Login);
        Hide();
	}

    /// <summary>
    /// Tests the loaded scene name, while IsLoginScene tests the logic mode, so the two checks are
    /// independent. SetErrorCode tests this one first; connectError tests IsLoginScene first.
    /// </summary>
    public bool IsMainScene()
    {
        if (Application.loadedLevelName == "Capital")
            return true;
        return false;
    }



	public bool IsLoginScene()
	{
        if (LogicManage.Instance.m_eMode == LOGICMODE.Login)
            return true;
        return false;
	}
	
	//更加type 设定位置
	public void SetButtonPosition(int type)
	{
		// Layout 0 shows both buttons, left at x -6 and right at x 216. Layout 1 hides the right
		// button and moves the left one to x 216. Layout 2 hides the left button and keeps the
		// right one at x 216. A lone button therefore always sits at x 216, and any other value
		// changes nothing.
		if(type==0)//关闭左边
		{
			rightButton.SetActive(true);
			rightButton.transform.localPosition=new Vector3(216,19,0);
			leftButton.SetActive(true);
			leftButton.transform.localPosition = new Vector3(-6,19,0);
		}
		else if(type==1)//关闭右边
		{
			rightButton.SetActive(false);
			leftButton.SetActive(true);
			leftButton.transform.localPosition=new Vector3(216,19,0);
		}
		else if(type==2)
		{
			rightButton.SetActive(true);
			rightButton.transform.localPosition=new Vector3(216,19,0);
			leftButton.SetActive(false);
		}
	}
	private bool PingBaidu()
	{
		return true;
	}

    /// <summary>
    /// Shows the selected server's maintenance text with only the close button, and clears the
    /// stored action so Click only hides the panel.
    /// </summary>
    public void ServerMaintenance()//维护
    {
        Show();
        onError = true;
        tishi.SetActive(true);
        SetButtonPosition(0);
        sprite.SetActive(false);
        label.gameObject.SetActive(true);
        label.text = ConnectTool.Instance.GetSelectServer().maintenanceInstructions;
        tishi.gameObject.SetActive(true);
        sprite.SetActive(false);
        txtLabel.text = "關閉";
        SetButtonPosition(2);
        callbak = null;
    }
}
