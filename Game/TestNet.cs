/*
 * Test login screen that connects MessageDispatcher to gameServer at Start and then sends login or
 * registration messages built from the two input fields. Connect polls until the connection is
 * done, fails or times out, and sets the connect flag through OnConnect; OnDisconnect clears it.
 * Login and Register wait once for 5 seconds when not yet connected and stop with a log if still
 * not connected. Error text from LoginNetwork is shown in errorlabel through SetErrInfo,
 * subscribed in Awake.
 */
using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;

public class TestNet : MonoBehaviour
{
    public UIInput userinput; 
    public UIInput passinput;
    public UILabel errorlabel;
    private bool connect;
    private string username;
    private string password;
    public string gameServer = "http://192.168.0.105:8080/jssg";
    /// <summary>
    /// Seconds Connect waits for MessageDispatcher to finish before it reports a timeout.
    /// </summary>
    private float maxWaitForConnectTime = 5f;

    void Awake()
    {
        LoginNetwork.Instance.SetErrorInfo += SetErrInfo;
    }

    void Start()
    {
        StartCoroutine(Connect());
    }

    IEnumerator Login()
    {
        // A single 5-second wait, not a retry loop; the check below decides whether to send.
        if (!connect)
        {
            yield return new WaitForSeconds(5f);
        }
        if (!connect)
        {
            Debug.LogError("Connect error?");
            yield break;
        }
        Messages.LoginMsg msg = new Messages.LoginMsg();
        msg.type = "Username";
        msg.info.Add("username", username);
        Player.Instance.userName = username;
        msg.info.Add("password", password);
        LoginNetwork.Instance.SendMessage(msg);
    }

    IEnumerator Register()
    {
        if (!connect)
        {
            yield return new WaitForSeconds(5f);
        }
        if (!connect)
        {
            Debug.LogError("Connect error?");
            yield break;
        }
        Messages.RegUserMsg msg = new Messages.RegUserMsg();
        msg.type = "Username";
        msg.info["username"] = username;
        msg.info["password"] = password;
        msg.info["email"] = "tester@mail.example";
        msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
        RegisterNetwork.Instance.SendMessage(msg);
    }

    IEnumerator Connect()
    {
        string error = null;
        string desc = string.Empty;
        MessageDispatcher.Instance.Connect(gameServer);
        float time = Time.time;
        bool timeOut = false;
        // Polled once per frame; the loop ends when IsDone, on an exception (its message becomes
        // desc), or after maxWaitForConnectTime seconds.
        while (!MessageDispatcher.Instance.IsDone)
        {
            if (MessageDispatcher.Instance.Exception != null)
            {
                error = "ConnectErrorMessage";
                desc = MessageDispatcher.Instance.Exception.Message;
                break;
            }
            if (Time.time - time > maxWaitForConnectTime)
            {
                error = "ConnectErrorMessage";
                desc = "Timeout.";
                timeOut = true;
                break;
            }
            yield return null;
        }

        // Not being connected after the loop overrides any earlier desc with the maintenance text;
        // OnConnect runs only when connected with no timeout and no error.
        if (!MessageDispatcher.Instance.Connected)
        {
            error = "ConnectErrorMessage";
            desc = "Server down for maintenance.";
        }
        else if (!timeOut && error == null)
        {
            OnConnect();
            // The disconnect callback is set only after a successful connect, so a later
            // disconnect clears the flag.
            MessageDispatcher.Instance.OnDisconnect = OnDisconnect;
        }
        if (error != null)
        {
            Debug.LogError(error);
            Debug.LogError(desc);
        }
    }

    public void OnClick()
    {
        Debug.LogError("ddddddd");
    }

    public void OnClickLogin()
    {
        // Inputs are read at click time, so Login sends the values present when the button was
        // pressed.
        username = userinput.value;
        password = passinput.value;
        StartCoroutine(Login());
    }

    public void OnClickReg()
    {
        username = userinput.value;
        password = passinput.value;
        StartCoroutine(Register());
    }

    private void OnDisconnect()
    {
        connect = false;
        Debug.Log("OnDisconnect");
    }

    private void OnConnect()
    {
        connect = true;
        Debug.Log("Onconnect");
    }

    private void SetErrInfo(string info)
    {
        errorlabel.text = info;
    }
}
