/*
 * Shows one opponent's card: a portrait chosen from the equipped item in panel position 10, the
 * name, the server name and battle power drawn as digit sprites. UpdateInfo picks one of two
 * layouts, depending on whether a server ID is present. It also sets the digit row's starting x in
 * bpPositon, which BattlePoint then shifts left once for each unused digit before applying it.
 * ServerID2Name looks up the numeric ID in the login screen's server list.
 */
using UnityEngine;
using Messages;
using System.Collections.Generic;

public class CrossPKPlayerInfoPrefab : MonoBehaviour {

    public GameObject title;
    public GameObject playerIcon;
    public UILabel playerName;
    public UILabel server;
    public UISprite[] battlePointNum;
    public GameObject battlePointWan;
    public GameObject battlePointNumPosition;
    public GameObject sprite;

    public UILabel txtLabel1;
    private Vector3 bpPositon;

    /// <summary>
    /// Sprite names for digits 0 to 9, indexed by the digit's value.
    /// </summary>
    string[] numberSprite = new string[10] {
        "Main_ZhanLi_0",
        "Main_ZhanLi_1",
        "Main_ZhanLi_2",
        "Main_ZhanLi_3",
        "Main_ZhanLi_4",
        "Main_ZhanLi_5",
        "Main_ZhanLi_6",
        "Main_ZhanLi_7",
        "Main_ZhanLi_8",
        "Main_ZhanLi_9" }; 

	// Use this for initialization
	void Start () 
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80224);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void UpdateInfo(MultiserverKofPlayerInfo data)
    {
        // Default portrait id, used when no equipped item sits in panel position 10; if several
        // do, the last one wins.
        int fashionID = 40000;
        playerIcon.SetActive(true);
        title.gameObject.transform.localPosition = new Vector3(0, 150, 0);
        // roleSex holds the profession as a numeric string; int.Parse throws if it is not a
        // number.
        ENUM_PROFESSION pro = (ENUM_PROFESSION)int.Parse(data.roleSex);
        for (int i = 0; i < data.equipItems.Count; i++)
        {
            if (data.equipItems[i].panelPos == 10)
            {
                fashionID = data.equipItems[i].id;
            }
        }
        playerIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(fashionID, pro);
        playerName.text = data.roleName;
        // With a server ID, the card is taller and the name and digit row sit lower to make room
        // for the server label; without one, the label is emptied and the name and digits move up
        // 15 units.
        if(data.serverID != null)
        {
            server.text = ServerID2Name(data.serverID);
            title.transform.localPosition = new Vector3(0, 150, 0);
            title.GetComponent<UIWidget>().SetDimensions(280, 90);
            battlePointNumPosition.transform.localPosition = new Vector3(80, -25, 0);
            bpPositon = new Vector3(80, -25, 0);
            playerName.transform.localPosition = new Vector3(0, 3, 0);
            server.transform.localPosition = new Vector3(0, 28, 0);
            sprite.transform.localPosition = new Vector3(-75, -25, 0);
        }
        else
        {
            server.text = string.Empty;
            title.transform.localPosition = new Vector3(0, 130, 0);
            title.GetComponent<UIWidget>().SetDimensions(280, 70);
            battlePointNumPosition.transform.localPosition = new Vector3(80, -10, 0);
            bpPositon = new Vector3(80, -10, 0);
            playerName.transform.localPosition = new Vector3(0, 18, 0);
            sprite.transform.localPosition = new Vector3(-75, -10, 0);
        }
        BattlePoint(data.battlePoint);
    }

    private string ServerID2Name(string serverInfo)
    {
        ServerInfo info = new ServerInfo();
        string name = string.Empty;
        List<ServerInfo> serverList = Login_SelectServer.Instance.serverInfos;

        // Compares the parsed ID with each entry's serverID; an unknown ID logs an error and
        // returns an empty name.
        info = serverList.Find(si => int.Parse(serverInfo) == si.serverID);
        if(info != null)
        {
            name = info.serverName;
        }
        else
        {
            Debug.LogError("找不到对应的服务器名称！");
        }

        return name;
    }

    /// <summary>
    /// Values above 999999 are divided by 10000 and shown with the ten-thousand marker, so 12345678
    /// displays as 1234. Digits fill slots from the ones place upward, at most six. Each unused
    /// slot is hidden and moves the row 20 units left, so 1234 starting at x 80 ends at x 40. A
    /// value of zero still shows a single 0.
    /// </summary>
    private void BattlePoint(long battlePoint)
    {
        if (battlePoint > 999999)
        {
            battlePoint /= 10000;
            battlePointWan.SetActive(true);
        }
        else
        {
            battlePointWan.SetActive(false);
        }

        for (int i = 0; i < 6; i++)
        {
            if (battlePoint > 0)
            {
                battlePointNum[i].gameObject.SetActive(true);
                battlePointNum[i].spriteName = numberSprite[battlePoint % 10];
                battlePointNum[i].MakePixelPerfect();
                battlePoint = battlePoint / 10;
            }
            else if (i == 0)
            {
                battlePointNum[i].gameObject.SetActive(true);
                battlePointNum[i].spriteName = numberSprite[0];
                battlePointNum[i].MakePixelPerfect();
            }
            else
            {
                battlePointNum[i].gameObject.SetActive(false);
                bpPositon.x = bpPositon.x - 20;
            }
        }
        battlePointNumPosition.transform.localPosition = bpPositon;
    }
}
