/*
 * Drives one stage tile in a numbered series of stages. SetSceneID stores the stage number and
 * looks up its data row, and it must run before UpdataMySceneInfo, OpenJoinPanel and
 * SendQuickPassMsg, which all read that state. UpdataMySceneInfo fills the labels, places two
 * connector lines from fixed tables, and shows one status overlay chosen from the player's saved
 * lkkitousenProcess. In that value, the remainder modulo 100 is compared with the stage number,
 * and 100 or more switches the matching stage to the false overlay and blocks joining.
 */
using UnityEngine;
using Messages;

public class OneVSThousandPrefab : MonoBehaviour {

    public GameObject passShow;
    public GameObject falseShow;
    public GameObject startShow;

    public GameObject cityeffect;
    public GameObject l2CityEffect;
    
    public GameObject lockShow;
    public GameObject quickpassBN;

    public UILabel sceneIndex;
    public UILabel sceneName;

    public GameObject weaPon;
    public GameObject line;
    public GameObject line2;
    public UILabel txtLabel;
    /// <summary>
    /// Indexed by (sceneid - 1) % 4, so the layout repeats every four stages; stage 6 uses index 1,
    /// the same as stage 2.
    /// </summary>
    private Vector3[] linePosition =new  Vector3[]{
        new Vector3(-122f,24f,0f),
        new Vector3(-129f,-134f,0f),
        new Vector3(-120f,152f,0f),
        new Vector3(-113f,-169f,0f)
        };
    private Vector3[] lineRotation =new  Vector3[]{
        new Vector3(0,-180f,-16f),
        new Vector3(0,0,152f),
        new Vector3(0,-180f,-32f),
        new Vector3(0,0,152f)
        };

    /// <summary>
    /// Uses the same four-stage cycle as linePosition, but for line2.
    /// </summary>
    private Vector3[] line2Position =new  Vector3[]{
        new Vector3(142.5f,-23f,0f),
        new Vector3(152.6f,-10.5f,0f),
        new Vector3(159f,-4f,0f),
        new Vector3(150f,-108f,0f)
        };
    private Vector3[] line2Rotation =new  Vector3[]{
        new Vector3(0,0,152f),
        new Vector3(0,-180f,-32f),
        new Vector3(0,0,152f),
        new Vector3(0,-180f,-16f)
        };
    
    /// <summary>
    /// Stays zero until SetSceneID runs.
    /// </summary>
    private int mySceneID;
    private LkkitousenData mySceneData;
    private bool showLine1;

    public AddUIEffect effect;
    public UISprite cityTA;
	void Start () {
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80726);
    }

    /// <summary>
    /// The data row is fetched only when DataTableManager.Instance exists; otherwise mySceneData
    /// keeps its old value, and UpdataMySceneInfo skips the labels while it is null.
    /// </summary>
    public void SetSceneID(int seceneID, bool line1)
    {
        mySceneID = seceneID;
        showLine1 = line1;
        if (DataTableManager.Instance != null)
        {
            mySceneData = DataTableManager.Instance.GetLkkitousenDataByID(mySceneID);
        }
    }

    public void UpdataMySceneInfo()
    {
        int sceneid = mySceneID;
        if (mySceneData != null)
        {
            sceneIndex.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), sceneid);
            sceneName.text = DataTableManager.Instance.GetTxtDataByID(mySceneData.sceneshowname);
        }
        quickpassBN.SetActive(false);
        // line is hidden on stage 1 and whenever SetSceneID was given false.
        if (sceneid != 1 && showLine1)
        {
            line.SetActive(true);
            line.transform.localPosition = linePosition[(sceneid - 1) % 4];
            line.transform.localRotation = Quaternion.Euler(lineRotation[(sceneid - 1) % 4]);
        }
        else
        {
            line.SetActive(false);
        }

        // line2 is hidden only on stage 20.
        if (sceneid != 20)
        {
            line2.SetActive(true);
            line2.transform.localPosition = line2Position[(sceneid - 1) % 4];
            line2.transform.localRotation = Quaternion.Euler(line2Rotation[(sceneid - 1) % 4]);
        }
        else
        {
            line2.SetActive(false);
        }


        // Example with progress 5: stages 1 to 5 show passShow, stage 6 shows startShow, and stage
        // 7 and later show lockShow. With progress 105, stages 1 to 4 pass, stage 5 shows
        // falseShow, and every later stage locks.
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 > sceneid)
        {
            passShow.SetActive(true);
            falseShow.SetActive(false);
            startShow.SetActive(false);
            lockShow.SetActive(false);
        }
        else if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 == sceneid)
        {
            if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 100)
            {
                passShow.SetActive(false);
                falseShow.SetActive(true);
                startShow.SetActive(false);
                lockShow.SetActive(false);
            }
            else
            {
                passShow.SetActive(true);
                falseShow.SetActive(false);
                startShow.SetActive(false);
                lockShow.SetActive(false);
            }
        }
        else
        {
            passShow.SetActive(false);
            falseShow.SetActive(false);

            // Quick pass is offered only on the next stage after the progress, only once
            // lkkitousenMaxProcess has reached it, and never when the progress is 100 or more.
            if (Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess >= sceneid
                && Player.Instance.PLAYERSAVEINFO.lkkitousenProcess < 100
                && Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1 == sceneid)
            {
                quickpassBN.SetActive(true);
            }

            if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1==sceneid
                && Player.Instance.PLAYERSAVEINFO.lkkitousenProcess < 100)
            {
                startShow.SetActive(true);
                lockShow.SetActive(false);
            }
            else
            {
                startShow.SetActive(false);
                lockShow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Checks run in order: a notice when the progress is 100 or more, and a notice for stages
    /// beyond the next one. Stages already reached return silently, so only the next stage opens
    /// the join panel.
    /// </summary>
    public void OpenJoinPanel()
    {
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 100)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81397), 0);
            return;
        }
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1 < mySceneID)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81398), 0);
            return;
        }
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 >= mySceneID)
        {
            return;
        }
        ShowPanel.Inst.ShowJoinOneVSThousandPanel(mySceneID, mySceneData);
    }

    public void SendQuickPassMsg()
    {
        if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel ();
			return;
		}
        // Unlike the button shown by UpdataMySceneInfo, this accepts any stage up to
        // lkkitousenMaxProcess, once the bag check has passed.
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess >= mySceneID)
        {
            QuickLkkitousen quick = new QuickLkkitousen();
            quick.process = mySceneID;
            NetworkManager.Instance.quickpassOneVSThousand.SendMessage(quick);
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81399), 0);
        }
    }

    /// <summary>
    /// The sprite drops to near-zero alpha while the effect plays. ShowCity restores it after 0.5
    /// seconds, invoked by its string name, so renaming ShowCity breaks the restore.
    /// </summary>
    public void PlayEffect()
    {
        cityTA.alpha = 0.01f;
        effect.Play();
        Invoke("ShowCity", 0.5f);
    }

    public void ShowCity()
    {
        cityTA.alpha = 1f;
    }

}
