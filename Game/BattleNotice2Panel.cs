/*
 * Shows a message and destroys its own GameObject three seconds later.
 */
using UnityEngine;

public class BattleNotice2Panel : MonoBehaviour
{
    public UILabel uiText;

    public void ShowText(string text)
    {
        uiText.text = text;
        Invoke("InvokeDestoryThis", 3);
    }

    void InvokeDestoryThis()
    {
        Destroy(gameObject);
    }
}
