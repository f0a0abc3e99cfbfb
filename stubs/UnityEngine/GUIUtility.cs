// Stand-in for the Unity engine's API (UnityEngine.GUIUtility): the system clipboard, kept in the process.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
