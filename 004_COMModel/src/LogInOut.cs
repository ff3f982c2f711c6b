using System;

namespace COM.Model
{
    /// <summary>
    /// 功能号：302594，退出登录
    /// </summary>
    public class LogOutParam
    {
        /// <summary>
        /// Property names are lower camel case, unlike the rest of the model, and are used as they
        /// stand.
        /// </summary>
        public String loginIp { get; set; }

        public String sessionId { get; set; }

        public String userAccount { get; set; }

        public String userId { get; set; }
    }

    /// <summary>
    /// 功能号：302553，登录接口
    /// </summary>
    public class LogInParam
    {
        /// <summary>
        /// The names match the request's parameter names, so renaming any of these changes what is
        /// sent.
        /// </summary>
        public String userAccount { get; set; }
        public String pwdCode { get; set; }
        /// <summary>
        /// 1-柜台委托，2-行情终端，3-icapc
        /// </summary>
        public String bizType { get; set; }
        /// <summary>
        /// The address reported at login, presumably the one UserIdentity.LoginIp holds for logout.
        /// </summary>
        public String loginIp { get; set; }
    }

    /// <summary>
    /// 功能号：333004;检测session是否过期
    /// </summary>
    public class SessionFailFlagParam
    {
        /// <summary> 用户session </summary>
        public String sessionId { get; set; }
        /// <summary> 用户userid </summary>
        public String user_id { get; set; }
        /// <summary> 用户token </summary>
        public String user_token { get; set; }
    }
}
