/*
 * Runs the launcher scene's startup sequence. It waits for the font manager, checks that the
 * network is reachable, asks VersionUpdater to check the version, and then branches on the
 * resulting update type. Its own callbacks are wired into VersionUpdater so that progress reports
 * write the shared progress field, which Update copies to the slider every frame. A first run
 * processes local files and restarts the sequence, and a server update either asks the user first
 * or downloads directly before restarting. A current version loads the Login scene while holding
 * activation until the login panel is loaded, and errors show a message panel whose retry action
 * reruns StartGame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class Startgame : MonoBehaviour
{
    /// <summary>
    /// Set only through OnError by VersionUpdater; shown by the message panel when the version
    /// check ends in Error.
    /// </summary>
    int errorCode = 0;
    public UISlider slider;
    public UILabel info;
    public UILabel urlinfo;
    public UILabel versioninfo;
    public GameObject logoPanel;
    public GameObject updateTips;

    /// <summary>
    /// Progress units reported so far; reset to 0 before each update phase and clamped to
    /// VersionUpdater.MaxProgress by both progress callbacks.
    /// </summary>
    int nowProcess = 0;
    string referer = string.Empty;

    /// <summary>
    /// Fraction from 0 to 1 that Update copies into the slider every frame; coroutines and
    /// callbacks write here rather than to the slider.
    /// </summary>
    float progress = 0f;

    void Start()
    {
        info.text = "正在檢測網路";
        StartCoroutine(StartGame());
    }

	/// <summary>
	/// Given to the message panel as its retry action, so each retry reruns the whole startup check
	/// from the beginning.
	/// </summary>
	void RetryCallBack()
	{
		StartCoroutine(StartGame());
	}

    void EnsureDownLoadFileCallBack()
    {
		StartCoroutine(DownLoadFile());
    }

	/// <summary>
	/// 下载版本
	/// </summary>
    IEnumerator DownLoadFile()
    {
        // Once the server download finishes, StartGame runs again so the version is checked anew.
        yield return StartCoroutine(VersionUpdater.Instance.DownLoadUpdateFromServer(this));
		yield return StartCoroutine(StartGame());
    }

    bool CheckInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return false;
        return true;
    }

    void OnError(int errorCode)
    {
        this.errorCode = errorCode;
    }

    public IEnumerator StartGame()
    {
        // Polls once per frame, so nothing below, not even the no-network message, runs until the
        // font manager exists and reports init.
        while (!FontManage.Instance || FontManage.Instance.init == false)
        {
            yield return new WaitForEndOfFrame();
        }


        if (!CheckInternet())
        {
            Debug.LogInit("CheckInternet");
            Debug.Log("notinternet");
            LoginMsgPanel.instance.SetErrorCode(100010, RetryCallBack);
            LoginMsgPanel.instance.Show();
            yield break;
        }

        logoPanel.SetActive(false);

        slider.value = 0;

        // Hooked up before CheckVersion so progress and error reports made during the check reach
        // this component.
        VersionUpdater.Instance.AddSliderProgress = UpdateSliderProcess;
        VersionUpdater.Instance.SetSliderProgress = SetSliderProcess;
        VersionUpdater.Instance.OnError = OnError;
        yield return StartCoroutine(VersionUpdater.Instance.CheckVersion(this, info));

        if (VersionUpdater.Instance.Type == VersionUpdater.UpdateType.Error)
        {
            Debug.LogInit("CheckVersion Error");
            LoginMsgPanel.instance.SetErrorCode(errorCode, RetryCallBack);
            LoginMsgPanel.instance.Show();
            yield break;
        }


		if (VersionUpdater.Instance.Type == VersionUpdater.UpdateType.FirstUpdate)
		{
          
            Debug.LogInit("CheckVersion FirstUpdate");
			slider.value = 0f;    
			nowProcess = 0;
			info.text = "首次進入正在處理文件，不耗流量(開服狂歡100000元寶每天領不停!!)";
           
            LoadLocal();
            yield return StartCoroutine(WaitFinish());
            yield return StartCoroutine(StartGame());
		}
		else if (VersionUpdater.Instance.Type == VersionUpdater.UpdateType.NeedUpdateFromServer)
		{
            Debug.LogInit("CheckVersion NeedUpdateFromServer");
			slider.value = 0f;    
			nowProcess = 0;
			// Updates of 500 KB or more ask first; smaller ones start at once. Example: 300000
			// bytes / 1024 = 292, so no prompt; 3145728 bytes gives 3072 KB and 3145728 / 1048576
			// = 3, so the prompt shows 3.00 M.
			if (VersionUpdater.Instance.NeedDownTotleSize / 1024 >= 500)
			{
				// Integer division gives 0 below 1 MB, so sizes from 500 KB up to 1 MB are shown
				// in kb.
				if (VersionUpdater.Instance.NeedDownTotleSize / 1048576 > 0)
				{
					string size = (VersionUpdater.Instance.NeedDownTotleSize / 1048576f).ToString("f2");
					LoginMsgPanel.instance.SetInfo("需要更新版本，本次更新共需要下載" + size +"M資源，您是否更新！", EnsureDownLoadFileCallBack);
				}
				else
				{
					LoginMsgPanel.instance.SetInfo("需要更新版本，本次更新共需要下載" + VersionUpdater.Instance.NeedDownTotleSize / 1024 + "kb資源，您是否更新！", EnsureDownLoadFileCallBack);
				}
				LoginMsgPanel.instance.Show();
			}
			else
			{
				EnsureDownLoadFileCallBack();
			}
		}
		else if (VersionUpdater.Instance.Type == VersionUpdater.UpdateType.NeedUpdateFromStore)
		{
            Debug.LogInit("CheckVersion NeedUpdateFromStore");
			slider.value = 0f;
			nowProcess = 0;
			yield break;
		}
		else
		{
            Debug.LogInit("CheckVersion Login");
			// Marks the updater finished before loading asset files and starting the Login scene
			// load.
			VersionUpdater.Instance.IsFinish = true;
			AssetBundleLoadManage.instance.LoadFile();
			StartCoroutine(AsyncLoad("Login"));
		}
    }

	IEnumerator WaitFinish()
	{
		// First waits for VersionUpdater to report IsFinish, then raises progress by 0.01 per
		// frame until it reaches 1; from 0.6 that takes about 40 frames.
		while (true)
		{
			if (VersionUpdater.Instance.IsFinish)
				break;
			yield return new WaitForEndOfFrame();
		}

		while (progress < 1)
		{
			progress += 0.01f;
			yield return new WaitForEndOfFrame();
		}
	}

    void UpdateSliderProcess(int process)
    {
        // Example: MaxProgress 200, nowProcess 150, process 80 gives 230, clamped to 200, so
        // progress is 1.0.
        nowProcess += process;
        if (nowProcess > VersionUpdater.Instance.MaxProgress)
        {
            nowProcess = VersionUpdater.Instance.MaxProgress;
        }
        progress = (float)nowProcess / (float)VersionUpdater.Instance.MaxProgress;
    }

    void SetSliderProcess(int process)
    {
        // Unlike UpdateSliderProcess, replaces the count instead of adding to it.
        nowProcess = process;
        if (nowProcess > VersionUpdater.Instance.MaxProgress)
        {
            nowProcess = VersionUpdater.Instance.MaxProgress;
        }
        progress = (float)nowProcess / (float)VersionUpdater.Instance.MaxProgress;
    }

    void Update()
    {
        LoadProcess();
    }

    void LoadProcess()
    {
        slider.value = progress;
    }

    IEnumerator AsyncLoad(string name)
    {
        Debug.LogInit("AsyncLoad Begin");
        info.text = "正在加載場景資源";
        slider.value = 0;
        int displayProgress = 0;
        AsyncOperation op = Application.LoadLevelAsync(name);
        // With activation held, Unity's reported progress stops at 0.9, so the loop below ends
        // there while the shown percentage climbs one step per frame toward it.
        op.allowSceneActivation = false;
        int toProgress = 0;
        progress = 0.1f;
        while (op.isDone == false && op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                progress = displayProgress / 100.0f;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;

        info.text = "正在加載數據表";
        Debug.LogInit("AsyncLoad:" + info.text);
        displayProgress += 10;

        info.text = "正在加載登錄介面";
        Debug.LogInit("AsyncLoad:" + info.text);
        // Starts building the login panel; the loop below waits for IsLoadOK before the bar
        // finishes.
        LoginPanelManage.BeforeInitPanel(this);

        Debug.LogInit("AsyncLoad: 加载登录界面");
        while (!LoginPanelManage.IsLoadOK())
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.LogInit("AsyncLoad: 加载登录界面完成");


        // Fills the remaining percentage to 100, one step per frame.
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            progress = displayProgress / 100.0f;
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        slider.value = 1.0f;

        // The scene may switch only now, after the login panel has loaded.
        op.allowSceneActivation = true;
        Debug.LogInit("AsyncLoad: 进入登录场景");
    }

    void LoadLocal()
    {
        VersionUpdater.Instance.LoadLocal(this);
    }

    public void OpenUpdateWeb()
    {
		string url = VersionUpdater.Instance.serverVersionInfo.GetDownloadUrl(referer);

        // Nothing opens when no URL is returned.
        if (url != null)
            Application.OpenURL(url);
    }

    public void ReceiveReferer(string referer)
    {
        this.referer = referer;
        // Stored in PlayerPrefs under "referer" as well as in the field used by OpenUpdateWeb.
        PlayerPrefs.SetString("referer",referer);
        if (updateTips)
        {
            updateTips.SetActive(true);
            
            string newversion = VersionUpdater.Instance.serverVersionInfo.version.formatstring();
            versioninfo.text = string.Format("發現新版本{0}，快快點擊下載更新吧！\n祝您遊戲愉快!", newversion);


            string url = VersionUpdater.Instance.serverVersionInfo.GetDownloadUrl(referer);

			if (url != null)
				urlinfo.text = string.Format("{0}{1}{2}", "[u]", url, "[/u]");
        }
    }
}
