using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Xml;
using Alnonex.Framework.H5Common;
using COM.Model;
using TORREBEX.Tools;

namespace COM.XmlOperate
{
    /// <summary>
    /// The client's global settings, read from Config/sys/TradeSetting.xml on first use: the
    /// order settings and shortcut keys per trade mode, the quote mics and servers, the market
    /// list. InitConfig loads the other config files at start.
    /// </summary>
    public class XmlGrobal
    {
        public const string pathSetting = @"Config\sys\TradeSetting.xml";
        public const string pathKeyValues = @"Config\sys\TradeKeyValues.xml";
        public const string pathT2Para = @"Config\sys\T2Function.xml";

        /// <summary>
        /// 委托设置：交易模式 -> 设置项 -> 值
        /// </summary>
        public static Dictionary<string, Dictionary<string, bool>> OrdRansact = new Dictionary<string, Dictionary<string, bool>>();

        /// <summary>
        /// 行情市场代码 -> 市场编号
        /// </summary>
        public static Dictionary<string, int> H5_Mic = new Dictionary<string, int>();

        /// <summary>
        /// 行情服务器及其市场
        /// </summary>
        public static List<H5ServerConfig> H5_Server = new List<H5ServerConfig>();

        /// <summary>
        /// 市场所属菜单，由XMLOperate.GetMarketMenuList读取
        /// </summary>
        public static List<MarketBelong> marketBelongList = new List<MarketBelong>();

        /// <summary>
        /// 行情是否初始化成功
        /// </summary>
        public static bool H5InitSuccess = false;

        private static Dictionary<string, Dictionary<string, Key>> tradeKey;

        /// <summary>
        /// 快捷键：交易模式 -> 功能 -> 键
        /// </summary>
        public static Dictionary<string, Dictionary<string, Key>> TradeKey
        {
            get
            {
                if (tradeKey == null)
                {
                    tradeKey = new Dictionary<string, Dictionary<string, Key>>();
                    foreach (var mode in ReadModes(DESCryptoService.GetDocument(pathSetting), "TradeSetting/TradeKey/Mode"))
                    {
                        var keys = new Dictionary<string, Key>();
                        foreach (var item in mode.Value)
                        {
                            keys.Add(item.Key, (Key)Enum.Parse(typeof(Key), item.Value));
                        }
                        tradeKey.Add(mode.Key, keys);
                    }
                }
                return tradeKey;
            }
        }

        static XmlGrobal()
        {
            XmlDocument doc = DESCryptoService.GetDocument(pathSetting);
            if (doc == null)
            {
                return;
            }
            foreach (var mode in ReadModes(doc, "TradeSetting/OrdRansact/Mode"))
            {
                var settings = new Dictionary<string, bool>();
                foreach (var item in mode.Value)
                {
                    settings.Add(item.Key, Convert.ToBoolean(item.Value));
                }
                OrdRansact.Add(mode.Key, settings);
            }
            foreach (XmlNode mic in doc.SelectNodes("TradeSetting/H5/Mic"))
            {
                H5_Mic.Add(mic.Attributes["Name"].Value, Convert.ToInt32(mic.Attributes["No"].Value));
            }
            foreach (XmlNode server in doc.SelectNodes("TradeSetting/H5/Server"))
            {
                H5ServerConfig config = new H5ServerConfig();
                foreach (XmlNode market in server.SelectNodes("Market"))
                {
                    config.Markets.Add(new H5MarketConfig { Mic = market.Attributes["Mic"].Value });
                }
                H5_Server.Add(config);
            }
        }

        /// <summary>
        /// Loads the config files the client reads at start: the main-window and trade texts,
        /// the T2 function table and the key/value lists.
        /// </summary>
        public static void InitConfig()
        {
            XMLForTxtHelper.SaveMainTxt();
            XMLForTxtHelper.SaveSpotSaleTxt();
            T2FuncPara.ReadT2Para(pathT2Para);
            TradeKeyValues.LoadTradeKeyValuesFromXml(pathKeyValues);
        }

        /// <summary>
        /// Mode nodes under xpath as mode name -> Key/Value pairs of their Item children.
        /// </summary>
        private static List<KeyValuePair<string, List<KeyValuePair<string, string>>>> ReadModes(XmlDocument doc, string xpath)
        {
            var modes = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            if (doc == null)
            {
                return modes;
            }
            foreach (XmlNode mode in doc.SelectNodes(xpath))
            {
                var items = new List<KeyValuePair<string, string>>();
                foreach (XmlNode item in mode.SelectNodes("Item"))
                {
                    items.Add(new KeyValuePair<string, string>(item.Attributes["Key"].Value, item.Attributes["Value"].Value));
                }
                modes.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(mode.Attributes["Name"].Value, items));
            }
            return modes;
        }
    }
}
