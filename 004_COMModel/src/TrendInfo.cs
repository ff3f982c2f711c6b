using System;

namespace COM.Model
{
    /// <summary>
    ///分时走势
    /// </summary>
   public class TrendInfo
    {
         /// <summary>
        /// 外盘
        /// </summary>
        public decimal businessAmount { get; set; }

        /// <summary>
        /// 持仓量
        /// </summary>
        public decimal businessBalance { get; set; }

        /// <summary>
        /// 期货报盘价格
        /// </summary>
        public decimal hqPx { get; set; }
        
        /// <summary>
        /// 市场时间
        /// </summary>
        public int marketDate { get; set; }

        /// <summary>
        /// 分钟
        /// </summary>
        public int minTime { get; set; }

        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime curDateTime { get; set; }

        /// <summary>
        /// 平均价
        /// </summary>
        public decimal wavgPx { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string prodName { get; set; }

        /// <summary>
        /// 涨跌幅
        /// </summary>
        public decimal PxChangeRate { get; set; }

        /// <summary>
        /// 涨跌
        /// </summary>
        public decimal PxChange { get; set; }

        /// <summary>
        /// 总成交
        /// </summary>
        public long amount { get; set; }
    }

}
