/*
 * Holds only compile-time string constants that the display-text code shares. These are the
 * relative paths of display XML files, XPath expressions that pick groups of Display elements out
 * of those files, and short identifiers for pages, controls and messages. XMLForTxtHelper combines
 * pathMain with a list of these XPath constants to load texts, and its lookups match strings by
 * value, so two constants with equal text reach the same data. Because these are const fields,
 * their values are copied into each compiled caller, and changing one means rebuilding those
 * callers as well.
 */
namespace COM.XmlOperate
{
    /// <summary>
    /// 路径
    /// </summary>
    public class TxtPathAndXPath
    {
        #region spotsale

        public const string pathSpotSale = @"Config\sys\Dispaly\DisplayTrade.xml";
        /// <summary>
        /// SaveMainTxt passes pathMain, through ReadTxt, to the document loader unchanged, so this
        /// text must match the location of the main-window display file exactly.
        /// </summary>
        public const string pathMain = @"Config\sys\Dispaly\DisplayMain.xml";

        #endregion

        #region Xpath

        /// <summary>
        /// Each XPath here, read from the document root, selects every Display element at the end
        /// of the named element chain. This one, for example, picks all Display children of
        /// LoginWnd inside MainDisplay. When such a group is loaded through ReadTxt, every selected
        /// element needs both an Apply and a Content attribute.
        /// </summary>
        public const string xpathLogin = "MainDisplay/LoginWnd/Display";
        public const string xpathCommuniSet = "MainDisplay/CommuniSet/Display";
        /// <summary>
        /// xpathTradeInfo and the Trade/SpotSale paths below are not in the helper's lstXpath
        /// array. GetIndex therefore returns -1 for them, and GetMainContent and GetMainDictionary
        /// give an empty result.
        /// </summary>
        public const string xpathTradeInfo = "Trade/Info/Display";

        public const string xpathColSet = "MainDisplay/MarketUc/ColSet/Display";
        public const string xpathAnalyseMenu = "MainDisplay/MarketUc/AnalyseMenu/Display";
        public const string xpathTimeLineBase = "MainDisplay/MarketUc/TimeLine/Base/Display";
        public const string xpathTimeInfoPanel = "MainDisplay/MarketUc/TimeLine/InfoPanel/Display";
        public const string xpathDateTimeType = "MainDisplay/MarketUc/TimeLine/Base/DateType/Display";
        public const string xpathMulteType = "MainDisplay/MarketUc/TimeLine/Base/MulteType/Display";
        public const string xpathFenshiExcelTitle = "MainDisplay/MarketUc/TimeLine/Base/ExcelFenshiTitle/Display";
        public const string xpathFenbiExcelTitle = "MainDisplay/MarketUc/TimeLine/Base/ExcelFenbiTitle/Display";

        public const string xpathKLineBase = "MainDisplay/MarketUc/KLine/Base/Display";
        public const string xpathKLinePeriod = "MainDisplay/MarketUc/KLine/Base/KLinePeriod/Display";
        public const string xpathKLinePic = "MainDisplay/MarketUc/KLine/Base/KLinePic/Display";
        public const string xpathKLineOutExcel = "MainDisplay/MarketUc/KLine/Base/KLineOutExcel/Display";
        public const string xpathKLineInfoPanel = "MainDisplay/MarketUc/KLine/InfoPanel/Display";
        /// <summary>
        /// xpathTimeInfoPanel and xpathTimeLineInfoPanel hold identical text. Because lookups
        /// compare by value, either constant finds the slot that was loaded for this path in the
        /// main-window list.
        /// </summary>
        public const string xpathTimeLineInfoPanel = "MainDisplay/MarketUc/TimeLine/InfoPanel/Display";

