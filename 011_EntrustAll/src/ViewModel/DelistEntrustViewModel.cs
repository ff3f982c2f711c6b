/*
 * View model for a delisting order screen that keeps the current stock and forwards order queries,
 * export and paging to an inquiry view model. The constructor registers that inquiry with
 * TradeUtil and filters it to buy or sell business by the isBuy flag. LoadPage and UnLoadPage work
 * as a pair: the first subscribes MsgHandle to OnGetDelistSell and loads today's orders, and the
 * second unsubscribes and removes the inquiry. Stock updates arrive through MsgHandle, which
 * stores the stock and, when it has a positive last price, subscribes to its quotes.
 */
using System;
using COM.TradeCore;
using COM.Model;
using Alnonex.Framework.H5Common;
using TORREBEX.WPF.Core;
using COM.Interface;
using COM.XmlOperate;

namespace EntrustAll.ViewModel
{
    class DelistEntrustViewModel :ViewModelBase,ITradeFunc,IExport2FileWithName, IExport2File, IExTradeFunc
    {
        #region Constructor

        public DelistEntrustViewModel(bool isBuy)
            : base()
        {
            m_isBuy = isBuy;

            this.CurStock = new Stock { categoryCode = 4 };
            // The inquiry is created through TradeUtil under the current watch id; each later use
            // casts it back to TodayOrderViewModel, so an object of another type would make that
            // cast null.
            this.vmOrder = TradeUtil.Instance.AddNewInquer(TradeUtil.Instance.WatchId, enumBizType.q_T2DelisTodayOrders, false, true, false);
            (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).ColumnFilterKey = "HistoryViewModel_dgzqbgmb";
            // Buy pages filter the order query to business code B, sell pages to S.
            if (m_isBuy)
                (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).BusinessCollection.Add("B");
            else
                (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).BusinessCollection.Add("S");
        }

        #endregion Constructor

        #region Method

        public void LoadPage()
        {
            // Subscribing again without UnLoadPage in between would make MsgHandle run twice per
            // event.
            TradeUtil.Instance.OnGetDelistSell += this.MsgHandle;
            (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).Load_TodayOrder(null);
            if (!string.IsNullOrEmpty(StockCode))
                HWHandler.Instance.StockCode = StockCode;
            TradeUtil.Instance.CatchStock(this.CurStock, this.CurStock.market);
        }

        private void MsgHandle(Stock arg1, EventArgs arg2)
        {
            Stock s = arg1 as Stock;
            if (s != null)
            {
                // StockCode is set before CurStock, so the setter's OnStockCodeChange call still
                // receives the previous stock.
                this.StockCode = s.ProdCode;
                this.CurStock = s;
                // Quotes are requested only for a stock with a positive last price; UpdatePirce
                // then checks the caught spot data again and exits when its last is zero or below.
                if (s.LastPx > 0)
                    this.UpdatePirce(TradeUtil.Instance.CatchStock(s, s.market), false);
                HWHandler.Instance.StockCode = s.ProdCode;
            }
        }

        private void UpdatePirce(SpotData stock, bool isHis)
        {
            this.ResetUIWhenCodeEmpty();
            if (stock.last <= 0)
                return;

            SubHQ(isHis);
        }

        protected void SubHQ(bool refresh = false)
        {
            if (CurStock != null)
            {
                // With refresh true only the quote subscription is made, while the default also
                // catches the stock first; UpdatePirce passes false from MsgHandle, so that path
                // always catches and subscribes.
                if (refresh) TradeUtil.Instance.SubHQ(CurStock);
                else TradeUtil.Instance.CatchStockAndSubHQ(this.CurStock);
            }

        }

        public void Refresh()
        {
            (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).Load_TodayOrder(null);
        }

        public void UnLoadPage()
        {
            TradeUtil.Instance.OnGetDelistSell -= this.MsgHandle;
            // The inquiry is removed by its BizCode under the same watch id it was added with in
            // the constructor.
            TradeUtil.Instance.RemoveInquer(TradeUtil.Instance.WatchId, (this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel).BizCode);
        }
        #endregion Method

        #region Property

        public Eirt.Trade.Query.ViewModel.TodayOrderViewModel VmOrder
        {
            get { return this.vmOrder as Eirt.Trade.Query.ViewModel.TodayOrderViewModel; }
        }

        public Stock CurStock
        {
            get { return curStock as Stock; }
            set { curStock = value; }
        }

        public string StockCode
        {
            get { return stockCode as string; }
            set
            {
                stockCode = value;
                OnPropertyChanged("StockCode");
                this.OnStockCodeChange(CurStock);
            }
        }

        public string StockName
        {
            get { return stockName as string; }
            set { stockName = value; }
        }

        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        #endregion Property

        #region PrivateMethod

        private void OnStockCodeChange(Stock value)
        {
            if (string.IsNullOrEmpty(StockCode))
            {
                return;
            }
        }

        protected void ResetUIWhenCodeEmpty()
        {
            // An empty code clears the name; a non-empty code leaves the name unchanged.
            if (string.IsNullOrEmpty(StockCode))
            {
                this.StockName = "";
            }
        }
        #endregion PrivateMethod

        #region IExport2FileWithName,IExport2File

        public string GetUseFor()
        {
            return "";
        }

        public bool Export2Excel(string file, out string result)
        {     
            // Export goes straight to the inquiry; if it does not implement IExport2File the cast
            // yields null and this call throws.
            return (this.vmOrder as IExport2File).Export2Excel(file, out result);
        }

        public bool CanExport()
        {
            // Unlike Export2Excel, this checks the type first and returns false when the inquiry
            // lacks IExport2FileWithName.
            return this.vmOrder is IExport2FileWithName && (this.vmOrder as IExport2FileWithName).CanExport();
        }

        #endregion

        #region IExTradeFunc

        public bool CanGetMore()
        {
            // The paging queries all forward to the inquiry through IExTradeFunc with no checks of
            // their own.
            return (this.vmOrder as IExTradeFunc).CanGetMore();
        }

        public void GetMore()
        {
            (this.vmOrder as IExTradeFunc).GetMore();
        }

        public bool HasMore()
        {
            return (this.vmOrder as IExTradeFunc).HasMore();
        }

        public bool IsMoreGetting()
        {
            return (this.vmOrder as IExTradeFunc).IsMoreGetting();
        }

        #endregion

        #region Field
      
        /// <summary>
        /// The backing fields are typed object and read back with as, so a value of another type
        /// reads as null.
        /// </summary>
        private bool m_isBuy;
        private object vmOrder;
        private object curStock;
        private object stockCode;
        private object stockName;
        private bool enable;

        #endregion Field
    }
}
