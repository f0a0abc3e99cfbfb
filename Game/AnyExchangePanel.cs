/*
 * A singleton panel whose lifecycle is passed on to LSIOSObject.Inst under the names
 * "LSAnyExchangePanel" and "AEP". Awake hands over the panel's scene objects, and Show and Hide
 * call only the forwarded handlers, never PanelCommon's.
 */
using UnityEngine;

public class AnyExchangePanel : PanelCommon {
	
	private static AnyExchangePanel instance;
	
	public GameObject conchNum;
	public GameObject anyExchangePrefab;
	public GameObject infoView;
	public GameObject itemGrid;
	
	public GameObject conchIcon;
	public GameObject tipsText;
	public GameObject conch2Num;
	public GameObject conch2Icon;
	public GameObject conch2;
	
	
	public static AnyExchangePanel Instance {
		get { return instance; }
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			GameObject[] gameObjList =
			{
				gameObject,
				conchNum,
				anyExchangePrefab,
				infoView,
				itemGrid,
				
				conchIcon,
				tipsText,
				conch2Icon,
				conch2Num,
				conch2,
				
			};
			LSIOSObject.Inst.PanelAwake("LSAnyExchangePanel", "AEP", gameObjList);
		}
		else
		{
			// A second instance destroys its own GameObject, so the first one stays the only one.
			Object.Destroy(gameObject);
		}
		
	}
	
	void Start()
	{
		LSIOSObject.Inst.PanelStart("LSAnyExchangePanel", "AEP");
	}
	
	#region override
	public override void Show()
	{
		LSIOSObject.Inst.PanelShow("LSAnyExchangePanel", "AEP");
	}
	
	public override void Hide()
	{
		LSIOSObject.Inst.PanelHide("LSAnyExchangePanel", "AEP");
	}
	#endregion
}
