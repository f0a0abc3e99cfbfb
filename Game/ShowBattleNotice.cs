/*
 * Shows the text row battleNotice in the battle notice panel; -1 shows nothing.
 */
using UnityEngine;

public class ShowBattleNotice : MonoBehaviour
{
    public int battleNotice;
    public void ShowNotice()
    {
        if (battleNotice != -1)
        {
            string text = DataTableManager.Instance.GetTxtDataByID(battleNotice);
            BattleNoticePanel.Instance.ShowText(text);
        }
    }
}
