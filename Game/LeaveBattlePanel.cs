/*
 * Returns from a battle to the capital, first resetting a near-zero time scale to normal speed.
 */
using UnityEngine;

public class LeaveBattlePanel : PanelCommon
{
    void Awake()
    {
        Hide();
    }

    //离开战斗返回主界面
    public void LevelBattle()
    {
        if (Time.timeScale < 0.1f)
        {
            Time.timeScale = 1f;
        }

        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
}
