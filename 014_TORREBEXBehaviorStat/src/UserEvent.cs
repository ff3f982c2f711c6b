/*
 * Defines the user kind of event. It adds identity and device fields, which Json.NET writes under
 * camelCase names, and a Clone that copies them into a fresh instance.
 */
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    internal class UserEvent : BaseEvent
    {
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
        [JsonProperty(PropertyName = "age")]
        public int Age { get; set; }
        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }
        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }

        public UserEvent()
        {
            // Fixing the kind tag here means every instance, clones included, is serialized as a
            // user event.
            Type = "user";
        }

        /// <summary>
        /// Copies Other, SessionId and the user fields. Type is not assigned here because the
        /// constructor already sets it.
        /// </summary>
        public override BaseEvent Clone()
        {
            UserEvent evt = new UserEvent
            {
                Other = Other,
                UserId = UserId,
                UserName = UserName,
                Age = Age,
                Gender = Gender,
                DeviceId = DeviceId,
                SessionId = SessionId
            };

            return evt;
        }
    }
}
