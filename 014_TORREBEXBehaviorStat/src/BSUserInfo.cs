namespace TORREBEX.BehaviorStat
{
    /// <summary>
    /// Profile data for SendUserInfo; only UserId, UserName, Age, Gender and Other are read there,
    /// so Email and Phone are never sent.
    /// </summary>
    public class BSUserInfo
    {
        /// <summary>
        /// Age is left at 0 and Gender at null unless set afterwards.
        /// </summary>
        public BSUserInfo(string userId,string userName)
        {
            UserId = userId;
            UserName = userName;
        }

        /// <summary>
        ///  用户Id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        ///  用户名（对应统计里的客户名）
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///  年龄
        /// </summary>
        public int Age { get; set; }


        /// <summary>
        ///  性别（1-男 2-女）
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        ///  邮箱地址
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        ///  电话号码
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        ///  其他信息
        /// </summary>
        public string Other { get; set; }

    }
}
