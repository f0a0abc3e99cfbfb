//剪贴板
public class ClipboardManager
{
    /// <summary>
    /// Writes text to the system clipboard through Unity's GUIUtility copy buffer.
    /// </summary>
    public static void CopyToClipboard(string text)
    {
        UnityEngine.GUIUtility.systemCopyBuffer = text;
    }
}
