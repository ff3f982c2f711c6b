/*
 * Keeps a list of pre-sell orders that the user builds by hand, ticks and then removes, exports or
 * submits. The constructor loads the saved list through the XML helper under the key from
 * GetUseFor. SubmitLocal checks the input, adds a checked HangPreBuyModel and resets the entry
 * fields. Lazily built commands take an integer mode from the view to tick, untick, invert, remove
 * or submit rows. Submitting sets the inherited isSubmitAll flag before the base SubmitOrder runs,
 * and the base class reaches the rows through PreOrders. CancelModel holds one cancellable order
 * for display, and only its tick raises change notice.
 */
namespace EntrustAll.ViewModel 
{
    using COM.Model;
    using COM.Model.TradeModel;
    using COM.T2;
    using DB.Database.DBEntity;
    using EntrustAll.Model;
    using TORREBEX.WPF.Core;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    internal class PreSellViewModel : HangSellViewModel
    {
        private ObservableCollection<HangPreBuyModel> lstPreBuy;
        private bool enableLocal = true;
        /// <summary>
        /// Source of HangSerialNo: each new entry takes the current value and then increments it,
        /// so the first entry gets "0" and the next "1". It starts at 0 for each instance, ignores
        /// serial numbers in the loaded list and never goes down when rows are removed.
        /// </summary>
        private int selectCounter = 0;

        private Visibility visBusy = Visibility.Collapsed;
        private RelayCommand cmdSubmitLocal;
        private UserCommand selectCmd;
        private UserCommand cancelCmd;
        private RelayCommand<object> submitPreCmd;
        public PreSellViewModel() : base()
        {
            // The base constructor runs before this line, so any base setup is done before the
            // list is loaded. GetUseFor here always returns "预售".
            LstPreBuy = COM.XmlOperate.SpotSaleXmlHelper.GetPreLst(GetUseFor());
        }

        /// <summary>
        /// Returns the same collection the grid binds, not a copy, so the base class sees every
        /// add, removal and tick.
        /// </summary>
        protected override System.Collections.Generic.IList<HangPreBuyModel> PreOrders
        {
            get { return LstPreBuy; }
        }

        internal void SubmitSelect(HangPreBuyModel model)
        {
            // Only counts the ticked rows, and with none it shows a prompt and returns. With one
            // or more it returns without acting.
            int selectCount = LstPreBuy.Count(m => m.IsCheck == true);
            if (selectCount == 0)
            {
                MessageShow.ShowInfo("请至少选择一笔交易后提交！");
                return;
            }

        }

        public override void SetBusy(bool isBusy)
        {
            // Sets the inherited busy flag and the bound VisBusy together, so the busy overlay
            // follows the flag.
            isHangBusy = isBusy;
            if (isBusy == false)
            {

                VisBusy = System.Windows.Visibility.Collapsed;
            }
            else
            {
                VisBusy = System.Windows.Visibility.Visible;
            }
        }

        public override string GetMsg()
        {
            return null;
        }

        /// <summary>
        /// Ticked rows are the only condition checked here. If at least one row is ticked, result
        /// keeps the inherited canMsg and true is returned.
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            result = canMsg;
            if (LstPreBuy.Count(m => m.IsCheck == true) == 0)
            {
                result = "未尚未选择需要提交的操作信息！";
                return false;
            }
            return true;
        }
        public override void RefreshCurrent()
        {
        }

        void RemovePreEntrust()
        {
            if (LstPreBuy.Count(m => m.IsCheck == true) == 0)
            {
                MessageBox.Show("请至少选择一条记录。");
                return;
            }
            var result = MessageBox.Show("确定要删除所选择的所有股票预委托信息吗？", "警告", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            if (result == MessageBoxResult.OK)
            {
                // Walks backwards so that RemoveAt never shifts a row not yet visited. With four
                // rows and rows 1 and 2 ticked, i=2 is removed first, then i=1, and rows 0 and 3
                // stay.
                for (int i = LstPreBuy.Count - 1; i >= 0; i--)
                {
                    if (LstPreBuy[i].IsCheck == true)
                    {
                        LstPreBuy.RemoveAt(i);
                    }
                }
            }
        }

        public override void Refresh()
        {
            // Refresh goes through RefreshCurrent, which does nothing in this class.
            this.RefreshCurrent();
        }

        public override void LoadPage()
        {
        }

        public override bool CanExport()
        {
            return true;
        }
        public override string GetUseFor()
        {
            return "预售";
        }
        public override bool Export2Excel(string file, out string result)
        {
            result = "";
            GetExportData(out DataTable dt, out string fileName, out string sheetName);
            // With no file given the user picks a path. Cancelling the dialog exports nothing
            // and returns false with an empty result.
            if (string.IsNullOrEmpty(file))
            {
                file = new SelectSavePath().GetPath(fileName);
                if (string.IsNullOrEmpty(file))
                {
                    return false;
                }
            }
            // On success the message reports the rows written. For example, a three-row table
            // gives "成功导出数据3行!". On failure the helper's message is passed on.
            if (Help.DataTable2Excel(dt, file, out string msg, sheetName))
            {
                result = $"成功导出数据{dt.Rows.Count}行!";
                return true;
            }
            else
            {
                result = msg;
                return false;
            }
        }
        public override bool CanGetMore()
        {
            return true;
        }
        public bool EnableLocal
        {
            get { return enableLocal; }
            set
            {
                enableLocal = value;
                RaisePropertyChanged(nameof(EnableLocal));
            }
        }
        public ObservableCollection<HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            set
            {
                lstPreBuy = value;
                RaisePropertyChanged(nameof(LstPreBuy));
            }
        }
        public Visibility VisBusy
        {
            get { return visBusy; }
            set
            {
                visBusy = value;
                RaisePropertyChanged(nameof(VisBusy));
            }
        }

