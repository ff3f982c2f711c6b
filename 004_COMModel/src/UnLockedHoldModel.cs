using TORREBEX.WPF.Core;
using System;

namespace COM.Model
{
    /// <summary>
    /// 划出锁定持仓
    /// </summary>
    public class UnLockedHoldModel : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            // Only Index uses GetValue/SetValue; the other fields are plain properties, so
            // changing them after binding raises no notification.
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }
        /// <summary>
        /// 多货品
        /// </summary>
        public string LongGoodsCode { get; set; }
        /// <summary>
        /// 空货品
        /// </summary>
        public string ShortGoodsCode { get; set; }
        /// <summary>
        /// 可划入数量
        /// </summary>
        public decimal UnlockedAmount { get; set; }
        /// <summary>
        /// 划出状态
        /// </summary>
        public string LockedStatus { get; set; }
        /// <summary>
        /// 划出时间
        /// </summary>
        public string GmtCreate { get; set; }
        /// <summary>
        /// 锁定编号
        /// </summary>
        public string LockedNo { get; set; }
    }
}