        public const string xpathBaseInfo = "MainDisplay/MarketUc/BaseInfo/Display";
        public const string xpathPriceStep = "MainDisplay/MarketUc/PriceStep/Display";
        public const string xpathMultePeriod = "MainDisplay/MarketUc/MultePeriodPic/Display";
        /// <summary>
        /// The order of these declarations does not affect loading. The helper's lstXpath array
        /// fixes the slot order, and GetIndex maps a path back to its slot by searching that array.
        /// </summary>
        public const string xpathFiveBuy = "MainDisplay/MarketUc/H5Connect/FiveBuy/Display";
        public const string xpathFiveSell = "MainDisplay/MarketUc/H5Connect/FiveSell/Display";
        public const string xpathDelistFiveSell = "MainDisplay/MarketUc/H5Connect/DelistFiveSell/Display";
        public const string xpathDelistFiveBuy = "MainDisplay/MarketUc/H5Connect/DelistFiveBuy/Display";
        public const string xpathBuySellFlag = "MainDisplay/MarketUc/H5Connect/BuyAndSell/Display";
        public const string xpathMarketCodeName = "MainDisplay/MarketUc/H5Connect/MarketCodeName/Display";
        public const string xpathMarketState = "MainDisplay/MarketUc/H5Connect/MarketState/Display";
        public const string xpathIndexstock = "MainDisplay/MarketUc/QuotePanel/IndexStock/Display";

        /// <summary>
        /// These Trade/... paths start from a root element named Trade rather than MainDisplay, so
        /// they select nodes only in a document with that root.
        /// </summary>
        public const string xpathTradeMain = "Trade/SpotSale/Main/Display";
        public const string xpathBuy = "Trade/SpotSale/Buy/Display";
        public const string xpathFinance = "Trade/SpotSale/Finance/Display";
        public const string xpathSell = "Trade/SpotSale/Sell/Display";
        public const string xpathApply = "Trade/SpotSale/Apply/Display";
        public const string xpathCancel = "Trade/SpotSale/Cancel/Display";
        public const string xpathCancelApply = "Trade/SpotSale/CancelApply/Display";
        public const string xpathDelivery = "Trade/SpotSale/Delivery/Display";
        public const string xpathRation = "Trade/SpotSale/Ration/Display";

        public const string xpathHistoryDealQuery = "Trade/SpotSale/HistoryDealQuery/Display";
        public const string xpathMatchQuery = "Trade/SpotSale/MatchQuery/Display";
        public const string xpathLuckQuery = "Trade/SpotSale/LuckQuery/Display";
        public const string xpathDeliveryQuery = "Trade/SpotSale/DeliveryQuery/Display";
        #endregion

        #region 登录文本

        /// <summary>
        /// When a string from this or the following regions is passed as the apply argument of
        /// GetMainContent, it must equal a Display element's Apply attribute character for
        /// character. The match is an ordinal == comparison, with no trimming and no case folding.
        /// </summary>
        public const string strT2Connecting = "T2Connecting";
        public const string strT2Connected = "T2Connected";
        public const string strT2ConnectFail = "T2ConnectFail";
        public const string strT2Disconnect = "T2Disconnect";
        public const string strInfoEmptyAccount = "InfoEmptyAccount";
        public const string strInfoEmptyPwd = "InfoEmptyPwd";
        public const string strInfoEmptyCaptche = "InfoEmptyCaptche";
        public const string strInfoErrorCaptche = "InfoErrorCaptche";
        public const string strInfoAccountLogined = "InfoAccountLogined";
        public const string strInfoCheckAccount = "InfoCheckAccount";
        public const string strInfoGetMenuFail = "InfoGetMenuFail";
        public const string strInfoExitLogin = "InfoExitLogin";
        /// <summary>
        /// Here and in later regions, some constant names and values differ: strT2LoginSuccess
        /// holds "LoginSuccess" and strT2GetTradeAccountFail holds "NoAccount". Every lookup uses
        /// the value, never the name.
        /// </summary>
        public const string strT2LoginSuccess = "LoginSuccess";
        public const string strT2LoginFail = "LoginFail";
        public const string strT2GetTradeAccountFail = "NoAccount";
        public const string strT2GetTradeAccountSuccess = "GetAccount";

        #endregion

        #region 连接、参数模块

        /// <summary>
        /// Matching is case-sensitive, so "Connected" here would not match a stored "connected".
        /// </summary>
        public const string strNotRemoveLast = "NotRemoveLast";
        public const string strIPNotCorrect = "IPNotCorrect";
        public const string strPointNotCorrect = "PointNotCorrect";
        public const string strConnected = "Connected";
        public const string strSpeedResult = "SpeedResult";
        public const string strRestart = "Restart";
        public const string strAdded = "Added";
        public const string strAddFail = "AddFail";
        public const string strInputName = "InputName";
        public const string strRemoveOk = "RemoveOk";
        public const string strRemoveFail = "RemoveFail";
        public const string strServerNotExist = "ServerNotExist";
        public const string strTimeout = "Timeout";
        public const string strSameFile = "SameFile";
        public const string strExportOk = "ExportOk";
        #endregion

