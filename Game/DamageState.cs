//伤害状态：每种 ENUM_DAMAAGE_STATE 占 long 中的一位
public class DamageState
{
    static readonly string[] stateDesc = { "暴击", "闪避", "吸血", "治疗", "中毒", "灼烧", "减速", "眩晕", "封印", "怒气", "冰冻" };

    /// <summary>
    /// Each state is bit (int)type of the long. C# masks long shift counts to 6 bits, so only type
    /// values 0 to 63 get distinct bits.
    /// </summary>
    public static bool GetState(long state, ENUM_DAMAAGE_STATE type)
    {
        return (state & (1L << (int)type)) != 0;
    }

    public static long SetState(long state, ENUM_DAMAAGE_STATE type)
    {
        return state | (1L << (int)type);
    }

    public static string GetStateDesc(ENUM_DAMAAGE_STATE type)
    {
        int index = (int)type;
        // A type outside the table gives an empty string instead of throwing.
        return index >= 0 && index < stateDesc.Length ? stateDesc[index] : string.Empty;
    }
}
