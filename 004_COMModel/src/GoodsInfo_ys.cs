/*
 * Describes a goods item by code, name, step amount and step price, price format, decimal count,
 * price limits and minimum amount, all as plain auto-properties. Because the class is partial,
 * other declarations of GoodsInfo_ys can add members to it.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public partial class GoodsInfo_ys : ViewModelBase
    {

        public string GoodCode { get; set; }

        public string StockName { get; set; }

        public int StepAmount { get; set; }

        public string MaketId { get; set; }

        public decimal StepPrice { get; set; }

        public string FormatPrice { get; set; }

        /// <summary>
        /// DecimalCount and FormatPrice are independent; nothing here ties one to the other.
        /// </summary>
        public int DecimalCount { get; set; }

        public decimal UpPrice { get; set; }

        public decimal DownPrice { get; set; }

        public int minAmount { get; set; }
    }

}
