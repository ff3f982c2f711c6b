/*
 * Checks the config readers of COM.XmlOperate: main and trade display texts, per-user pre-order
 * lists saved in Config/user/UserAccount.xml, the T2 function table, the trade key-value lookups
 * and the trade-mode settings block. Paths are relative to the working directory. The classes
 * change static caches and shared files, so they share the "Models" collection, which xUnit runs
 * one class at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using COM.Model;
using COM.Model.TradeModel;
using COM.XmlOperate;
using Galriro.SpotSale.T2;
using Xunit;

namespace Backend.Tests.Models
{
    /// <summary>
    /// The config jobs of COM.XmlOperate, reading the Config/ files copied beside the tests (the
    /// test host's working directory).
    /// </summary>
    [Collection("Models")]
    public class ConfigTests
    {
        [Fact]
        public void DisplayTextsLoadFromTheMainAndTradeFiles()
        {
            // SaveMainTxt loads the main display file into a static cache, and the lookups below
            // read from that cache.
            XMLForTxtHelper.SaveMainTxt();
            Assert.Equal("买一", XMLForTxtHelper.GetMainContent(TxtPathAndXPath.xpathFiveBuy, "1"));
            // An unknown key gives an empty string, not null.
            Assert.Equal(string.Empty, XMLForTxtHelper.GetMainContent(TxtPathAndXPath.xpathFiveBuy, "9"));
            Dictionary<string, string> bs = XMLForTxtHelper.GetMainDictionary(TxtPathAndXPath.xpathBuySellFlag);
            // Keys come back in file order.
            Assert.Equal(new[] { "0", "1" }, bs.Keys.ToArray());
            Assert.Empty(XMLForTxtHelper.GetMainDictionary("MainDisplay/Unknown/Display"));

            XMLForTxtHelper.SaveSpotSaleTxt();
            Assert.Equal("撤单已提交", IniOperate.GetDisplaySetting("CancelOrder", "EntrustOK", enumBizType.Hang));
            // An unknown key in a known section gives an empty string.
            Assert.Equal(string.Empty, IniOperate.GetDisplaySetting("CancelOrder", "NoSuchKey", enumBizType.Hang));
            List<Tuple<string, string>> part = IniOperate.GetPagePartList(enumBizType.Hang, "CancelOrder");
            Assert.Equal("交易账号：{0}\n", IniOperate.GetContentStr(part, "Account"));
            // An unknown page part gives null, while an unknown key gives an empty string.
            Assert.Null(IniOperate.GetPagePartList(enumBizType.Hang, "NoSuchPart"));
            Assert.Equal("请输入商品代码", IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotInput"));
        }

        [Fact]
        public void MainTextsAreEmptyWhenTheFileIsMissing()
        {
            string dir = Directory.GetCurrentDirectory();
            try
            {
                // An empty temporary directory as the working directory means the relative Config
                // path does not exist when the texts are reloaded.
                Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
                XMLForTxtHelper.SaveMainTxt();
                Assert.Equal(string.Empty, XMLForTxtHelper.GetMainContent(TxtPathAndXPath.xpathFiveBuy, "1"));
                Assert.Empty(XMLForTxtHelper.GetMainDictionary(TxtPathAndXPath.xpathBuySellFlag));
            }
            finally
            {
                Directory.SetCurrentDirectory(dir);
                // Reloads from the real files after restoring the directory, so later tests see
                // the texts again.
                XMLForTxtHelper.SaveMainTxt();
            }
        }

        [Fact]
        public void PreOrdersRoundTripPerUser()
        {
            // Pre-order lists are saved and loaded under GlobalData.UserId.
            GlobalData.UserId = "pre-user";
            var lst = SpotSaleXmlHelper.GetPreLst("PreBuy");
            // GetPreLst returns the same list each time, so items added to it are what SavePreXml
            // writes.
            Assert.Same(lst, SpotSaleXmlHelper.GetPreLst("PreBuy"));
            lst.Clear();
            // A held pre-buy line keeps its price and quantity as the hold sets them (highPrice, UsableQty).
            lst.Add(new HangPreBuyModel { StockCode = "600001", StockName = "Goods", TradeAccount = "100001", highPrice = 12.5f, UsableQty = 300, IsNoName = true, MarkOrTransfer = "1", JqNumInfo = "7" });
            // A pre-sell keeps its sell price (OutPrice).
            SpotSaleXmlHelper.GetPreLst("预售").Add(new HangPreBuyModel { StockCode = "600002", TradeAccount = "100002", OutPrice = 89.07m, OrderAmount = 20 });
            SpotSaleXmlHelper.SavePreXml();
            // Saving again rewrites this user's entry in place.
            SpotSaleXmlHelper.SavePreXml();

            // Loading as another user replaces the lists with that user's lists, which are empty
            // here.
            GlobalData.UserId = "other-user";
            SpotSaleXmlHelper.LoadPreXml();
            Assert.Empty(SpotSaleXmlHelper.GetPreLst("PreBuy"));

            GlobalData.UserId = "pre-user";
            SpotSaleXmlHelper.LoadPreXml();
            HangPreBuyModel m = Assert.Single(SpotSaleXmlHelper.GetPreLst("PreBuy"));
            Assert.Equal("600001", m.StockCode);
            Assert.Equal((12.5f, 300m, "100001"), (m.highPrice, m.UsableQty, m.TradeAccount));
            Assert.True(m.IsNoName);
            // JqNoInfo was never set, and it comes back as an empty string.
            Assert.Equal(string.Empty, m.JqNoInfo);
            Assert.Equal("7", m.JqNumInfo);
            HangPreBuyModel sell = Assert.Single(SpotSaleXmlHelper.GetPreLst("预售"));
            Assert.Equal((89.07m, 20, "100002"), (sell.OutPrice, sell.OrderAmount, sell.TradeAccount));
        }

        [Fact]
        public void PreOrderMissingItsPriceDoesNotDropTheOthers()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("Config/user/UserAccount.xml");
            // Removes entries left by earlier runs, so the file holds exactly one PreOrder for
            // this account.
            foreach (XmlNode earlier in doc.SelectNodes("OperatorList/PreOrders/PreOrder[@Account='no-price-user']")) earlier.ParentNode.RemoveChild(earlier);
            XmlElement pre = doc.CreateElement("PreOrder");
            pre.SetAttribute("Account", "no-price-user");
            // The first Order has no Price attribute; the second has one.
            pre.InnerXml = "<Orders Apply=\"PreBuy\">"
                + "<Order StockCode=\"600001\" StockName=\"A\" IsNoName=\"False\" TradeAccount=\"100001\" Amount=\"100\" JQNo=\"\" JQNum=\"\" MarkOrTransfer=\"\" />"
                + "<Order StockCode=\"600003\" StockName=\"C\" IsNoName=\"False\" TradeAccount=\"100001\" Price=\"8.5\" Amount=\"200\" JQNo=\"\" JQNum=\"\" MarkOrTransfer=\"\" />"
                + "</Orders>";
            doc.SelectSingleNode("OperatorList/PreOrders").AppendChild(pre);
            doc.Save("Config/user/UserAccount.xml");

            GlobalData.UserId = "no-price-user";
            SpotSaleXmlHelper.LoadPreXml();
            // After a load, a save and a second load, only the order with a price is left.
            SpotSaleXmlHelper.SavePreXml();
            SpotSaleXmlHelper.LoadPreXml();
            Assert.Equal("600003", Assert.Single(SpotSaleXmlHelper.GetPreLst("PreBuy")).StockCode);
        }

        [Fact]
        public void T2FunctionTableGivesIdsAndParameters()
        {
            T2FuncPara.ReadT2Para(XmlGrobal.pathT2Para);
            Assert.Equal(331100, T2FuncPara.Login);
            Assert.Equal(334416, T2FuncPara.SubmitTransfer);
            Assert.Equal(T2FuncPara.QueryCancelOrder, T2FuncCons.QueryCancelOrder);
            Assert.NotEqual(T2FuncCons.QueryCancelOrder, T2FuncCons.SubmitEntrust);
            // Parameter names come back in file order.
            Assert.Equal(new[] { "user_id", "trade_account", "entrust_no" }, T2FuncPara.GetT2Para(T2FuncPara.SubmitCancel));
            // An unknown function id gives an empty list.
            Assert.Empty(T2FuncPara.GetT2Para(1));
            // An id with an extra leading digit maps to the plain id: 1331001 gives 331001.
            Assert.Equal(331001, T2FuncPara.GetT2FunctionID(1331001));
        }

        [Fact]
        public void KeyValuesFirstMatchWins()
        {
            TradeKeyValues.LoadTradeKeyValuesFromXml(XmlGrobal.pathKeyValues);
            Assert.Equal("买入", TradeKeyValues.GetDictionValue("EntrustWay", "1"));
            // Add2Ex does not replace an existing name/key pair; the file value still wins, while
            // a new name is added.
            TradeKeyValues.Add2Ex(new TradeKeyValueModel { Name = "EntrustWay", Key = "1", Value = "later" });
            TradeKeyValues.Add2Ex(new TradeKeyValueModel { Name = "Added", Key = "k", Value = "v" });
            Assert.Equal("买入", TradeKeyValues.GetDictionValue("EntrustWay", "1"));
            Assert.Equal("v", TradeKeyValues.GetDictionValue("Added", "k"));
            Assert.Equal(string.Empty, TradeKeyValues.GetDictionValue("EntrustWay", "9"));
            // The key is the trade account followed directly by the property name.
            Assert.Equal("FixedPrice", NMXmlOperater.GetValue("TradeAccount", "100001INVESTOR_PROPERTY_8"));
            Assert.Null(NMXmlOperater.GetValue("TradeAccount", "100001INVESTOR_PROPERTY_1"));
        }

        [Fact]
        public void TradeModeSelectsTheSettingsBlock()
        {
            try
            {
                // The spot-sale menu id selects the spot-sale block, where DisplayResult is off.
                TradeSettings.SetTradeMode((int)enumBizType.MENUID_TRADE_SPOT_SALE);
                Assert.Equal(TradeSettings.tradeSpotSale, TradeSettings.tradeMode);
                Assert.False(TradeSettings.DisplayResult);
                // Absent from the SpotSale block: the continuous getters fall back to their defaults.
                Assert.True(TradeSettings.IsRefreshEntrustInfoOfContinuous);
                Assert.False(TradeSettings.IsResetPriceAfterEntrustOkOfContinuous);

                // Mode 1 leaves the spot-sale block selected.
                TradeSettings.SetTradeMode(1);
                Assert.Equal(TradeSettings.tradeSpotSale, TradeSettings.tradeMode);

                TradeSettings.SetTradeMode((int)enumBizType.MENUID_TRADE_ROTATION_TRADE);
                Assert.Equal("Continue", TradeSettings.tradeMode);
                Assert.True(TradeSettings.DisplayResult);
                // The rotation-trade mode also loads the market map, where SPOT maps to 1, and the
                // market menu list that includes menu 11113.
                Assert.Equal(1, XmlGrobal.H5_Mic["SPOT"]);
                Assert.Contains(new XMLOperate().GetMarketMenuList(), m => m.MenuID == 11113 && m.MarketCode == "SPOT");
            }
            finally
            {
                // Restores the static mode so later tests start from "Continue".
                TradeSettings.tradeMode = "Continue";
            }
        }
    }
}
