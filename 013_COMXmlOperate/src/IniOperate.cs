using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TORREBEX.Tools;

namespace COM.XmlOperate
{
    /// <summary>
    /// Public front over the trade texts XMLForTxtHelper loads from DisplayAllTrade.xml.
    /// </summary>
    public class IniOperate
    {
        /// <summary>
        /// Text of key in the part of the business type; empty when not found.
        /// </summary>
        public static string GetDisplaySetting(string partName, string key, enumBizType bizType)
        {
            return XMLForTxtHelper.GetDisplaySetting(bizType, partName, key);
        }

        /// <summary>
        /// All texts of the part of the business type; null when not found.
        /// </summary>
        public static List<Tuple<string, string>> GetPagePartList(enumBizType bizType, string partName)
        {
            return XMLForTxtHelper.GetAllPartStr(bizType, partName);
        }

        /// <summary>
        /// Text of key in a part's list; empty when the list is null or lacks the key.
        /// </summary>
        public static string GetContentStr(List<Tuple<string, string>> lst, string key)
        {
            var item = lst == null ? null : lst.FirstOrDefault(a => a.Item1.Trim() == key);
            return item == null ? string.Empty : item.Item2;
        }
    }

    /// <summary>
    /// Trade texts shared by every trade screen.
    /// </summary>
    public class CNResource
    {
        /// <summary>
        /// Input-check tips: part TipBase of the spot-sale texts.
        /// </summary>
        public static List<Tuple<string, string>> LstTipBase
        {
            get { return IniOperate.GetPagePartList(enumBizType.SpotSale, TxtPathAndXPath.TipBase); }
        }
    }

    /// <summary>
    /// Reads single values from the key/value file by list name and key.
    /// </summary>
    public class NMXmlOperater
    {
        /// <summary>
        /// Value under key in the KeyValues list named name; null when the file, list or key is
        /// missing.
        /// </summary>
        public static string GetValue(string name, string key)
        {
            XmlDocument doc = DESCryptoService.GetDocument(XmlGrobal.pathKeyValues);
            if (doc == null)
            {
                return null;
            }
            foreach (XmlNode list in doc.SelectNodes("trade/KeyValues"))
            {
                if (list.Attributes["Name"].Value != name)
                {
                    continue;
                }
                foreach (XmlNode item in list.ChildNodes)
                {
                    if (item.Attributes["Key"].Value == key)
                    {
                        return item.Attributes["Value"].Value;
                    }
                }
            }
            return null;
        }
    }
}
