/*
 * Defines a page-view event whose constructor fixes Type to "pageView", maps its properties to
 * JSON names through Newtonsoft attributes, and provides a Clone that copies it.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace TORREBEX.BehaviorStat
{
    internal class PageEvent : BaseEvent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PageEvent()
        {
            Type = "pageView";//调用接口类型
        }

        [JsonProperty(PropertyName = "pageId")]
        public string PageId { get; set; }

        [JsonProperty(PropertyName = "mode")]
        public PageMode Mode { get; set; }


        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }//用户Id

        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override BaseEvent Clone()
        {
            // The new object's constructor sets Type again, and only the six properties named in
            // the initializer are copied from this event.
            var res = new PageEvent()
            {
                Other = Other,
                DeviceId = DeviceId,
                UserId = UserId,
                PageId = PageId,
                Mode = Mode,
                SessionId = SessionId
            };
            return res;
        }
    }
}
