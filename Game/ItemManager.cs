//装备位置(与 Player.EquipItems 下标、ItemSaveInfo.panelPos 一致)
public class ItemManager
{
    /// <summary>
    /// Values 0 to 5 are equipment pieces and 6 to 9 are the four hero positions. Renumbering them
    /// breaks saved panelPos values that already hold these numbers.
    /// </summary>
    public class ENUM_EQUIPTYPE
    {
        public const int ENUM_EQUIPTYPE_SWORD = 0;
        public const int ENUM_EQUIPTYPE_SHIELD = 1;
        public const int ENUM_EQUIPTYPE_HAT = 2;
        public const int ENUM_EQUIPTYPE_RING = 3;
        public const int ENUM_EQUIPTYPE_SASH = 4;
        public const int ENUM_EQUIPTYPE_SHOES = 5;
        public const int ENUM_EQUIPTYPE_HERO = 6;
        public const int ENUM_EQUIPTYPE_SECOND_HERO = 7;
        public const int ENUM_EQUIPTYPE_THIRD_HERO = 8;
        public const int ENUM_EQUIPTYPE_FOURTH_HERO = 9;
    }
}
