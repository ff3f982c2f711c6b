/*
 * Represents a locked position row in which only Index, UnLockAmount and IsChecked go through the
 * ViewModelBase GetValue and SetValue helpers. UnLockAmount and IsChecked also raise the
 * PropertyChanged event declared in this class after storing, while the remaining auto-properties
 * raise nothing. A listener on this event therefore sees changes only to those two properties.
 */
using TORREBEX.WPF.Core;
using System;
using System.ComponentModel;

namespace COM.Model
{
    /// <summary>
    /// 锁定持仓对象
    /// </summary>
    public class LockedHoldModel : ViewModelBase
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }
        /// <summary>
        /// 产品代码
        /// </summary>
        public string ProdCode { get; set; }

        /// <summary>
        /// 买卖方向
        /// </summary>
        public string EntrustDirection { get; set; }
        /// <summary>
        /// 可划出数量
        /// </summary>
        public decimal LockedAmount { get; set; }
        /// <summary>
        /// 划出状态
        /// </summary>
        public string LockedStatus { get; set; }

        /// <summary>
        /// 持仓明细编号
        /// </summary>
        public string HoldDetailNo { get; set; }
        /// <summary>
        /// 锁定编号
        /// </summary>
        public string LockedNo { get; set; }
        /// <summary>
        /// 交易账号
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId { get; set; }
        /// <summary>
        /// 划出数量
        /// </summary>
        public decimal UnLockAmount
        {
            get { return GetValue(() => UnLockAmount); }
            set
            {
                SetValue(() => UnLockAmount, value);
                // The null check skips the event when no handler is attached; otherwise it fires
                // on every set, even when the value is unchanged.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UnLockAmount"));
                }
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public bool IsChecked
        {
            // IsChecked follows the same pattern, so toggling a row's selection is also reported
            // through this class's event.
            get { return GetValue(() => IsChecked); }
            set
            {
                SetValue(() => IsChecked, value);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }
    }
}
