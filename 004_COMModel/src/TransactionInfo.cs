/*
 * Holds one trade record: an amount, a direction code as an int with its display text, a time as a
 * long, a price and a price change flag. Every property except LineFlag goes through the
 * ViewModelBase GetValue/SetValue helpers.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class TransactionInfo:ViewModelBase
    {
        public decimal BusinessAmount
        {
            get { return GetValue(() => BusinessAmount); }
            set { SetValue(() => BusinessAmount, value); }
        }

        public int BusinessDirection
        {
            get { return GetValue(() => BusinessDirection); }
            set { SetValue(() => BusinessDirection, value); }
        }

        public string BusinessDictStr
        {
            get { return GetValue(() => BusinessDictStr); }
            set { SetValue(() => BusinessDictStr, value); }
        }

        public long BusinessTime
        {
            get { return GetValue(() => BusinessTime); }
            set { SetValue(() => BusinessTime, value); }
        }

        public decimal HqPrice
        {
            get { return GetValue(() => HqPrice); }
            set { SetValue(() => HqPrice, value); }
        }

        public int PriceChgFlag
        {
            get { return GetValue(() => PriceChgFlag); }
            set { SetValue(() => PriceChgFlag, value); }
        }

        /// <summary>
        /// LineFlag is a plain auto-property, so setting it bypasses the GetValue/SetValue path
        /// that the other properties use.
        /// </summary>
        public bool LineFlag { get; set; }
    }
}
