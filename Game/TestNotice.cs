using UnityEngine;

/// <summary>
/// 测试通知面板
/// </summary>
public class TestNotice : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /// <summary>
    /// 点击天数达到显示文字，测试用
    /// </summary>
    public void ClickCaseDay()
    {
        NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81489), 20));
    }

    /// <summary>
    /// 点击每日赠送显示文字，测试用
    /// </summary>
    public void ClickCasePresent()
    {
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81490));
    }

    /// <summary>
    /// 点击签到显示文字，测试用
    /// </summary>
    public void ClickCaseSign()
    {
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81490));
    }

    /// <summary>
    /// 点击宝箱显示文字，测试用
    /// </summary>
    public void ClickCaseCase()
    {
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81490));
    }
}
