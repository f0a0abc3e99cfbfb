/*
 * Plays a scripted conversation. StartTalk stores the chat ID, and BeginTalk loads every entry's
 * head icon in order. RefreshPanel then hands the current entry to the left and/or right
 * TalkSubPanel. When a sub panel finishes its line it calls OnEndSubTalk, which advances nowInfoID
 * and shows the next entry. Meanwhile IsFinish checks once a second and hides the panel once the
 * index has passed the last entry.
 */
using UnityEngine;
using System.Collections;

public class SceneTalkPanel : MonoBehaviour
{
    public static SceneTalkPanel instance;
    public TalkSubPanel leftSub;
    public TalkSubPanel rightSub;
    public float liveTime;
    [HideInInspector]
    private int ChatID { get; set; }
    /// <summary>
    /// Index into the current chat's info list; BeginTalk resets it to 0 after the icons load, and
    /// OnEndSubTalk runs once per finished sub panel.
    /// </summary>
    int nowInfoID = 0;
    private SceneTalkData TalkDataMap
    {
        get
        {
            return DataTableManager.Instance.talkDataMap;
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            GameObject.DestroyImmediate(instance);
        }
        instance = this;
        // The panel stays hidden until StartTalk activates it.
        gameObject.SetActive(false);
    }

    void Start()
    {
        leftSub.gameObject.SetActive(false);
        rightSub.gameObject.SetActive(false);
    }
    public void OnEndSubTalk()
    {
        nowInfoID++;
        RefreshPanel();
    }
    public IEnumerator StartTalk(int id)
    {
        // Activated first so that the nested StartCoroutine calls on this component can run.
        gameObject.SetActive(true);
        TweenPosition tweenPos = leftSub.GetComponent<TweenPosition>();
        tweenPos.to = new Vector3(leftSub.transform.localPosition.x, leftSub.transform.localPosition.y, leftSub.transform.localPosition.z);
        Debug.Log(tweenPos.to);
        tweenPos = rightSub.GetComponent<TweenPosition>();
        tweenPos.to = new Vector3(rightSub.transform.localPosition.x, rightSub.transform.localPosition.y, rightSub.transform.localPosition.z);
        Debug.Log(tweenPos.to);

        ChatID = id;
        yield return StartCoroutine(BeginTalk());
        yield return StartCoroutine(IsFinish());
    }
    private void RefreshPanel()
    {
        // Past the last entry nothing is shown, which lets the IsFinish loop end and close the
        // panel.
        if (TalkDataMap.talkData[ChatID.ToString()].infos.Count > nowInfoID)
        {
            TalkInfo info = TalkDataMap.talkData[ChatID.ToString()].infos[nowInfoID];
            if (info.leftTexture != null)
            {
                leftSub.SetTalk(info,liveTime);
            }
            if (info.rightTexture != null)
            {
                rightSub.SetTalk(info,liveTime);
                
            }

        }
    }
    private IEnumerator LoadHeadRes()
    {
        foreach (var info in TalkDataMap.talkData[ChatID.ToString()].infos)
        {
            // The icon name comes from the left texture, or from the right one when the left is
            // null, with "_Prefab" appended, the same naming that TalkSubPanel.SetTalk uses.
            string name = info.leftTexture == null ? info.rightTexture : info.leftTexture;
            name = name + "_Prefab";
            yield return StartCoroutine(IconManage.instance.LoadIcon(name));
        }
    }
    private IEnumerator BeginTalk()
    {
        yield return StartCoroutine(LoadHeadRes());
        nowInfoID = 0;
        RefreshPanel();
    }
    public IEnumerator IsFinish()
    {
        while (TalkDataMap.talkData[ChatID.ToString()].infos.Count > nowInfoID)
        {
            yield return new WaitForSeconds(1);
        }
        gameObject.SetActive(false);
    }
}
