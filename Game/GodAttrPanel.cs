/*
 * Pops up a ten-row list of god attributes for the player's gpItem next to the mouse. Awake keeps
 * only the first instance, destroying later copies, and creates the ten rows. Show fills them,
 * sets isShow and places the panel beside the cursor. Update hides it on every frame while isShow
 * is false, so clearing isShow closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GodAttrPanel : PanelCommon {

	private static GodAttrPanel instance;
	public UITexture panelBK;
	public GameObject godAttrPrefab;
	public UIGrid ug;
	public UILabel textLabel;
	public bool IsChangeColor;
	public bool isShow { get; set; }
	List<GameObject> godAttrList = new List<GameObject>();
	List<GodAttrLabelPrefab> labelList = new List<GodAttrLabelPrefab>();

	public static GodAttrPanel Instance{
		get{return instance;}
	}

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			textLabel.text = DataTableManager.Instance.GetTxtDataByID(80830);
			
			for (int i = 0;i < 10;++i)
			{
				GameObject labelGO = NGUITools.AddChild(ug.gameObject,godAttrPrefab);
				labelList.Add(labelGO.GetComponent<GodAttrLabelPrefab>());
				godAttrList.Add(labelGO);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void ShowInit()
	{
		Item it = Player.Instance.PPTL.gpItem;
		for (int i = 0;i < 10;++i)
		{				
			labelList[i].Init(it.itemSaveInfo.id, i);
			godAttrList[i].SetActive(true);
		}
	}
	
	void Update()
	{
		if (!isShow)
		{
			Hide();
		}
	}

	public override void Show()
	{
		ShowInit();
		isShow = true;
		gameObject.SetActive(true);
		
		int maxCount = 10;

		// Converts the mouse position to coordinates centred on the screen and scaled to a
		// 768-unit height: on a 1536-pixel-high screen, mouse y 1152 gives (1152 - 768) * 768 /
		// 1536 = 192.
		float x = Input.mousePosition.x - Screen.width / 2;
		float y = Input.mousePosition.y - Screen.height / 2;
		x = x * 768 / Screen.height;
		y = y * 768 / Screen.height;
        
		// Ten rows of 42 give a height of 420, equal to panelBKHeight, so the y shift in
		// RepairPosition is 0.
		RepairPosition(maxCount * 42, x, y);
		ug.Reposition();
	}

	void RepairPosition(int panelHeight, float x, float y)
	{
		panelBK.height = panelHeight;
		int panelBKHeight = 420;
		int panelBKwidth = 55;

		y -= (panelBKHeight - panelBK.height) / 2;
		float posX, posY;
		int maxWidth = 0;
		int maxHeight = 768;
		maxWidth = Screen.width * 768 / Screen.height;

		//修正x位置
		if (x - panelBKwidth - panelBK.width < maxWidth / -2)
		{
			// Used when placing the panel left of the cursor would cross the left edge at
			// -maxWidth / 2; the panel then sits to the right instead.
			posX = x + panelBKwidth + panelBK.width / 2;
		}
		else
		{
			posX = x - panelBKwidth - panelBK.width / 2;
		}

		//修正y坐标位置 分三种情况
		if (y + panelBK.height / 2 > maxHeight / 2) //超出y轴正方向界限
		{
			// Too high: the top edge is pulled down to +384, so with height 420 posY = 384 - 210 =
			// 174.
			posY = y - (y + panelBK.height / 2 - maxHeight / 2);
		}
		else if (y - panelBK.height / 2 < maxHeight / -2) //超出y轴负方向界限
		{
			// Too low: a fixed position is used, which is (420 - 768) / 2 + 40 = -134 with height
			// 420.
			posY = (panelBK.height - maxHeight) / 2 + 40;
		}
		else
		{
			posY = y;
		}

		gameObject.transform.localPosition = new Vector3(posX,posY, 0);
	}
}
