/// <summary>
/// Holds static defaults for the map file tag, version and section names.
/// </summary>
public class SceneFileInfo
{
    public static string fileName = "TENLONMAP";
    public static int version;
    public static string sceneName = "default";
    public static string publicName = "Public";
    public static string sceneEffectName = "SceneEffect";
}
