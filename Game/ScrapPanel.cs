/*
 * Pop-up that shows one item's icon, name, held count and description, and marks equipment and
 * card fragments with the Scrap object.
 */
using UnityEngine;
using ProtoBuf;
public class ScrapPanel : PanelCommon
{
    public static ScrapPanel Instance;
    public UISprite Icon;
    public UILabel Name;
    public UILabel Num;
    public UILabel Des;
    public GameObject Scrap;

    public UILabel txtLabel1;
    /// <summary>
    /// Registers the single instance and starts hidden.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80909);
    }

    public void ShowItem(Item item)
    {
        // An icon id with no entry falls back to icon id 0 and is logged.
        IconData TempIconClass = DataTableManager.Instance.GetIconDataByID(item.ICON);
        if (TempIconClass == null)
        {
            TempIconClass = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + item.ICON);
        }
        Name.text = DataTableManager.Instance.GetTxtDataByID(item.NAME);
        Num.text = item.CURNUM.ToString();
        Des.text = DataTableManager.Instance.GetTxtDataByID(item.DES);
        if (item.TYPE == ITEMTYPE.EQUIPSCRAP || item.TYPE == ITEMTYPE.CARDSCRAP)
        {
            Scrap.SetActive(true);
        }
        else
        {
            Scrap.SetActive(false);
        }

        base.Show();

        // The icon is loaded through a coroutine started after the panel is shown.
        StartCoroutine(IconManage.instance.SetIcon(TempIconClass.atlas, Icon, TempIconClass.name));
    }
}
