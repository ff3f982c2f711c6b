using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml;
using COM.Model;
using TORREBEX.Tools;

namespace COM.XmlOperate
{
    /// <summary>
    /// Turns menu nodes into MenuInfo trees, reads the market list and writes config files back.
    /// </summary>
    public class XMLOperate
    {
        private static readonly XMLOperate instance = new XMLOperate();

        public static XMLOperate Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// One Func node and its Func children as a MenuInfo tree. Attributes: ID, Name,
        /// GroupCode, IconResourceKey, IndexURL, FuncType (a FuncType name), IsVisible (a
        /// Visibility name); missing ones keep the MenuInfo defaults.
        /// </summary>
        public MenuInfo GetMenuFromXmlNode(XmlNode node, XmlNode parentNode)
        {
            MenuInfo mi = new MenuInfo();
            mi.ID = Convert.ToInt32(node.Attributes["ID"].Value);
            mi.Name = GetAttribute(node, "Name");
            mi.GroupCode = GetAttribute(node, "GroupCode");
            mi.IconResourceKey = GetAttribute(node, "IconResourceKey");
            mi.IndexURL = GetAttribute(node, "IndexURL");
            if (GetAttribute(node, "FuncType") != null)
            {
                mi.FuncType = (FuncType)Enum.Parse(typeof(FuncType), GetAttribute(node, "FuncType"));
            }
            if (GetAttribute(node, "IsVisible") != null)
            {
                mi.IsVisible = (Visibility)Enum.Parse(typeof(Visibility), GetAttribute(node, "IsVisible"));
            }
            foreach (XmlNode child in node.SelectNodes("Func"))
            {
                mi.Children.Add(GetMenuFromXmlNode(child, node));
            }
            return mi;
        }

        /// <summary>
        /// Reads the MarketList of the settings file into XmlGrobal.marketBelongList.
        /// </summary>
        public List<MarketBelong> GetMarketMenuList()
        {
            List<MarketBelong> list = new List<MarketBelong>();
            XmlDocument doc = DESCryptoService.GetDocument(XmlGrobal.pathSetting);
            if (doc != null)
            {
                foreach (XmlNode xn in doc.SelectNodes("TradeSetting/MarketList/Market"))
                {
                    list.Add(new MarketBelong
                    {
                        MenuID = Convert.ToInt32(xn.Attributes["MenuID"].Value),
                        MarketCode = GetAttribute(xn, "MarketCode"),
                        Name = GetAttribute(xn, "Name"),
                        PlateName = GetAttribute(xn, "PlateName")
                    });
                }
            }
            XmlGrobal.marketBelongList = list;
            return list;
        }

        /// <summary>
        /// Writes the document to path (written with '\' or '/', relative to the working
        /// directory), as plain XML like DESCryptoService.GetDocument reads it.
        /// </summary>
        public static void SaveFile(XmlDocument doc, string path)
        {
            doc.Save(path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
        }

        private static string GetAttribute(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes[name];
            return attr == null ? null : attr.Value;
        }
    }
}
