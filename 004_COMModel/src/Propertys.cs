namespace COM.Model
{
    /// <summary>
    /// 系统常量
    /// </summary>
    public class Propertys
    {
        /// <summary>
        /// 客户端使用终端标志
        /// @type ("1":"MSG_CLIENT_ACCESS_PC","2":"MSG_CLIENT_ACCESS_H5")
        /// </summary>
        public const string CLIENT_ACCESS_FLG = "1";

        /// <summary>
        /// 验证session有效性（打开页面前执行）
        /// @type (“1“：”需要验证“）
        /// </summary>
        public const string SESSION_VALID_FLG = "1";
    }
}
