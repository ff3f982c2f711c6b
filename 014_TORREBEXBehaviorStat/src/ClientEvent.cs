/*
 * Describes the client device and application (device, brand, type, OS, resolution, channel,
 * version) as a JSON event whose type is "appclientevt"; StatManager.Init fills one from device
 * info, stamps channel, version and session, and queues a clone.
 */
using System;
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    class ClientEvent : BaseEvent
    {

        /// <summary>
        ///  设备ID
        /// </summary>
        [JsonProperty(PropertyName="deviceId")]
        public string DeviceId { get; set; }


        /// <summary>
        ///  用户ID
        /// </summary>
        [JsonProperty(PropertyName="userId")]
        public string UserId { get; set; }


        /// <summary>
        ///  频道
        /// </summary>
        [JsonProperty(PropertyName="channel")]
        public string Channel { get; set; }

        /// <summary>
        ///  应用程序版本
        /// </summary>
        [JsonProperty(PropertyName="version")]
        public string Version { get; set; }


        /// <summary>
        ///   设备品牌
        /// </summary>
        [JsonProperty(PropertyName = "brand")]
        public string Brand { get; set; }


        /// <summary>
        ///  设备类型
        /// </summary>
        [JsonProperty(PropertyName="deviceType")]
        public string DeviceType { get; set; }


        /// <summary>
        ///  操作系统
        /// </summary>
        [JsonProperty(PropertyName="operSystem")]
        public string OperSystem { get; set; }


        /// <summary>
        ///  屏幕分辨率
        /// </summary>
        [JsonProperty(PropertyName="resolution")]
        public string Resolution { get; set; }


        public ClientEvent()
        {
            // Sets the type tag that distinguishes this event in the serialized output.
            Type = "appclientevt";
        }

        /// <summary>
        /// Copies every field except the timestamps: the new object's constructor assigns a fresh
        /// CreateTime and CreatedTime, so a clone restarts the 180-second timeout. Other is copied
        /// by reference, so the clone and its source share that object.
        /// </summary>
        public override BaseEvent Clone()
        {
            ClientEvent re = new ClientEvent()
            {
                Other = Other,
                DeviceId = DeviceId,
                Channel = Channel,
                Version = Version,
                UserId = UserId,
                Brand = Brand,
                DeviceType = DeviceType,
                OperSystem = OperSystem,
                Resolution = Resolution,
                SessionId = SessionId
            };
            return re;
        }
    }
}
