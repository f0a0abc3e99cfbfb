/*
 * Attaches a floating name and HP widget to a monster and, for bosses, shows the boss HP on the
 * battle panel. Init reads EnemyState and the Monster's PERSONDATA and returns early if either is
 * missing. If the battle panel does not exist yet, Update retries the boss HP call each frame
 * until the panel appears, then clears the flag. A monster marked isBossHunting keeps its widget,
 * so a later Init replays the level-up effect on that widget instead of creating a second one.
 */
using UnityEngine;

public class ShowNameAndBlood : MonoBehaviour
{
    public float npcHeight;
    public Vector2 bloodSize;

    /// <summary>
    /// Loaded from Resources once and shared by every instance.
    /// </summary>
    private static GameObject hpPrefab = null;
    [HideInInspector]
    public bool isBoss = false;
    [HideInInspector]
    public int bossHPNum;
    [HideInInspector]
    public bool isFriendly = false;
    EnemyState myState;
    PersonData person;
    public Transform numPos;
    Transform myTransfrom;

    bool isStartLoadBossHp = false;

    [HideInInspector]
    public bool isBossHunting = false;	//是否为小怪升级boss
    private NameAndHP huntedBossNameAHP;

    void Awake()
    {
        // The widget's anchor: numPos when it is assigned, otherwise this transform.
        if (numPos)
        {
            myTransfrom = numPos;
        }
        else
        {
            myTransfrom = transform;
        }
    }

    void Update()
    {

        if (this.isBoss && this.isStartLoadBossHp)
        {
            if (BattlePanel.Instance != null)
            {
                BattlePanel.Instance.ShowBossHP(DataTableManager.Instance.GetTxtDataByID(person.name), myState.monster, this.bossHPNum, this.isBossHunting);
                this.isStartLoadBossHp = false;
            }
        }

    }

    public void Init()
    {
        myState = GetComponent<EnemyState>();
        person = GetComponent<Monster>().PERSONDATA;
        if (myState == null || person == null)
        {
            return;
        }

        if (isBoss)
        {
            if (BattlePanel.Instance != null)
            {
                BattlePanel.Instance.ShowBossHP(DataTableManager.Instance.GetTxtDataByID(person.name), myState.monster, this.bossHPNum, this.isBossHunting);
            }
            else
            {
                this.isStartLoadBossHp = true;
            }

        }

        if (hpPrefab == null)
        {
            hpPrefab = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;
        }
        if (hpPrefab != null)
        {
            if (this.isBossHunting)
            {
                if (this.huntedBossNameAHP == null)
                {
                    InitNameAndHPPrefab();
                }
                else
                {
                    this.huntedBossNameAHP.PlayLevelUpEffect();
                    // The name text is "Lv" plus the level and the localized name; for example,
                    // level 12 gives "Lv12 " followed by the name.
                    this.huntedBossNameAHP.InitInfo(myTransfrom, "Lv" + person.level + " " + DataTableManager.Instance.GetTxtDataByID(person.name), npcHeight, false, 1f, 0.6235f, 0.6039f, 20);
                }
            }
            else
            {
                InitNameAndHPPrefab();
            }
        }
    }

    void InitNameAndHPPrefab()
    {
        // The widget is created under HUDRoot.go, not under the monster, and follows it through
        // the anchor passed to InitInfo.
        GameObject hp = NGUITools.AddChild(HUDRoot.go, hpPrefab);
        NameAndHP n = hp.GetComponent<NameAndHP>();
        if (this.isBossHunting)
        {
            this.huntedBossNameAHP = n;
        }
        if (n != null)
        {
            if (isBoss)
            {
                n.InitInfo(myTransfrom, "Lv" + person.level + " " + DataTableManager.Instance.GetTxtDataByID(person.name), npcHeight, false, 1.0f, 0.6235f, 0.6039f, 20);
            }
            else
            {
                // Non-boss widgets get the HP bar setup with bloodSize and the friendly flag
                // instead of a fixed name line.
                n.InitInfo(myTransfrom, myState.monster, person, npcHeight, bloodSize, isFriendly);
            }
        }
    }
}
