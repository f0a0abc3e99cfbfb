/*
 * Pops up a small list of army member actions beside the mouse. The buttons shown depend on the
 * player's own rank and on the rank of the member being operated on. Each button stores its
 * operation type in Player.Instance.PPTL.curOperateType and opens the shared confirmation panel.
 * It closes this list only when ShowPanel.Inst exists.
 */
using UnityEngine;


public class ArmyChargePanel : PanelCommon
{
	public GameObject giveMaster;
	public GameObject upClass;
	public GameObject kickMember;
	public GameObject cancelClass; 
	
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	

	public static ArmyChargePanel instance;
	
	void Awake()
	{
		instance=this;
		Hide();
	}
	
	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81592);		//转让
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81593);		//升职
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81594);		//解雇
		
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81595);		//取消职位
	}
	
	public void ShowBnList(){
		
		Show();
		
		// Only the vertical offset is used: mouse y is measured from screen centre, scaled to a
		// 768-high layout and raised by 50. On a 1080-high screen, a mouse y of 810 gives (810 -
		// 540) * 768 / 1080 = 192 and a local position of (300, 242, 0).
		float x=Input.mousePosition.x - Screen.width/2;
		float y=Input.mousePosition.y - Screen.height/2;
		x=x*768/Screen.height;
		y=y*768/Screen.height;
		transform.localPosition=new Vector3(300,y+50,0);
		
		// A master sees transfer and kick, plus either promote or demote, with demote only when
		// the target is a vice master. A vice master sees only kick, and nothing at all when the
		// target is the master. Other ranks change no button states.
		if(Player.Instance.PPTL.classType==(int)ArmyMemberType.ARMYMEMBERTYPE_MASTER)
		{
			giveMaster.SetActive(true);
			giveMaster.gameObject.transform.localPosition=new Vector3(-26,24,0);
			kickMember.SetActive(true);
			kickMember.gameObject.transform.localPosition = new Vector3(-26, -75, 0);
			
			if(Player.Instance.PPTL.operateMemberType == (int)ArmyMemberType.ARMYMEMBERTYPE_VICE_MASTER)
			{
				upClass.SetActive(false);
				cancelClass.SetActive(true);
				cancelClass.gameObject.transform.localPosition=new Vector3(-26,-26,0);
			}
			else
			{
				upClass.SetActive(true);
				upClass.gameObject.transform.localPosition=new Vector3(-26,-26,0);
				cancelClass.SetActive(false);
			}
		}
		else if(Player.Instance.PPTL.classType==(int)ArmyMemberType.ARMYMEMBERTYPE_VICE_MASTER)
		{
			if(Player.Instance.PPTL.operateMemberType != (int)ArmyMemberType.ARMYMEMBERTYPE_MASTER)
			{
				giveMaster.SetActive(false);
				upClass.SetActive(false);
				cancelClass.SetActive(false);
				kickMember.gameObject.transform.localPosition=new Vector3(-25,-25,0);
				kickMember.SetActive(true);
			}
			else
			{
				giveMaster.SetActive(false);
				upClass.SetActive(false);
				cancelClass.SetActive(false);
				kickMember.SetActive(false);
			}
		}
		

	}
	
	public void GiveMaster()
	{
			Player.Instance.PPTL.curOperateType=(int)ENUM_OPERATE_TYPE.ENUM_OPERATE_TYPE_MASTERTRANS;
		if(ShowPanel.Inst){
			ShowPanel.Inst.ShowArmyMakeSurePanel();
			Hide();
		}
		
	}
	
	public void UpClass()
	{
		Player.Instance.PPTL.curOperateType=(int)ENUM_OPERATE_TYPE.ENUM_OPERATE_TYPE_VICEMASTER;
		if(ShowPanel.Inst){
			ShowPanel.Inst.ShowArmyMakeSurePanel();
			Hide();
		}
	}
	
	public void KickMember()
	{
		Player.Instance.PPTL.curOperateType=(int)ENUM_OPERATE_TYPE.ENUM_OPERATE_TYPE_QUIT;
		if(ShowPanel.Inst){
			ShowPanel.Inst.ShowArmyMakeSurePanel();
			Hide();
		}
	}
	
	public void CancelClass()
	{
		Player.Instance.PPTL.curOperateType=(int)ENUM_OPERATE_TYPE.ENUM_OPERATE_TYPE_REMOVEVICEMASTER;
		if(ShowPanel.Inst){
			ShowPanel.Inst.ShowArmyMakeSurePanel();
			Hide();
		}
	}

}
