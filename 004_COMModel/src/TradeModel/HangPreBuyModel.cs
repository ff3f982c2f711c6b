/*
 * Row model for one order, built on ViewModelBase. This part holds a check-box flag plus the
 * order's code, name, account, price, amount and related strings and flags. The other part of the
 * partial class adds further members. Its rows can be bound to a list, where only IsCheck here
 * reports its own changes.
 */
namespace COM.Model.TradeModel
{
    using TORREBEX.WPF.Core;

    public partial class HangPreBuyModel : ViewModelBase
    {
        /// <summary>
        /// IsCheck notifies, as do IsSelect, Log and SubmitFlag of the other part; the other properties
        /// are plain auto-properties, so the UI does not see later changes to them.
        /// </summary>
        private bool isCheck = false;
        public bool IsCheck
        {
            get
            {
                return this.isCheck;
            }
            set
            {
                // Returning on an equal value means OnPropertyChanged fires only on a real change,
                // so setting IsCheck to its current value does not refresh any binding.
                if (this.isCheck == value)
                {
                    return;
                }
                this.isCheck = value;
                this.OnPropertyChanged("IsCheck");
            }
        }

        public string StockCode
        {
            get;
            set;
        }

        public string StockName
        {
            get;
            set;
        }

        public string TradeAccount
        {
            get;
            set;
        }

        /// <summary>
        /// OrderPrice is a decimal, so prices keep exact decimal digits, while OrderAmount holds
        /// whole units as an int.
        /// </summary>
        public decimal OrderPrice
        {
            get;
            set;
        }

        public int OrderAmount
        {
            get;
            set;
        }

        public bool IsNoName
        {
            get;
            set;
        }

        public string JqNoInfo
        {
            get;
            set;
        }

        public string JqNumInfo
        {
            get;
            set;
        }

        public string MarkOrTransfer
        {
            get;
            set;
        }

        public string preNO
        {
            get;
            set;
        }

        public bool PreEntrustFlag
        {
            get;
            set;
        }
    }
}
