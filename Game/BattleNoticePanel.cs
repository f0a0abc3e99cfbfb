/*
 * Shows battle notices two ways: queued messages appear one at a time in the label, each replayed
 * with a slide tween on a repeating timer, while ShowUpText spawns floating notice objects. The
 * list of floating notices shares state across calls, and every call pushes all live notices
 * upward.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleNoticePanel : PanelCommon
{
	public static BattleNoticePanel Instance;
	List<string> textList = new List<string>();
	
	public UILabel label;
	public TweenPosition tween;
	
	public GameObject upNoticePrefab;
	
	/// <summary>
	/// Live floating notices, oldest first; ShowUpText keeps at most two.
	/// </summary>
	List<GameObject> goList = new List<GameObject>();
	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public override void Show ()
	{
		
		gameObject.SetActive(true);
	}
	
	
	public void ShowText(string str)
	{
		textList.Add(str);
		if(!IsInvoking("InvokeUpdateText"))
		{
			// The first tick runs at once, then one per tween length, so each message gets a full
			// slide before the next one replaces it.
			InvokeRepeating("InvokeUpdateText",0,tween.duration);
		}
		
		gameObject.SetActive(true);
	}
	public void ShowText(int txtResID)
	{
		var str = DataTableManager.Instance.GetTxtDataByID(txtResID);
		ShowText(str);
	}
	int doNum;
	void InvokeUpdateText()
	{
		if(textList.Count <= 0)
		{
			// The timer stops only on the second empty tick in a row, so the last message gets a
			// full duration on screen; a new message in between resets doNum.
			if(doNum++ > 0)
			{
				CancelInvoke("InvokeUpdateText");
			}
			return ;
		}
		doNum = 0;
		foreach (var item in textList)
        {
			label.text = item;
			// Removing during the foreach works only because the break follows before the
			// enumerator advances.
			textList.Remove(item);
			
			tween.ResetToBeginning();
			tween.PlayForward();
			break;
		}
		
	}
	
	/// <summary>
	/// 显示飘字
	/// </summary>
	/// <param name="text"></param>
	public void ShowUpText(string text)
	{
		
		var go = NGUITools.AddChild(gameObject,upNoticePrefab);
		if(go != null)
		{
			go.transform.localScale = Vector3.one;
			// When two notices are already shown, the oldest is destroyed, so at most two remain.
			if(goList.Count > 1)
			{
				if(goList[0] != null)
				{
					Destroy(goList[0]);
				}
				
				
				goList.RemoveAt(0);
				goList.Add(go);	
			}
			else
			{
				goList.Add(go);	
			}
			BattleNotice2Panel component = go.GetComponent<BattleNotice2Panel>();
			component.ShowText(text);

		}
		
		
		foreach(var item in goList)
		{
			if(item != null)
			{
				BattleNotice2Panel notice = item.GetComponent<BattleNotice2Panel>();
				if(null == notice) continue;
				
				var tp = notice.GetComponent<TweenPosition>();
				// Each notice, the new one included, slides from its last target to 34 units
				// higher; for example, a to.y of 0 becomes 34, then 68 on the next call.
				tp.from = tp.to;
				tp.to.y += 34;
				tp.ResetToBeginning();
				tp.PlayForward();
				
				
			}
		}
		
	}
	
}
