/*
 * Edits SceneTalkData.txt, a JSON table of dialogues keyed by numeric string ids. Each dialogue
 * (TalkInfoList) has a type and an ordered list of lines (TalkInfo). A line holds a portrait on
 * one side, a speaker name, offsets, flip, transparency, an audio name and text. Setting TalkID
 * loads a dialogue into nowTalkinfo and shows its first line, and chatID indexes the line on
 * screen. Navigation first writes the widgets into the current line with SaveTalkInfos; ClickNew,
 * FindByID and ClickSave first call SaveInMemory to store nowTalkinfo under talkID. The type picks
 * one of two portrait pairs, each with its own base x captured in Awake, and stored offsets are
 * relative to that base.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class SceneTalkTool : MonoBehaviour {
	
	public string txtFilePath;
	/// <summary>
	/// Point at either the type-0 or type-1 portrait pair. They are set by Refreshinfo and
	/// InputType and read every frame by Update.
	/// </summary>
	private UITexture nowleftTexture;
	private UITexture nowrightTexture;
	public UITexture leftTextype0;
	public UITexture leftTextype1;
	public UITexture rightTextype0;
	public UITexture rightTextype1;
	public UIInput talkTxt = null;
	public UIInput talkIDInput;
	public UITextList chatList = null;
	public UILabel chatIDLabel = null;
	public UILabel chatNumLabel = null;
	public UIInput lefticonName = null;
	public UIInput righticonName = null;
	public UIInput uvRectYOffsize = null;
	public UIInput uvTransparenceOffsize = null;
	public UIToggle horizontallyToggle = null;
	public UIToggle leftTransparenceToggle = null;
	public UILabel iconPosOffsizeX;
	public UIInput audioInput;
	public UIInput typeInput;
	public GameObject show0;
	public GameObject show1;

	private int chatID = 0;
	/// <summary>
	/// Base x of the current pair. Stored offsets are position minus base: with a base of -300 and
	/// a portrait at -260, the offset is 40.
	/// </summary>
	private float nowleftTexPosX;
	private float nowrightTexPosX;
	/// <summary>
	/// Captured in Awake, before any line has moved the widgets, so they hold the scene's starting
	/// positions.
	/// </summary>
	private float lefttexposx0;
	private float righttexposx0;
	private float lefttexposx1;
	private float righttexposx1;
	/// <summary>
	/// Last values parsed from the offset inputs. SaveTalkInfos stores these rather than the input
	/// text.
	/// </summary>
	private float texUVYOffsize = 0f;
	private float texUVTransOffsize = 0f;
	private bool horizontally = false;
	private bool leftTransparence = false;
	private string audioFileName = null;

	/// <summary>
	/// -1 means no dialogue is selected, as after the last one is deleted. SaveInMemory then skips
	/// storing.
	/// </summary>
	private int talkID = -1;
	public int TalkID
	{
		get
		{
			return talkID;
		}
		set
		{
			// talkID is assigned before Refreshinfo so that Refreshinfo looks up the new key.
			talkID = value;
			Refreshinfo();
			talkIDInput.value = talkID.ToString();
		}
	}
	private readonly string sceneTalkTableName = "SceneTalkData.txt";
	private SceneTalkData sceneTalk = new SceneTalkData();
	private TalkInfoList nowTalkinfo = new TalkInfoList();
	/// <summary>
	/// Dialogue ids in ascending order. Start sorts them, and ClickNew only appends last+1, so the
	/// order holds; keys[0] is the lowest id.
	/// </summary>
	List<int> keys = new List<int>();

	void Awake()
	{
		lefttexposx0 = leftTextype0.transform.localPosition.x;
		righttexposx0 = rightTextype0.transform.localPosition.x;
		lefttexposx1 = leftTextype1.transform.localPosition.x;
		righttexposx1 = rightTextype1.transform.localPosition.x;
	}
	// Use this for initialization
	void Start () {	

		 //读取sceneTalk.txt
		byte[] b = System.IO.File.ReadAllBytes(txtFilePath + sceneTalkTableName);		
		string jsonstring = System.Text.Encoding.UTF8.GetString(b);	
		sceneTalk = JsonFx.Json.JsonReader.Deserialize<SceneTalkData>(jsonstring);

		if (sceneTalk != null)
		{
			// Every key is parsed to an int, so keys must be numeric strings. The lowest id is
			// opened first.
			foreach(var pair in sceneTalk.talkData)
			{
				keys.Add(int.Parse(pair.Key));
			}
			keys.Sort();
			TalkID = keys[0];
		}
		else
		{
			// A null result from the reader is replaced by an empty table, so later lookups have a
			// dictionary to work on.
			sceneTalk = new SceneTalkData();
		}

	}
	
	// Update is called once per frame
	void Update () {
		//位置改变显示
		if(nowleftTexture.mainTexture != null)
		{
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("头像偏移：{0}",nowleftTexture.transform.localPosition.x - nowleftTexPosX);
			iconPosOffsizeX.text = sb.ToString();
		}
		else
		{
			nowleftTexture.transform.localPosition = new Vector3(nowleftTexPosX,nowleftTexture.transform.localPosition.y,nowleftTexture.transform.localPosition.z);
		}

		if(nowrightTexture.mainTexture != null)
		{
			StringBuilder sb=new StringBuilder();
			sb.AppendFormat("头像偏移：{0}",nowrightTexture.transform.localPosition.x - nowrightTexPosX);
			iconPosOffsizeX.text = sb.ToString();
		}
		else
		{
			nowrightTexture.transform.localPosition = new Vector3(nowrightTexPosX,nowrightTexture.transform.localPosition.y,nowrightTexture.transform.localPosition.z);
		}
	}

	/// <summary>
	/// 保存当前对话
	/// </summary>
	void SaveTalkInfos()
	{
		TalkInfo info = new TalkInfo();

		// A line needs a portrait and a name; otherwise it logs and stores nothing, while the
		// callers still navigate.
		if(nowleftTexture.mainTexture == null && nowrightTexture.mainTexture == null)
		{
			Debug.LogError("没有选头像啊");
			return;
		}
		if (lefticonName.value == string.Empty && righticonName.value == string.Empty) 
		{
			Debug.LogError("没有名字啊");
			return;			
		}
		// Only one side is stored per line, and the left portrait wins if both are loaded.
		if (nowleftTexture.mainTexture != null) 
		{
			info.leftTexture = nowleftTexture.mainTexture.name;
			info.leftName = lefticonName.value;
			info.iconPosXOffsize = nowleftTexture.transform.localPosition.x - nowleftTexPosX;
		} 
		else if (nowrightTexture.mainTexture != null) 
		{
			info.rightTexture = nowrightTexture.mainTexture.name;
			info.rightName = righticonName.value;
			info.iconPosXOffsize = nowrightTexture.transform.localPosition.x - nowrightTexPosX;
		}
		info.iconuvYOffsize = texUVYOffsize;
		info.transparenceOffisze = texUVTransOffsize;
		info.leftTransparence = leftTransparence;
		info.horizontally = horizontally;
		info.audioName = audioFileName;
		info.Chat = talkTxt.value;

		// An empty list gets its first line appended; otherwise the line at chatID is replaced.
		if (nowTalkinfo.infos.Count == 0) 
		{
			nowTalkinfo.Add(info);
		}
		else
		{
			nowTalkinfo.infos[chatID] = info; 
		}

		// The chat list is rebuilt so it matches the stored lines after the edit.
		chatList.Clear();
		
		foreach (var item in nowTalkinfo.infos) 
		{
			chatList.Add(item.chat);	
		}
	}

	public void ClickUp()
	{
		//保存
		SaveTalkInfos();

		// At the first line this saves but stays put.
		if (chatID == 0) 
		{
			Debug.LogError("第一句拉");
			return;
		}
		chatID--;
		if (nowTalkinfo.infos.Count >= chatID)
		{
			TalkInfo info = nowTalkinfo.infos[chatID];
			RefreshInfo(info);
		}
	}

	public void ClickDown()
	{
		if (nowTalkinfo == null)
			return;
		//保存
		SaveTalkInfos();

		// Moves to the next line if there is one. Otherwise it appends a blank TalkInfo and clears
		// the widgets; with 3 lines and chatID 2, chatID becomes 3 and the count 4. The blank line
		// is overwritten by SaveTalkInfos on the next move.
		if (chatID < nowTalkinfo.infos.Count - 1) 
		{
			chatID++;
			TalkInfo info = nowTalkinfo.infos[chatID];
			RefreshInfo(info);
		} 
		else
		{
			Debug.Log("新加一句");
			chatID++;
			TalkInfo info = new TalkInfo();
			nowTalkinfo.infos.Add(info);

			AddInfo();
		}

		chatIDLabel.text = chatID.ToString();
		chatNumLabel.text = nowTalkinfo.infos.Count().ToString();
	}

	public void ClickSave()
	{
		//保存当前对话
		SaveInMemory();

		//保存文件
		try
		{
		StringBuilder sb = new StringBuilder();
		
		JsonFx.Json.JsonWriterSettings settings = new JsonFx.Json.JsonWriterSettings();
		settings.PrettyPrint = true;
		JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter(sb, settings);
		
		writer.Write(sceneTalk);
		
		System.Text.UTF8Encoding utf8_encoding = new System.Text.UTF8Encoding();
		byte[] b = utf8_encoding.GetBytes(sb.ToString());

		System.IO.File.WriteAllBytes(txtFilePath + sceneTalkTableName, b);

		VersionUpdater.ExportVersion(false);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());	
		}
	}


	/// <summary>
	/// 刷新按钮
	/// </summary>
	private void Refreshinfo()
	{
		string key = talkID.ToString();
		
		if(sceneTalk.talkData.ContainsKey(key))
		{
			nowTalkinfo = sceneTalk.talkData[key];
		}
		else
		{
			Debug.LogError("ID"+ talkID + " 不存在");
			return;
		}

		typeInput.value = nowTalkinfo.type.ToString();
		// Type 0 selects the type-0 pair; any other value selects the type-1 pair.
		if (nowTalkinfo.type == 0) 
		{
			show0.SetActive(true);
			show1.SetActive(false);
			nowleftTexture = leftTextype0;
			nowrightTexture = rightTextype0;
			nowleftTexPosX = lefttexposx0;
			nowrightTexPosX = righttexposx0;
		} 
		else
		{
			show0.SetActive(false);
			show1.SetActive(true);
			nowleftTexture = leftTextype1;
			nowrightTexture = rightTextype1;
			nowleftTexPosX = lefttexposx1;
			nowrightTexPosX = righttexposx1;
		}

		chatID = 0;
		if (nowTalkinfo.infos.Count > 0)
		{
			TalkInfo info = nowTalkinfo.infos[0];
			RefreshInfo(info);
			chatID = 0;
			foreach (var item in nowTalkinfo.infos) 
			{
				chatList.Add(item.chat);	
			}
		}
	}

	/// <summary>
	/// Clears both portraits and names, then loads only one side, the left if the line has one. The
	/// position is base plus the stored offset. The left flip is applied in the load callback, and
	/// the right flip is applied immediately.
	/// </summary>
	private void RefreshInfo(TalkInfo info)
	{
		if(info == null)
			return;
		
		nowleftTexture.mainTexture = null;
		nowrightTexture.mainTexture = null;
		lefticonName.value = null;
		righticonName.value = null;
		uvRectYOffsize.value =info.iconuvYOffsize.ToString();
		uvTransparenceOffsize.value =info.transparenceOffisze.ToString();
		horizontally = info.horizontally;
		horizontallyToggle.value = horizontally;
		leftTransparence = info.leftTransparence;
		leftTransparenceToggle.value = leftTransparence;
		audioInput.value = info.audioName;
	
		if (info.leftTexture != null) 
		{
			StartCoroutine(IconManage.instance.SetIcon(info.leftTexture + "_Prefab",nowleftTexture, null, () =>{
				nowleftTexture.transform.localPosition = new Vector3(info.iconPosXOffsize + nowleftTexPosX,nowleftTexture.transform.localPosition.y,nowleftTexture.transform.localPosition.z);
				
				if(info.horizontally)
				{
					nowleftTexture.flip = UIBasicSprite.Flip.Horizontally;
				}else{
					nowleftTexture.flip = UIBasicSprite.Flip.Nothing;
				}
			}));
			
			// The uv rect's y shifts the sampled area of the texture; an offset of 0.2 gives
			// Rect(0, 0.2, 1, 1).
			nowleftTexture.uvRect = new Rect(0, info.iconuvYOffsize, 1f, 1f);
			lefticonName.value = info.leftName;
	
		} 
		else if (info.rightTexture != null) 
		{
			StartCoroutine(IconManage.instance.SetIcon(info.rightTexture + "_Prefab",nowrightTexture, null, () =>{
				nowrightTexture.transform.localPosition = new Vector3(info.iconPosXOffsize + nowrightTexPosX,nowrightTexture.transform.localPosition.y,nowrightTexture.transform.localPosition.z);
			}));
			
			nowrightTexture.uvRect = new Rect(0, info.iconuvYOffsize, 1f, 1f);
			righticonName.value = info.rightName;
	
			if(info.horizontally)
			{
				nowrightTexture.flip = UIBasicSprite.Flip.Horizontally;
			}else{
				nowrightTexture.flip = UIBasicSprite.Flip.Nothing;
			}
		}

		audioFileName = info.audioName;

		RefreshMaterial();
	
		talkTxt.value = info.chat;
		chatIDLabel.text = chatID.ToString();
		chatNumLabel.text = nowTalkinfo.infos.Count().ToString();
	}

	/// <summary>
	/// Resets the widgets and the flip and transparency flags for a freshly appended blank line.
	/// </summary>
	private void AddInfo()
	{
		nowleftTexture.mainTexture = null;
		nowrightTexture.mainTexture = null;
		uvRectYOffsize.value = "0";
		uvTransparenceOffsize.value = "0";
		horizontally = false;
		horizontallyToggle.value = horizontally;
		leftTransparence = false;
		leftTransparenceToggle.value = leftTransparence;
		talkTxt.value = string.Empty;
		audioInput.value = string.Empty;
		chatIDLabel.text = chatID.ToString();
		chatNumLabel.text = nowTalkinfo.infos.Count().ToString();
	}

	public void ClickDel()
	{
		string key = talkID.ToString();
	
		if(!sceneTalk.talkData.ContainsKey(key))
		{
			Debug.LogError("ID"+ talkID + " 不存在");
			return;
		}

		// Removes the dialogue from both the table and keys, then opens the lowest remaining id.
		// When none are left, talkID becomes -1 and nowTalkinfo null, which SaveInMemory,
		// ClickDown and ClickDelTalkInfo check for.
		sceneTalk.talkData.Remove(key);
		keys.Remove(talkID);
		chatList.Clear();
		if(keys.Count > 0)
		{
			TalkID = keys[0];		
		}
		else
		{
			keys.Clear();
			clear();
			Debug.LogError("已经删除了最后一条记录");
			talkID = -1;
			nowTalkinfo = null;
		}
	}

	public void ClickNew()
	{
		//新建对话
		SaveInMemory();

		// The new id is one above the largest existing id, or 0 for an empty table; with keys 2, 5
		// and 9 it is 10.
		int id = 0;
		if (keys.Count > 0)
		{
			int len = keys.Count;
			id = keys[len - 1] + 1;
			
		}
			
		keys.Add(id);

		TalkInfoList list = new TalkInfoList ();
		// The empty list is added before TalkID is set, so Refreshinfo finds the key.
		sceneTalk.talkData.Add(id.ToString(),list);

		nowTalkinfo = list;	

		TalkID = id;

	}

	public void SaveInMemory()
	{
		//save到内存
		if(nowTalkinfo != null)
			nowTalkinfo.type = int.Parse(typeInput.value);
		if(talkID != -1)
		{
			// Stores nowTalkinfo under the current id, then clears the screen for whatever is
			// loaded next.
			sceneTalk.talkData[TalkID.ToString() ] = nowTalkinfo;
		}	
		clear();
	}

	public void clear()
	{
		nowleftTexture.mainTexture = null;
		nowrightTexture.mainTexture = null;
		chatList.Clear ();
		talkTxt.value = string.Empty;
	}

	public void FindByID()
	{
		// The typed id is checked before SaveInMemory runs, so an unknown id leaves the current
		// dialogue and screen untouched.
		if(!sceneTalk.talkData.ContainsKey(talkIDInput.value))
		{
			Debug.LogError("ID"+ talkID + " 不存在");
			return;
		}

		SaveInMemory();

		TalkID = int.Parse(talkIDInput.value);
	}

	public void ClickSaveTalkInfos()
	{
		SaveTalkInfos();
	}

	/// <summary>
	/// 删除当前显示的语句
	/// </summary>
	public void ClickDelTalkInfo()
	{
		if (nowTalkinfo == null) 
			return;
		// A dialogue keeps at least one line; the whole dialogue is removed with ClickDel.
		if(nowTalkinfo.infos.Count == 1)
		{
			Debug.LogError("这是最后一条记录了，要删除整个对话的请用上面的删除");	
		}
		else
		{
			//删除当前的信息
			nowTalkinfo.infos.RemoveAt(chatID);
			chatID = 0;
			TalkInfo info = nowTalkinfo.infos[chatID];
			RefreshInfo(info);
			
			chatList.Clear();
			
			foreach (var item in nowTalkinfo.infos) 
			{
				chatList.Add(item.chat);	
			}
		}
	}

	public void ClickFileButton()
	{
		horizontally = !horizontally;
		// Acts on the left portrait if it has a texture, otherwise on the right one. This matches
		// SaveTalkInfos, which stores one side with left first.
		UITexture nowUTexture = nowleftTexture.mainTexture != null ? nowleftTexture : nowrightTexture;
		if(nowUTexture.mainTexture != null)
		{
			if(horizontally)
			{
				nowUTexture.flip = UIBasicSprite.Flip.Horizontally;
			}else{
				nowUTexture.flip = UIBasicSprite.Flip.Nothing;
			}
		}
	
	}

	public void OnChangeUVOffsize()
	{
		if(uvRectYOffsize.value == string.Empty)
			return;
		// Empty input is ignored. float.Parse throws on any other non-numeric text.
		texUVYOffsize = float.Parse(uvRectYOffsize.value);
		UITexture nowUTexture = nowleftTexture.mainTexture != null ? nowleftTexture : nowrightTexture;
		if(nowUTexture.mainTexture != null)
		{
			nowUTexture.uvRect = new Rect(0, texUVYOffsize, 1f, 1f);
		}
	}

	public void OnChangeTransOffsize()
	{
		if(uvTransparenceOffsize.value == string.Empty)
			return;
		texUVTransOffsize = float.Parse(uvTransparenceOffsize.value);
		UITexture nowUTexture = nowleftTexture.mainTexture != null ? nowleftTexture : nowrightTexture;
		if(nowUTexture.mainTexture != null)
		{
			Material mat = nowUTexture.material;
			mat.SetFloat("_Offsize",texUVTransOffsize);
			// Assigning null first means the next assignment is a change of value, so the widget
			// takes the edited material again.
			nowUTexture.material = null;
			nowUTexture.material = mat;
		}

	}

	public void ClickLeftTransparence()
	{
		leftTransparence =!leftTransparence;
		UITexture nowUTexture = nowleftTexture.mainTexture != null ? nowleftTexture : nowrightTexture;
		if(nowUTexture.mainTexture != null)
		{
			Material mat = nowUTexture.material;
			if(leftTransparence)
			{
				// Left transparence on writes 0 to _Left, and off writes 1.
				mat.SetFloat("_Left",0f);
			}
			else
			{
				mat.SetFloat("_Left",1f);
			}
			nowUTexture.material = null;
			nowUTexture.material = mat;
		}
	}

	public void RefreshMaterial()
	{
		// Pushes both stored shader values onto the active portrait after a line is loaded.
		UITexture nowUTexture = nowleftTexture.mainTexture != null ? nowleftTexture : nowrightTexture;
		if(nowUTexture.mainTexture != null)
		{
			Material mat = nowUTexture.material;
			if(leftTransparence)
			{
				mat.SetFloat("_Left",0f);
			}
			else
			{
				mat.SetFloat("_Left",1f);
			}
			mat.SetFloat("_Offsize",texUVTransOffsize);
			nowUTexture.material = null;
			nowUTexture.material = mat;
		}
	}

	public void CheckAudio()
	{
		// Loads the clip from Resources under Audio/ by the name from InputAudio or the loaded
		// line.
		AudioClip saudio = Resources.Load("Audio/" + audioFileName ) as AudioClip;
		AudioSource.PlayClipAtPoint(saudio, Vector3.zero);	
	}

	public void InputAudio()
	{
		audioFileName = audioInput.value;
	}

	public void InputType()
	{
		// Switches the portrait pair at once. A portrait already loaded stays on the previous
		// pair's widget.
		nowTalkinfo.type = int.Parse(typeInput.value);
		if (nowTalkinfo.type == 0) 
		{
			show0.SetActive(true);
			show1.SetActive(false);
			nowleftTexture = leftTextype0;
			nowrightTexture = rightTextype0;
			nowleftTexPosX = lefttexposx0;
			nowrightTexPosX = righttexposx0;
		} 
		else
		{
			show0.SetActive(false);
			show1.SetActive(true);
			nowleftTexture = leftTextype1;
			nowrightTexture = rightTextype1;
			nowleftTexPosX = lefttexposx1;
			nowrightTexPosX = righttexposx1;
		}
	}
}
