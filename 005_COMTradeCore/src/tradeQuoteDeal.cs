/*
 * Shared, lazily created helper that points the quote view at a stock chosen by product code and
 * switches the layout to the time-chart panel.
 */
using COM.Model;
using COM.Layout;
using DB.Database;
using System.Collections.Generic;
namespace COM.TradeCore
{
    public class tradeQuoteDeal
    {
        private static tradeQuoteDeal m_context;
        public tradeQuoteDeal()
        {
        }

        public static tradeQuoteDeal Current
        {
            get
            {
                if (m_context == null)
                {
                    m_context = new tradeQuoteDeal();
                }
                return m_context;
            }
        }

        //列表选中跳转到r分时行情
        public List<string> codeList = new List<string>() ;

        public void ToFenTime(string stockCode)
        {
            Stock data = null;
            // An empty code or a missing list leaves data null, and QuoteStock is still
            // overwritten, which clears it. The panel switches only when a stock with a non-empty
            // code is found.
            if (stockCode != ""&&Database.AllStockList!=null)
            {
                // Linear scan; the first stock whose ProdCode matches wins.
                foreach (Stock stock in Database.AllStockList)
                {
                    if (stock.ProdCode == stockCode)
                    {
                        data = stock;
                        break;
                    }
                }
            }
            Database.QuoteStock = data;
            if (Database.QuoteStock != null && Database.QuoteStock.ProdCode != "")
            {
                LayoutOperation.CurLayout.CurPanelId = System.Convert.ToInt32(LayoutOperation.PANELTYPE.TimeChart);
                // Plugin id of the intraday chart view.
                LayoutOperation.CurLayout.CurPluginId = 1003;
            }
        }
    }
}
