/*
 * Runs one dropped pickup. Init picks the visible model from the item ID and creates a floating
 * name label coloured by the item's star. After the optional delay the item is launched up and
 * outward through its CharacterController. Once its horizontal flight ends, touching the player
 * posts a pickup notice and destroys it. Unpicked items are destroyed 20 seconds after Start plus
 * the delay.
 */
using UnityEngine;

//掉落物品控制
using System.Text;
using System;
public class SceneDropItem : MonoBehaviour
{
    /// <summary>
    /// Holds the ID after CheckItemId maps 1 and 2 to real item IDs.
    /// </summary>
    public int dropItemID;          //掉落的GameObject ID,


    //水平展开速度
    public float move            = 0f;        //移动速度

    //掉落中的运动状态
    public float delayTime       = 0f;
    public float ySpeed;
    public float yDampSpeed;          //y方向的阻尼速度
    public float xSpeed;
    public float xDampSpeed;         //x方向的阻尼
    public float getSpeed;
    public float getDampSpeed;


    /// <summary>
    /// Both curves are sampled with the seconds elapsed since launch.
    /// </summary>
    public AnimationCurve xSpeedCurve;
    public AnimationCurve ySpeedCurve;

    /// <summary>
    /// Set to Time.time at launch; it is the base for the curves and the 0.6 s cut-off.
    /// </summary>
    private float dropTime     = 0.0f;
    private Vector3 vForward;

    #region 掉落随机物品的几种Object
    public GameObject jinbi;
    public GameObject miqian;
    public GameObject jingyanshu_1;
    public GameObject jingyanshu_2;
    public GameObject jingyanshu_3;
    public GameObject lanbaoshi;
    public GameObject zibaoshi;
    public GameObject chengbaoshi;
    #endregion

    private Transform myTrans;
    private CharacterController myController;
    private GameObject playerOne;
    private bool yMove;
    private bool xMove;
    private bool beTrigger;
    private bool isDrop;
    /// <summary>
    /// Set in Init from the item's star and reused as hex in the pickup notice.
    /// </summary>
    public Color tempItemColor;
    #region unity virtual function


    void Awake()
    {
        myTrans = transform;
        myController = GetComponent<CharacterController>();
    }

    // Use this for initialization
    void Start ()
    {
        playerOne = GameObject.FindGameObjectWithTag("Player");

        if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
        {
            // Stops the player's collider from physically blocking the flying item.
            Physics.IgnoreCollision(playerOne.collider, collider);
        }

        yMove         = false;
        xMove         = false;
        beTrigger     = false;


        if (delayTime <= 0.0f)          //如果延迟时间小于0则直接弹射起动
        {
            isDrop = true;
            DropOut();
        }
        else                            //反之则等待移动
        {
            isDrop = false;
            // Invoke calls the method by name, so renaming StartDropOut would silently stop the
            // launch.
            Invoke("StartDropOut",delayTime);
        }

        // The lifetime counts from Start, so a delay of 2 gives 22 seconds.
        Invoke("InvokeDestory", 20.0f + delayTime); //20秒自杀
    }

    #endregion

    #region init function

    /// <summary>
    /// Call this right after instantiating the item, before its Start runs.
    /// </summary>
    public void Init(int itemID,float inMove,float inDelayTime)
    {
        move = inMove;
        delayTime = inDelayTime;
        
        CheckItemId(itemID);

        // If the label prefab cannot be loaded, the item simply has no label.
        GameObject obj = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;
        if (obj != null)
        {
            GameObject nameAndHPGo = NGUITools.AddChild(HUDRoot.go, obj);
            NameAndHP NH = nameAndHPGo.GetComponent<NameAndHP>();
            if (NH != null)
            {
                ItemData tempItemData = DataTableManager.Instance.GetItemDataByID(dropItemID);
                if (dropItemID == CommonItemID.money)
                {
                    tempItemData.star = 1;
                }
                if (tempItemData != null)
                {
                    tempItemColor =
                        FontColorManager.instance.GetItemNameColorByStar(tempItemData.star);
                    if (DataTableManager.Instance.GetTxtDataByID(tempItemData.name) != null)
                        NH.InitInfo(transform, DataTableManager.Instance.GetTxtDataByID(tempItemData.name),
                            fHeight: 1.0f, bRandom: true, fRed: tempItemColor.r, fGreen: tempItemColor.g,
                            fBlue: tempItemColor.b);
                }

                else
                {
                    // The label is removed when the ID has no item data; the item itself stays.
                    Debug.LogError("Wrong DropItem:" + dropItemID);
                    Destroy(nameAndHPGo);
                }
            }
        }
    }

