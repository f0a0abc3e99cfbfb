/*
 * A panel for NPC text: PrintText writes the string into textLable's UILabel and shows the panel,
 * and a click hides it and sets haveClick.
 */
using UnityEngine;

//NPC文本显示界面
public class TextPanel : PanelCommon
{

    public GameObject textLable;
    public bool haveClick = false;
    // Use this for initialization
    void Start()
    {

        Hide();
    }

    //设置文本内容
    public void PrintText(string str)
    {

        textLable.GetComponent<UILabel>().text = str;
        Show();
    }

    void OnClick()
    {
        haveClick = true;
        Hide();
    }

}
