namespace COM.Model
{
    /// <summary>
    /// 公告栏类型
    /// </summary>
    public class NoticeTypes
    {
        /// <summary>
        /// 系统通知
        /// </summary>
        public static readonly string SYS_NOTICE = "1";

        /// <summary>
        /// 系统消息
        /// </summary>
        public static readonly string SYS_MSG = "2";

        /// <summary>
        /// 系统公告
        /// </summary>
        public static readonly string SYS_NEWS = "3";

        /// <summary>
        /// Like the others, a static readonly string rather than const, so it cannot be a switch
        /// case label; compare with string equality.
        /// </summary>
        public static readonly string SYS_GEN = "4";
    }
}
