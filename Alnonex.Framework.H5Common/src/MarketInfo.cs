/*
 * Plain data carriers that QuoteService fills from quote-server answers: market groups with their
 * quote types, intraday trend points, K-lines with their candles, a fetched server file and server
 * status. None of them has logic. Each field is copied from a response tag, and the decimal fields
 * come from values the server sends as doubles.
 */
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// 市场大类信息：mic、名称、交易日与其下的行情类型
    /// </summary>
    public class MarketInfo
    {
        public string FinanceMic { get; set; }

        public string FinanceName { get; set; }

        public uint MarketDate { get; set; }

        /// <summary>
        /// Filled from the nested type group of each market record. RaiseInitComplete joins
        /// FinanceMic and each HQTypeCode with a dot to request that type's code table.
        /// </summary>
        public List<HQType> HQTypeGroup { get; set; }
    }

    /// <summary>
    /// 行情类型（种类）
    /// </summary>
    public class HQType
    {
        public string HQTypeCode { get; set; }

        public string HQTypeName { get; set; }
    }

    /// <summary>
    /// 分时点：分钟（HHmm）、价格、均价、成交量、成交额
    /// </summary>
    public class Trend
    {
        public uint Date { get; set; }

        public uint MinTime { get; set; }

        public decimal Price { get; set; }

        public decimal AvgPrice { get; set; }

        public decimal BusinessAmount { get; set; }

        public decimal BusinessBalance { get; set; }
    }

    /// <summary>
    /// K线：证券、周期与按时间排列的K线柱
    /// </summary>
    public class KLine
    {
        public KLine()
        {
            // Starts empty; ToKLine replaces it with the parsed list, which is also empty when the
            // answer has no candle group.
            Candles = new List<Candle>();
        }

        public string ProdCode { get; set; }

        public string MarketMic { get; set; }

        public Peroid Peroid { get; set; }

        public List<Candle> Candles { get; set; }
    }

    /// <summary>
    /// K线柱：日期（yyyyMMdd，分钟周期为yyyyMMddHHmm）与开高低收、量、额
    /// </summary>
    public class Candle
    {
        public long DateTime { get; set; }

        public decimal Open { get; set; }

        public decimal High { get; set; }

        public decimal Low { get; set; }

        public decimal Close { get; set; }

        public decimal BusinessAmount { get; set; }

        public decimal BusinessBalance { get; set; }
    }

    /// <summary>
    /// 服务器文件：名称、类型、长度、crc与内容（按codeType解码；不解码时只有Data）
    /// </summary>
    public class MsgFile
    {
        public string FileName { get; set; }

        public uint FileType { get; set; }

        public uint Length { get; set; }

        public uint Crc { get; set; }

        /// <summary>
        /// Stays null when GetMsgFile returns early on a length or crc mismatch. Otherwise it is
        /// set, and it becomes an empty array when the server sends no payload.
        /// </summary>
        public byte[] Data { get; set; }

        public string Content { get; set; }
    }

    /// <summary>
    /// 行情服务器状态
    /// </summary>
    public class ServerInfo
    {
        public string ServerName { get; set; }

        public uint ServerTime { get; set; }

        public uint CurrOnlineCount { get; set; }

        public uint MaxOnlineCount { get; set; }
    }
}
