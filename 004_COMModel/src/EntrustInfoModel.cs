/*
 * Represents one row of an entrust query result: account, product, direction, price, amounts,
 * remaining frozen margin and fees, status, delivery place and date and time texts. Only Index and
 * IsChecked go through the ViewModelBase GetValue/SetValue helpers; every other field is a plain
 * auto-property, so changing it uses neither helper. IsChecked additionally raises this class's
 * own PropertyChanged event.
 */
using TORREBEX.WPF.Core;
using System;
using System.ComponentModel;

namespace COM.Model
{
    public class EntrustInfoModel : ViewModelBase
    {
        /// <summary>
        /// Does nothing; a row is filled entirely through its property setters.
        /// </summary>
        public EntrustInfoModel()
        {

        }
        /// <summary>
        /// 记录序号
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }
        /// <summary>
        /// 市场
        /// </summary>
        public string MarketID { get; set; }
        //交易账户
        public string TradeAccount { get; set; }
        //品种代码
        public string ProdCode { get; set; }
        //品种名称
        public string ProdCodeName { get; set; }
        //委托方向
        public string EntrustDirection { get; set; }
        //合同名称
        public string ProdName { get; set; }
        //委托途径
        public string EntrustWay { get; set; }
        //成交标记
        public string TransMark { get; set; }
        //委托价格
        public decimal EntrustPrice { get; set; }
        //委托数量
        public decimal EntrustAmount { get; set; }
        //成交数量
        public decimal BusinessAmount { get; set; }

        //剩余冻结保证金
        public decimal SurplusFrozenBail { get; set; }
        //剩余冻结交易手续费
        public decimal SurplusFrozenCommission { get; set; }
        //剩余冻结交易印花税
        public decimal SurplusFrozenSwapFee { get; set; }
        //已撤单数量
        public decimal WithdrawAmount { get; set; }
        //委托状态
        public string EntrustStatus { get; set; }
        //委托编号(订单编号）
        public decimal EntrustNo { get; set; }
        //委托前编号（流水号）
        public string EntrustPreNo { get; set; }
        //委托日期
        public string EntrustDate { get; set; }
        //委托时间
        public string EntrustTime { get; set; }
        //撤单时间
        public string WithdrawTime { get; set; }

        /// <summary>
        /// Selection state for the row. The setter first stores the value through SetValue, then
        /// raises this class's PropertyChanged with the name IsChecked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return GetValue(() => IsChecked);
            }
            set
            {
                SetValue(() => IsChecked, value);
                // Raising is skipped when no handler is attached to this class's event, which
                // avoids invoking a null delegate.
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }
        /// <summary>
        /// 交割地名称
        /// </summary>
        public string DeliveryPlaceName { get; set; }
        /// <summary>
        /// 交割地代码
        /// </summary>
        public string DeliveryPlaceCode { get; set; }

        /// <summary>
        /// The new modifier hides any PropertyChanged member inherited from ViewModelBase. Handlers
        /// attached to this event receive only what this class raises itself, which is the
        /// IsChecked notification.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
    }
}
