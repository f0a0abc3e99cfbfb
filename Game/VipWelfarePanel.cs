/*
 * A singleton panel whose lifecycle is handed to LSIOSObject under a fixed name pair. Awake keeps
 * the first instance, registers it with the prefab, and destroys any duplicate. Start, Show and
 * Hide forward under the same names.
 */
using UnityEngine;

public class VipWelfarePanel : PanelCommon
{
	private static VipWelfarePanel instance;
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public GameObject welfarePrefab;
	
	//局部对象名
	private string lsName = "LSVipWelfarePanel";
	private string lsObjName = "VWP";
	
	public static VipWelfarePanel Instance
	{
		get{ return instance;}
	}
	
	void Awake ()
	{
		if (instance == null) {
			instance = this;
			GameObject[] objs = new GameObject[2];
			objs[0] = this.gameObject;
			objs[1] = welfarePrefab;
			LSIOSObject.Inst.PanelAwake(lsName, lsObjName, objs);
		} else {
			Destroy (this.gameObject);
		}
	}
	
	void Start ()
	{
		LSIOSObject.Inst.PanelStart(lsName, lsObjName);
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80419);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80420);
	}
	
	public override void Show() {
		LSIOSObject.Inst.PanelShow(lsName, lsObjName);
		BoonActivePanel.Instance.SetSelectPanelState();
	}
	
	public override void Hide() {
		LSIOSObject.Inst.PanelHide(lsName, lsObjName);
	}
}
