using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using DB.Database;
using H5SDK.Connection;
using TORREBEX.WPF.Core;

namespace TradeShell
{
    /// <summary>
    /// The client's start: loads the config, connects to the trading server (t2sdk.ini beside the
    /// program, or T2SDK_SERVERS) as the user and trade accounts given, logs in to the quote server
    /// (H5SdkConfig.xml), loads its markets into the snapshot caches, reads the goods, then shows the order pages.
    /// Usage: TradeShell userId tradeAccount[,tradeAccount...] [quoteAppKey quoteAppSecret]
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: TradeShell userId tradeAccount[,tradeAccount...] [quoteAppKey quoteAppSecret]");
                return 1;
            }
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            XmlGrobal.InitConfig();
            UcfContext.T2.InitT2Connect(Path.Combine(AppContext.BaseDirectory, "t2sdk.ini"), 5000);
            GlobalData.UserId = args[0];
            GlobalData.LstTradeAccout = args[1].Split(',').Select(a => new TradeAccountModel { TradeAccount = a, UserID = args[0] }).ToList();
            SpotSaleXmlHelper.LoadPreXml();
            if (!H5ServiceCaller.H5LoginIn(args.Length > 2 ? args[2] : "quote-app", args.Length > 3 ? args[3] : "quote-secret", ""))
                UcfContext.LogError("行情登录失败");
            SdkConnection.Instance.GetMarketList();
            Database.AllStockList = LoadGoods();

            App app = new App();
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;
            app.Exit += delegate { SpotSaleXmlHelper.SavePreXml(); };
            return app.Run(new MainWindow());
        }

        /// <summary>
        /// The goods of the trading server's goods list and of the quote server's spot code table, one per code;
        /// a goods the quote server lists carries its market and quote type.
        /// </summary>
        private static List<Stock> LoadGoods()
        {
            List<Stock> goods = new List<Stock>();
            DataTable dt = TradeUtil.Trade.GetDynamicConfig(TradeConstant.shortUrl_get_all_business, null);
            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                    goods.Add(new Stock { ProdCode = Convert.ToString(dr["goods_code"]), ProdName = Convert.ToString(dr["goods_name"]), HqTypeCode = Convert.ToString(dr["hq_type"]) });
            foreach (SpotSecu secu in H5ServiceCaller.GetMarketDataList("SPOT"))
            {
                Stock stock = goods.Find(s => s.ProdCode == secu.SecuCode);
                if (stock == null)
                    goods.Add(stock = new Stock { ProdCode = secu.SecuCode, ProdName = secu.ProdName });
                stock.HqTypeCode = secu.HqTypeCode;
                stock.market = secu.MarketNo;
            }
            return goods;
        }
    }
}