        #region 交易界面
        public const string PageDeliver = "Deliver";
        public const string PageBuy = "Buy";
        public const string PageSell = "Sell";
        public const string PageApply = "Apply";
        public const string PageMain = "Main";
        public const string PageChangeOrder = "ChangeOrder";
        public const string PageSpanQueryBase = "SpanQueryBase";
        public const string PageFinance = "Finance";
        public const string PageEntrustBase = "EntrustBase";
        public const string TipBase = "TipBase";

        public const string PageBatchBuy = "BatchBuy";
        public const string PagePreBuy = "PreBuy";
        public const string PageBatchSell = "BatchSell";

        public const string PageCancelApply = "CancelApply";
        public const string PageCancelOrder = "CancelOrder";
        public const string PagePreSell = "PreSell";

        public const string PageRation = "Ration";

        public const string strTradeRefresh = "Refresh";
        /// <summary>
        /// 贵金属及买卖方向
        /// </summary>
        public const string strWay = "Way";
        /// <summary>
        /// 合同编号
        /// </summary>
        public const string strTradeCode = "Code";
        /// <summary>
        /// 合同名称
        /// </summary>
        public const string strTradeName = "Name";
        /// <summary>
        /// 账号
        /// </summary>
        public const string strTradeAccount = "Account";
        /// <summary>
        /// 价格
        /// </summary>
        public const string strTradePrice = "Price";
        /// <summary>
        /// 可用余额
        /// </summary>
        public const string strTradeCanUseBalance = "CanUseBalance";
        /// <summary>
        /// 数量
        /// </summary>
        public const string strTradeAmount = "Amount";
        /// <summary>
        /// 可买卖数量
        /// </summary>
        public const string strTradeCanEntrustAmount = "CanEntrustAmount";
        /// <summary>
        /// 全买、全卖
        /// </summary>
        public const string strTradeBtnAmountAll = "BtnAmountAll";
        /// <summary>
        /// 1/5
        /// </summary>
        public const string strTradeBtnAmount2 = "BtnAmount2";
        /// <summary>
        /// 1/4
        /// </summary>
        public const string strTradeBtnAmount3 = "BtnAmount3";
        /// <summary>
        /// 1/3
        /// </summary>
        public const string strTradeBtnAmount4 = "BtnAmount4";
        /// <summary>
        /// 确定
        /// </summary>
        public const string strTradeBtnSubmit = "BtnSubmit";
        /// <summary>
        /// 单位
        /// </summary>
        public const string strTradeUnit = "Unit";
        /// <summary>
        /// 交易日期
        /// </summary>
        public const string strTradeDate = "Date";
        /// <summary>
        /// 清空
        /// </summary>
        public const string strTradeBtnReset = "BtnReset";
        /// <summary>
        /// 委托号
        /// </summary>
        public const string strTradeNo = "No";
        /// <summary>
        /// 委托状态
        /// </summary>
        public const string strTradeCondition = "Condition";
        /// <summary>
        /// 开始日期
        /// </summary>
        public const string strTradeStartDate = "StartDate";
        /// <summary>
        /// 结束日期
        /// </summary>
        public const string strTradeEndDate = "EndDate";
        /// <summary>
        /// 查询
        /// </summary>
        public const string strTradeBtnQuery = "BtnQuery";
        /// <summary>
        /// The values of strStop and strClear carry the Btn prefix even though their names do not.
        /// </summary>
        public const string strStop = "BtnStop";
        public const string strClear = "BtnClear";

        public const string strGather = "Gather";
        public const string strCancelGather = "CancelGather";
        public const string strGatherCode = "GatherCodeOp";
        public const string strGatherCodeDate = "GatherDateOpCode";
        public const string strPDF = "PDGContract";

        public const string strBuyPick = "BuyPick";
        public const string strSellPick = "SellPick";



        public const string strKeyScan = "KeyScan";

        public const string strCanPickAmount = "CanPickAmount";
        public const string strEntrustOK = "EntrustOK";
        public const string strEntrustFail = "EntrustFail";
        public const string strEntrustPartFail = "EntrustPartFail";
        public const string strConfirmEntrust = "ConfirmEntrust";
        public const string strFinancePrice = "FinancePriceNotRight";

        #endregion

        #region 输入检查

