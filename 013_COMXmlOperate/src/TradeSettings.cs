/*
 * Exposes per-mode trading preferences and shortcut keys as static read-only properties that look
 * their values up in the XmlGrobal tables. The shared static field tradeMode chooses which table
 * is read. SetTradeMode sets it from a menu id, and the lookup properties index
 * XmlGrobal.OrdRansact (or, for the cancel shortcut, XmlGrobal.TradeKey) first by tradeMode and
 * then by one of the key constants declared here. Nothing is cached, so each read reflects the
 * current mode and the current table contents, and a screen should set the mode before it reads
 * its settings. The earlier getters index the key directly, while the later ones check ContainsKey
 * and fall back to a fixed default when the key is missing.
 */
using System.Windows;
using System.Windows.Input;
using TORREBEX.Tools;

namespace COM.XmlOperate
{
    /// <summary>
    /// 交易设置类
    /// </summary>
    public static class TradeSettings
    {
        #region 快捷键设置

//买
        public const string ShutBuyH = "buyHang";

        //卖
        public const string ShutSellH = "sellHang";

        //买取
        public const string ShutBuyP = "buyPick";

        //卖取
        public const string ShutSellP = "sellPick";

        //撤单
        public const string ShutCancel = "cancel";

        //仓单持有
        public const string ShutHold = "hold";

        //仓单委托
        public const string ShutOrder = "order";

        //仓单成交
        public const string ShutDeal = "deal";

        #endregion

        #region 现货交易设置

        ///<summary>
        ///五档行情
        ///</summary>
        public const string KeyIsShowFivePostion = "IsShowFivePostion";

        ///<summary>
        /// 段次位置
        ///</summary>
        public const string KeyIsShowTimePostion = "IsShowTimePostion";

        ///<summary>
        ///提交委托信息
        ///</summary>
        public const string KeySumbitEntrustInfo = "IsSumbitEntrustInfo";

        ///<summary>
        ///回报成功、失败信息
        ///</summary>
        public const string KeyDisplayResult = "IsDisplayResult";

        ///<summary>
        ///刷新委托界面
        ///</summary>
        public const string KeyIsRefresh = "IsRefresh";

        ///<summary>
        ///资金不足时自动重置数量为最大委托量
        ///</summary>
        public const string KeyIsCheckMaxAmount = "IsCheckMaxAmount";

        ///<summary>
        ///按tab按回车切换焦点",则F4清空界面
        ///</summary>
        public const string KeyIsClear = "IsClear";

        ///<summary>
        ///键盘
        ///</summary>
        public const string KeyIsUseKeyboard = "IsUseKeyboard";

        ///<summary>
        ///涨跌停价格检查
        ///</summary>
        public const string KeyIsCheckPrice = "IsCheckPrice";

        ///<summary>
        ///添加行情
        ///</summary>
        public const string KeyIsAdd2Hq = "IsAdd2Hq";

        ///<summary>
        ///五档价格联动
        ///</summary>
        public const string KeyIsPriceLinkage = "IsPriceLinkage";

        ///<summary>
        ///时间档次联动行情
        ///</summary>
        public const string KeyIsLinkHq = "IsLinkHq";

        ///<summary>
        ///委托成功后清空数量
        ///</summary>
        public const string KeyIsClearAmount = "IsClearAmount";

        ///<summary>
        ///交易密码错误锁定时间
        ///</summary>
        public const string KeyTradeLockTime = "TradeLockTime";


        #endregion

        #region 连续交易设置

        ///<summary>
        ///刷新委托信息
        ///</summary>
        public const string ContinuousKey_IsRefreshEntrustInfo = "IsRefreshEntrustInfo";

        ///<summary>
        ///显示确认信息
        ///</summary>
        public const string ContinuousKey_IsShowEntrustConfirmInfo = "IsShowEntrustConfirmInfo";

        ///<summary>
        ///可委托信息是否刷新
        ///</summary>
        public const string ContinuousKey_IsRefreshEnableInfo = "IsRefreshEnableInfo";

        ///<summary>
        ///委托成功后重置输入
        ///</summary>
        public const string ContinuousKey_IsResetInputAfterEntrustOk = "IsResetInputAfterEntrustOk";

