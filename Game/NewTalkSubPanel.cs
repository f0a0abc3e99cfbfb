/*
 * Displays one dialogue line on one side. SetTalk resolves the speaker name and portrait, putting
 * the player's talker name and fashion icon in place of the two placeholder names. It then sets up
 * the portrait material, fills the label and starts ShowTalk. ShowTalk waits liveTime seconds of
 * real time, hides this side and calls the parent's OnEndSubTalk so the next line is shown.
 */
using UnityEngine;
using System.Collections;

public class NewTalkSubPanel : MonoBehaviour {
	public NewSceneTalkPanel parentPanel;
	public UITexture texture;
	public UILabel label;
	public UILabel personName;
    public string TexName { get; set; }
	private TalkInfo info;
	private float liveTime;//可见时间
	private float startPosx;
	private bool startPosxSet;
	void Awake () {
	}

	IEnumerator ShowTalk(){
		yield return StartCoroutine("UpdateTalk");
		gameObject.SetActive(false);
		parentPanel.OnEndSubTalk();
		yield return null;
	}
	//更新对话信息
	IEnumerator UpdateTalk()
	{
		label.text = info.chat;
		// Real time is used so the wait still ends while StartTalk has set Time.timeScale to 0.
		float endTime = Time.realtimeSinceStartup + liveTime;
		while (Time.realtimeSinceStartup < endTime)
			yield return null;
	}

	public void SetTalk(TalkInfo info ,float liveTime){
		// The texture's first x position is kept as the base, so each line's iconPosXOffsize is
		// applied to that base rather than added onto the previous offset.
		if(!startPosxSet){
			startPosx = texture.transform.localPosition.x;
			startPosxSet = true;
		}

		this.info = info;
		personName.text  =  info.leftName !=null?
			info.leftName:
				info.rightName;
		string name = info.leftTexture !=null?
			info.leftTexture:
				info.rightTexture;
		if(personName.text =="%主角%"){
			int cardID = Player.Instance.TalkerFashionL;
			
			if(cardID < 40000)
			{
				cardID = 40000;
			}
			ENUM_PROFESSION showPro = (ENUM_PROFESSION)Player.Instance.TalkerProL;
			FashionEquipShapeData tempData1 = PlayerShowManage.instance.GetIconData(showPro,cardID);
			
			name = tempData1.talkicon0;
		}
		if(personName.text =="%附角%"){
			int cardID = Player.Instance.TalkerFashionR;
			
			if(cardID < 40000)
			{
				cardID = 40000;
			}
			ENUM_PROFESSION showPro = (ENUM_PROFESSION)Player.Instance.TalkerProR;
			FashionEquipShapeData tempData1 = PlayerShowManage.instance.GetIconData(showPro,cardID);
			
			name = tempData1.talkicon0;
		}

		string iconName = name + "_Prefab";
		// Runs on StaticInstance; once the icon is set, the callback moves the portrait to the
		// base x plus this line's offset.
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconName,texture,null,()=>{
			texture.transform.localPosition =  new Vector3(info.iconPosXOffsize +  startPosx, texture.transform.localPosition.y,texture.transform.localPosition.z);}
		));


		if(personName.text == "%主角%")
		{
			personName.text = Player.Instance.TalkerNameL;
		}
		if(personName.text == "%附角%")
		{
			personName.text = Player.Instance.TalkerNameR;
		}
		RefreshMaterial();
		this.liveTime =  liveTime;
		label.overflowMethod = UILabel.Overflow.ResizeHeight;
		label.text = info.chat.Replace("%主角%",Player.Instance.TalkerNameL);//设置输入信息
		label.text = label.text.Replace("%附角%",Player.Instance.TalkerNameR);
		gameObject.SetActive(true);
		StaticInstance.Instance.StartCoroutine(ShowTalk());
	}

	private void RefreshMaterial(){
		// Only changes the material when a texture is assigned; _Left is 0 for a left-transparent
		// line and 1 otherwise.
		if(texture.mainTexture !=null){
			Material mat = texture.material;

			if(info.leftTransparence){
				mat.SetFloat("_Left",0f);
			}else{
				mat.SetFloat("_Left",1f);
			}

			mat.SetFloat("_Offsize",info.transparenceOffisze);

			// Assigning null first means the next assignment is a change from the current value.
			texture.material = null;
			texture.material = mat;
			texture.uvRect = new Rect(0, info.iconuvYOffsize, 1.0f, 1.0f);


			if(info.horizontally){
				texture.flip = UIBasicSprite.Flip.Horizontally;

			}else{
				texture.flip = UIBasicSprite.Flip.Nothing;
			}
		}
	}
}
