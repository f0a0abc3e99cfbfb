/*
 * One row of the arena ranking list. UpdateInfo stores a JJcRankingInfo and fills the labels,
 * banner sprite, icon and quick-challenge button from it, comparing the row's index with
 * Player.Instance.JjcRank. Challenge, StartQuickChallenge and StartTalk all read that stored info,
 * so UpdateInfo must run first. Challenge sends a battle request and passes the opponent to
 * ArenaPanel and ArenaManage. StartTalk opens a random speech bubble, and StopTalk closes it three
 * seconds later.
 */
using UnityEngine;

public class ArenaPrefab : MonoBehaviour
{
    public UILabel index;
    public UITexture texture;
    public UILabel playerName;
    public UILabel battlePoint;
    public TweenScale talkInfo;
    public UILabel talkText;
    public UISprite title;

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    public GameObject quickBn;

    /// <summary>
    /// Set by UpdateInfo. Until then it is null, and a null makes Challenge and StartTalk return
    /// without doing anything.
    /// </summary>
    private JJcRankingInfo myInfo;
    void Awake()
    {
        // Rewinds the bubble tween so the bubble starts closed before StartTalk plays it forward.
        talkInfo.ResetToBeginning();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80707)+":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80242)+":";
    }
    public void UpdateInfo(JJcRankingInfo info)
    {
        myInfo = info;
        if (myInfo == null)
            return;

        // The player's own row gets its own banner sprite. Other rows with index 1 to 5 share a
        // second sprite, and every lower row uses a third.
        if (myInfo.index == Player.Instance.JjcRank)
        {
            title.spriteName = "Main_JingJiChang_HongQiZhi";
        }
        else if (myInfo.index <= 5)
        {
            title.spriteName = "Main_JingJiChang_QiZhi";
        }
        else
        {
            title.spriteName = "Main_JingJiChang_QiZhiLao";
        }
        index.text = myInfo.index.ToString();
        playerName.text = myInfo.rolename;
        // Values of one million or more are shown divided by 10000, followed by a suffix text from
        // the table. Smaller values are printed in full.
        if (myInfo.roleBattlePoint >= 1000000)
        {
            battlePoint.text = myInfo.roleBattlePoint / 10000 + DataTableManager.Instance.GetTxtDataByID(80224);
        }
        else
        {
            battlePoint.text = myInfo.roleBattlePoint.ToString();
        }
        texture.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fashion_id, (ENUM_PROFESSION)info.sex);
        bool isOpen = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.ArenaQuickPass);
        // The quick button appears only for opponents ranked below the player (larger index) and
        // only while the ArenaQuickPass switch is on.
        if (Player.Instance.JjcRank < myInfo.index && isOpen)
        {
            quickBn.SetActive(true);
        }
        else
        {
            quickBn.SetActive(false);
        }
    }

    //挑战对手
    public void Challenge()
    {
        if (myInfo == null)
            return;

        // Because && binds tighter than ||, this blocks two cases separately: a player ranked
        // worse than 10 targeting the top 5, and a player targeting their own row. Only the first
        // case shows a notice.
        if (Player.Instance != null && Player.Instance.JjcRank > 10 && myInfo.index <= 5 || Player.Instance.JjcRank == myInfo.index)
        {
            if (NoticePanel.Instance && Player.Instance.JjcRank != myInfo.index)
                NoticePanel.Instance.ShowNotice("太不自量力了，还是等冲到前10再来吧~");
            return;
        }
        else
        {
            // A full bag ends the challenge before any request is sent.
            if (Player.Instance.BagFull())
            {
                ShowPanel.Inst.ShowBagFullPanel();
                return;
            }
            // The battle request goes out only when LimitPKTime(5) returns true. The bookkeeping
            // below still runs in either case.
            if (Player.Instance.LimitPKTime(5))
            {
                Messages.BeginJJcBattle bjb = new Messages.BeginJJcBattle();
                bjb.beAttackIndex = myInfo.index;
                NetworkManager.Instance.jjcChallenge.SendMessage(bjb);
            }
            // For type 0 rows, rolemongodbid is parsed as an int into RobotID, and int.Parse
            // throws if the text is not numeric. Every other row resets RobotID to 0.
            if (myInfo.type == 0 && ArenaPanel.Instance)
            {
                ArenaPanel.Instance.RobotID = int.Parse(myInfo.rolemongodbid);
                ArenaPanel.Instance.RobotName = myInfo.rolename;
            }
            else if (ArenaPanel.Instance)
            {
                ArenaPanel.Instance.RobotID = 0;
            }

            if (ArenaManage.instance != null)
            {
                ArenaManage.instance.attackedPlayer = myInfo;
                // The effect flag is true only when the target ranks above the player (smaller
                // index).
                if (myInfo.index < Player.Instance.JjcRank)
                {
                    ArenaManage.instance.isNeedPlayEffect = true;
                }
                else
                {
                    ArenaManage.instance.isNeedPlayEffect = false;
                }
            }
        }
    }

    //快速挑战！！
    public void StartQuickChallenge()
    {
        if (ArenaPanel.Instance)
        {
            ArenaPanel.Instance.StartQuickChallenge(myInfo.index);
        }
    }
    public void StartTalk()
    {
        // The player's own row, matched by name, never shows a bubble.
        if (myInfo == null || myInfo.rolename == Player.Instance.Name)
            return;
        // Picks one of 20 consecutive text IDs: 700–719 for opponents ranked below the player,
        // 600–619 otherwise. Random.Range(0, 20) on ints never returns 20.
        if (myInfo.index > Player.Instance.JjcRank)
        {
            int id = 700;
            int all = 20;
            int randomIndex = UnityEngine.Random.Range(0, all);
            talkText.text = DataTableManager.Instance.GetTxtDataByID(id + randomIndex);
        }
        else
        {
            int id = 600;
            int all = 20;
            int randomIndex = UnityEngine.Random.Range(0, all);
            talkText.text = DataTableManager.Instance.GetTxtDataByID(id + randomIndex);
        }
        talkInfo.PlayForward();
        // Invoke looks up StopTalk by its string name, so renaming that method silently stops the
        // bubble from closing.
        Invoke("StopTalk", 3.0f);
    }
    public void StopTalk()
    {
        talkInfo.PlayReverse();
    }
}
