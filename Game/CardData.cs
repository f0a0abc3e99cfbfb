/// <summary>
/// Holds one card's configuration row and a smaller sortable copy of it. CardData is a flat set of
/// public fields: skill and audio references, base and advanced attribute values, four partner
/// slots and twenty gift, skill level and battle point triples. CardDataEx takes a CardData and an
/// ishave flag, copies a subset of the card's fields, and orders entries through CompareTo. Sorting
/// a List&lt;CardDataEx&gt; puts higher rare first, then higher quality, then lower id.
/// </summary>
public class CardData : BaseItemDate
{
    public int description;
    public int skillheadid;
    public int superskillcardid;
    public int superskillheadid;
    public byte attackType;	//攻击类型：0为物理，非0为法术
    public int dpInTips;
    public int quality;
    public int value;
    public int pointCost;
    public int nation;
    public int cardType;
    public int rare;
    public int levelMax;
    public int advLevelMax;
    public int stoneNeed;
    public int stoneConvert;
    /// <summary>
    /// baseAttrVal0 to 2 are floats with no attribute id beside them, while each advanced slot
    /// below pairs an int attribute id with a float value.
    /// </summary>
    public float baseAttrVal0;
    public float baseAttrVal1;
    public float baseAttrVal2;
    public int advAttr0;
    public float advAttrVal0;
    public int advAttr1;
    public float advAttrVal1;
    public int advAttr2;
    public float advAttrVal2;
    public int advAttr3;
    public float advAttrVal3;
    public bool canAwake;
    public int skillpoint;
    public int skill0;
    public int skill1;
    public int skill2;
    public int superskillid;
    public int patrner0;
    public int patrner1;
    public int patrner2;
    public int patrner3;
    /// <summary>
    /// gift, skilllevel and battlePoint with the same digit form one triple; there are twenty
    /// triples, numbered 0 to 19.
    /// </summary>
    public int gift0;
    public int skilllevel0;
    public int battlePoint0;
    public int gift1;
    public int skilllevel1;
    public int battlePoint1;
    public int gift2;
    public int skilllevel2;
    public int battlePoint2;
    public int gift3;
    public int skilllevel3;
    public int battlePoint3;
    public int gift4;
    public int skilllevel4;
    public int battlePoint4;
    public int gift5;
    public int skilllevel5;
    public int battlePoint5;
    public int gift6;
    public int skilllevel6;
    public int battlePoint6;
    public int gift7;
    public int skilllevel7;
    public int battlePoint7;
    public int gift8;
    public int skilllevel8;
    public int battlePoint8;
    public int gift9;
    public int skilllevel9;
    public int battlePoint9;
    public int gift10;
    public int skilllevel10;
    public int battlePoint10;
    public int gift11;
    public int skilllevel11;
    public int battlePoint11;
    public int gift12;
    public int skilllevel12;
    public int battlePoint12;
    public int gift13;
    public int skilllevel13;
    public int battlePoint13;
    public int gift14;
    public int skilllevel14;
    public int battlePoint14;
    public int gift15;
    public int skilllevel15;
    public int battlePoint15;
    public int gift16;
    public int skilllevel16;
    public int battlePoint16;
    public int gift17;
    public int skilllevel17;
    public int battlePoint17;
    public int gift18;
    public int skilllevel18;
    public int battlePoint18;
    public int gift19;
    public int skilllevel19;
    public int battlePoint19;
    public string audio;
    public string skillAudio;
    public string superSkillAudio;
    public int godweaponID = -1;//神兵ID配置表里是 -1
}

/// <summary>
/// Sortable card entry that adds ownership to a partial CardData copy.
/// </summary>
public class CardDataEx : CardData, System.IComparable<CardDataEx>
{
    public bool ishave;

    /// <summary>
    /// Copies id, name, icon, star, quality, nation, cardType, rare and description from data;
    /// every other inherited field keeps its default, so godweaponID stays -1 and fields such as
    /// levelMax, the skill slots and the audio strings stay 0 or null.
    /// </summary>
    public CardDataEx(CardData data, bool have)
    {
        id = data.id;
        name = data.name;
        icon = data.icon;
        star = data.star;
        quality = data.quality;
        nation = data.nation;
        cardType = data.cardType;
        rare = data.rare;

        ishave = have;

        description = data.description;
    }
    /// <summary>
    /// Orders by rare descending, then quality descending, then id ascending. Example: rare 5
    /// against rare 3 returns -1, so the rare 5 card comes first; with equal rare, quality 4 beats
    /// quality 2; with both equal, id 10 precedes id 12. other must not be null.
    /// </summary>
    public int CompareTo(CardDataEx other)
    {
        if (rare > other.rare)
        {
            return -1;
        }
        else if (rare < other.rare)
        {
            return 1;
        }

        if (quality > other.quality)
        {
            return -1;
        }
        else if (quality < other.quality)
        {
            return 1;
        }

        return id.CompareTo(other.id);
    }
}
