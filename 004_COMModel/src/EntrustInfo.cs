/*
 * Holds the values for one entrust entry: price, size, count, index and text, plus difference and
 * hang fields. Every property is stored through the ViewModelBase GetValue/SetValue helpers, keyed
 * by the property expression, instead of in fields of this class.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class EntrustInfo:ViewModelBase
    {
        /// <summary>
        /// EntrustPx and PriceDiff are decimal while EntrustCount is double; arithmetic mixing them
        /// needs an explicit cast, since C# has no implicit conversion between decimal and double.
        /// </summary>
        public decimal EntrustPx
        {
            get { return GetValue(() => EntrustPx); }
            set { SetValue(() => EntrustPx, value); }
        }

        public long EntrustAmount
        {
            get { return GetValue(() => EntrustAmount); }
            set { SetValue(() => EntrustAmount, value); }
        }

        public double EntrustCount
        {
            get { return GetValue(() => EntrustCount); }
            set { SetValue(() => EntrustCount, value); }
        }

        public int EntrustIndex
        {
            get { return GetValue(() => EntrustIndex); }
            set { SetValue(() => EntrustIndex, value); }
        }

        public string EntrustStr
        {
            get { return GetValue(() => EntrustStr); }
            set { SetValue(() => EntrustStr, value); }
        }

        public int AmountDiff
        {
            get { return GetValue(() => AmountDiff); }
            set { SetValue(() => AmountDiff, value); }
        }

        public decimal PriceDiff
        {
            get { return GetValue(() => PriceDiff); }
            set { SetValue(() => PriceDiff, value); }
        }
        public string HangStr
        {
            get { return GetValue(() => HangStr); }
            set { SetValue(() => HangStr, value); }
        }

        /// <summary>
        /// HangFlag and HangStr are separate properties; nothing in this class keeps the flag and
        /// the text consistent with each other.
        /// </summary>
        public bool HangFlag
        {
            get { return GetValue(() => HangFlag); }
            set { SetValue(() => HangFlag, value); }
        }
    }
}
