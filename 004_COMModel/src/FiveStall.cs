/*
 * Holds one price level row: a title plus a price and amount. Price and Amount go through
 * ViewModelBase GetValue/SetValue, while Title is a plain auto-property that bypasses them.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class FiveStall:ViewModelBase
    {
        public string Title { get; set; }

        public double Price
        {
            get { return GetValue(() => Price); }
            set { SetValue(() => Price, value); }
        }

        public double Amount
        {
            get { return GetValue(() => Amount); }
            set { SetValue(() => Amount, value); }
        }
    }
}