        ///<summary>
        ///键盘(大阳算法开关)
        ///</summary>
        public const string ContinuousKey_IsUseKeyboard = "IsUseKeyboard";

        ///<summary>
        ///涨跌停价格检查(是否进行涨跌停检查, 检查的话,锁定价格输入,不允许输入超上下限价格,信用的没有这个配置项)
        ///</summary>
        public const string ContinuousKey_IsCheckUpDownPrice = "IsCheckUpDownPrice";

        ///<summary>
        ///委托成功后将委托信息加入行情(点击合同展示历史行情)
        ///</summary>
        public const string ContinuousKey_IsAdd2HqAfterEntrustOk = "IsAdd2HqAfterEntrustOk";

        ///<summary>
        ///委托成功后清空价格
        ///</summary>
        public const string ContinuousKey_IsResetPrice = "IsResetPrice";

        ///<summary>
        ///委托成功后清空数量
        ///</summary>
        public const string ContinuousKey_IsResetAmont = "IsResetAmount";

        ///<summary>
        ///五档行情(显示五档行情)
        ///</summary>
        public const string ContinuousKey_IsShowFiveQuoterPanel = "IsShowFivePostion";

        ///<summary>
        ///段次位置(成交时间档次)
        ///</summary>
        public const string ContinuousKey_IsShowDealDetailPanel = "IsShowTimePostion";

        #endregion

        /// <summary>
        /// The value assigned to tradeMode for the spot-sale menu. Every getter indexes the
        /// XmlGrobal tables with tradeMode, so this text must equal the mode key under which the
        /// spot-sale settings are stored.
        /// </summary>
        public const string tradeSpotSale = "SpotSale";

        /// <summary>
        /// Maps a menu id to a trade mode: the rotation-trade menu gives "Continue" and the
        /// spot-sale menu gives tradeSpotSale. Any other id leaves tradeMode as it was, so opening
        /// an unrelated menu keeps the previous mode for all later reads.
        /// </summary>
        public static void SetTradeMode(int menuId)
        {
            if (menuId == (int)enumBizType.MENUID_TRADE_ROTATION_TRADE)
            {
                // This is the same literal as the initial value of tradeMode, so before any call
                // the class already reads the "Continue" tables.
                tradeMode = "Continue";
            }
            else if (menuId == (int)enumBizType.MENUID_TRADE_SPOT_SALE)
            {
                tradeMode = tradeSpotSale;
            }
        }

        #region 快捷委托设置

        /// <summary>
        /// In this region every shortcut getter except ShortCutCancel returns the fixed key F2
        /// without consulting any table. Only the cancel shortcut changes with the trade mode.
        /// </summary>
        public static Key ShortCutBuy
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortCutSell
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortPickBuy
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortPickSell
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortCutCancel
        {
            // This is a two-level lookup: first the table for the current tradeMode, then the
            // entry named "cancel". The result follows SetTradeMode, so read it again after a mode
            // switch instead of keeping an earlier value.
            get { return XmlGrobal.TradeKey[TradeSettings.tradeMode][TradeSettings.ShutCancel]; }
        }
        public static Key ShortCutHold
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortCutOrder
        {
            get { return System.Windows.Input.Key.F2; }
        }
        public static Key ShortCutDeal
        {
            get { return System.Windows.Input.Key.F2; }
        }

        #endregion

        /// <summary>
        /// The shared mode key read by every table-backed getter in this class. It is public and
        /// writable, so code other than SetTradeMode can change it too. Any string assigned here
        /// becomes the first index into XmlGrobal.OrdRansact and XmlGrobal.TradeKey.
        /// </summary>
        public static string tradeMode = "Continue";

        #region 委托设置项

        ///<summary>
        ///五档行情
        ///</summary>
        public static bool IsShowFivePostion
        {
            get
            {
                // The getters in this region index the setting key directly, with no ContainsKey
                // check and no default. They rely on the current mode's table holding each key,
                // unlike the later regions, which fall back to a fixed value.
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsShowFivePostion];
            }
        }

