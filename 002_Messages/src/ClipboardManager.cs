//剪贴板
public class ClipboardManager
{
    static string clipboardText = string.Empty;

    public static void CopyToClipboard(string text)
    {
        clipboardText = text;
        UnityEngine.Debug.Log("CopyToClipboard:" + clipboardText);
    }
}
