/*
 * Collects the names and numeric ids that the spot-sale T2 screens share: a trade-mode code, the
 * grid control name behind each tab, and the T2 function ids used for queries and submissions. The
 * grid names and two of the ids are compile-time constants, so their values are copied into any
 * code that uses them. The other function ids are properties that forward to T2FuncPara each time
 * they are read. In this class nothing ties a tab's grid name to its query id except matching
 * names, such as DgTodayDeal and QueryTodayDeal, so adding a tab means adding both members.
 */
using COM.XmlOperate;

namespace Galriro.SpotSale.T2
{
    /// <summary>
    /// Every member is a const or a static property, so callers use the class name directly and
    /// never need an instance.
    /// </summary>
    public class T2FuncCons
    {
        /// <summary>
        /// 交易方式-挂牌
        /// </summary>
        public const string Mode_Hang = "26";

        #region TabControl与dg对应关系
        /// <summary>全部批次
        /// </summary>
        public const string DgQueryReceipt = "dgvSpotSaleReceipt";
        /// <summary>我的库存
        /// </summary>
        public const string DgHold = "dgvSpotSaleAsset";
        /// <summary>卖方库存
        /// </summary>
        public const string DgSellerHold = "dgvSellerHold";
        /// <summary>全部挂牌
        /// </summary>
        public const string DgAsset = "dgvSpotSaleQuery";
        /// <summary>批量撤牌
        /// </summary>
        public const string DgCancelOrder = "dgvSpotSaleRevokeCancel";
        /// <summary>撤牌申请
        /// </summary>
        public const string DgCancelApply = "dgvSpotSaleKillApplyQuery";
        /// <summary>交割信息
        /// </summary>
        public const string DgDelivery = "dgvSpotSaleDelivery";
        /// <summary>份额确认
        /// </summary>
        public const string DgConfirmAddition = "dgvSpotSaleConfirmRationQeuty";
        /// <summary>当日报盘
        /// </summary>
        public const string DgTodayOrder = "dgvSpotSaleQueryOrder";
        /// <summary>当日成交
        /// </summary>
        public const string DgTodayDeal = "dgvSpotSaleNowDayDeal";
        /// <summary>历史成交
        /// </summary>
        public const string DgHistoryDeal = "dgvSpotSaleHistoryDeal";
        /// <summary>盈亏查询-按日
        /// </summary>
        public const string DgGatherOp = "dgvSpotSaleGatherOp";
        /// <summary>盈亏查询-按月
        /// </summary>
        public const string DgGatherOpDate = "dgvSpotSaleGatherOpDate";
        /// <summary>
        /// 交易结算单
        /// </summary>
        public const string DgStatement = "dgvStatement";
        /// <summary>
        /// 交易月结算单
        /// </summary>
        public const string DgMonthlyStatement = "dgvMonthlyStatement";

        /// <summary>历史报盘
        /// </summary>
        public const int QueryHistoryOrder = 300612;
        public const string DgHistoryOrder = "";
        /// <summary>电子交收配比
        /// </summary>
        public const string DgMatch = "dgvSpotSalePeiHao";
        /// <summary>电子交收中签
        /// </summary>
        public const string DgLuck = "dgvSpotSaleZhongQian";

        /// <summary>交易结算单提交日期
        /// </summary>
        public const int SubmitIntime = 305658;

        /// <summary>可申商品
        /// </summary>
        public const string DgQueryCanApply = "dgvSpotSaleNewShareQuery";
        #endregion

        #region T2_COMMAND_ID
        
