/// <summary>
/// Fashion item row: display and pairing fields, two innate skill and value pairs, four skills with
/// their active levels, and five passive skill groups.
/// </summary>
public class FashionData : BaseData
{
    public int showonUI;
    public int title;
    public int fashionStyle;
    public int pairFashionID;
    public int suitName;
    public int suiTextID;
    public int scrapNum;
    /// <summary>
    /// innatesSkillN pairs with innatesValN of the same digit.
    /// </summary>
    public int innatesSkill0;
    public int innatesVal0;
    public int innatesSkill1;
    public int innatesVal1;
    /// <summary>
    /// Each skillN pairs with activeLevelN of the same digit, 0 to 3.
    /// </summary>
    public int skill0;
    public int activeLevel0;
    public int skill1;
    public int activeLevel1;
    public int skill2;
    public int activeLevel2;
    public int skill3;
    public int activeLevel3;

    /// <summary>
    /// The unsuffixed group and the 40, 80, 120 and 160 groups each hold a skill, level and
    /// probability triple.
    /// </summary>
    public int passivityskill;
    public int passivitylevel;
    public int passivityprobability;
    public int passivityskill40;
    public int passivitylevel40;
    public int passivityprobability40;
    public int passivityskill80;
    public int passivitylevel80;
    public int passivityprobability80;
    public int passivityskill120;
    public int passivitylevel120;
    public int passivityprobability120;
    public int passivityskill160;
    public int passivitylevel160;
    public int passivityprobability160;


}
