/*
 * Holds a custom event's identifier, fixed at construction, plus a settable duration and free-form
 * extra text.
 */
using System.Runtime.CompilerServices;

namespace TORREBEX.BehaviorStat
{
    public class BSCustomInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BSCustomInfo(string eventId)
        {
            EventId = eventId;
        }

        public string EventId { get; set; }

        public int Duartion { get; set; }

        public string Other { get; set; }
    }
}