        /// <summary>
        /// Each command getter builds its command on first read and then returns the same cached
        /// instance.
        /// </summary>
        public RelayCommand CmdSubmitLocal
        {
            get
            {
                if (this.cmdSubmitLocal == null)
                {
                    this.cmdSubmitLocal = new RelayCommand(this.SubmitLocal);
                }
                return this.cmdSubmitLocal;
            }
        }
        public UserCommand SelectCmd
        {
            get
            {
                if (selectCmd == null)
                {
                    this.selectCmd = new UserCommand(SelectCancel);
                }
                return this.selectCmd;
            }
        }
        public UserCommand CancelCmd
        {
            get
            {
                if (this.cancelCmd == null)
                {
                    this.cancelCmd = new UserCommand(this.CancelOrder);
                }
                return this.cancelCmd;
            }
        }
        public RelayCommand<object> SubmitPreCmd
        {
            get
            {
                if (this.submitPreCmd == null)
                {
                    this.submitPreCmd = new RelayCommand<object>(this.SubmitPre);
                }
                return submitPreCmd;
            }
        }

        /// <summary>
        /// If validation fails nothing is added and the fields keep their values. On success the
        /// entry is added before InitStockInfo runs.
        /// </summary>
        void SubmitLocal()
        {
            if (InputValidate() == false)
                return;
            Add2Lst();
            InitStockInfo();
        }

        private void Add2Lst()
        {
            // Several values are fixed here. The new row starts ticked, Market is always "SH", and
            // StockPwd and EntrustPwd both take EntrustPwd. HangStart and HangEnd are stored as
            // their ToString text.
            var model = new HangPreBuyModel
            {
                StockCode = StockCode,
                TradeAccount = master.TradeAccount,
                AssignNo = master.UserID,
                StockPwd = EntrustPwd,
                OrderAmount = StockAmount,
                StockName = StockModel.ProdName,
                InPrice = StockPriceIn,
                OutPrice = StockPriceOut,
                HangSerialNo = (selectCounter++).ToString(),
                EntrustProp = this.GetEntrustProp().App_Code.ToString() ?? "AA",
                StartTime = HangStart.ToString(),
                EndTime = HangEnd.ToString(),
                Market = "SH",
                HangAmount = HangAmount,
                IsCheck = true,
                EntrustPwd = EntrustPwd,
                CommType = AccountType.ToString(),
            };

            // For a credit account the credit entrust property replaces the one set in the
            // initializer.
            if (this.IsStockCredit) { model.EntrustProp = CreditProp.App_Code.ToString(); }
            // For users who are not T2 users, AssignNo comes from cached page data keyed by UserID
            // joined to TradeAccount, in place of UserID.
            if (!IsT2User)
            {
                var cur = CacheData.GetCurrentAccountPageData(master.UserID + master.TradeAccount);
                model.AssignNo = cur.TradeAssignNo.ToString();
            }

            Add2LstInternal(model);
        }
        void Add2LstInternal(HangPreBuyModel model)
        {
            // The view model creates the list, so select, remove and count find it before the first add.
            if (LstPreBuy == null)
            {
                LstPreBuy = new ObservableCollection<HangPreBuyModel>();
            }
            LstPreBuy.Add(model);
            // After a successful add, IsStockEnable is turned off. The confirmation text uses
            // StockModel.ProdCode.
            IsStockEnable = false;
            MessageShow.ShowInfo($"股票{StockModel.ProdCode}添加到预售列表成功!");
        }

        void SelectCancel(object obj)
        {
            var modeType = obj;
            // Convert.ToInt32 accepts a boxed int or a numeric string from the view. A null
            // parameter becomes 0, which means select all. Values other than 0, 1 and 2 do
            // nothing.
            switch (Convert.ToInt32(modeType))
            {
                case 0:
                    SelectAll();
                    break;
                case 1:
                    UnSelectAll();
                    break;
                case 2:
                    ReverseAll();
                    break;
            }

        }

