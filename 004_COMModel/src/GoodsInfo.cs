/*
 * Describes one goods item: its code, name, unit and type, trade and delivery limits, price
 * bounds, dates, IPO price and market id. Only Index goes through the ViewModelBase
 * GetValue/SetValue helpers; every other member is a plain auto-property.
 */
using TORREBEX.WPF.Core;
using System;

namespace COM.Model
{
   public class GoodsInfo:ViewModelBase
    {
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }

        }
        public string GoodsCode { get; set; }

        public string GoodsName { get; set; }

        public string GoodsUnit { get; set; }

        public string GoodsType { get; set; }

        /// <summary>
        /// DeliveryMode and TradeMode are held as decimal values rather than an enum, so they
        /// compare as plain numbers.
        /// </summary>
        public decimal DeliveryMode { get; set; }

        public decimal MinLimitAmount { get; set; }

        public decimal TradeMode { get; set; }

        public decimal MinimumSpread { get; set; }

        public decimal ExchangeUnit { get; set; }

        public decimal MinDeliveryAmount { get; set; }

        public decimal UpPrice { get; set; }

        public decimal DownPrice { get; set; }

        /// <summary>
        /// The three date fields are kept as strings; nothing here parses or checks their format.
        /// </summary>
        public string InvalidDate { get; set; }

        public string DeliveryBeginDate { get; set; }

        public string DeliveryEndDate { get; set; }

        public decimal IPOPrice { get; set; }
        /// <summary>
        /// 市场ID
        /// </summary>
        public string MarketId { get; set; }
    }
    
}
