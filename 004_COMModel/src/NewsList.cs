/*
 * Defines the notice list item and the request objects that carry a page of notice parameters or a
 * notice count by type.
 */
namespace COM.Model
{
    public class NewsList
    {
        public long Id { get; set; }

        public string MarketId { get; set; }

        public string MarketName { get; set; }

        public string NoticeCode { get; set; }

        public string NoticeStatus { get; set; }

        public string NoticeTitle { get; set; }

        public string NoticeType { get; set; }

        public string GmtModify { get; set; }

        /// <summary>
        /// CreateOperator, GmtPublish and IsRead are not filled by ConvertResult.ToNoticeInfoList,
        /// so objects it builds leave them null.
        /// </summary>
        public string CreateOperator { get; set; }

        public string GmtPublish { get; set; }

        public string IsRead { get; set; }
    }

    public class NewsListParam
    {
        public NewsListSnap noticeInfoRequest { get; set; }
    }

    public class NewsRecordCntParam
    {
        public string sessionId { get; set; }
        public string noticeType { get; set; }
    }

    public class NewsListSnap
    {
        /// <summary>
        /// Paging values are strings, not numbers.
        /// </summary>
        public string pageSize { get; set; }

        public string pageNo { get; set; }

        public string noticeType { get; set; }
    }
}
