/*
 * Holds a page identifier and page mode, both set by the constructor, plus optional free-form text
 * in Other.
 */
using System.Runtime.CompilerServices;

namespace TORREBEX.BehaviorStat
{
    public class BSPageInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BSPageInfo(string pageId, PageMode mode)
        {
            PageId = pageId;
            Mode = mode;
        }

        public string PageId { get; set; }

        public PageMode Mode { get; set; }

        public string Other { get; set; }
    }
}