        /// <summary>
        /// Each row flips on its own, so rows that were ticked become unticked and the other way
        /// round.
        /// </summary>
        void ReverseAll()
        {
            foreach (var item in LstPreBuy)
            {
                item.IsCheck = !item.IsCheck;
            }
        }
        void UnSelectAll()
        {
            foreach (var item in LstPreBuy)
            {
                item.IsCheck = false;
            }
        }
        void SelectAll()
        {
            foreach (var item in LstPreBuy)
            {
                item.IsCheck = true;
            }
        }
        void CancelOrder(object obj)
        {
            var modeType = obj;
            // Same mode scheme as SelectCancel, except that 0 removes the ticked rows after the
            // user confirms instead of ticking all. A null parameter also maps to 0 here.
            switch (Convert.ToInt32(modeType))
            {
                case 0:
                    RemoveSelect();
                    break;
                case 1:
                    UnSelectAll();
                    break;
                case 2:
                    ReverseAll();
                    break;
            }
        }
        void RemoveSelect()
        {
            if (LstPreBuy.Count(m => m.IsCheck == true) == 0)
            {
                MessageBox.Show("请至少选择一条记录。");
                return;
            }
            // Only OK goes on to delete, and OK is also the default button. Cancel or closing the
            // box leaves the list unchanged.
            var result = MessageBox.Show("确定要删除所选择的所有股票预委托信息吗？", "警告", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            if (result == MessageBoxResult.OK)
            {
                for (int i = LstPreBuy.Count - 1; i >= 0; i--)
                {
                    if (LstPreBuy[i].IsCheck == true)
                    {
                        LstPreBuy.RemoveAt(i);
                    }
                }
            }
        }
        void RemoveAll()
        {
            // Clears every row, ticked or not, after a single OK confirmation. Unlike
            // RemoveSelect, it makes no count check first.
            var result = MessageBox.Show("确定要删除所有预委托信息吗？", "警告", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            if (result == MessageBoxResult.OK)
            {
                LstPreBuy.Clear();
            }
        }


        void SubmitPre(object obj)
        {
            // Mode 0 submits every row and mode 1 only the ticked ones. A null parameter converts
            // to 0 and submits all, and other values do nothing.
            var modeType = Convert.ToInt32(obj);
            switch (modeType)
            {
                case 0:
                    SubmitAll();
                    break;
                case 1:
                    SubmitSelectPre();
                    break;
            }
        }
        void SubmitAll()
        {
            // The flag must be set before SubmitOrder runs, because it chooses between all rows
            // and ticked rows for that call.
            isSubmitAll = true;
            this.SubmitOrder();
        }
        void SubmitSelectPre()
        {
            isSubmitAll = false;
            SubmitOrder();
        }
    }
}

namespace EntrustAll.Model
{
    using TORREBEX.WPF.Core;

    /// <summary>
    /// Holds one cancellable order for display. IsCheck raises its change, so the grid shows the ticks
    /// that select all, none and invert set; the other setters raise none.
    /// </summary>
    public class CancelModel : ViewModelBase
    {
        /// <summary>
        /// Starts true, so a new CancelModel shows as ticked until the view or a select command
        /// clears it.
        /// </summary>
        private bool isCheck = true;
        public bool IsCheck
        {
            get { return isCheck; }
            set { isCheck = value; OnPropertyChanged("IsCheck"); }
        }

        private string tradeAccount;
        public string TradeAccount
        {
            get { return tradeAccount; }
            set { tradeAccount = value;}
        }

        private string orderNo;
        public string OrderNo
        {
            get { return orderNo; }
            set { orderNo = value;}
        }

        private string orderTime;
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value;}
        }

        private string orderStatus;
        public string OrderStatus
        {
            get { return orderStatus; }
            set { orderStatus = value;}
        }


        private string stockCode;
        public string StockCode
        {
            get { return stockCode; }
            set { stockCode = value;}
        }

        private string stockName;
        public string StockName
        {
            get { return stockName; }
            set { stockName = value;}
        }

        private decimal orderPrice;
        public decimal OrderPrice
        {
            get { return orderPrice; }
            set { orderPrice = value;}
        }

        private int orderAmount;
        public int OrderAmount
        {
            get { return orderAmount; }
            set { orderAmount = value;}
        }

        private decimal dealPrice;
        public decimal DealPrice
        {
            get { return dealPrice; }
            set { dealPrice = value;}
        }

        private int dealAmount;
        public int DealAmount
        {
            get { return dealAmount; }
            set { dealAmount = value;}
        }

        private string entrustProp;
        public string EntrustProp
        {
            get { return entrustProp; }
            set { entrustProp = value; }
        }

        private string entrustWay;
        public string EntrustWay
        {
            get { return entrustWay; }
            set { entrustWay =value; }
        }
        public CancelModel()
        {

        }
    }
}
