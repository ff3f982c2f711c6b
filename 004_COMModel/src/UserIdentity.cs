using System;

namespace COM.Model
{
    /// <summary>
    /// Static, so one process holds a single logged-in identity; every reader shares it, and values
    /// persist until overwritten.
    /// </summary>
    public static class UserIdentity
    {
        /// <summary>
        /// 用户身份类别 normal：普通账户
        /// </summary>
        public static String AccountType { get; set; }

        /// <summary> 用户账户 </summary>
        public static String UserAccount { get; set; }

        /// <summary> 用户密码 </summary>
        public static String UserPassword { get; set; }

        /// <summary>
        /// Kept beside UserPassword as a separate value; nothing here keeps the two in step.
        /// </summary>
        public static String RsaUserPassword { get; set; }

        /// <summary> 用户返回密码 </summary>
        public static String RetPassword { get; set; }

        public static String LoginIp { get; set; }

        /// <summary> 用户token </summary>
        public static String Token { get; set; }

        /// <summary> 用户先登录以后session </summary>
        public static String SessionId { get; set; }

        /// <summary> 用户userid </summary>
        public static String UserId { get; set; }

        /// <summary>
        /// Plain static flag with no change notification; readers must poll it.
        /// </summary>
        public static bool IsLoadContTradingExe { get; set; }
    }
}
