/*
 * Reads the quote server configuration from an XML file whose root element is H5Sdk. GetH5Server
 * needs to run before QuoteService.SDKLogin so that the proxy properties it sets reach the
 * adapter. It also registers each market number and mic in H5CommonData, which SpotSecu.MarketMic
 * and QuoteService's market numbers rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Alnonex.Framework.H5Common;
using Alnonex.H5.SDK;

namespace Alnonex.Service.H5Sdk
{
    /// <summary>
    /// 行情服务器配置：读取Config/H5SdkConfig.xml中的服务器（地址、用户、心跳与重连、市场）与SDK代理
    /// </summary>
    public static class H5SdkConfigManager
    {
        /// <summary>
        /// 配置文件路径，默认为程序目录下的Config/H5SdkConfig.xml
        /// </summary>
        public static string ConfigFile = Path.Combine(AppContext.BaseDirectory, "Config", "H5SdkConfig.xml");

        /// <summary>
        /// These stay at their defaults (enum zero, null, 0) until a file with a Proxy element is
        /// read. SDKLogin sends empty strings in place of null address and user.
        /// </summary>
        public static SDKProxyType ProxyType { get; private set; }
        public static string ProxyIp { get; private set; }
        public static ushort ProxyPort { get; private set; }
        public static string ProxyUser { get; private set; }

        /// <summary>
        /// 读取行情服务器列表；各市场的市场号与mic登记到H5CommonData
        /// </summary>
        public static List<H5ServerConfig> GetH5Server()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ConfigFile);
            XmlElement proxy = doc.SelectSingleNode("H5Sdk/Proxy") as XmlElement;
            // Without a Proxy element, the previous proxy values are kept. With one, a missing or
            // non-numeric Type or Port makes Convert throw, because GetAttribute returns an empty
            // string for a missing attribute.
            if (proxy != null)
            {
                ProxyType = (SDKProxyType)Convert.ToInt32(proxy.GetAttribute("Type"));
                ProxyIp = proxy.GetAttribute("Ip");
                ProxyPort = Convert.ToUInt16(proxy.GetAttribute("Port"));
                ProxyUser = proxy.GetAttribute("User");
            }
            List<H5ServerConfig> servers = new List<H5ServerConfig>();
            foreach (XmlElement node in doc.SelectNodes("H5Sdk/Server"))
            {
                H5ServerConfig server = new H5ServerConfig
                {
                    UserName = node.GetAttribute("User"),
                    Password = node.GetAttribute("Password"),
                    HeartbeatTimeout = Convert.ToInt32(node.GetAttribute("Heartbeat")),
                    ReconnInterval = Convert.ToInt32(node.GetAttribute("ReconnInterval")),
                    ReconnRetries = Convert.ToInt32(node.GetAttribute("ReconnRetries"))
                };
                foreach (XmlElement address in node.SelectNodes("Address"))
                {
                    server.Addresses.Add(new KeyValuePair<string, ushort>(address.GetAttribute("Ip"), Convert.ToUInt16(address.GetAttribute("Port"))));
                }
                foreach (XmlElement market in node.SelectNodes("Market"))
                {
                    H5MarketConfig m = new H5MarketConfig { Mic = market.GetAttribute("Mic"), No = Convert.ToInt32(market.GetAttribute("No")) };
                    server.Markets.Add(m);
                    // Markets are registered while the file is read. A mic or number already
                    // registered, even by an earlier call, keeps its old pairing in AddMarket but
                    // still appears in this server's Markets.
                    H5CommonData.AddMarket(m.No, m.Mic);
                }
                servers.Add(server);
            }
            return servers;
        }
    }
}
