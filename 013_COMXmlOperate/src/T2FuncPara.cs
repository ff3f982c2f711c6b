/*
 * Maps function numbers to parameter lists read from an XML file, records the function numbers of
 * named operations, and keeps a separate name/key/value lookup loaded from another XML file.
 * ReadT2Para loads the function file once into a tree keyed by function number. For each
 * FunctionID whose Name it recognises, it also stores the number in the matching static field.
 * GetT2Para then returns the parameter values for a number, and GetT2FunctionID trims a number to
 * its last six digits. TradeKeyValues keeps a flat list filled by LoadTradeKeyValuesFromXml or
 * Add2Ex and answers GetDictionValue with the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using System.IO;
using TORREBEX.Tools;

namespace COM.XmlOperate
{
    /* 这里维护一个类似于API层的T2结构，包含了函数号，和对应的参数列表。
     */
    public class T2FuncPara
    {
        /// <summary>
        /// Maps each function number to its parameter list, in file order. It stays null until
        /// ReadT2Para has loaded the file, and GetT2Para treats null as "no parameters".
        /// </summary>
        static LeftLeaningRedBlackTree<int, List<T2ParaModel>> t2paraTree;

        #region T2函数对应的参数
        //查询挂牌撮合
        public static int QueryHangList = 0;
        /// <summary>
        /// Like QueryHangList above, each of these fields holds 0 until ReadT2Para meets a
        /// FunctionID whose Name maps to it in the switch. So 0 means the file had no such entry or
        /// has not been loaded yet. The fields are public and writable, so the last assignment
        /// wins.
        /// </summary>
        public static int HangTrade = 0;
        public static int SubmitDelivery = 0;
        public static int QueryWhreceiptToStockAmount = 0;
        public static int QueryInfo = 0;
        public static int FinanceMatchCancel = 0;
        public static int QueryFinance = 0;
        public static int SaveFinanceOrder = 0;
        public static int FinanceMatch = 0;
        public static int FinanceEvaluate = 0;
        public static int SubmitApply = 0;
        public static int QueryCanApply = 0;
        public static int QueryGoodInfo = 0;
        public static int GetMaxEntrust = 0;
        public static int SubmitApplyCancel = 0;
        public static int SubmitCancel = 0;
        public static int SubmitIntime = 0;
        public static int SubmitEntrustFs = 0;
        public static int SubmitEntrust = 0;
        public static int SubmitDeliver = 0;
        public static int QueryLuck = 0;
        public static int QueryMatch = 0;
        public static int SubmitRation = 0;
        public static int QueryHistoryDeal = 0;
        public static int QueryStatement = 0;
        public static int MonthlyStatement = 0;
        public static int HangQueryTodayDeal = 0;
        public static int HangQueryDeliveryRecord = 0;
        public static int HangQueryReplacementRecord = 0;
        public static int HangQueryReplacementCode = 0;
        public static int HangQueryReplacemenAmount = 0;
        public static int ReplacementApply = 0;
        public static int HangQueryMarketingData = 0;
        public static int QueryHoldType = 0;
        public static int HangQueryDeliveryFee = 0;
        
        public static int HangQueryAllIntegral = 0;
        public static int HangQueryListCode = 0;
        public static int HangQueryIntegralRecord = 0;
        public static int HangQueryIntegralCode = 0;
        public static int QueryTodayDeal = 0;
        public static int QueryTodayOrder = 0;
        public static int QueryConfirmAddition = 0;
        public static int QueryDelivery = 0;
        public static int QueryCancelApply = 0;
        public static int QueryCancelOrder = 0;
        public static int QueryAsset = 0;
        public static int QueryHold = 0;
        public static int QuerySellerHold = 0;
        public static int QueryReceipt = 0;
        public static int GetBizRole = 0;
        public static int GetNotice = 0;
        public static int ModifyNotice = 0;
        public static int GetMarketInfo = 0;
        public static int GetNoticeInfoByCode = 0;
        public static int GetNoticeInfoList = 0;
        public static int GetGenInfoList = 0;
        public static int QueryOperatorList = 0;
        public static int Login = 0;
        public static int Exit = 0;
        public static int HeartBeat = 0;
        public static int UpdateSession = 0;
        public static int SubmitTransfer = 0;
        public static int QueryTransfer = 0;
        public static int GetTradeDate = 0;
        #endregion

        //去掉第六位以上的数
        public static int GetT2FunctionID(int id)
        {
            // Keeps only the last six digits of a larger number: 12345678 becomes 345678, and
            // 1000000 becomes 0. Values up to 999999, zero and negatives come back unchanged.
            int functionid = id;
            if (id > 999999)
            {
                functionid = id % 1000000;
            }
            return functionid;
        }

        /// <summary>
        /// Returns the Value of each Parameter stored for id, in file order. Before ReadT2Para has
        /// loaded, or when the lookup fails, the result is an empty list, never null.
        /// </summary>
        public static List<string> GetT2Para(int id)
        {
            List<string> paralst = new List<string>();
            if (t2paraTree == null)
            {
                return paralst;
            }
            try
            {
                // The id is looked up as given, without GetT2FunctionID trimming. Any exception
                // from the lookup or the copy is dropped, and the values added before it are
                // returned.
                var lst = t2paraTree.GetValueForKey(id);
                foreach (T2ParaModel m in lst)
                {
                    paralst.Add(m.Value);
                }
            }
            catch
            { }

            return paralst;
        }

        /// <summary>
        /// Loads once per process; once a file has loaded, later calls with any path do nothing.
        /// </summary>
        public static void ReadT2Para(string xmlPath)
        {
            if (t2paraTree != null)
            {
                return;
            }
            // The tree is filled on the side and kept only once the whole file has loaded, so a
            // missing file or a bad entry leaves t2paraTree null and a later call loads again.
            var tree = new LeftLeaningRedBlackTree<int, List<T2ParaModel>>(new Comparison<int>(delegate(int a, int b)
            {
                // Orders the tree keys as ascending integers.
                return a.CompareTo(b);
            }));
            // xmlPath is joined to the current working directory with a backslash, so it has to be
            // a path relative to that directory.
            XmlDocument xdoc = DESCryptoService.GetDocument(Directory.GetCurrentDirectory() + "\\" + xmlPath);
            if (xdoc == null)
            {
                return;
            }
            // GetElementsByTagName matches FunctionID elements at any depth below the root, not
            // only direct children. A missing Name or Value attribute, or a non-numeric Value,
            // throws out of this method uncaught.
            foreach (XmlNode xmlFunctionID in xdoc.DocumentElement.GetElementsByTagName("FunctionID"))
            {
                string fullname = xmlFunctionID.Attributes["Name"].Value;
                int functionID = Convert.ToInt32(xmlFunctionID.Attributes["Value"].Value);
                List<T2ParaModel> lst = new List<T2ParaModel>();
                // Also matches Parameter elements at any depth below this FunctionID, in document
                // order.
                foreach (XmlNode xmpara in ((XmlElement)xmlFunctionID).GetElementsByTagName("Parameter"))
                {
                    T2ParaModel m = new T2ParaModel();
                    m.Name = xmpara.Attributes["Name"].Value;
                    m.Value = xmpara.Attributes["Value"].Value;
                    lst.Add(m);
                }
                // The number goes into the tree even when its Name matches no case below.
                tree.Add(functionID, lst);
                // Each recognised Name copies the number into its static field as soon as it is
                // read. These fields keep their values even if a later entry throws and the tree
                // is discarded. If a Name appears twice, the later number wins.
                switch (fullname)
                {
                    case "Login":
                        Login = functionID;
                        break;
                    case "Exit":
                        Exit = functionID;
                        break;
                    case "HeartBeat":
                        HeartBeat = functionID;
                        break;
                    case "UpdateSession":
                        UpdateSession = functionID;
                        break;
                    case "QueryOperatorList":
                        QueryOperatorList = functionID;
                        break;
                    case "GetNoticeInfoList":
                        GetNoticeInfoList = functionID;
                        break;
                    case "GetNoticeInfoByCode":
                        GetNoticeInfoByCode = functionID;
                        break;
                    case "GetGenInfoList":
                        GetGenInfoList = functionID;
                        break;
                    case "GetMarketInfo":
                        GetMarketInfo = functionID;
                        break;
                    case "GetNotice":
                        GetNotice = functionID;
                        break;
                    case "ModifyNotice":
                        ModifyNotice = functionID;
                        break;
                    case "GetBizRole":
                        GetBizRole = functionID;
                        break;
                    case "QueryReceipt":
                        QueryReceipt = functionID;
                        break;
                    case "QueryHold":
                        QueryHold = functionID;
                        break;
                    case "QuerySellerHold":
                        QuerySellerHold = functionID;
                        break;
                    case "QueryAsset":
                        QueryAsset = functionID;
                        break;
                    case "QueryCancelOrder":
                        QueryCancelOrder = functionID;
                        break;
                    case "QueryCancelApply":
                        QueryCancelApply = functionID;
                        break;
                    case "QueryDelivery":
                        QueryDelivery = functionID;
                        break;
                    case "QueryConfirmAddition":
                        QueryConfirmAddition = functionID;
                        break;
                    case "QueryTodayOrder":
                        QueryTodayOrder = functionID;
                        break;
                    case "QueryTodayDeal":
                        QueryTodayDeal = functionID;
                        break;
                    case "HangQueryTodayDeal":
                        HangQueryTodayDeal = functionID;
                        break;
                    case "HangQueryDeliveryRecord":
                        HangQueryDeliveryRecord = functionID;
                        break;
                    case "HangQueryReplacementRecord":
                        HangQueryReplacementRecord = functionID;
                        break;
                    case "HangQueryReplacementCode":
                        HangQueryReplacementCode = functionID;
                        break;
                    case "HangQueryReplacemenAmount":
                        HangQueryReplacemenAmount = functionID;
                        break;
                    case "ReplacementApply":
                        ReplacementApply = functionID;
                        break;
                    case "HangQueryDeliveryFee":
                        HangQueryDeliveryFee = functionID;
                        break;
                    case "HangQueryAllIntegral":
                        HangQueryAllIntegral = functionID;
                        break;
                    case "HangQueryListCode":
                        HangQueryListCode = functionID;
                        break;
                    case "HangQueryIntegralRecord":
                        HangQueryIntegralRecord = functionID;
                        break;
                    case "HangQueryIntegralCode":
                        HangQueryIntegralCode = functionID;
                        break;
                    case "HangQueryMarketingData":
                        HangQueryMarketingData = functionID;
                        break;
                    case "QueryHoldType":
                        QueryHoldType = functionID;
                        break;
                    case "QueryHistoryDeal":
                        QueryHistoryDeal = functionID;
                        break;
                    case "QueryStatement":
                        QueryStatement = functionID;
                        break;
                    case "MonthlyStatement":
                        MonthlyStatement = functionID;
                        break;
                    case "SubmitRation":
                        SubmitRation = functionID;
                        break;
                    case "QueryMatch":
                        QueryMatch = functionID;
                        break;
                    case "QueryLuck":
                        QueryLuck = functionID;
                        break;
                    case "SubmitDeliver":
                        SubmitDeliver = functionID;
                        break;
                    case "SubmitEntrust":
                        SubmitEntrust = functionID;
                        break;
                    case "SubmitEntrustFs":
                        SubmitEntrustFs = functionID;
                        break;
                    case "SubmitIntime":
                        SubmitIntime = functionID;
                        break;
                    case "SubmitCancel":
                        SubmitCancel = functionID;
                        break;
                    case "SubmitApplyCancel":
                        SubmitApplyCancel = functionID;
                        break;
                    case "GetMaxEntrust":
                        GetMaxEntrust = functionID;
                        break;
                    case "QueryCanApply":
                        QueryCanApply = functionID;
                        break;
                    case "QueryGoodInfo":
                        QueryGoodInfo = functionID;
                        break;
                    case "SubmitApply":
                        SubmitApply = functionID;
                        break;
                    case "FinanceEvaluate":
                        FinanceEvaluate = functionID;
                        break;
                    case "FinanceMatch":
                        FinanceMatch = functionID;
                        break;
                    case "SaveFinanceOrder":
                        SaveFinanceOrder = functionID;
                        break;
                    case "QueryFinance":
                        QueryFinance = functionID;
                        break;
                    case "FinanceMatchCancel":
                        FinanceMatchCancel = functionID;
                        break;
                    case "QueryInfo":
                        QueryInfo = functionID;
                        break;
                    case "QueryWhreceiptToStockAmount":
                        QueryWhreceiptToStockAmount = functionID;
                        break;
                    case "HangTrade":
                        HangTrade = functionID;
                        break;
                    case "SubmitDelivery":
                        SubmitDelivery = functionID;
                        break;
                    case "QueryHangList":
                        QueryHangList = functionID;
                        break;
                    case "QueryTransfer":
                        QueryTransfer = functionID;
                        break;
                    // The file entry named SumbitTransferMall is the one that sets SubmitTransfer;
                    // a Name spelled SubmitTransfer matches no case.
                    case "SumbitTransferMall":
                        SubmitTransfer = functionID;
                        break;
                    case "GetTradeDate":
                        GetTradeDate = functionID;
                        break;
                    // An unrecognised Name sets no field, but its parameters stay reachable
                    // through GetT2Para.
                    default:
                        break;

                }
            }
            t2paraTree = tree;
        }
    }


    /// <summary>
    /// 现货数据有关
    /// </summary>
    public class MyColumn
    {
        /// <summary>
        /// Plain column name and value pair.
        /// </summary>
        public string colName;
        public string colValue;
    }
    public class T2ParaModel
    {
        /// <summary>
        /// Both are taken from a Parameter element's attributes; GetT2Para returns only Value.
        /// </summary>
        public string Name;
        public string Value;
    }
    public class StockColumns
    {
        public int PlugType { get; set; }
        public int FuncType { get; set; }
        public string XmlPath { get; set; }
        public string NodePath { get; set; }
        public Dictionary<string, string> GridHeader { get; set; }
    }
    public class TradeKeyValueModel
    {
        /// <summary>
        /// Name is the Name of the KeyValues group the entry came from, while Key and Value are the
        /// child's own attributes. GetDictionValue matches on Name and Key together.
        /// </summary>
        public string Name { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
    public class TradeKeyValues
    {
        /// <summary>
        /// Shared by all callers and only ever appended to, so loading the same file twice
        /// duplicates entries, and lookups still return the earliest copy.
        /// </summary>
        static List<TradeKeyValueModel> listTradeKeyValues = new List<TradeKeyValueModel>();
        /// <summary>
        /// Appends without checking for an existing Name and Key; if one exists, GetDictionValue
        /// keeps returning the earlier entry.
        /// </summary>
        public static void Add2Ex(TradeKeyValueModel model)
        {
            listTradeKeyValues.Add(model);
        }

        /// <summary>
        /// Appends one entry per non-comment child of every KeyValues node matched under trade.
        /// When GetDocument returns null the list is left unchanged.
        /// </summary>
        public static void LoadTradeKeyValuesFromXml(string xmlPath)
        {
            HSXmlReader hsr = new HSXmlReader();
            XmlDocument xdoc = DESCryptoService.GetDocument(xmlPath);
            if (xdoc == null)
            {
                return;
            }
            hsr.Document = xdoc;

            foreach (XmlNode xn in hsr.GetXmlNodeList("trade/KeyValues"))
            {
                // Every child of a KeyValues node is tagged with that node's Name; comments are
                // skipped. A child lacking a Key or Value attribute throws, and the exception is not
                // caught.
                string dictioKey = xn.Attributes["Name"].Value;
                foreach (XmlNode xn2 in xn.ChildNodes)
                {
                    if (xn2.NodeType == XmlNodeType.Comment) continue;
                    TradeKeyValueModel tm = new TradeKeyValueModel();
                    tm.Name = dictioKey;
                    tm.Key = xn2.Attributes["Key"].Value;
                    tm.Value = xn2.Attributes["Value"].Value;
                    listTradeKeyValues.Add(tm);
                }
            }
        }

        /// <summary>
        /// Returns the Value of the first entry whose Name and Key both equal the arguments,
        /// compared ordinally and case-sensitively. Example: with entries (Side, 1, Buy) and then
        /// (Side, 1, Sell), GetDictionValue("Side", "1") returns Buy. When nothing matches, the
        /// result is an empty string rather than null.
        /// </summary>
        public static string GetDictionValue(string name, string key)
        {
            var valueStr = listTradeKeyValues.FirstOrDefault<TradeKeyValueModel>(t => t.Name == name && t.Key == key);
            string str = string.Empty;
            if (valueStr != null)
            {
                str = valueStr.Value;
            }
            return str;
        }
    }
}
