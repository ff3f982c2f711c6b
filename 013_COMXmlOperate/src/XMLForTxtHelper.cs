/*
 * Loads display texts from two XML files into static caches and answers lookups against them.
 * SaveMainTxt reads the main-window file into an array with one list per XPath in lstXpath,
 * replacing the array on each call. GetMainContent and GetMainDictionary then map a path to its
 * slot with GetIndex and search that slot by Apply value. SaveSpotSaleTxt fills a second cache
 * from a Trades/Trade file, keyed by business type and part name, which GetDisplaySetting and
 * GetAllPartStr read. Lookups made before the matching load, or after a load that failed, return
 * an empty string, an empty dictionary or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORREBEX.Tools;
using System.Xml;
using TORREBEX.WPF.Core;

namespace COM.XmlOperate
{
    /// <summary>
    /// All fields and methods are static, so the two caches are shared by every caller.
    /// </summary>
    public class XMLForTxtHelper
    {
        #region  以前的东西

        // 历史文件
        private static List<DisplayModel>[] LstArrayMain = null;
        // 新合同文件
        private static List<DisplayModel>[] LstSpotSale = null;
        //新合同文件。
        private static Dictionary<enumBizType, Dictionary<string, List<Tuple<string, string>>>> dicTradeAll = null;

        #endregion

        #region 路径数组

        /// <summary>
        /// 主界面路
        /// </summary>
        private static string[] lstXpath = new string[]{
            TxtPathAndXPath.xpathLogin,
            TxtPathAndXPath.xpathCommuniSet,
            TxtPathAndXPath.xpathColSet,
            TxtPathAndXPath.xpathAnalyseMenu,
            TxtPathAndXPath.xpathTimeLineBase,
            TxtPathAndXPath.xpathTimeInfoPanel,
            TxtPathAndXPath.xpathKLineBase,
            TxtPathAndXPath.xpathKLineInfoPanel,
            TxtPathAndXPath.xpathKLinePeriod,
            TxtPathAndXPath.xpathBaseInfo,
            TxtPathAndXPath.xpathPriceStep,
            TxtPathAndXPath.xpathDateTimeType,
            TxtPathAndXPath.xpathMulteType,
            TxtPathAndXPath.xpathFenshiExcelTitle,
            TxtPathAndXPath.xpathFenbiExcelTitle,
            TxtPathAndXPath.xpathKLinePic,
            TxtPathAndXPath.xpathKLineOutExcel,
            TxtPathAndXPath.xpathFiveBuy,
            TxtPathAndXPath.xpathFiveSell,
            TxtPathAndXPath.xpathBuySellFlag,
            TxtPathAndXPath.xpathMarketCodeName,
            TxtPathAndXPath.xpathMarketState,
            TxtPathAndXPath.xpathIndexstock
           ,TxtPathAndXPath.xpathMultePeriod
           ,TxtPathAndXPath.xpathDelistFiveSell
           ,TxtPathAndXPath.xpathDelistFiveBuy
        };


        #endregion

        /// <summary>
        /// 新合同文件的路径
        /// </summary>
        private const string tradeContentPath = @"Config\sys\Dispaly\DisplayAllTrade.xml";
        /// <summary>
        /// The trade reader expects this layout: each Trade element under Trades has a Name that is
        /// an enumBizType member, each child of a Trade is a part with a Name, and each child of a
        /// part carries Apply and Content attributes.
        /// </summary>
        private const string tradeContentXPath = @"Trades/Trade";

        #region Main

        /// <summary>
        /// 读取文本到X对象（主窗口）
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="apply"></param>
        /// <returns></returns>
        public static string GetMainContent(string xpath, string apply)
        {
            // Until SaveMainTxt has run, LstArrayMain is null, and GetContent then returns an
            // empty text.
            return GetContent(xpath, apply, lstXpath, LstArrayMain);
        }

        /// <summary>
        /// 主窗口中指定目录内容
        /// </summary>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetMainDictionary(string xpath)
        {
            // A new dictionary is built on each call, so callers can change the result without
            // touching the cache.
            return GetDictionary(xpath, lstXpath, LstArrayMain);
        }

        #endregion

        /// <summary>
        /// 根据读取文本字典，返回指定的值
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="apply"></param>
        /// <param name="xpathArray"></param>
        /// <param name="lst"></param>
        /// <returns></returns>
        private static string GetContent(string xpath, string apply, string[] xpathArray, List<DisplayModel>[] lst)
        {
            // The array is null before loading, and slots are null when decryption or parsing
            // stopped partway; both give an empty text.
            int i = GetIndex(xpathArray, xpath);
            string result = string.Empty;
            if (i > -1 && lst != null && lst[i] != null)
            {
                // If two Display elements in one group share an Apply value, the one loaded first
                // wins. Example: entries ("Title","A") followed by ("Title","B") give "A".
                DisplayModel model = lst[i].FirstOrDefault(a => a.Apply == apply);
                if (model != null)
                {
                    result = model.Content;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据读取文本字典，返回指定的值
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="apply"></param>
        /// <param name="xpathArray"></param>
        /// <param name="lst"></param>
        /// <returns></returns>
        private static Dictionary<string, string> GetDictionary(string xpath, string[] xpathArray, List<DisplayModel>[] lst)
        {
            Dictionary<string, string> tarDic = new Dictionary<string, string>();
            int i = GetIndex(xpathArray, xpath);
            string result = string.Empty;

            if (i > -1 && lst != null && lst[i] != null)
            {
                // Dictionary.Add throws on a repeated key. Two Display elements with the same
                // Apply under one path therefore make this call throw, whereas GetContent would
                // just return the first of them.
                lst[i].ForEach(q => tarDic.Add(q.Apply, q.Content));
            }
            return tarDic;
        }

        /// <summary>
        /// 保存现货文本
        /// </summary>
        public static void SaveSpotSaleTxt()
        {
            // ReadTradeContent loads only while its cache is null, so calling this again after the
            // first load does not re-read the file.
            ReadTradeContent();

        }

        /// <summary>
        /// 保存主界面文本
        /// </summary>
        public static void SaveMainTxt()
        {
            //文本读取
            LstArrayMain = ReadTxt(TxtPathAndXPath.pathMain, lstXpath);
        }

        internal static string GetDisplaySetting(enumBizType bizType, string partName, string key)
        {
            string result = string.Empty;

            // dicTradeAll stays null until ReadTradeContent has run.
            if (dicTradeAll == null) return result;

            foreach (var item in dicTradeAll)
            {

                if (item.Key == bizType)
                {
                    foreach (var part in item.Value)
                    {
                        if (part.Key == partName)
                        {
                            // Only the stored Apply text is trimmed, not the key. A stored " Buy "
                            // matches the key "Buy", but the key " Buy" matches nothing.
                            var dis = part.Value.FirstOrDefault(a => a.Item1.Trim() == key);
                            if (dis != null)
                            {

                                result = dis.Item2;
                            }
                            // Returns as soon as the named part is found, giving an empty string
                            // if that part lacks the key, without looking at any other part.
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        internal static List<Tuple<string, string>> GetAllPartStr(enumBizType bizType, string partName)
        {
            // Null, rather than an empty list, means there is no cache yet, no such business type
            // or no such part, so callers must check for it.
            List<Tuple<string, string>> result = null;

            if (dicTradeAll == null) return result;

            foreach (var item in dicTradeAll)
            {
                if (item.Key == bizType)
                {
                    foreach (var part in item.Value)
                    {
                        if (part.Key == partName)
                        {
                            // The cached list itself is returned, not a copy, so adding to or
                            // removing from it changes what later lookups see.
                            result = part.Value;
                            return result;
                        }
                    }
                }
            }

            return result;

        }



        public static void ReadTradeContent()
        {
            // The cache is assigned before the file is read. If the document is missing or parsing
            // stops, the cache stays non-null, either empty or partly filled, and later calls skip
            // loading.
            if (dicTradeAll == null)
            {
                dicTradeAll = new Dictionary<enumBizType, Dictionary<string, List<Tuple<string, string>>>>();
                HSXmlReader xmlReader = new HSXmlReader();
                XmlDocument doc = DESCryptoService.GetDocument(tradeContentPath);
                if (doc == null)
                {
                    return;
                }
                xmlReader.Document = doc;
                // Anything that throws in here ends the whole read. That includes a Name that
                // Enum.Parse cannot map to enumBizType, a node without the expected attributes, or
                // a repeated business or part name rejected by Dictionary.Add. Business types
                // added before the failure remain; the one being read is dropped, because it is
                // added only after all its parts.
                try
                {
                    //一个Biz
                    foreach (XmlNode xm in xmlReader.GetXmlNodeList(tradeContentXPath))
                    {
                        //获取key: enumBizType
                        enumBizType key2 = (enumBizType)Enum.Parse(typeof(enumBizType), xm.Attributes[@"Name"].Value);
                        Dictionary<string, List<Tuple<string, string>>> dicPart = new Dictionary<string, List<Tuple<string, string>>>();

                        //一个Part
                        foreach (XmlNode p in xm.ChildNodes)
                        {
                            string key = p.Attributes[@"Name"].Value;
                            List<Tuple<string, string>> lstContent = new List<Tuple<string, string>>();
                            //一个显示值
                            foreach (XmlNode s in p.ChildNodes)
                            {
                                Tuple<string, string> model = new Tuple<string, string>(s.Attributes["Apply"].Value, s.Attributes["Content"].Value);
                                lstContent.Add(model);
                            }
                            dicPart.Add(key, lstContent);
                        }
                        dicTradeAll.Add(key2, dicPart);

                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and not rethrown, so after a failed load callers of
                    // SaveSpotSaleTxt see only empty or null lookups.
                    TORREBEX.WPF.Core.UcfContext.LogError(ex.ToString(), null);
                }
            }
        }

        /// <summary>
        /// 读取路径值在数组中所在的下标
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        private static int GetIndex(string[] lst, string str)
        {
            // A linear search with ordinal ==. It returns the first matching index, or -1 if the
            // path is absent, and callers treat -1 as "no data".
            for (int i = 0; i < lst.Length; i++)
            {
                if (str == lst[i])
                {
                    return i;
                }
            }
            return -1;
        }


        /// <summary>
        /// 文本读取为对象
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static List<DisplayModel>[] ReadTxt(string path, string[] xpath)
        {

            // The array has one slot per XPath, and every slot starts as null. A null document
            // returns the array that way, so the result itself is never null.
            int n = xpath.Length;
            //将返回的集合
            List<DisplayModel>[] lst = new List<DisplayModel>[n];
            HSXmlReader xmlReader = new HSXmlReader();
            //得到XML文档
            XmlDocument doc = DESCryptoService.GetDocument(path);
            if (doc == null)
            {
                return lst;
            }
            xmlReader.Document = doc;
            try
            {
                for (int i = 0; i < n; i++)
                {
                    //显示文本集合
                    List<DisplayModel> lstContent = new List<DisplayModel>();
                    //显示文本集合解析 ，例如：//MainDisplay//LoginWnd//Display
                    foreach (XmlNode node in xmlReader.GetXmlNodeList(xpath[i]))
                    {
                        var model = new DisplayModel
                        {
                            Apply = node.Attributes["Apply"].Value,
                            Content = node.Attributes["Content"].Value
                        };
                        lstContent.Add(model);

                    }
                    // A slot is filled only after its whole group has parsed. If an exception
                    // stops the loop at, say, index 3, slots 0 to 2 keep their lists and slots 3
                    // onward stay null, and GetContent then returns an empty text for those paths.
                    lst[i] = lstContent;
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }

            return lst;

        }
    }
}
