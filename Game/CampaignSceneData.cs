/*
 * Holds one campaign scene table row: chapter and scene names, a trigger name, map and boss
 * picture references, six item slots, a scene pass requirement, battle points, text, gold and
 * player birth animation settings. GetItemID lets callers read the six item columns in a loop.
 */
using UnityEngine;

public class CampaignSceneData : BaseData
{
	public int chapterType;
	public string chapterName;
	public string sceneName;
	public string triggerName;
	public int postName;
	public int miniMap;
    public int item0;
    public int item1;
    public int item2;
    public int item3;
    public int item4;
    public int item5;
	public int bossPic;
	public int needScenePass;
	public int battlePoint;
	public int textID;
    public int gold;
    public int playerhaveBirthAni;
    public int playerBirthAniID;

    /// <summary>
    /// Maps index 0 to 5 onto item0 to item5. Any other index, including a negative one, returns 0;
    /// for example, GetItemID(6) is 0.
    /// </summary>
    public int GetItemID(int index)
    {
        switch (index)
        {
            case 0:
                {
                    return item0;
                }
            case 1:
                {
                    return item1;
                }
            case 2:
                {
                    return item2;
                }
            case 3:
                {
                    return item3;
                }
            case 4:
                {
                    return item4;
                }
            case 5:
                {
                    return item5;
                }
        }
        return 0;
    }
}
