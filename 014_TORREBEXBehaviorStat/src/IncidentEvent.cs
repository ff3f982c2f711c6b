/*
 * Carries a custom event named by EventId with a duration, tagged "incidentevt";
 * StatManager.SendCustomInfo reuses one instance as a template and queues clones of it.
 */
using System;
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    class IncidentEvent : BaseEvent
    {
        /// <summary>
        ///  事件唯一名称
        /// </summary>
        [JsonProperty(PropertyName="eventId")]
        public string EventId { get; set; }

        /// <summary>
        ///  事件周期（us）
        /// </summary>
        [JsonProperty(PropertyName="duration")]
        public int Duration { get; set; }         

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty(PropertyName="userId")]
        public string UserId { get; set; }

            /// <summary>
            /// 设备ID
            /// </summary>
        [JsonProperty(PropertyName="deviceId")]
        public string DeviceId { get; set; }

        public IncidentEvent()
        {
            Type = "incidentevt";
        }

        /// <summary>
        /// As with the other event types, the copy gets new timestamps from the base constructor
        /// rather than the source's, and shares the same Other object.
        /// </summary>
        public override BaseEvent Clone()
        {
            IncidentEvent etl = new IncidentEvent()
            {
                Other = Other,
                DeviceId = DeviceId,
                UserId = UserId,
                EventId = EventId,
                Duration = Duration,
                SessionId = SessionId
            };
            return etl;
        }
    }
}
