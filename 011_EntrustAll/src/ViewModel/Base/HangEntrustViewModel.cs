using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Interface;
using COM.Model;
using COM.Model.TradeModel;
using COM.T2;
using COM.TradeCore;
using COM.TradeCore.E_Stock;
using COM.XmlOperate;
using DB.Database;
using EIRT.Controls.BizHelper;
using EIRT.Controls.View;
using Eirt.Trade.HangCtrl;
using H5SDK.Connection;
using TORREBEX.Communication;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// What a pick or pre-order page hands its view model before an operation: OP_Query 0 sends
    /// the order, 5 looks up QueryCode.
    /// </summary>
    public class OperateParam
    {
        public int OP_Query { get; set; }
        public string QueryOverTime { get; set; }
        public string StockCode { get; set; }
        public string StockID { get; set; }
        public double Price { get; set; }
        public int Volume { get; set; }
        public string QueryCode { get; set; }
        public Key OP_Operate { get; set; }
    }

    /// <summary>
    /// Order property sent with an order.
    /// </summary>
    public class EntrustProp
    {
        public string App_Code { get; set; }
    }

    /// <summary>
    /// The holdings under the page, and whether the price follows the quote.
    /// </summary>
    public class HoldViewModel : TORREBEX.WPF.Core.ViewModelBase
    {
        public ObservableCollection<Hashtable> GrpData { get; } = new ObservableCollection<Hashtable>();

        public bool IsFollow { get; set; }
    }

    /// <summary>
    /// Base of the listing, pick and pre-order view models: the order input (account, goods, prices,
    /// amounts, times), the trading-server calls that send orders and fill the page's lists, and the
    /// page functions the shell calls.
    /// </summary>
    class HangEntrustViewModel : AsyncXHTYEntrustViewModel, ITradeFunc, IExport2File, IExport2FileWithName, IExTradeFunc
    {
        /// <summary>
        /// Titles of the trading server's output columns, as the pages' grids show them.
        /// </summary>
        private static readonly Dictionary<string, string> titles = new Dictionary<string, string>
        {
            { "goods_code", "证券代码" }, { "goods_name", "证券名称" }, { "trade_account", "股东代码" },
            { "enable_amount", "可卖数量" }, { "current_amount", "持仓数量" }, { "entrust_no", "委托编号" },
            { "entrust_bs", "买卖方向" }, { "entrust_price", "委托价格" }, { "entrust_amount", "委托数量" },
            { "business_price", "成交价格" }, { "business_amount", "成交数量" }, { "entrust_status", "委托状态" },
            { "fund_balance", "资金余额" }, { "enable_balance", "可用资金" }, { "entrust_time", "委托时间" }
        };

        protected bool isHangBusy;
        protected string canMsg;
        protected bool isSubmitAll;
        protected TradeAccountModel master;
        private Stock postionStock;

        public HangEntrustViewModel()
        {
            LstBdSeat = GlobalData.LstTradeAccout;
            master = LstBdSeat.FirstOrDefault() ?? new TradeAccountModel();
            VmHold = new HoldViewModel();
            VmTimeTrust = new TimeEntrustViewModel();
            LstPostion = new ObservableCollection<FiveStall>(new[] { 5, 4, 3, 2, 1 }.Select(i => new FiveStall { Title = SdkConnection.Instance.IndexSell[i] })
                .Concat(new[] { 1, 2, 3, 4, 5 }.Select(i => new FiveStall { Title = SdkConnection.Instance.IndexBuy[i] })));
            OperateParam = new OperateParam();
            HangStart = DateTime.Today.AddHours(9);
            HangEnd = DateTime.Today.AddHours(15);
            IsT2User = true;
            IsStockEnable = true;
        }

        #region input

        public List<TradeAccountModel> LstBdSeat { get; set; }

        public TradeAccountModel Master
        {
            get { return master; }
            set { master = value; OnPropertyChanged("Master"); }
        }

        public OperateParam OperateParam { get; set; }

        public HoldViewModel VmHold { get; set; }

        public TimeEntrustViewModel VmTimeTrust { get; set; }

        /// <summary>
        /// The five levels of the goods; the page's level control binds to LstPostion.
        /// </summary>
        public object VmPostion
        {
            get { return this; }
        }

        public ObservableCollection<FiveStall> LstPostion { get; set; }

        /// <summary>
        /// The goods of the page; until one is set, the goods of the code typed.
        /// </summary>
        public Stock CurStock
        {
            get { return GetValue(() => CurStock) ?? FindStock(StockCode); }
            set { SetValue(() => CurStock, value); }
        }

        public Stock StockModel
        {
            get { return GetValue(() => StockModel); }
            set { SetValue(() => StockModel, value); }
        }

        public string EntrustPwd
        {
            get { return GetValue(() => EntrustPwd); }
            set { SetValue(() => EntrustPwd, value); }
        }

        public int StockAmount
        {
            get { return GetValue(() => StockAmount); }
            set { SetValue(() => StockAmount, value); }
        }

        public decimal StockPriceIn
        {
            get { return GetValue(() => StockPriceIn); }
            set { SetValue(() => StockPriceIn, value); }
        }

        public decimal StockPriceOut
        {
            get { return GetValue(() => StockPriceOut); }
            set { SetValue(() => StockPriceOut, value); }
        }

        public DateTime HangStart
        {
            get { return GetValue(() => HangStart); }
            set { SetValue(() => HangStart, value); }
        }

        public DateTime HangEnd
        {
            get { return GetValue(() => HangEnd); }
            set { SetValue(() => HangEnd, value); }
        }

        public int HangAmount
        {
            get { return GetValue(() => HangAmount); }
            set { SetValue(() => HangAmount, value); }
        }

        public int AccountType { get; set; }

        public bool IsStockCredit { get; set; }

        public bool IsT2User { get; set; }

        public EntrustProp CreditProp { get; } = new EntrustProp { App_Code = "7" };

        public bool IsStockEnable
        {
            get { return GetValue(() => IsStockEnable); }
            set { SetValue(() => IsStockEnable, value); }
        }

        public bool G_HangSellPrice { get; set; }

        /// <summary>
        /// True for the sell side.
        /// </summary>
        public bool Direction { get; set; }

        public EntrustProp GetEntrustProp()
        {
            return new EntrustProp { App_Code = "0" };
        }

        /// <summary>
        /// Runs the order checks and finds the goods of the code; false, with a message, when either fails.
        /// </summary>
        protected bool InputValidate()
        {
            string msg = string.Empty;
            if (!CheckInputCore.CheckXHTYInput(this, this, ref msg))
            {
                MessageShow.ShowInfo(msg);
                return false;
            }
            StockModel = FindStock(StockCode);
            if (StockModel == null)
            {
                MessageShow.ShowInfo("代码" + StockCode + "不存在！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the order input and opens the code box again.
        /// </summary>
        protected void InitStockInfo()
        {
            IsStockEnable = true;
            StockCode = string.Empty;
            StockAmount = 0;
            HangAmount = 0;
            StockPriceIn = 0;
            StockPriceOut = 0;
        }

        protected static Stock FindStock(string code)
        {
            if (string.IsNullOrEmpty(code) || Database.AllStockList == null)
                return null;
            return Database.AllStockList.FirstOrDefault(s => s.ProdCode == code);
        }

        /// <summary>
        /// Takes the code typed in the box and the goods it names.
        /// </summary>
        public void UpdateCodeName(TextBox txtCode)
        {
            StockCode = txtCode.Text;
            CurStock = FindStock(StockCode);
            StockName = CurStock == null ? string.Empty : CurStock.ProdName;
        }

        /// <summary>
        /// The goods of the code chosen: its quote fills LstPostion, and each push keeps it current
        /// until another code is chosen.
        /// </summary>
        protected override void OnStockCodeChange(string code)
        {
            if (postionStock != null)
                postionStock.PropertyChanged -= OnPostionChanged;
            postionStock = FindStock(code);
            if (postionStock != null)
            {
                postionStock.PropertyChanged += OnPostionChanged;
                TradeUtil.Instance.CatchStockAndSubHQ(postionStock);
            }
            ShowPostion(postionStock);
        }

        private void OnPostionChanged(object sender, PropertyChangedEventArgs e)
        {
            // SnapShotCaches.copy sets the depth rows, BidGroup last.
            if (e.PropertyName == "BidGroup" && sender == postionStock)
                ShowPostion(postionStock);
        }

        /// <summary>
        /// Sell levels five to one above buy levels one to five, from the goods' depth rows; zeros without them.
        /// </summary>
        private void ShowPostion(Stock stock)
        {
            for (int i = 0; i < 5; i++)
            {
                ShowStall(LstPostion[4 - i], stock == null ? null : stock.OfferGroup, i);
                ShowStall(LstPostion[5 + i], stock == null ? null : stock.BidGroup, i);
            }
        }

        private static void ShowStall(FiveStall stall, IList<EntrustInfo> levels, int i)
        {
            bool has = levels != null && i < levels.Count;
            stall.Price = has ? (double)levels[i].EntrustPx : 0;
            stall.Amount = has ? levels[i].EntrustAmount : 0;
        }

        /// <summary>
        /// Moves focus to the named input; the page's boxes take it through FocusCode, FocusPrice and FocusAmount.
        /// </summary>
        public void SetFocus(string name, bool focus = false)
        {
            if (!focus)
                return;
            if (name == "txtStockCode")
                SetCodeFocus();
            else if (name == "txtPrice")
            {
                FocusPrice = true;
                FocusPrice = false;
            }
            else if (name == "txtAmount")
            {
                FocusAmount = true;
                FocusAmount = false;
            }
        }

        /// <summary>
        /// The keys 1 to 9 choose the account of that place in the list.
        /// </summary>
        public void AccountKeyBoard(object sender, KeyEventArgs e)
        {
            int i = e.Key - Key.D1;
            if (Keyboard.Modifiers == ModifierKeys.Control && i >= 0 && i < LstBdSeat.Count)
            {
                Master = LstBdSeat[i];
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sends the typed order through the shared send flow.
        /// </summary>
        public void EnTrust()
        {
            SubmitTradeCmd.Execute(null);
        }

        /// <summary>
        /// Takes the whole sellable amount of the goods from the holdings.
        /// </summary>
        public void BuyOrSellAll()
        {
            Hashtable hold = VmHold.GrpData.FirstOrDefault(h => Convert.ToString(h["证券代码"]) == StockCode);
            if (hold != null)
                StockAmount = Convert.ToInt32(hold["可卖数量"]);
        }

        #endregion

        #region sending

        /// <summary>
        /// The pre-orders SubmitOrder sends; none here.
        /// </summary>
        protected virtual IList<HangPreBuyModel> PreOrders
        {
            get { return null; }
        }

        /// <summary>
        /// Sends the pre-orders not sent yet (SubmitFlag), all of them or only the checked ones as
        /// isSubmitAll says, and reports the answers (canMsg) through the shared send flow.
        /// </summary>
        protected void SubmitOrder()
        {
            if (PreOrders == null)
                return;
            List<HangPreBuyModel> orders = PreOrders.Where(m => (isSubmitAll || m.IsCheck) && !m.SubmitFlag).ToList();
            if (orders.Count == 0)
            {
                MessageShow.ShowInfo("未尚未选择需要提交的操作信息！");
                return;
            }
            SetBusy(true);
            Task.Factory.StartNew(() =>
            {
                StringBuilder sb = new StringBuilder();
                foreach (HangPreBuyModel model in orders)
                {
                    model.IsCheck = true;
                    string msg;
                    model.SubmitFlag = SendOrder(model.TradeAccount, model.StockCode, Direction ? model.OutPrice : model.InPrice, model.OrderAmount, model.EntrustProp, out msg);
                    model.Log = msg;
                    sb.AppendLine(model.StockCode + " " + msg);
                }
                canMsg = sb.ToString();
                SetBusy(false);
                Application.Current.Dispatcher.Invoke(new Action(() => SingleTradeCore.SendSingleEntrust((ISendEntrust)this)));
            });
        }

        public override bool IsShowMsg()
        {
            return GetMsg() != null && base.IsShowMsg();
        }

        /// <summary>
        /// Sends one order to the trading server (1 buy, 2 sell as Direction says); msg holds the
        /// order number or the server's error.
        /// </summary>
        protected bool SendOrder(string account, string code, decimal price, int amount, string prop, out string msg)
        {
            DataTable dt = QueryT2(T2FuncPara.SubmitEntrust, "委托下单",
                new List<string> { "user_id", "trade_account", "goods_code", "entrust_bs", "entrust_price", "entrust_amount", "entrust_prop" },
                new List<object> { GlobalData.UserId, account, code, Direction ? "2" : "1", price, amount, prop ?? "0" }, out msg);
            if (dt == null)
                return false;
            msg = dt.Rows.Count > 0 && dt.Columns.Contains("entrust_no") ? "委托编号：" + dt.Rows[0]["entrust_no"] : msg;
            return true;
        }

        /// <summary>
        /// A synchronous trading-server call; null, with the server's message in error, when it fails.
        /// </summary>
        protected static DataTable QueryT2(int functionId, string description, List<string> names, List<object> values, out string error)
        {
            T2Exception t2Error = null;
            string errorMsg = string.Empty;
            DataTable dt = T2Operate.SyncSendT2(functionId, description, names, values, ref t2Error, ref errorMsg);
            error = errorMsg;
            return t2Error == null ? dt : null;
        }

        #endregion

        #region pick pages

        public ObservableCollection<Hashtable> SellOrderSource { get; } = new ObservableCollection<Hashtable>();
        public ObservableCollection<Hashtable> SellAssetSource { get; } = new ObservableCollection<Hashtable>();
        public ObservableCollection<Hashtable> dealSource { get; } = new ObservableCollection<Hashtable>();
        public ObservableCollection<Hashtable> holdSource { get { return VmHold.GrpData; } }
        public ObservableCollection<Hashtable> retainHoldSource { get; } = new ObservableCollection<Hashtable>();
        public bool dealSourceColumns { get { return false; } }

        /// <summary>
        /// Sends the order the page put into OperateParam, then refreshes the lists.
        /// </summary>
        public void ExecuteOPerateCmd()
        {
            string msg;
            bool ok = SendOrder(OperateParam.StockID, OperateParam.StockCode, (decimal)OperateParam.Price, OperateParam.Volume, GetEntrustProp().App_Code, out msg);
            MsgHelper.ShowMsg((ok ? "委托成功" : "委托失败") + "\r\n" + msg);
            UpdateDeal();
        }

        /// <summary>
        /// Takes the counter orders of the goods at the page's price or better, cheapest first for a
        /// buy and dearest first for a sell, until the page's volume is used up.
        /// </summary>
        public void ExecuteScanCmd()
        {
            string msg;
            DataTable dt = QueryT2(T2FuncPara.QueryHangList, "查询挂牌",
                new List<string> { "user_id", "goods_code", "entrust_bs" },
                new List<object> { GlobalData.UserId, OperateParam.StockCode, Direction ? "1" : "2" }, out msg);
            int left = OperateParam.Volume;
            int done = 0;
            if (dt != null)
            {
                IEnumerable<DataRow> rows = dt.Rows.Cast<DataRow>().Select(r => r)
                    .Where(r => Direction ? Convert.ToDouble(r["entrust_price"]) >= OperateParam.Price : Convert.ToDouble(r["entrust_price"]) <= OperateParam.Price);
                rows = Direction ? rows.OrderByDescending(r => Convert.ToDecimal(r["entrust_price"])) : rows.OrderBy(r => Convert.ToDecimal(r["entrust_price"]));
                foreach (DataRow r in rows.ToList())
                {
                    if (left <= 0)
                        break;
                    int amount = Math.Min(left, Convert.ToInt32(r["entrust_amount"]) - Convert.ToInt32(r["business_amount"]));
                    if (amount > 0 && SendOrder(OperateParam.StockID, OperateParam.StockCode, Convert.ToDecimal(r["entrust_price"]), amount, GetEntrustProp().App_Code, out msg))
                    {
                        left -= amount;
                        done += amount;
                    }
                }
            }
            MsgHelper.ShowMsg("扫单完成，成交数量" + done + "\r\n" + msg);
            UpdateDeal();
        }

        /// <summary>
        /// Loads the list a function button names into the grid; revoke-all cancels every cancellable order first.
        /// </summary>
        public void LoadDataGridFunc(Enum_MenuButton menu, DataGrid grid)
        {
            switch (menu)
            {
                case Enum_MenuButton.Enum_Query:
                    grid.ItemsSource = Load(T2FuncPara.QueryTodayDeal, "查询当日成交", dealSource);
                    break;
                case Enum_MenuButton.Enum_RevokeAll:
                    string msg;
                    DataTable dt = QueryT2(T2FuncPara.QueryCancelOrder, "查询可撤单", new List<string> { "user_id" }, new List<object> { GlobalData.UserId }, out msg);
                    if (dt != null)
                        foreach (DataRow r in dt.Rows)
                            T2Func.SubmitCancel(Convert.ToString(r["trade_account"]), Convert.ToString(r["entrust_no"]), out msg);
                    grid.ItemsSource = Load(T2FuncPara.QueryTodayOrder, "查询当日委托", SellOrderSource);
                    break;
                case Enum_MenuButton.Enum_Position:
                    grid.ItemsSource = Load(T2FuncPara.QueryHold, "查询持仓", holdSource);
                    break;
                case Enum_MenuButton.Enum_Entrust:
                    grid.ItemsSource = Load(T2FuncPara.QueryTodayOrder, "查询当日委托", SellOrderSource);
                    break;
            }
        }

        /// <summary>
        /// Refreshes every list of the pick page.
        /// </summary>
        public void UpdateDeal()
        {
            Load(T2FuncPara.QueryTodayDeal, "查询当日成交", dealSource);
            Load(T2FuncPara.QueryTodayOrder, "查询当日委托", SellOrderSource);
            Load(T2FuncPara.QueryAsset, "查询资金", SellAssetSource);
            Load(T2FuncPara.QueryHold, "查询持仓", holdSource);
            Load(T2FuncPara.QuerySellerHold, "查询卖方持仓", retainHoldSource);
        }

        /// <summary>
        /// Fills the list with the rows of a query, one table a row keyed by column title.
        /// </summary>
        protected ObservableCollection<Hashtable> Load(int functionId, string description, ObservableCollection<Hashtable> target)
        {
            string msg;
            DataTable dt = QueryT2(functionId, description, new List<string> { "user_id" }, new List<object> { GlobalData.UserId }, out msg);
            List<Hashtable> rows = new List<Hashtable>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    Hashtable ht = new Hashtable();
                    foreach (DataColumn col in dt.Columns)
                        ht[titles.TryGetValue(col.ColumnName, out string title) ? title : col.ColumnName] = dr[col];
                    rows.Add(ht);
                }
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                target.Clear();
                foreach (Hashtable ht in rows)
                    target.Add(ht);
            }));
            return target;
        }

        #endregion

        #region page functions

        public virtual void LoadPage()
        {
        }

        public virtual void UnLoadPage()
        {
        }

        public virtual void Refresh()
        {
            RefreshCurrent();
        }

        public virtual bool CanExport()
        {
            return false;
        }

        public virtual string GetUseFor()
        {
            return string.Empty;
        }

        public virtual bool Export2Excel(string file, out string result)
        {
            result = string.Empty;
            return false;
        }

        public virtual bool CanGetMore()
        {
            return false;
        }

        public void GetMore()
        {
        }

        public bool HasMore()
        {
            return false;
        }

        public bool IsMoreGetting()
        {
            return false;
        }

        /// <summary>
        /// The pre-orders as a table for export, with the default file and sheet names.
        /// </summary>
        protected void GetExportData(out DataTable dt, out string fileName, out string sheetName)
        {
            sheetName = GetUseFor();
            fileName = sheetName + DateTime.Now.ToString("yyyyMMdd") + ".xls";
            dt = new DataTable(sheetName);
            foreach (string col in new[] { "证券代码", "证券名称", "股东代码", "买入价格", "卖出价格", "数量", "开始时间", "结束时间" })
                dt.Columns.Add(col);
            if (PreOrders != null)
                foreach (HangPreBuyModel m in PreOrders)
                    dt.Rows.Add(m.StockCode, m.StockName, m.TradeAccount, m.InPrice, m.OutPrice, m.OrderAmount, m.StartTime, m.EndTime);
        }

        #endregion
    }
}
