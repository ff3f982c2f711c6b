/*
 * Defines the full notice record, the message record, and small parameter objects carrying a
 * session id, notice code, message id, read status or paging values. NewsInfoParam wraps a
 * NewsInfoSnap under noticeInfoRequest, the same nesting NewsListParam uses for its snapshot.
 */
using System;

namespace COM.Model
{
    public class NewsInfo
    {
        public string CreateOperator { get; set; }

        /// <summary>
        /// GmtCreate and GmtPublish are DateTime values that default to DateTime.MinValue when not
        /// set, while GmtModify stays a string.
        /// </summary>
        public DateTime GmtCreate { get; set; }

        public string GmtModify { get; set; }

        public long Id { get; set; }

        public string MarketId { get; set; }

        public string NoticeCode { get; set; }

        public string NoticeContent { get; set; }

        public string NoticeStatus { get; set; }
        
        public string NoticeTitle { get; set; }

        public string NoticeType { get; set; }

        public string UserId { get; set; }

        public DateTime GmtPublish { get; set; }
    }

    public class NewsInfoParam
    {
        public NewsInfoSnap noticeInfoRequest { get; set; }
    }

    public class MsgConfirmParam
    {
        public string sessionId { get; set; }

        /// <summary>
        /// The id here is a string, whereas MsgInfoParam.id is a long.
        /// </summary>
        public string id { get; set; }

        public string readStatus { get; set; }
    }

    public class NewsInfoSnap
    {
        public string noticeCode { get; set; }
    }

    public class MsgInfo
    {
        /// <summary>
        /// 发件人名人字
        /// </summary>
        public string SenderName { get; set; }

        public string Reciver { get; set; }
        /// <summary>
        /// 收件人名称
        /// </summary>
        public string ReciverName { get; set; }

        public string ReadStatus { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Client { get; set; }

        /// <summary>
        /// MsgInfo keeps every time value, including GmtCreate and GmtPublish, as a string.
        /// </summary>
        public string GmtCreate { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType { get; set; }

        public string ExchangeId { get; set; }

        public string Content { get; set; }

        public string Map { get; set; }

        public string GmtPublish { get; set; }
    }

    public class MsgInfoParam
    {
        public long id { get; set; }
        public string sessionId { get; set; }
    }

    public class MsgListParam
    {
        public string sessionId { get; set; }
        public string reciver { get; set; }
        /// <summary>
        /// Paging here uses currentPage where NewsListSnap uses pageNo, and both are strings.
        /// </summary>
        public string pageSize { get; set; }
        public string currentPage { get; set; }
    }

    public class MsgRecordCntParam
    {
        public string sessionId { get; set; }
        public string reciver { get; set; }
    }

}