        /// <summary>
        /// Command IDs are static properties rather than consts. Callers read them when the program
        /// runs instead of having the values copied in at build time: each one is the id that
        /// T2FuncPara.ReadT2Para loaded from the T2 function table under the same name.
        /// </summary>
        public static int QueryReceipt { get { return T2FuncPara.QueryReceipt; } }
        /// <summary>
        /// QueryHistoryOrder and SubmitIntime are const and fixed into callers at build time. These
        /// getters differ: each returns T2FuncPara's current value on every access and caches
        /// nothing here. A value newly placed in T2FuncPara is therefore seen on the next read, and
        /// callers need no rebuild when these ids change.
        /// </summary>
        public static int QueryHold { get { return T2FuncPara.QueryHold; } }
        public static int QuerySellerHold { get { return T2FuncPara.QuerySellerHold; } }
        public static int QueryAsset { get { return T2FuncPara.QueryAsset; } }
        public static int QueryCancelOrder { get { return T2FuncPara.QueryCancelOrder; } }
        public static int QueryCancelApply { get { return T2FuncPara.QueryCancelApply; } }
        public static int QueryDelivery { get { return T2FuncPara.QueryDelivery; } }
        public static int QueryConfirmAddition { get { return T2FuncPara.QueryConfirmAddition; } }
        public static int QueryTodayOrder { get { return T2FuncPara.QueryTodayOrder; } }
        public static int QueryTodayDeal { get { return T2FuncPara.QueryTodayDeal; } }
        public static int QueryHistoryDeal { get { return T2FuncPara.QueryHistoryDeal; } }
        public static int QueryStatement { get { return T2FuncPara.QueryStatement; } }
        public static int MonthlyStatement { get { return T2FuncPara.MonthlyStatement; } }
        public static int SubmitRation { get { return T2FuncPara.SubmitRation; } }
        public static int QueryMatch { get { return T2FuncPara.QueryMatch; } }
        public static int QueryLuck { get { return T2FuncPara.QueryLuck; } }
        public static int SubmitDeliver { get { return T2FuncPara.SubmitDeliver; } }
        public static int SubmitEntrust { get { return T2FuncPara.SubmitEntrust; } }
        public static int SubmitEntrustFs { get { return T2FuncPara.SubmitEntrustFs; } }
        public static int SubmitCancel { get { return T2FuncPara.SubmitCancel; } }
        public static int SubmitApplyCancel { get { return T2FuncPara.SubmitApplyCancel; } }
        public static int GetMaxEntrust { get { return T2FuncPara.GetMaxEntrust; } }
        public static int QueryGoodInfo { get { return T2FuncPara.QueryGoodInfo; } }
        public static int QueryCanApply { get { return T2FuncPara.QueryCanApply; } }
        public static int SubmitApply { get { return T2FuncPara.SubmitApply; } }
        /// <summary>
        /// The finance ids are read the same way as the ids above. The grid names DgFinanceMatch
        /// and DgQueryFinance further down are named to match FinanceMatch and QueryFinance.
        /// </summary>
        public static int FinanceEvaluate { get { return T2FuncPara.FinanceEvaluate; } }
        public static int FinanceMatch { get { return T2FuncPara.FinanceMatch; } }
        public static int SaveFinanceOrder { get { return T2FuncPara.SaveFinanceOrder; } }
        public static int QueryFinance { get { return T2FuncPara.QueryFinance; } }

        /// <summary>
        /// Forwards to T2FuncPara like its neighbours, even though a blank line sets it apart from
        /// the group above.
        /// </summary>
        public static int FinanceMatchCancel { get { return T2FuncPara.FinanceMatchCancel; } }
        public static int QueryInfo { get { return T2FuncPara.QueryInfo; } }
        public static int QueryWhreceiptToStockAmount { get { return T2FuncPara.QueryWhreceiptToStockAmount; } } 
        #endregion

        #region for finance query dg

        /// <summary>
        /// Its value repeats the member name and lacks the dgv prefix used by the other grid names.
        /// Any lookup of this control must use exactly this string.
        /// </summary>
        public const string DgFinanceMatch = "DgFinanceMatch";
        #endregion

        /// <summary>
        /// Declared outside both regions, but it is another grid control name and follows the dgv
        /// prefix pattern of the tab grids.
        /// </summary>
        public const string DgQueryFinance = "dgvQueryFinance";
    }
}