        ///<summary>
        ///段次位置
        ///</summary>
        public static bool IsShowTimePostion
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsShowTimePostion];
            }
        }

        ///<summary>
        ///委托成功后清空数量
        ///</summary>
        public static bool IsClearAmount
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsClearAmount];
            }
        }

        ///<summary>
        ///刷新委托界面
        ///</summary>
        public static bool IsRefresh
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsRefresh];
            }
        }

        ///<summary>
        ///资金不足时自动重置数量为最大委托量
        ///</summary>
        public static bool IsCheckMaxAmount
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsCheckMaxAmount];
            }
        }

        ///<summary>
        ///按tab按回车切换焦点",则F4清空界面
        ///</summary>
        public static bool IsClear
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsClear];
            }
        }

        ///<summary>
        ///键盘
        ///</summary>
        public static bool IsUseKeyboard
        {
            get
            {
                // KeyIsUseKeyboard and ContinuousKey_IsUseKeyboard both hold "IsUseKeyboard", so
                // this getter and IsUseKeyboardOfContinuous read the same stored entry. The only
                // difference is that the latter returns true when the key is absent.
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsUseKeyboard];
            }
        }

        ///<summary>
        ///涨跌停价格检查
        ///</summary>
        public static bool IsCheckPrice
        {
            get
            {
                // Reads "IsCheckPrice" with no fallback. IsCheckUpDownPrice further down reads the
                // same key but returns true when it is missing.
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsCheckPrice];
            }
        }

        ///<summary>
        ///提交委托信息
        ///</summary>
        public static bool SumbitEntrustInfo
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeySumbitEntrustInfo];
            }
        }

        ///<summary>
        ///回报成功、失败信息
        ///</summary>
        public static bool DisplayResult
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyDisplayResult];
            }
        }

        ///<summary>
        ///添加行情
        ///</summary>
        public static bool IsAdd2Hq
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsAdd2Hq];
            }
        }

        ///<summary>
        ///五档价格联动
        ///</summary>
        public static bool IsPriceLinkage
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsPriceLinkage];
            }
        }
        /// <summary>
        /// 档次联动
        /// </summary>
        public static bool IsLinkHq
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsLinkHq];
            }
        }

        #endregion

        #region 连续

        ///<summary>
        ///刷新委托信息
        ///</summary>
        public static bool IsRefreshEntrustInfoOfContinuous
        {
            get
            {
                // This is the pattern for the guarded getters that follow. ContainsKey protects
                // only the setting key; the table for tradeMode itself is still indexed directly.
                // When the key is present its stored value is returned, and otherwise the value
                // after the colon is returned, here true.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsRefreshEntrustInfo)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsRefreshEntrustInfo] : true;
            }
        }

        ///<summary>
        ///显示确认信息
        ///</summary>
        public static bool IsShowEntrustConfirmInfoOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsShowEntrustConfirmInfo)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsShowEntrustConfirmInfo] : true;
            }
        }

        ///<summary>
        ///可委托信息是否刷新
        ///</summary>
        public static bool IsRefreshEnableInfoOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsRefreshEnableInfo)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsRefreshEnableInfo] : true;
            }
        }

        ///<summary>
        ///委托成功后重置输入
        ///</summary>
        public static bool IsResetInputAfterEntrustOkOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsResetInputAfterEntrustOk)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsResetInputAfterEntrustOk] : true;
            }
        }

        ///<summary>
        ///键盘
        ///</summary>
        public static bool IsUseKeyboardOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsUseKeyboard)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsUseKeyboard] : true;
            }
        }

        ///<summary>
        ///涨跌停价格检查
        ///</summary>
        public static bool IsCheckUpDownPriceOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsCheckUpDownPrice)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsCheckUpDownPrice] : true;
            }
        }

        ///<summary>
        ///委托成功后将委托信息加入行情(点击合同展示历史行情)
        ///</summary>
        public static bool IsAdd2HqAfterEntrustOkOfContinuous
        {
            get
            {
                // Unlike most getters in this region, the default here is false.
                // IsResetPriceAfterEntrustOkOfContinuous and
                // IsResetAmountAfterEntrustOkOfContinuous also default to false, and every other
                // guarded getter in this region defaults to true. Example: in a mode whose table
                // has no "IsAdd2HqAfterEntrustOk" entry, this returns false.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsAdd2HqAfterEntrustOk)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsAdd2HqAfterEntrustOk] : false;
            }
        }

        ///<summary>
        ///委托成功后清空价格
        ///</summary>
        public static bool IsResetPriceAfterEntrustOkOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsResetPrice)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsResetPrice] : false;
            }
        }

        ///<summary>
        ///委托成功后清空数量
        ///</summary>
        public static bool IsResetAmountAfterEntrustOkOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsResetAmont)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsResetAmont] : false;
            }
        }

        ///<summary>
        ///五档行情(显示五档行情)
        ///</summary>
        public static bool IsShowFiveQuoterPanelOfContinuous
        {
            get
            {
                // ContinuousKey_IsShowFiveQuoterPanel has the same value as KeyIsShowFivePostion,
                // so within one mode this getter and IsShowFivePostion read the same stored flag.
                // Only this one tolerates a missing key, and then it returns true.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsShowFiveQuoterPanel)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsShowFiveQuoterPanel] : true;
            }
        }

        ///<summary>
        ///段次位置(成交时间档次)
        ///</summary>
        public static bool IsShowDealDetailPanelOfContinuous
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsShowDealDetailPanel)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsShowDealDetailPanel] : true;
            }
        }

        #endregion

        #region 现货

        ///<summary>
        ///段次位置(成交时间档次)
        ///</summary>
        public static bool IsShowDealDetailPanel
        {
            get
            {
                // Same key and default as IsShowDealDetailPanelOfContinuous, so the two always
                // return the same value. Which table they read depends only on tradeMode, not on
                // which property is called.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsShowDealDetailPanel)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsShowDealDetailPanel] : true;
            }
        }

        ///<summary>
        ///五档行情(显示五档行情)
        ///</summary>
        public static bool IsShowFiveQuoterPanel
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.ContinuousKey_IsShowFiveQuoterPanel)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.ContinuousKey_IsShowFiveQuoterPanel] : true;
            }
        }

        ///<summary>
        ///提交委托信息
        ///</summary>
        public static bool IsShowEntrustConfirmInfo
        {
            get
            {
                // Reads "IsSumbitEntrustInfo", the key SumbitEntrustInfo reads without a fallback,
                // and not ContinuousKey_IsShowEntrustConfirmInfo. A missing entry gives true.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.KeySumbitEntrustInfo)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeySumbitEntrustInfo] : true;
            }
        }

        ///<summary>
        ///涨跌停价格检查
        ///</summary>
        public static bool IsCheckUpDownPrice
        {
            get
            {
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.KeyIsCheckPrice)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsCheckPrice] : true;
            }
        }

        ///<summary>
        ///刷新委托界面
        ///</summary>
        public static bool IsRefreshEntrustInfo
        {
            get
            {
                // Uses KeyIsRefresh, the same key that IsRefresh reads directly. Example: in a
                // mode whose table lacks "IsRefresh", IsRefresh has no fallback, while this getter
                // returns true.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.KeyIsRefresh)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsRefresh] : true;
            }
        }



        ///<summary>
        ///委托成功后清空价格
        ///</summary>
        public static bool IsResetPriceAfterEntrustOk
        {
            get
            {
                // Returns a constant. No table is consulted, so neither the mode nor any stored
                // "IsResetPrice" entry affects this property.
                return true;
            }
        }

        ///<summary>
        ///委托成功后清空数量
        ///</summary>
        public static bool IsResetAmountAfterEntrustOk
        {
            get
            {
                // Backed by "IsClearAmount", the key the IsClearAmount getter reads without a
                // fallback. This one returns true when the key is absent, whereas
                // IsResetAmountAfterEntrustOkOfContinuous returns false in that case.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.KeyIsClearAmount)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsClearAmount] : true;
            }
        }

        ///<summary>
        ///委托信息是否刷新
        ///</summary>
        public static bool IsRefreshEnableInfo
        {
            get
            {
                // Returns true regardless of the mode or the table contents.
                return true;
            }
        }

        ///<summary>
        ///委托成功后将委托信息加入行情
        ///</summary>
        public static bool IsAdd2HqAfterEntrustOk
        {
            get
            {
                // Reads "IsAdd2Hq" and, like its continuous counterpart, returns false when the
                // key is missing.
                return XmlGrobal.OrdRansact[tradeMode].ContainsKey(TradeSettings.KeyIsAdd2Hq)
                    ? XmlGrobal.OrdRansact[tradeMode][TradeSettings.KeyIsAdd2Hq] : false;
            }
        }
        #endregion
    }
}
