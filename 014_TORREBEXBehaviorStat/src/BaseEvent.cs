/*
 * Shared base for statistics events: each instance records its creation moment twice, as a local
 * DateTime for the timeout check and as epoch milliseconds serialized under "time", and subclasses
 * provide Clone to produce fresh copies.
 */
using System;
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    abstract class BaseEvent
    {
        internal DateTime CreateTime;

        protected BaseEvent()
        {
            CreateTime = DateTime.Now;
            // Milliseconds between 1970-01-01 and the current UTC time, with the fraction dropped
            // by the cast.
            CreatedTime = (long)(DateTime.UtcNow - DateTime.Parse("1970-01-01 00:00:00")).TotalMilliseconds;
        }
        /// <summary>
        ///  类型
        /// </summary>
        [JsonProperty(PropertyName="type")]
        public string Type { get; set; }

        /// <summary>
        ///  其他信息
        /// </summary>
        [JsonProperty(PropertyName="other")]
        public object Other { get; set; }


        /// <summary>
        /// 是否超时
        /// </summary>
        [JsonIgnore]
        public bool IsTimeout
        {
            get
            {
                double s = (DateTime.Now - CreateTime).TotalSeconds;
                // An event counts as timed out once more than 180 seconds have passed since
                // construction, measured in local time.
                return s > 180 ;
            }

        }

        /// <summary>
        ///  创建时间
        /// </summary>
        [JsonProperty(PropertyName="time")]
        public long CreatedTime { get; set; }

        /// <summary>
        ///  回话ID
        /// </summary>
        [JsonProperty(PropertyName="sessionId")]
        public string SessionId { get; set; }

        public abstract BaseEvent Clone();
    }
}
