/*
 * Holds string references to an icon's atlas, sprite name and texture, plus a second atlas and
 * name pair.
 */

public class IconData : BaseData
{
    public string atlas;
    public string name;
    public string texture;
    public string atlasMiddle;
    public string nameMiddle;
}
