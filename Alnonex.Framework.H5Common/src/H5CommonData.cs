/*
 * Holds the process-wide lookups between market numbers and mics, along with the server
 * configuration shapes. H5SdkConfigManager.GetH5Server fills both static dictionaries through
 * AddMarket as it reads each server's markets. SpotSecu.MarketMic and QuoteService later read them
 * to turn a market number into a mic and back. H5ServerConfig and H5MarketConfig carry the
 * configuration file's values into session setup.
 */
using System.Collections.Generic;

namespace Alnonex.Framework.H5Common
{
    /// <summary>
    /// 市场号与mic的对照（两个字典互为反向），由行情服务器配置与本地配置填充
    /// </summary>
    public static class H5CommonData
    {
        public static Dictionary<int, string> MarketNoMicDic = new Dictionary<int, string>();

        public static Dictionary<string, int> MicMarketNoDic = new Dictionary<string, int>();

        /// <summary>
        /// 市场号对应的mic；未登记的市场号抛出KeyNotFoundException
        /// </summary>
        public static string GetMarketMicByNo(int marketNo)
        {
            return MarketNoMicDic[marketNo];
        }

        /// <summary>
        /// 登记一对市场号与mic；任一方已登记时不变
        /// </summary>
        public static void AddMarket(int marketNo, string mic)
        {
            // Both dictionaries change under one lock on MarketNoMicDic, so they stay mirror
            // images. A pair that clashes on either side is dropped; e.g. adding (2, "A") after
            // (1, "A") leaves only (1, "A") registered.
            lock (MarketNoMicDic)
            {
                if (!(MicMarketNoDic.ContainsKey(mic) || MarketNoMicDic.ContainsKey(marketNo)))
                {
                    MarketNoMicDic.Add(marketNo, mic);
                    MicMarketNoDic.Add(mic, marketNo);
                }
            }
        }
    }

    /// <summary>
    /// 一台行情服务器的配置：地址（可多个，断线时轮换）、用户、心跳与重连、所服务的市场
    /// </summary>
    public class H5ServerConfig
    {
        public H5ServerConfig()
        {
            // Both lists start empty, so GetH5Server can add addresses and markets right after
            // construction.
            Addresses = new List<KeyValuePair<string, ushort>>();
            Markets = new List<H5MarketConfig>();
        }

        public List<KeyValuePair<string, ushort>> Addresses { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int HeartbeatTimeout { get; set; }

        public int ReconnInterval { get; set; }

        public int ReconnRetries { get; set; }

        public List<H5MarketConfig> Markets { get; set; }
    }

    /// <summary>
    /// 服务器上的一个市场：mic与市场号
    /// </summary>
    public class H5MarketConfig
    {
        public string Mic { get; set; }

        public int No { get; set; }
    }
}
