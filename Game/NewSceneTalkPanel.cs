/*
 * Runs a scripted dialogue as a coroutine. StartTalk shows the panel, can freeze game time,
 * preloads every portrait icon for the chat, and then shows lines one at a time through the left
 * and right NewTalkSubPanel. nowInfoID is the shared cursor: RefreshPanel displays the line it
 * points to, a sub panel calls OnEndSubTalk when its line expires, and that advances the cursor
 * and shows the next line. IsFinish polls until the cursor passes the last line, then hides the
 * panel.
 */
using System.Collections;
using UnityEngine;

public class NewSceneTalkPanel : PanelCommon  {
	public NewTalkSubPanel leftSub;
	public NewTalkSubPanel rightSub;
	public float liveTime;
	private int nowInfoID;

    [HideInInspector]
   private int ChatID{get;set;}

	public static NewSceneTalkPanel instance;
	private SceneTalkData TalkDataMap{
		get{return DataTableManager.Instance.talkDataMap;}
	}

	/// <summary>
	/// Keeps one live panel: the previous instance's component is destroyed, and this object starts
	/// inactive until StartTalk switches it on.
	/// </summary>
	void Awake(){
		if(instance !=null){
			DestroyImmediate(instance);
		}
		instance = this;
		gameObject.SetActive(false);
	}

	void Start () {
		leftSub.gameObject.SetActive(false);
		rightSub.gameObject.SetActive(false);
	}
	public void OnEndSubTalk()
	{
		Debug.Log("OnEndSubTalk");
		leftSub.gameObject.SetActive(false);
		rightSub.gameObject.SetActive(false);
		leftSub.StopAllCoroutines();
		rightSub.StopAllCoroutines();
		// Moving past the last line makes RefreshPanel show nothing, which lets IsFinish end.
		nowInfoID++;
		RefreshPanel();
	}

	//开始对话
	public IEnumerator StartTalk(int id ,bool pause)
	{

		gameObject.SetActive(true);
		if((MainMenuPanel.Instance!=null && MainMenuPanel.Instance.panelType == EnumPanel.MainPanel)){
			MainMenuPanel.Instance.HideMainEffect();
		}
		if(pause){

			Time.timeScale =0;
		}
		this.ChatID = id;
		Debug.Log("BeginTalk");
		yield return StartCoroutine(BeginTalk());
		Debug.Log("IsFinish");
		yield return StartCoroutine(IsFinish());
		Debug.Log("IsFinished");
		// The time scale is reset to 1 whether or not pause froze it.
		Time.timeScale =1;



	}
	private void RefreshPanel(){
		// Lines are looked up with ChatID as a string key; a cursor at or past Count shows
		// nothing.
		if(TalkDataMap.talkData[this.ChatID.ToString()].infos.Count>nowInfoID){
			TalkInfo info = TalkDataMap.talkData[this.ChatID.ToString()].infos[nowInfoID];
			if(info.leftTexture !=null){
				leftSub.SetTalk(info, liveTime);
			}
			if(info.rightTexture !=null){
				
				rightSub.SetTalk(info, liveTime);
				
				
			}
		}

	}
	IEnumerator LoadHeadRes()
	{
		foreach(TalkInfo info in TalkDataMap.talkData[this.ChatID.ToString()].infos){
			string name = info.leftTexture == null ?
				info.rightTexture :
					info.leftTexture;
			string job = info.leftName!=null?
				info.leftName:
					info.rightName;
			// Placeholder talker names resolve to the player's current fashion icon; card IDs
			// below 40000 are raised to 40000 before the lookup.
			if(job =="%主角%"){
				int cardID = Player.Instance.TalkerFashionL;
				
				if(cardID < 40000)
				{
					cardID = 40000;
				}
				ENUM_PROFESSION showPro = (ENUM_PROFESSION)Player.Instance.TalkerProL;
				FashionEquipShapeData tempData1 = PlayerShowManage.instance.GetIconData(showPro,cardID);
				
				name = tempData1.talkicon0;
			}
			if(job =="%附角%"){
				int cardID = Player.Instance.TalkerFashionR;
				
				if(cardID < 40000)
				{
					cardID = 40000;
				}
				ENUM_PROFESSION showPro = (ENUM_PROFESSION)Player.Instance.TalkerProR;
				FashionEquipShapeData tempData1 = PlayerShowManage.instance.GetIconData(showPro,cardID);
				
				name = tempData1.talkicon0;
			}
			// Icons load one after another, and each load is awaited before the next starts.
			yield return StartCoroutine(IconManage.instance.LoadIcon(name + "_Prefab"));
		}
	}
	IEnumerator BeginTalk()
	{
		nowInfoID =0;
		yield return StartCoroutine(LoadHeadRes());
		leftSub.gameObject.SetActive(false);
		rightSub.gameObject.SetActive(false);
		RefreshPanel();
	}

	public IEnumerator IsFinish(){
		while(TalkDataMap.talkData[this.ChatID.ToString()].infos.Count>nowInfoID){
			yield return new WaitForEndOfFrame();
		}
		gameObject.SetActive(false);
		if((MainMenuPanel.Instance!=null && MainMenuPanel.Instance.panelType == EnumPanel.MainPanel)){
			MainMenuPanel.Instance.ShowMainEffect();
		}

	}
}
