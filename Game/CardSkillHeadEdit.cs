/*
 * Edits a JSON table of per-card skill head entries keyed by string id, read from
 * CardSkillHeadInfo.txt under the client table source path in Start. LookUp copies the entry for
 * the id typed in idInput into currInfo and onto either the normal widgets (head, cardName) or the
 * super widgets (headL, headR, fitCardName), chosen by the entry's isSuperSkill flag. The user
 * then moves or flips those widgets in the scene. SaveCurrInfo reads the widgets back into
 * currInfo, and SaveFile calls it before writing the whole table back as pretty-printed JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CardSkillHeadEdit : MonoBehaviour {
	
	/// <summary>
	/// LookUp and NewInfo always leave one of these two panels active and the other inactive,
	/// matching the widget set that holds the entry.
	/// </summary>
	public GameObject skillPanel;
	public GameObject superSkillPanel;
	public UIInput idInput;

	public UITexture head;
	public UISprite cardName;

	int headPosx = 0;
	int headPosy = 0;

	public UITexture headL;
	public UITexture headR;
	int headLPosx = 0;
	int headLPosy = 0;
	int headRPosx = 0;
	int headRPosy = 0;
	
	public UILabel cardNameL;
	public UILabel cardNameR;
	public UISprite fitCardName;

	/// <summary>
	/// 是否大招标志
	/// </summary>
	[HideInInspector]
	public bool isSuperSkill;

	/// <summary>
	/// The entry being edited. It is the same object held in the table, so SaveCurrInfo's writes
	/// change the table without re-adding the entry. It is null when no entry is selected.
	/// </summary>
	private CardSkillHeadInfo currInfo;
	private CardSkillHeadInfoList infolist;

	public UIToggle checkBox;

	// Use this for initialization
	void Start () {
		// Read as UTF-8 and deserialized once; every later edit works on this in-memory table
		// until SaveFile writes it out.
		byte[] b = System.IO.File.ReadAllBytes(VersionFilePath.ClientTableSourcePath + "/CardSkillHeadInfo.txt");		
		string jsonstring = System.Text.Encoding.UTF8.GetString(b);
		infolist = JsonFx.Json.JsonReader.Deserialize<CardSkillHeadInfoList>(jsonstring);
	}
	
	public void LookUp()
	{
		string st = idInput.value;
		// An unknown id sets currInfo to null and leaves every widget as it was, so a later
		// SaveCurrInfo only logs an error.
		if(infolist.cardSkillHeadInfos.ContainsKey(st))
		{
			currInfo = infolist.cardSkillHeadInfos[st];
		}
		else
		{
			currInfo = null;		
		}

		if(currInfo != null)
		{
			UIToggle toogle = checkBox.GetComponent<UIToggle>();	
			toogle.value = currInfo.isSuperSkill;

			if(currInfo.isSuperSkill)
			{
				skillPanel.SetActive(false);
				superSkillPanel.SetActive(true);

				// SetIcon runs as a coroutine, so each callback runs only after the texture is
				// assigned. The texture is loaded as "X_Prefab" but renamed to "X", so
				// SaveCurrInfo reads "X" back into headTexture.
				StartCoroutine(IconManage.instance.SetIcon(currInfo.nameAtlas, fitCardName, currInfo.nameSprite));

				StartCoroutine(IconManage.instance.SetIcon(currInfo.headTexture + "_Prefab",headL, null, () =>{
					headL.mainTexture.name = currInfo.headTexture;
					// Stored coordinates become the local position directly; headPosx 120 and
					// headPosy -40 give (120, -40, 0).
					headL.transform.localPosition = new Vector3(currInfo.headPosx,currInfo.headPosy,0);
					if(currInfo.horizontally)
					{
						headL.flip = UIBasicSprite.Flip.Horizontally;
					}else{
						headL.flip = UIBasicSprite.Flip.Nothing;
					}
				}));

				// The right head uses the fit* fields, which only the super branch reads and
				// writes.
				StartCoroutine(IconManage.instance.SetIcon(currInfo.fitHeadTexture + "_Prefab",headR, null, () =>{
					headR.mainTexture.name = currInfo.fitHeadTexture;
					headR.transform.localPosition = new Vector3(currInfo.fitHeadPosx,currInfo.fitHeadPosy,0);

					if(currInfo.fitHorizontally)
					{
						headR.flip = UIBasicSprite.Flip.Horizontally;
					}else{
						headR.flip = UIBasicSprite.Flip.Nothing;
					}
				}));
			}
			else
			{
				skillPanel.SetActive(true);
				superSkillPanel.SetActive(false);


				StartCoroutine(IconManage.instance.SetIcon(currInfo.nameAtlas, cardName, currInfo.nameSprite));

				StartCoroutine(IconManage.instance.SetIcon(currInfo.headTexture + "_Prefab",head, null, () =>{
					head.mainTexture.name = currInfo.headTexture;
					head.transform.localPosition = new Vector3(currInfo.headPosx,currInfo.headPosy,0);
					if(currInfo.horizontally)
					{
						head.flip = UIBasicSprite.Flip.Horizontally;
					}else{
						head.flip = UIBasicSprite.Flip.Nothing;
					}
				}));
				
			}

		}
	}

	public void Delete()
	{
		string st = idInput.value;
		// Removes the entry only from memory; the file changes on SaveFile. Clearing currInfo
		// makes SaveCurrInfo log instead of writing into the removed entry.
		infolist.cardSkillHeadInfos.Remove(st);
		currInfo = null;
	}

	public void NewInfo()
	{
		//找到下个空格ID
		int id = infolist.cardSkillHeadInfos.Count;
		while(infolist.cardSkillHeadInfos.ContainsKey(id.ToString()))
		{
			id++;
		}
	 
		idInput.value = id.ToString();
		currInfo = new CardSkillHeadInfo();
		// The new entry is stored at once with default fields, and the widgets are reset to the
		// origin for editing.
		infolist.cardSkillHeadInfos.Add(id.ToString(),currInfo);

		head.transform.localPosition = new Vector3(0,0,0);
		currInfo.nameSprite = null;

		headL.transform.localPosition = new Vector3(0,0,0);
		headR.transform.localPosition = new Vector3(0,0,0);
		fitCardName.spriteName = null;

		UIToggle toogle = checkBox.GetComponent<UIToggle>();	
		// For a new entry, the checkbox decides which panel is shown and edited.
		isSuperSkill = toogle.value;

		if(isSuperSkill)
		{
			skillPanel.SetActive(false);
			superSkillPanel.SetActive(true);
		}
		else
		{
			skillPanel.SetActive(true);
			superSkillPanel.SetActive(false);
		}

	}

	/// <summary>
	/// 保存文件
	/// </summary>
	public void SaveFile()
	{
		// Pulls the current widget state into the table before serializing. If currInfo is null it
		// only logs, and the file is still written.
		SaveCurrInfo();

		try
		{
			StringBuilder sb = new StringBuilder();
			
			JsonFx.Json.JsonWriterSettings settings = new JsonFx.Json.JsonWriterSettings();
			settings.PrettyPrint = true;
			JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter(sb, settings);
			
			writer.Write(infolist);
			
			System.Text.UTF8Encoding utf8_encoding = new System.Text.UTF8Encoding();
			byte[] b = utf8_encoding.GetBytes(sb.ToString());	

			System.IO.File.WriteAllBytes(VersionFilePath.ClientTableSourcePath + "/CardSkillHeadInfo.txt", b);
			
			VersionUpdater.ExportVersion(false);
		}
		catch(System.Exception e)
		{
			// Failures in serializing, writing or exporting the version are logged and not
			// rethrown.
			Debug.LogError(e.ToString());	
		}
	}

	/// <summary>
	///  保存当前数据
	/// </summary>
	public void SaveCurrInfo()
	{
		if(currInfo != null)
		{
			UIToggle toogle = checkBox.GetComponent<UIToggle>();	
			// The checkbox, not the stored flag, picks which widget set is read, and its value
			// becomes the entry's new isSuperSkill.
			if(toogle.value)
			{
				currInfo.headPosx = headL.transform.localPosition.x;
				currInfo.headPosy = headL.transform.localPosition.y;

				currInfo.horizontally = (headL.flip == UIBasicSprite.Flip.Horizontally);
				currInfo.headTexture = headL.mainTexture.name;

				// Only the super branch checks its name sprite for null before reading its atlas.
				if(fitCardName != null)
				{
					currInfo.nameAtlas = fitCardName.atlas.name;
					currInfo.nameSprite = fitCardName.spriteName;
				}

				currInfo.fitHeadPosx = headR.transform.localPosition.x;
				currInfo.fitHeadPosy = headR.transform.localPosition.y;
				currInfo.fitHorizontally = (headR.flip == UIBasicSprite.Flip.Horizontally);
				currInfo.fitHeadTexture = headR.mainTexture.name;

				currInfo.isSuperSkill = toogle.value;
			}
			else
			{
				currInfo.headPosx = head.transform.localPosition.x;
				currInfo.headPosy = head.transform.localPosition.y;
				
				currInfo.horizontally = (head.flip == UIBasicSprite.Flip.Horizontally);
				currInfo.headTexture = head.mainTexture.name;
				currInfo.nameAtlas = cardName.atlas.name;
				currInfo.nameSprite = cardName.spriteName;
				
				currInfo.isSuperSkill = toogle.value;
			}
		}
		else
		{
			Debug.LogError("currinfo is null");	
		}
	}

	/// <summary>
	/// 播放大招的头像
	/// </summary>
	public void PlayeSuperHead()
	{
		if(currInfo == null)
		{
			Debug.LogError("currinfo is null");
			return;
		}
		// Previews the position stored in currInfo, not the live widget, so moves made since the
		// last SaveCurrInfo are not shown. Hide is called before Show.
		SuperCardSkillHeadPanel.instance.partLPosto = new Vector3(currInfo.headPosx,currInfo.headPosy,0);
		SuperCardSkillHeadPanel.instance.bPause = false;
		SuperCardSkillHeadPanel.instance.Hide();
		SuperCardSkillHeadPanel.instance.Show();	
	}
}
