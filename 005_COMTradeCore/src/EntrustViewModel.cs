/*
 * Base view model for a single order form. It holds code, name, price, amount and display price,
 * exposes focus flags the view binds to, and gives default implementations of the input check,
 * focus and send interfaces. Setters raise change notifications and call virtual hooks, so
 * subclasses can react to code, price and amount edits. The send flow answers (confirm, show
 * result, clear, refresh) read XmlOperate.TradeSettings, while the checks and SendEntrust return
 * false until overridden.
 */
using TORREBEX.WPF.Core;
using COM.Model;

namespace COM.TradeCore
{
    public class EntrustViewModel : ViewModelBase, ICheckInput, ISendEntrust, ISetTradeFocus
    {
        private string strCodeError;


        #region 代码(00001)错误格式或未输入，请重新输入！

        public string StrCodeError
        {
            get { return strCodeError; }
            set
            {
                strCodeError = value;
            }
        }
        #endregion

        private bool focusCode = false;
        private bool focusAmount = false;
        private bool focusPrice = false;

        /// <summary>
        /// Lock object guarding reads and writes of stockCode.
        /// </summary>
        private object obj = new object();

        private string stockCode;
        public string StockCode
        {
            get
            {
                lock (obj)
                {
                    return stockCode;
                }
            }
            set
            {
                // The hook and the notification both run inside the lock, so a reader on another
                // thread waits until they finish. The lock is reentrant, so a hook may read
                // StockCode on the same thread. The notification is raised even when the value is
                // unchanged, but the hook runs only on a real change.
                lock (obj)
                {
                    if (stockCode != value)
                    {
                        stockCode = value;
                        OnStockCodeChange(value);
                    }
                    OnPropertyChanged("StockCode");
                }
            }
        }

        private string stockName;
        public string StockName
        {
            get { return stockName; }
            set
            {
                if (stockName != value)
                {
                    stockName = value;
                    OnPropertyChanged("StockName");
                }
            }
        }

        private decimal price = decimal.Zero;
        public decimal Price
        {
            get { return price; }
            set
            {
                // The notification fires before OnPriceChange, so listeners already see the new
                // price when the hook runs.
                if (price != value)
                {
                    price = value;
                    OnPropertyChanged("Price");
                    OnPriceChange(value);
                }
            }
        }

        public bool FocusCode
        {
            get { return focusCode; }
            set
            {
                if (focusCode != value)
                {
                    focusCode = value;
                    OnPropertyChanged("FocusCode");
                }
            }
        }

        public bool FocusAmount
        {
            get { return focusAmount; }
            set
            {
                if (focusAmount != value)
                {
                    focusAmount = value;
                    OnPropertyChanged("FocusAmount");
                }
            }
        }

        public bool FocusPrice
        {
            get { return focusPrice; }
            set
            {
                if (focusPrice != value)
                {
                    focusPrice = value;
                    OnPropertyChanged("FocusPrice");
                }
            }
        }

        protected virtual void OnStockCodeChange(string code)
        {

        }
        protected virtual void OnPriceChange(decimal value)
        {

        }

        protected virtual void OnAmountChange(decimal value)
        {

        }

        private string formatPrice;
        public string FormatPrice
        {
            get { return formatPrice; }
            set
            {
                if (formatPrice != value)
                {
                    formatPrice = value;
                    OnPropertyChanged("FormatPrice");
                }
            }
        }

        private int amount;
        public int Amount
        {
            get { return amount; }
            set
            {
                // Unlike Price, OnAmountChange runs before the Amount notification.
                if (amount != value)
                {
                    amount = value;
                    OnAmountChange(value);
                    OnPropertyChanged("Amount");
                }
            }
        }

        private UserCommand submitTradeCmd;

        public UserCommand SubmitTradeCmd
        {
            get
            {
                if (submitTradeCmd == null)
                    submitTradeCmd = new UserCommand(SubmitTrade);
                return submitTradeCmd;
            }
        }

        protected virtual void SubmitTrade(object obj)
        {
            // Here this is typed as EntrustViewModel, which matches only the ISendEntrust
            // overload, so no input checks run on this path.
            SingleTradeCore.SendSingleEntrust(this);
        }

        /// <summary>
        /// 判断发送委托信息是否显示
        /// </summary>

        public virtual bool IsShowMsg()
        {
            return XmlOperate.TradeSettings.SumbitEntrustInfo;
        }

        /// <summary>
        /// 获取发送委托信息
        /// </summary>

        public virtual string GetMsg()
        {
            return string.Empty;
        }

        /// <summary>
        /// 发送委托数据
        /// </summary>

        public virtual bool SendEntrust(out string result)
        {
            result = "virtual";
            return false;
        }

        /// <summary>
        /// 判断是否要展示
        /// </summary>

        public virtual bool IsShowResult()
        {
            return XmlOperate.TradeSettings.DisplayResult;
        }

        /// <summary>
        /// 判断是否清除数据
        /// </summary>

        public virtual bool IsClearData()
        {
            // True if either setting is on. ClearData then resets only the fields whose setting is
            // set: with IsClear off and IsClearAmount on, Amount is zeroed and Price is kept.
            return XmlOperate.TradeSettings.IsClear || XmlOperate.TradeSettings.IsClearAmount;
        }

        /// <summary>
        /// 清除数据
        /// </summary>

        public virtual void ClearData()
        {
            // Setting through the properties fires their notifications and change hooks when the
            // value actually changes.
            if (XmlOperate.TradeSettings.IsClear)
                Price = 0;
            if (XmlOperate.TradeSettings.IsClearAmount)
                Amount = 0;
        }

        /// <summary>
        /// 判断委托成功之后是否刷新委托数据
        /// </summary>

        public virtual bool IsRefresh()
        {
            return XmlOperate.TradeSettings.IsRefresh;
        }
        public virtual void RefreshCurrent()
        {

        }

        /// <summary>
        /// 判断输入代码是否符合
        /// </summary>

        public virtual bool CheckCode(ref string result)
        {
            // Every check fails by default, so CheckInputCore stops at the code check unless a
            // subclass overrides CheckCode.
            return false;
        }


        /// <summary>
        /// 检验价格是否输入正确
        /// </summary>

        public virtual bool CheckPrice(ref string result)
        {
            return false;
        }

        /// <summary>
        /// 检验数量是否输入正确
        /// </summary>

        public virtual bool CheckAmount(ref string result)
        {
            return false;
        }

        #region ISetTradeFocus 成员

        public void SetCodeFocus()
        {
            // Pulsing true then false makes every call raise a FocusCode change. The setter
            // ignores equal values, so leaving the flag true would swallow the next focus request.
            FocusCode = true;
            FocusCode = false;
        }

        public void SetAmountFocus()
        {
        }

        public void SetPriceFocus()
        {
        }

        #endregion
        /// <summary>
        /// 设置发送委托期间是否繁忙
        /// </summary>

        public virtual void SetBusy(bool isBusy)
        {
            LoadingHelper.IsBusy = isBusy;
        }

        public virtual string GetResultStr()
        {
            return string.Empty;
        }
    }
}
