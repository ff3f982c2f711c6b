using System;
using System.Collections.Generic;
using System.Linq;

namespace COM.Model.TradeModel
{
    /// <summary>
    /// A market line of the order lists: its fields by name.
    /// </summary>
    public class EntrustLine
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// What a pre-sell order (seat, prices, listing time) and a held pre-buy line (its market line's
    /// index, side, price range and quantity, and what became of it) add to a pre-order. A pre-sell's sell
    /// price and a held line's high price and quantity are the pre-order's OrderPrice and OrderAmount,
    /// which the pre-order file keeps.
    /// </summary>
    public partial class HangPreBuyModel
    {
        private bool isSelect;

        public string AssignNo { get; set; }
        public string StockPwd { get; set; }
        public string EntrustPwd { get; set; }
        public decimal InPrice { get; set; }
        public decimal OutPrice { get { return OrderPrice; } set { OrderPrice = value; } }
        public string HangSerialNo { get; set; }
        public string EntrustProp { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string Market { get; set; }
        public int HangAmount { get; set; }
        public string CommType { get; set; }

        public int Index { get; set; }
        public int OpSide { get; set; }
        public float lowPrice { get; set; }
        public float highPrice { get { return (float)OrderPrice; } set { OrderPrice = (decimal)value; } }
        public decimal UsableQty { get { return OrderAmount; } set { OrderAmount = (int)value; } }
        public decimal Balance { get; set; }
        public string Log { get { return GetValue(() => Log); } set { SetValue(() => Log, value); } }
        public bool SubmitFlag { get { return GetValue(() => SubmitFlag); } set { SetValue(() => SubmitFlag, value); } }

        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                if (isSelect == value)
                    return;
                isSelect = value;
                OnPropertyChanged("IsSelect");
            }
        }

        /// <summary>
        /// Takes the price range and quantity from the market line of this pre-order, if one is in the list.
        /// </summary>
        public int GetPriceModel(IEnumerable<EntrustLine> lines)
        {
            EntrustLine line = lines.FirstOrDefault(l => (int)l.Values[COM.Entrust.ENTRUSTALL_FIELD_INDEX] == Index);
            return line == null ? -1 : GetPriceModel(line);
        }

        /// <summary>
        /// -2 when the line is this pre-order's market line (its prices and quantity are taken over),
        /// -1 otherwise.
        /// </summary>
        public int GetPriceModel(EntrustLine line)
        {
            if ((int)line.Values[COM.Entrust.ENTRUSTALL_FIELD_INDEX] != Index)
                return -1;
            lowPrice = Convert.ToSingle(line.Values["fPriceAbLow"]);
            highPrice = Convert.ToSingle(line.Values["fPriceAbLimitHigh"]);
            UsableQty = Convert.ToDecimal(line.Values["NetUsableQty"]);
            return -2;
        }
    }
}