        /// <summary>
        /// These input-check values drop the Trade part of their names; for example,
        /// strTradeCodeNotExist holds "CodeNotExist".
        /// </summary>
        public const string strTradeCodeNotExist = "CodeNotExist";
        public const string strTradeCodeNotInput = "CodeNotInput";
        public const string strTradeNameNotExist = "NameNotExist";
        public const string strAccountNotExist = "AccountNotExist";
        public const string strPriceNotExist = "PriceNotExist";
        public const string strPriceLT0 = "PriceLT0";
        public const string strUpDownPriceNull = "UpDownPriceNull";
        public const string strUpDownPriceNotRight = "UpDownPriceNotRight";
        public const string strPriceGTSell1 = "PriceGTSell1";
        public const string strPriceLTBuy1 = "PriceLTBuy1";
        public const string strAmountNotExist = "AmountNotExist";
        public const string strAmountNotLegal = "AmountNotLegal";
        public const string strAmountLT0 = "AmountLT0";
        public const string strAmountNotTimes = "AmountNotTimes";
        public const string strApplyAmountNotLegal = "ApplyAmountNotLegal";
        public const string strAmountGTMax = "AmountGTMax";
        public const string strAmountLTMin = "AmountLTMin";
        public const string strZhaiDan = "ZhaiDan"; // 提货未完成仓单
        /// <summary>
        /// strZhaiDanCode and strZhaiDanName hold "Code" and "Name", the same text as strTradeCode
        /// and strTradeName. A value comparison cannot tell these pairs apart; only the group they
        /// are looked up in separates them.
        /// </summary>
        public const string strZhaiDanCode = "Code";
        public const string strZhaiDanName = "Name";
        public const string strZhaiDanGuaAmount = "GuaAmount";
        public const string strZhaiDanZhaiAmount = "ZhaiAmount";

        public const string strTradeDateNull = "DateNull";
        public const string strTradeDateMoreToday = "DateMoreToday";

        #endregion

        #region 回报

        /// <summary>
        /// 提货成功
        /// </summary>
        public const string strDeliveryOk = "DeliverySuccess";
        /// <summary>
        /// 提货失败
        /// </summary>
        public const string strDeliveryFail = "DeliveryFail";
        /// <summary>
        /// 报名成功
        /// </summary>
        public const string strApplyOk = "ApplyOk";
        /// <summary>
        /// 报名失败
        /// </summary>
        public const string strApplyFail = "ApplyFail";
        /// <summary>
        /// 购买成功
        /// </summary>
        public const string strBuyOk = "BuyOk";
        /// <summary>
        /// 购买失败
        /// </summary>
        public const string strBuyFail = "BuyFail";
        /// <summary>
        /// 融资成功
        /// </summary>
        public const string strFinanceOk = "FinanceOk";
        /// <summary>
        /// 融资失败
        /// </summary>
        public const string strFinanceFail = "FinanceFail";
        /// <summary>
        /// 撤消报名成功
        /// </summary>
        public const string strKillApplyOk = "KillApplyOk";
        /// <summary>
        /// 撤消报名失败
        /// </summary>
        public const string strKillApplyFail = "KillApplyFail";
        /// <summary>
        /// 撤消提货成功
        /// </summary>
        public const string strKillOk = "KillOk";
        /// <summary>
        /// 撤消提货失败
        /// </summary>
        public const string strKillFail = "KillFail";
        /// <summary>
        /// 摇号成功
        /// </summary>
        public const string strRationOk = "RationOk";
        /// <summary>
        /// 摇号失败
        /// </summary>
        public const string strRationFail = "RationFail";
        /// <summary>
        /// 摇号未选择
        /// </summary>
        public const string strRationNoNotSelect = "RationNoNotSelect";
        /// <summary>
        /// 还款提示
        /// </summary>
        public const string strFinanceReturn = "FinanceReturn";
        /// <summary>
        /// 还物提示
        /// </summary>
        public const string strDeliveryReturn = "DeliveryReturn";
        /// <summary>
        /// 委托单退回种类
        /// </summary>
        public const string strEntrustReturn = "EntrustReturn";
        /// <summary>
        /// 报名单退回种类
        /// </summary>
        public const string strApplyReturn = "ApplyReturn";
        /// <summary>
        /// 摇号单退回种类
        /// </summary>
        public const string strRationReturn = "RationReturn";
        /// <summary>
        /// 撤报名退回种类
        /// </summary>
        public const string strKillApplyReturn = "KillApplyReturn";
        #endregion
    }
}