    /// <summary>
    /// ID 1 becomes the money ID and 2 becomes 30020, so 2 turns on miqian. Unlisted IDs turn on no
    /// model.
    /// </summary>
    void CheckItemId(int id)
    {
        if (id == 1)  //金币
        {
            id = CommonItemID.money;
        }
        if (id == 2) //绑钻
        {
            id = 30020;
        }
        dropItemID = id;
        switch (id)
        {
            
            case CommonItemID.money: jinbi.SetActive(true);  
                break;
            case 30020: miqian.SetActive(true); 
                break;
            case 30009: jingyanshu_1.SetActive(true);
                break;
            case 30010: jingyanshu_2.SetActive(true);
                break;
            case 30011: jingyanshu_3.SetActive(true);
                break;
            case 31000: lanbaoshi.SetActive(true);
                break;
            case 31001: zibaoshi.SetActive(true);
                break;
            case 31002: chengbaoshi.SetActive(true);
                break;
            default:
                break;
        }
    }

    void StartDropOut()
    {
        isDrop = true;
        DropOut();
    }



    #endregion


    #region runcode

    
	void Update ()
    {
        // Nothing moves until the launch happens.
        if (!isDrop)
        {
            return;
        }

        if (yMove)      //垂直移动
        {
            ySpeed = ySpeedCurve.Evaluate(Time.time - dropTime);
            myController.Move(Vector3.up * ySpeed * Time.deltaTime);
        }

        if (xMove) //水平移动
        {
            if (move > 0.0f)                   //指定了方向后的移动
            {
                xSpeed = move;
                // Example: with move = 5, the item slides at 5 units/s for 0.6 s, and then the
                // speed drops to 0.
                if (Time.time - dropTime >= 0.6f)
                {
                    xSpeed = 0.0f;
                }
            }
            else
            {
                xSpeed = xSpeedCurve.Evaluate(Time.time - dropTime);
            }
            
            // The flight ends at the first frame with speed at or below 0. Pickup is only handled
            // after that, because this branch and the trigger check both exclude it during flight.
            if (xSpeed <= 0.0f)
            {
                xSpeed = 0.0f;
                xMove  = false;    //发射结束
            }
            myController.Move(vForward * xSpeed * Time.deltaTime);     //开始按x方向运动
        }
        else if (beTrigger)
        {
            ItemData tempItemData = DataTableManager.Instance.GetItemDataByID(dropItemID);
            DailySceneData dailyData =
                DataTableManager.Instance.GetDailySceneDataByID(LogicManage.Instance.DailySceneType);

            // Both lookups must succeed for a notice to show; the item is destroyed in either
            // case.
            if (tempItemData!=null&&dailyData!=null)
                {
                if (dropItemID == CommonItemID.money)
                {
                    // Each colour channel becomes hex, e.g. r = 0.5 gives 127, which gives "7f".
                    StringBuilder colorSb1 =
                            new StringBuilder(Convert.ToString((int) (tempItemColor.r*255), 16));
                    StringBuilder colorSb2 =
                        new StringBuilder(Convert.ToString((int)(tempItemColor.g * 255), 16));
                    StringBuilder colorSb3 =
                        new StringBuilder(Convert.ToString((int)(tempItemColor.b * 255), 16));

                    // Each drop shows an equal share, e.g. 300 / 10 = 30. The integer division
                    // truncates, and a monsterNum of 0 throws DivideByZeroException.
                    int money = DailySceneController.instance.Award(LogicManage.Instance.DailySceneType,
                        LogicManage.Instance.DailySceneDifficylty);
                    money = money/dailyData.monsterNum;
                    
                        StringBuilder tempSb=new StringBuilder();
                        // A single hex digit is padded, e.g. 5 gives "05", so each channel takes
                        // two characters.
                        if (colorSb1.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb1);
                        }
                        else
                        {
                            tempSb.Append(colorSb1);
                        }

                        if (colorSb2.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb2);
                        }
                        else
                        {
                            tempSb.Append(colorSb2);
                        }
                        
                        if (colorSb3.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb3);
                        }
                        else
                        {
                            tempSb.Append(colorSb3);
                        }
                        StringBuilder sb=new StringBuilder();
                        // Text 80098 serves as the format string, with the money share as {0}.
                        sb.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80098), money);
                        BattleNoticePanel.Instance.ShowUpText(sb.ToString());
                }
                else
                {
                    StringBuilder colorSb1 =
                            new StringBuilder(Convert.ToString((int) (tempItemColor.r*255), 16));
                    StringBuilder colorSb2 =
                        new StringBuilder(Convert.ToString((int)(tempItemColor.g * 255), 16));
                    StringBuilder colorSb3 =
                        new StringBuilder(Convert.ToString((int)(tempItemColor.b * 255), 16));
                    
                    StringBuilder tempSb = new StringBuilder();
                        if (colorSb1.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb1);
                        }
                        else
                        {
                            tempSb.Append(colorSb1);
                        }

                        if (colorSb2.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb2);
                        }
                        else
                        {
                            tempSb.Append(colorSb2);
                        }

                        if (colorSb3.Length <= 1)
                        {
                            tempSb.Append("0").Append(colorSb3);
                        }
                        else
                        {
                            tempSb.Append(colorSb3);
                        }

                        StringBuilder sb = new StringBuilder();
                        // The item name is wrapped in NGUI's [rrggbb]...[-] colour tag, inside 【】,
                        // after text 80096.
                        sb.Append(DataTableManager.Instance.GetTxtDataByID(80096)+"【[").Append(tempSb).Append("]").Append(DataTableManager.Instance.GetTxtDataByID(tempItemData.name)).Append("[-]】");
                        BattleNoticePanel.Instance.ShowUpText(sb.ToString());
                }
            }

            Destroy(gameObject);
        }
    }

    public void DropOut()
    {
        // Adds a random offset between -1 and 1 to forward.x. The vector is not normalised, so
        // e.g. forward (0,0,1) becomes (0.4,0,1), and sideways launches move slightly faster.
        vForward.x = myTrans.forward.x + UnityEngine.Random.Range(-100f, 100f) / 100.0f;   //forward是记录方向的向量
        vForward.y = myTrans.forward.y;
        vForward.z = myTrans.forward.z;

        yMove = true;
        xMove = true;
        // Resets the time base for both curves.
        dropTime = Time.time;
    }
    #endregion



    #region trigger

    void OnTriggerEnter(Collider cOther)
    {
        // Ignored before launch and during flight.
        if (!isDrop)
        {
            return;
        }

        //xMove可以看成是飞行过程，会与地面和角色发生碰撞
        if (xMove)
        {
            return;
        }

        //如果不是角色，则略过
        if (cOther.gameObject.tag != "Player")
        {
            return;
        }

        // Only sets the flag; the next Update posts the notice and destroys the item.
        beTrigger = true;
    }

    void OnTriggerStay(Collider cOther)
    {
        // Repeating the check each stay frame lets a player who is already touching the item when
        // its flight ends still pick it up.
        OnTriggerEnter(cOther);
    }

    /// <summary>
    /// Invoked by name from Start.
    /// </summary>
    void InvokeDestory()
    {
        Destroy(gameObject);
    }
    #endregion
}
