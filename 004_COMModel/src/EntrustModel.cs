/*
 * Holds one order row for a WPF list, with every property stored and read through the
 * ViewModelBase GetValue and SetValue helpers rather than backing fields, each passed a lambda
 * naming the property itself. IsChecked carries the row's selection state alongside the order
 * data. The remaining properties describe the accounts, product, quantity, price, direction, time
 * and delivery terms of the order.
 */
using System;
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class EntrustModel:ViewModelBase
    {
        /// <summary>
        /// 选中
        /// </summary>
        public bool IsChecked
        {
            // IsChecked affects no other property here; selecting a row changes only this value.
            get { return GetValue(() => IsChecked); }
            set { SetValue(() => IsChecked, value); }
        }

        /// <summary>
        /// 委托号
        /// </summary>
        public string EntrustNo
        {
            // EntrustNo and PreEntrustNO are separate strings, and nothing in this class links one
            // to the other.
            get { return GetValue(() => EntrustNo); }
            set { SetValue(() => EntrustNo, value); }
        }

        /// <summary>
        /// 组合委托号
        /// </summary>
        public string PreEntrustNO
        {
            get { return GetValue(() => PreEntrustNO); }
            set { SetValue(() => PreEntrustNO, value); }
        }

        /// <summary>
        /// 客户账户
        /// </summary>
        public string UserAccount
        {
            // UserAccount, UserChildAccount and UserTradeAccount are independent strings with no
            // validation or defaults in this class.
            get { return GetValue(() => UserAccount); }
            set { SetValue(() => UserAccount, value); }
        }
        /// <summary>
        /// 子账户
        /// </summary>
        public string UserChildAccount
        {
            get { return GetValue(() => UserChildAccount); }
            set { SetValue(() => UserChildAccount, value); }
        }
        /// <summary>
        /// 交易账户
        /// </summary>
        public string UserTradeAccount
        {
            get { return GetValue(() => UserTradeAccount); }
            set { SetValue(() => UserTradeAccount, value); }
        }
        /// <summary>
        /// 代码
        /// </summary>
        public string StockCode
        {
            get { return GetValue(() => StockCode); }
            set { SetValue(() => StockCode, value); }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string StockName
        {
            get { return GetValue(() => StockName); }
            set { SetValue(() => StockName, value); }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public Int32 EntrustAmount
        {
            // EntrustAmount is a 32-bit integer, so fractional quantities cannot be held; price
            // and balance use decimal.
            get { return GetValue(() => EntrustAmount); }
            set { SetValue(() => EntrustAmount, value); }
        }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal EntrustPrice
        {
            get { return GetValue(() => EntrustPrice); }
            set { SetValue(() => EntrustPrice, value); }
        }
        /// <summary>
        /// 买卖方向
        /// </summary>
        public string EntrustBS
        {
            // EntrustBS and TransferType hold codes as strings, and this class neither checks nor
            // translates them.
            get { return GetValue(() => EntrustBS); }
            set { SetValue(() => EntrustBS, value); }
        }
        /// <summary>
        /// 委托类型
        /// </summary>
        public string TransferType
        {
            get { return GetValue(() => TransferType); }
            set { SetValue(() => TransferType, value); }
        }
        /// <summary>
        /// 委托时间
        /// </summary>
        public string EntrustTS
        {
            // EntrustTS is a string rather than a DateTime, so any parsing or formatting of the
            // time happens outside this class.
            get { return GetValue(() => EntrustTS); }
            set { SetValue(() => EntrustTS, value); }
        }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal EntrustBalance
        {
            // EntrustBalance is stored as given and is not derived from EntrustAmount and
            // EntrustPrice here, so a caller that changes either must also set this if the three
            // should agree.
            get { return GetValue(() => EntrustBalance); }
            set { SetValue(() => EntrustBalance, value); }
        }
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand
        {
            get { return GetValue(() => Brand); }
            set { SetValue(() => Brand, value); }
        }

        /// <summary>
        /// 级别
        /// </summary>
        public string Level
        {
            get { return GetValue(() => Level); }
            set { SetValue(() => Level, value); }
        }

        /// <summary>
        /// 地区
        /// </summary>
        public string DliveryPlace
        {
            // DliveryPlace, Warehouse, DeliveryDate and CloseOrder are all free strings, and
            // DeliveryDate likewise carries no date type.
            get { return GetValue(() => DliveryPlace); }
            set { SetValue(() => DliveryPlace, value); }
        }
        /// <summary>
        /// 仓库
        /// </summary>
        public string Warehouse
        {
            get { return GetValue(() => Warehouse); }
            set { SetValue(() => Warehouse, value); }
        }
        /// <summary>
        /// 交割时间
        /// </summary>
        public string DeliveryDate
        {
            get { return GetValue(() => DeliveryDate); }
            set { SetValue(() => DeliveryDate, value); }
        }
        /// <summary>
        /// 平仓标识
        /// </summary>
        public string CloseOrder
        {
            get { return GetValue(() => CloseOrder); }
            set { SetValue(() => CloseOrder, value); }
        }
    }
}
