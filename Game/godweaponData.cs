/// <summary>
/// God weapon row with a name text id and four attribute id and value pairs. It also holds an
/// activation material and quality, six gift skill value and text pairs, a resolve output, skill,
/// super skill and star text ids, and a supercardID. Every field is an int, and the class has no
/// logic.
/// </summary>
public class godweaponData : BaseData
{
	public int name;
    /// <summary>
    /// attributeIDN pairs with attributeValueN, numbered 1 to 4, unlike the slots below that start
    /// at 0.
    /// </summary>
    public int attributeID1;
    public int attributeValue1;
    public int attributeID2;
    public int attributeValue2;
    public int attributeID3;
    public int attributeValue3;
    public int attributeID4;
    public int attributeValue4;
    public int activeStuffID;
    public int activeStuffNum;
    public int quality;
    /// <summary>
    /// giftskillValueN pairs with giftskillTxtIDN for N from 0 to 5.
    /// </summary>
    public int giftskillValue0;
    public int giftskillTxtID0;
    public int giftskillValue1;
    public int giftskillTxtID1;
    public int giftskillValue2;
    public int giftskillTxtID2;
    public int giftskillValue3;
    public int giftskillTxtID3;
    public int giftskillValue4;
    public int giftskillTxtID4;
    public int giftskillValue5;
    public int giftskillTxtID5;
    public int activeStuffIconID;
    public int iconID;
	/// <summary>
	/// resolveGetType, resolveGetId and resolveGetNum form one type, id and count triple.
	/// </summary>
	public int resolveGetType;
    public int resolveGetId;
    public int resolveGetNum;
    /// <summary>
    /// Six skilltextID slots and six superskilltextID slots, 0 to 5 each.
    /// </summary>
    public int skilltextID0;
    public int skilltextID1;
    public int skilltextID2;
    public int skilltextID3;
    public int skilltextID4;
    public int skilltextID5;
    public int superskilltextID0;
    public int superskilltextID1;
    public int superskilltextID2;
    public int superskilltextID3;
    public int superskilltextID4;
    public int superskilltextID5;
    public int supercardID;
    public int startextID0;
    public int startextID1;   
}
