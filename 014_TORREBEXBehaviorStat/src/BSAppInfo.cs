/*
 * Holds the key, secret code, channel and version an application supplies; StatManager.Init copies
 * Key and SecretCode to the recorder and stamps Channel and Version onto the client event.
 */
using System;

namespace TORREBEX.BehaviorStat
{
    public class BSAppInfo
    {
        /// <summary>
        /// Channel defaults to "gov" when the caller omits it.
        /// </summary>
        public BSAppInfo(String key,String secretCode,String version,String channel= "gov")
        {
            this.Key = key;
            this.SecretCode = secretCode;
            this.Channel = channel;
            this.Version = version;
        }

        /// <summary>
        ///   行为统计后台申请的Key
        /// </summary>
        public String Key { get; set; }


        /// <summary>
        ///  行为统计后台申请的密钥
        /// </summary>
        public string SecretCode { get; set; }

        /// <summary>
        ///  频道，默认为 gov
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        ///  应用的版本号
        /// </summary>
        public string Version { get; set; }

    }
}
