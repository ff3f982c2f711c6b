/*
 * Extends the order form view model with funds, up and down price limits, a maximum amount and a
 * command that sets the amount to a fraction of that maximum. AsyncXHTYEntrustViewModel adds a
 * trading account list, price and amount steps and a stock-code check. It also serves as its own
 * checker, focus setter and sender. Its submit command hands itself to SingleTradeCore, which
 * checks the account, then code, price and amount, asks for confirmation and sends on a background
 * task.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using COM.Model;
using COM.TradeCore;
using COM.XmlOperate;
using System.Linq.Expressions;

namespace COM.TradeCore
{
    public class AsyncExEntrustViewModel : EntrustViewModel
    {
        public int minAmount;
        private int maxAmount;
        private decimal fund;
        private decimal downPrice;
        private decimal upprice;
        private UserCommand quickAmountCmd;
        /// <summary>
        /// The command parameter is read as a divisor through its string form, so a non-numeric
        /// value throws FormatException, and zero returns early to avoid dividing by zero. Integer
        /// division rounds down: MaxAmount 1001 with parameter "4" gives Amount 250, which also
        /// fires OnAmountChange.
        /// </summary>
        private void QuickAmount(object obj)
        {
            int i = Convert.ToInt32(obj.ToString());
            if (i == 0)
                return;
            this.Amount = maxAmount / i;
        }

        public UserCommand QuickAmountCmd
        {
            get
            {
                if (quickAmountCmd == null)
                    quickAmountCmd = new UserCommand(QuickAmount);
                return quickAmountCmd;
            }
        }

        public decimal UpPrice
        {
            get
            {
                return upprice;
            }
            set
            {
                if (upprice != value)
                    upprice = value;
            }
        }
        public decimal DownPrice
        {
            get
            {
                return downPrice;
            }
            set
            {
                if (downPrice != value)
                    downPrice = value;
            }
        }
        public decimal Fund
        {
            get { return fund; }
            set
            {
                if (fund != value)
                {
                    fund = value;
                    OnPropertyChanged("Fund");
                }
            }
        }
        public int MaxAmount
        {
            get { return maxAmount; }
            set
            {
                if (maxAmount != value)
                {
                    maxAmount = value;
                    OnPropertyChanged("MaxAmount");
                };
            }
        }
    }


    public class AsyncXHTYEntrustViewModel : AsyncExEntrustViewModel, IXHTYCheckInput, IXHTYSetFocus
    {
        private string tradeAccount = "";
        private decimal stepPrice = decimal.One;
        private int stepAmount = 1;
        private int decimalCount;
        /// <summary>
        /// Passing this binds to the AsyncXHTYEntrustViewModel overload of SendSingleEntrust, the
        /// most specific match, so submission goes through the account, code, price and amount
        /// checks before anything is sent.
        /// </summary>
        protected override void SubmitTrade(object obj)
        {
            SingleTradeCore.SendSingleEntrust(this);
        }

        public void SetTradeAccountFocus()
        {

        }

        public List<TradeAccountModel> LstAccount
        {
            // Stored through the base class's expression-keyed GetValue and SetValue instead of a
            // backing field.
            get { return GetValue(() => LstAccount); }
            set { SetValue(() => LstAccount, value); }
        }

        public string TradeAccount
        {
            get { return GetValue(() => TradeAccount); }
            set { SetValue(() => TradeAccount, value); }
        }

        public override bool CheckCode(ref string result)
        {
            // Only an empty string fails here, so a null StockCode passes. The price and amount
            // checks fall back to EntrustViewModel unless a subclass overrides them.
            if (StockCode == string.Empty)
            {
                result = result = IniOperate.GetContentStr(CNResource.LstTipBase, "CodeNotInput");
                return false;
            }
            return true;
        }

        public virtual bool CheckTradeAccount(ref string result)
        {
            return true;
        }

        public decimal StepPrice
        {
            get
            {
                return stepPrice;
            }
            set
            {
                if (stepPrice != value)
                {
                    stepPrice = value;
                    OnPropertyChanged("StepPrice");
                }
            }
        }

        public int StepAmount
        {
            get
            {
                return stepAmount;
            }
            set
            {
                if (stepAmount != value)
                {
                    stepAmount = value;
                }
            }
        }

        public int DecimalCount
        {
            get
            {
                return decimalCount;
            }
            set
            {
                if (decimalCount != value)
                {
                    decimalCount = value;
                }
            }
        }
    }
}
