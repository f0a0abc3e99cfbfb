/*
 * Keeps the game's bitmap font on an object that survives scene loads and assigns it to labels on
 * request. init becomes true once Awake has run.
 */
using UnityEngine;

/// <summary>
/// 字体管理：保存游戏字体，给需要本地字体的文字设置字体
/// </summary>
public class FontManage : MonoBehaviour
{
    public static FontManage Instance;

    public UIFont font;
    [HideInInspector]
    public bool init = false;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        init = true;
    }

    public void SetLabel(UILabel label)
    {
        label.bitmapFont = font;
    }
}
