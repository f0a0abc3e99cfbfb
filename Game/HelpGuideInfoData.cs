/// <summary>
/// Single guide entry: a title icon, title and content text ids, and a panel id.
/// </summary>
public class HelpGuideInfoData : BaseData
{
    public int guideTitleIcon;
    public int guideTitle;
    public int guideContent;
    public int panel;
}
