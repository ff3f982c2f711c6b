/*
 * Loads menu trees from two XML menu files and keeps per-user pre-order lists in the user account
 * XML, all through static members that every caller shares. GetMenus reads the shared menu file
 * once and caches it. On that first load it uses IndexOfParent and IsInChild to look for menu ID
 * 18, and clears GlobalData.HasFinance when that entry is missing or collapsed. GetHangMenus
 * rereads its own file on every call. The pre-order lists live in one dictionary keyed by an Apply
 * value: LoadPreXml fills it from the current user's PreOrder node, GetPreLst hands out or creates
 * the collection for one key, and SavePreXml writes the whole dictionary back under the same user,
 * so both depend on GlobalData.UserId being set first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using TORREBEX.Tools;
using COM.Model;
using TORREBEX.WPF.Core;
using COM.Model.TradeModel;

namespace COM.XmlOperate
{
    /// <summary>
    /// 重要：
    /// 我们项目包括很多挂牌卖出相关的功能，比如注册、登记、定向、分期、匹配、配售等等，这些功能菜单项均需要修改xml文件，
    /// 而对xml文件的读取和修改，无论是读取（本文件）还是修改（xmlToFile）均为静态方法！切记！
    /// </summary>
    public class SpotSaleXmlHelper
    {
        #region 挂牌和现货均用到 start
        /// <summary>
        /// The main menu file is shared by the listing and spot screens. It is read through
        /// DESCryptoService.GetDocument, which loads it as plain XML.
        /// </summary>
        private const string xmlPath = "Config/sys/SystemFuncAll/SpotSaleMenus.xml";
        /// <summary>
        /// XPath for the top-level menu entries in that file; ReadXml turns each matching node into
        /// one MenuInfo.
        /// </summary>
        private const string mentXPath = "SpotSaleMenus/Func";
        #endregion  

        #region 挂牌专用菜单
        /// <summary>
        /// Menu file used only by GetHangMenus, read the same way through ReadXml with the XPath
        /// below.
        /// </summary>
        private const string xmlHangPath = "Config/sys/SystemFuncAll/HangMenu.xml";
        private const string mentHangXPath = "HangMenu/Func";
        #endregion 

        #region 买入预约相关

        /// <summary>
        /// The user account file holds pre-orders as
        /// OperatorList/PreOrders/PreOrder[Account]/Orders[Apply]/Order. The names below are the
        /// element paths and attribute names of that layout, and LoadPreXml and SavePreXml share
        /// them so both read and write the same shape.
        /// </summary>
        private const string pathLoad = @"Config\user\UserAccount.xml";
        private const string xpathLoad = "OperatorList/PreOrders/PreOrder";
        private const string xpathSave = "OperatorList/PreOrders";
        private const string strAccount = "Account";
        private const string strApply = "Apply";
        private const string strIsNoName = "IsNoName";
        private const string strStockName = "StockName";
        private const string strTradeAccount = "TradeAccount";
        private const string strStockCode = "StockCode";
        private const string strPrice = "Price";
        private const string strAmount = "Amount";
        private const string strjqNo = "JQNo";
        private const string strjqNum = "JQNum";
        private const string strMarkOrTransfer = "MarkOrTransfer";

        #endregion

        /// <summary>
        /// Cache for GetMenus, filled on the first call and never reloaded, so later changes to the
        /// file are not seen.
        /// </summary>
        private static List<MenuInfo> menus;
        /// <summary>
        /// Last list returned by GetHangMenus; it is replaced on every call.
        /// </summary>
        private static List<MenuInfo> menusHang;
        /// <summary>
        /// Pre-order lists for the current user, keyed by the Apply attribute of each Orders
        /// element, which is the usage passed to GetPreLst. LoadPreXml clears it, so collections
        /// handed out before a reload are no longer the ones stored here.
        /// </summary>
        static Dictionary<string, ObservableCollection<HangPreBuyModel>> lstPreEntrust = new Dictionary<string, ObservableCollection<HangPreBuyModel>>();

        /// <summary>
        /// Returns the position of the top-level entry whose subtree holds the ID, with the
        /// matching entry itself in mi. Example: for [A(ID 1), B(ID 2, children [C(ID 18)])], id 18
        /// gives 1 with mi = C, and an ID found nowhere gives -1 and null. Entries are checked in
        /// list order, each before its own children.
        /// </summary>
        public static int IndexOfParent(List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            int i = 0;
            foreach (MenuInfo d in dic)
            {
                if (d.ID == id)
                {
                    mi = d;
                    return i;
                }
                // Searches every level below this entry, not only the second, through IsInChild's
                // recursion.
                if (d.Children != null && IsInChild(d.Children, id, out mi))
                    return i;
                else
                    i++;
            }
            mi = null;
            return -1;
        }

        /// <summary>
        /// 递归判断二级子类中在ID是否存在，不存在由递归函数处理
        /// </summary>
        private static bool IsInChild(List<MenuInfo> dic, int id, out MenuInfo mi)
        {
            // Depth-first: each entry is compared before its children, and the first match ends
            // the search.
            foreach (MenuInfo d in dic)
            {
                if (d.ID == id)
                {
                    mi = d;
                    return true;
                }

                if (d.Children != null && IsInChild(d.Children, id, out mi))
                    return true;
            }
            mi = null;
            return false;
        }

        /// <summary>
        /// On the first call, menu ID 18 counts as absent if it is not found anywhere in the tree
        /// or its IsVisible is Collapsed, and then GlobalData.HasFinance is set false. This method
        /// never sets it true, and later calls skip the check.
        /// </summary>
        public static List<MenuInfo> GetMenus()
        {
            if (menus == null)
            {
                menus = ReadXml(xmlPath, mentXPath);
                MenuInfo mi;
                int index = IndexOfParent(menus, 18, out mi);

                if (index < 0 || mi == null || mi.IsVisible == Visibility.Collapsed)
                {
                    GlobalData.HasFinance = false;
                }
            }
            return menus;
        }


        /// <summary>
        /// Builds one MenuInfo per node matched by xpath through
        /// XMLOperate.Instance.GetMenuFromXmlNode, always passing null as its second argument. When
        /// GetDocument returns null the result is an empty list, not null.
        /// </summary>
        static List<MenuInfo> ReadXml(string path, string xpath)
        {
            List<MenuInfo> list = new List<MenuInfo>();

            HSXmlReader hsr = new HSXmlReader();
            XmlNode xmlnode = null;
            XmlDocument xdoc = DESCryptoService.GetDocument(path);
            if (xdoc == null)
            {
                return list;
            }
            hsr.Document = xdoc;
            foreach (XmlNode xn in hsr.GetXmlNodeList(xpath))
            {
                MenuInfo mi = XMLOperate.Instance.GetMenuFromXmlNode(xn, xmlnode);
                list.Add(mi);
            }
            return list;
        }

        /// <summary>
        /// The previous list object is emptied before it is replaced, so a caller still holding it
        /// sees it become empty.
        /// </summary>
        public static List<MenuInfo> GetHangMenus()
        {
            if (menusHang == null)
            {
                menusHang = ReadXml(xmlHangPath, mentHangXPath);
            }
            else
            {
                menusHang.Clear();
                menusHang = ReadXml(xmlHangPath, mentHangXPath);
            }
            return menusHang;
        }

        /// <summary>
        /// Returns the collection stored under usage, or creates and stores an empty one, so edits
        /// to it are kept for SavePreXml. The lookup scans the entries in turn with ordinal string
        /// equality.
        /// </summary>
        public static ObservableCollection<HangPreBuyModel> GetPreLst(string usage)
        {
            foreach (var item in lstPreEntrust)
            {
                if (item.Key == usage)
                {
                    return item.Value;
                }
            }
            var newItem = new ObservableCollection<HangPreBuyModel>();
            lstPreEntrust.Add(usage, newItem);
            return newItem;
        }

        /// <summary>
        /// Rebuilds the dictionary from the first PreOrder whose Account equals GlobalData.UserId;
        /// each Orders child becomes one entry keyed by its Apply attribute. A failure outside a
        /// single Order stops the load, is logged and keeps the entries added so far. Such failures
        /// include a missing Account or Apply attribute, or two Orders with the same Apply value,
        /// where Dictionary.Add throws.
        /// </summary>
        public static void LoadPreXml()
        {
            // Cleared before reading, so a missing file or no entry for this user leaves the
            // dictionary empty.
            lstPreEntrust.Clear();
            HSXmlReader hsr = new HSXmlReader();
            try
            {
                XmlDocument xdoc = DESCryptoService.GetDocument(pathLoad);
                if (xdoc == null)
                {
                    return;
                }
                hsr.Document = xdoc;
                foreach (XmlNode xn in hsr.GetXmlNodeList(xpathLoad))
                {
                    if (xn.Attributes[strAccount].Value == GlobalData.UserId)
                    {
                        foreach (XmlNode xn1 in xn.ChildNodes)
                        {
                            var apply = xn1.Attributes[strApply].Value;
                            var lst = new ObservableCollection<HangPreBuyModel>();

                            foreach (XmlNode xn2 in xn1.ChildNodes)
                            {
                                try
                                {
                                    HangPreBuyModel m = new HangPreBuyModel();
                                    // The text must be "True" or "False", as written by bool.ToString
                                    // in SavePreXml. A missing attribute or bad text throws; that order
                                    // alone is logged and left out (the next save does not write it
                                    // back), and the others still load.
                                    m.IsNoName = Convert.ToBoolean(xn2.Attributes[strIsNoName].Value);
                                    m.StockCode = xn2.Attributes[strStockCode].Value;
                                    m.StockName = xn2.Attributes[strStockName].Value;
                                    m.TradeAccount = xn2.Attributes[strTradeAccount].Value;
                                    // Amount and Price are parsed with the current culture, the
                                    // same culture SavePreXml uses when it formats them with
                                    // ToString.
                                    m.OrderAmount = Convert.ToInt32(xn2.Attributes[strAmount].Value);
                                    m.OrderPrice = Convert.ToDecimal(xn2.Attributes[strPrice].Value);
                                    m.JqNoInfo = Convert.ToString(xn2.Attributes[strjqNo].Value);
                                    m.JqNumInfo = Convert.ToString(xn2.Attributes[strjqNum].Value);
                                    m.MarkOrTransfer = xn2.Attributes[strMarkOrTransfer].Value;
                                    lst.Add(m);
                                }
                                catch (Exception ex)
                                {
                                    UcfContext.LogError(ex.ToString());
                                }
                            }
                            // Added even if every Order under it failed, so the key exists with an
                            // empty collection.
                            lstPreEntrust.Add(apply, lst);
                        }
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// 通过liststock集合，配合lstprebuy改写配置文件
        /// </summary>
        public static void SavePreXml()
        {
            // Writes the whole dictionary under the current user in one of three ways. It replaces
            // the children of the user's existing PreOrder, appends a new PreOrder to an existing
            // PreOrders, or creates PreOrders under OperatorList. The file is reread from disk
            // first, so other users' entries are kept. Nothing happens without a user ID or a
            // readable file, and any exception is logged and not rethrown.
            if (string.IsNullOrEmpty(GlobalData.UserId))
            {
                return;
            }
            XmlDocument xdoc = DESCryptoService.GetDocument(pathLoad);
            if (xdoc == null)
            {
                return;
            }
            try
            {
                XmlNode xdPro = xdoc.SelectSingleNode(xpathSave);
                if (xdPro != null)
                {
                    foreach (XmlNode xn in xdPro.ChildNodes)
                    {
                        // A PreOrder without an Account attribute makes this throw, which is
                        // logged and ends the save with nothing written.
                        if (xn.Attributes[strAccount].Value == GlobalData.UserId)
                        {
                            // Removes every existing Orders element of this user: i is decremented
                            // and then incremented on each pass, so it stays 0. Each pass removes
                            // the current first child until none remain.
                            for (int i = 0; i < xn.ChildNodes.Count; i--, i++)
                            {
                                xn.ChildNodes[i].ParentNode.RemoveChild(xn.ChildNodes[i]);
                            }

                            while (xn.ChildNodes.Count > 0)
                            {
                                xn.ParentNode.RemoveChild(xn.ChildNodes[0]);
                            }
                            {
                                // An empty dictionary writes a PreOrder with no children, which
                                // LoadPreXml reads back as an empty dictionary.
                                foreach (var item in lstPreEntrust)
                                {
                                    XmlElement xnStockDetails = xdoc.CreateElement("Orders");
                                    xnStockDetails.SetAttribute(strApply, item.Key);
                                    foreach (HangPreBuyModel stock in item.Value)
                                    {
                                        XmlElement xes = xdoc.CreateElement("Order");
                                        xes.SetAttribute(strStockCode, stock.StockCode);
                                        xes.SetAttribute(strStockName, stock.StockName);
                                        xes.SetAttribute(strIsNoName, stock.IsNoName.ToString());
                                        xes.SetAttribute(strTradeAccount, stock.TradeAccount);
                                        xes.SetAttribute(strPrice, stock.OrderPrice.ToString());
                                        xes.SetAttribute(strAmount, stock.OrderAmount.ToString());
                                        // Null JQ values are written as empty attributes, so
                                        // LoadPreXml reads them back as empty strings, not null.
                                        xes.SetAttribute(strjqNo, stock.JqNoInfo == null ? string.Empty : stock.JqNoInfo.ToString());
                                        xes.SetAttribute(strjqNum, stock.JqNumInfo == null ? string.Empty : stock.JqNumInfo.ToString());
                                        xes.SetAttribute(strMarkOrTransfer, stock.MarkOrTransfer);
                                        xnStockDetails.AppendChild(xes);
                                    }
                                    xn.AppendChild(xnStockDetails);
                                }
                            }
                            XMLOperate.SaveFile(xdoc, pathLoad);
                            // Returning here means the new-entry code below runs only when no
                            // PreOrder matched the user.
                            return;
                        }
                    }
                    // No PreOrder for this user yet: one is built with the same layout and
                    // appended to PreOrders.
                    XmlElement xn2 = xdoc.CreateElement("PreOrder");
                    xn2.SetAttribute(strAccount, GlobalData.UserId);
                    {
                        foreach (var item in lstPreEntrust)
                        {
                            XmlElement xnStockDetails = xdoc.CreateElement("Orders");
                            xnStockDetails.SetAttribute(strApply, item.Key);
                            foreach (HangPreBuyModel stock in item.Value)
                            {
                                XmlElement xes = xdoc.CreateElement("Order");
                                xes.SetAttribute(strStockCode, stock.StockCode);
                                xes.SetAttribute(strStockName, stock.StockName);
                                xes.SetAttribute(strIsNoName, stock.IsNoName.ToString());
                                xes.SetAttribute(strTradeAccount, stock.TradeAccount);
                                xes.SetAttribute(strPrice, stock.OrderPrice.ToString());
                                xes.SetAttribute(strAmount, stock.OrderAmount.ToString());
                                xes.SetAttribute(strjqNo, stock.JqNoInfo == null ? string.Empty : stock.JqNoInfo.ToString());
                                xes.SetAttribute(strjqNum, stock.JqNumInfo == null ? string.Empty : stock.JqNumInfo.ToString());
                                xes.SetAttribute(strMarkOrTransfer, stock.MarkOrTransfer);
                                xnStockDetails.AppendChild(xes);
                            }
                            xn2.AppendChild(xnStockDetails);
                        }
                    }
                    xdPro.AppendChild(xn2);
                    XMLOperate.SaveFile(xdoc, pathLoad);
                }
                else
                {
                    // No PreOrders node at all: it is created holding this user's PreOrder under
                    // OperatorList. If OperatorList is missing too, AppendChild is called on null
                    // and throws; the exception is logged and nothing is saved.
                    XmlNode xdPro0 = xdoc.SelectSingleNode("OperatorList");
                    XmlElement xn0 = xdoc.CreateElement("PreOrders");
                    XmlElement xn2 = xdoc.CreateElement("PreOrder");
                    xn2.SetAttribute(strAccount, GlobalData.UserId);
                    {
                        foreach (var item in lstPreEntrust)
                        {
                            XmlElement xnStockDetails = xdoc.CreateElement("Orders");
                            xnStockDetails.SetAttribute(strApply, item.Key);
                            foreach (HangPreBuyModel stock in item.Value)
                            {
                                XmlElement xes = xdoc.CreateElement("Order");
                                xes.SetAttribute(strStockCode, stock.StockCode);
                                xes.SetAttribute(strStockName, stock.StockName);
                                xes.SetAttribute(strIsNoName, stock.IsNoName.ToString());
                                xes.SetAttribute(strTradeAccount, stock.TradeAccount);
                                xes.SetAttribute(strPrice, stock.OrderPrice.ToString());
                                xes.SetAttribute(strAmount, stock.OrderAmount.ToString());
                                xes.SetAttribute(strjqNo, stock.JqNoInfo == null ? string.Empty : stock.JqNoInfo.ToString());
                                xes.SetAttribute(strjqNum, stock.JqNumInfo == null ? string.Empty : stock.JqNumInfo.ToString());
                                xes.SetAttribute(strMarkOrTransfer, stock.MarkOrTransfer);
                                xnStockDetails.AppendChild(xes);
                            }
                            xn2.AppendChild(xnStockDetails);
                        }
                    }
                    xn0.AppendChild(xn2);
                    //全新节点添加进source
                    xdPro0.AppendChild(xn0);
                    XMLOperate.SaveFile(xdoc, pathLoad);
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }
    }
}
