/// <summary>
/// 公告数据.
/// 对应表 announcementdefine.bytes
/// </summary>
public class AnnouncementData : BaseData {
    /// <summary>
    /// 公告类型.单次与循环.
    /// </summary>
    public enum AnnouncementType {
        /// <summary>
        /// 单次. 单次公告只相应playonce.
        /// </summary>
        Type_single = 0,

        /// <summary>
        /// 循环. 循环公告只相应play.
        /// </summary>
        Type_circulate,
        Type_Normal,
        Type_condition,
    }

    /// <summary>
    /// 文字内容.
    /// </summary>
    public int content;

    /// <summary>
    /// 类型.
    /// </summary>
    public AnnouncementType type;
}
