/*
 * Builds a random name by joining a random family name with a random given name. The names come
 * from a text resource that Awake loads once, with three comma-separated lines. If the resource or
 * a line is missing, that list stays empty and contributes an empty string.
 */
using UnityEngine;

//随机名字: Resources/Config/RandomName 第一行姓, 第二行男名, 第三行女名(逗号分隔)
public class RandomNameManager : MonoBehaviour {

    public static RandomNameManager Instance;

    /// <summary>
    /// Starting as empty arrays, not null, lets GetRandomName work even when the resource is
    /// missing.
    /// </summary>
    private string[] familyNames = new string[0];
    private string[] maleNames = new string[0];
    private string[] femaleNames = new string[0];

    void Awake()
    {
        Instance = this;
        TextAsset text = Resources.Load("Config/RandomName") as TextAsset;
        if (text != null)
        {
            // Trim strips the trailing '\r' left by Windows line endings, so the last name on a
            // line has no stray character. An empty line splits into a single empty entry.
            string[] lines = text.text.Split('\n');
            familyNames = lines.Length > 0 ? lines[0].Trim().Split(',') : familyNames;
            maleNames = lines.Length > 1 ? lines[1].Trim().Split(',') : maleNames;
            femaleNames = lines.Length > 2 ? lines[2].Trim().Split(',') : femaleNames;
        }
    }

    public string GetRandomName(ENUM_PROFESSION pro)
    {
        // Pro_Pro1 draws from the female names, and every other profession draws from the male
        // names.
        string[] names = pro == ENUM_PROFESSION.Pro_Pro1 ? femaleNames : maleNames;
        // The integer overload of Random.Range excludes its upper bound, so the index stays within
        // 0..Length-1.
        string family = familyNames.Length > 0 ? familyNames[Random.Range(0, familyNames.Length)] : string.Empty;
        string name = names.Length > 0 ? names[Random.Range(0, names.Length)] : string.Empty;
        return family + name;
    }
}
