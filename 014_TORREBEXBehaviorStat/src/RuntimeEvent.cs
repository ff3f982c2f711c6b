/*
 * Records network and location context (IP address, carrier, source domain, location) plus a Mode,
 * tagged "appruntimeevt"; StatManager sends one clone with Mode "start" from Init and another with
 * Mode "exit" from Finish.
 */
using System;
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    class RuntimeEvent:BaseEvent
    {
        /// <summary>
        ///  IP地址
        /// </summary>
        [JsonProperty(PropertyName="ipAddr")]
        public string IpAddr { get; set; }


        /// <summary>
        ///  运营商
        /// </summary>
        [JsonProperty(PropertyName="netOper")]
        public string NetOpr { get; set; }


        /// <summary>
        ///  来源域
        /// </summary>
        [JsonProperty(PropertyName="sourcerDomain")]
        public string SourceDomain { get; set; }


        /// <summary>
        ///  位置坐标
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }

        /// <summary>
        /// Set by StatManager to "start" in Init and "exit" in Finish.
        /// </summary>
        [JsonProperty(PropertyName="mode")]
        public string Mode { get; set; }

        /// <summary>
        ///  用户ID
        /// </summary>
        [JsonProperty(PropertyName="userId")]
        public string UserId { get; set; }


        /// <summary>
        ///  设备ID
        /// </summary>
        [JsonProperty(PropertyName="deviceId")]
        public string DeviceId { get; set; }

        public RuntimeEvent()
        {
            Type = "appruntimeevt";
        }

        /// <summary>
        /// The source's CreatedTime is not carried over, so the start and exit clones each get
        /// their own timestamp from when they were cloned, not from when the template was built.
        /// </summary>
        public override BaseEvent Clone()
        {
            RuntimeEvent re = new RuntimeEvent()
            {
                Other = Other,
                DeviceId = DeviceId,
                UserId = UserId,
                IpAddr = IpAddr,
                NetOpr = NetOpr,
                SourceDomain = SourceDomain,
                Location = Location,
                Mode = Mode,
                SessionId = SessionId
            };
            return re;
        }
    }
}
