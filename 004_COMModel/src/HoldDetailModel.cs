using System;
using TORREBEX.WPF.Core;
using System.ComponentModel;

namespace COM.Model
{
    /// <summary>
    /// Holding row. Only Index, LockAmount and IsChecked go through GetValue/SetValue; every other
    /// field is a plain property. No amount is derived here: HoldAmount 5 at HoldPrice 200 does not
    /// set CostBalance to 1000.
    /// </summary>
    public class HoldDetailModel :ViewModelBase
    {
        /// <summary>
        /// Leaves decimals at 0 and strings at null until a caller fills them.
        /// </summary>
        public HoldDetailModel()
        {
        }

        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string MarketId { get; set; }
        /// <summary>
        /// 交易账户
        /// </summary>
        public string TradeAccount { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string ProdCode { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProdName { get; set; }
        /// <summary>
        /// 商品代码名称
        /// </summary>
        public string ProdCodeName { get; set; }
        /// <summary>
        ///  买卖方向
        /// </summary>
        public string EntrustDirection { get; set; }
        /// <summary>
        /// 持仓ID
        /// </summary>
        public string HoldDetailNo { get; set; }
        /// <summary>
        /// 客户账户
        /// </summary>
        public string UserAccount { get; set; }
        /// <summary>
        /// 操作员账户
        /// </summary>
        public string TradeUserAccount { get; set; }
        /// <summary>
        /// 交收数量
        /// </summary>
        public decimal DeliveryAmount { get; set; }
        /// <summary>
        /// 已签收数量
        /// </summary>
        public decimal SignHoldAmount { get; set; }
        /// <summary>
        /// 可划转数量
        /// </summary>
        public decimal EnableTransAmount { get; set; }
        /// <summary>
        /// 可锁定数量
        /// </summary>
        public decimal EnableLockedAmount { get; set; }
        /// <summary>
        /// 持仓量
        /// </summary>
        public decimal HoldAmount { get; set; }
        /// <summary>
        /// 冻结数量
        /// </summary>
        public decimal LockedFrozen { get; set; }
        /// <summary>
        /// 策略冻结数量
        /// </summary>
        public decimal FrozenAmount { get; set; }
        /// <summary>
        /// 最新余额
        /// </summary>
        public decimal LatestBalance { get; set; }
        /// <summary>
        /// 交易单位
        /// </summary>
        public decimal ExchangeUnit { get; set; }
        /// <summary>
        /// 签收均价
        /// </summary>
        public decimal SignHoldPrice { get; set; }
        /// <summary>
        /// 持仓均价
        /// </summary>
        public decimal HoldPrice { get; set; }
        /// <summary>
        /// 最新价格
        /// </summary>
        public decimal LastPrice { get; set; }
        /// <summary>
        /// 持仓余额
        /// </summary>
        public decimal CostBalance { get; set; }
        /// <summary>
        /// 签收时间
        /// </summary>
        public string SignHoldDate { get; set; }
        /// <summary>
        /// 到期日
        /// </summary>
        public string ExpireDate { get; set; }
        /// <summary>
        /// 冻结保证金
        /// </summary>
        public decimal FrozenBailBalance { get; set; }
        /// <summary>
        /// 持仓天数
        /// </summary>
        public decimal HoldDay { get; set; }
        /// <summary>
        /// 交收地
        /// </summary>
        public string DeliveryPlaceName { get; set; }
        /// <summary>
        /// 品种
        /// </summary>
        public string VarietyCode { get; set; }
        /// <summary>     
        /// 品种名称     
        /// </summary>     
        public string VarietyName { get; set; }
        /// <summary>
        /// 质押标志
        /// </summary>
        public string MortgageFlag { get; set; }
        /// <summary>
        /// 质押编号
        /// </summary>
        public string MortgageNo { get; set; }
        /// <summary>
        /// 质押比例
        /// </summary>
        public decimal MortgageRate { get; set; }
        /// <summary>
        /// 划出数量
        /// </summary>
        public decimal LockAmount
        {
            // Nothing here limits LockAmount against EnableLockedAmount or HoldAmount; any
            // decimal, including a negative one, is stored.
            get { return GetValue(() => LockAmount); }
            set { 
                // Store first, so a listener on the event below reads the new value.
                SetValue(() => LockAmount, value);
                // This class's own event, raised on every set even without a change.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LockAmount"));
                }
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public bool IsChecked
        {
            get { return GetValue(() => IsChecked); }
            set { 
                // Same order as LockAmount: store, then raise this class's own event.
                SetValue(() => IsChecked, value);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        /// <summary>
        /// Separate from anything SetValue raises; it fires only for LockAmount and IsChecked.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
