/*
 * A bindable market-quote model for one product, holding its code and name, latest and reference
 * prices, changes, volumes and ratios, five bid and five ask levels, delivery details and trade
 * status. Most properties keep no field of their own: the getter calls the base class's GetValue
 * and the setter calls SetValue, each passing a lambda that names the property itself. Date,
 * HqTypeCode, MarketName, IsSubScribe and FirstPinyin are plain auto-properties instead, so
 * assigning them never goes through SetValue. The order-book data is held twice, once as the flat
 * BuyOnePic…SellFiveAmount properties and once as the BidGroup and OfferGroup collections, and
 * nothing here keeps the two in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TORREBEX.WPF.Core;
using Alnonex.Framework.H5Common;

namespace COM.Model
{
    public partial class Stock : ViewModelBase
    {
        /// <summary>
        /// 分时图9&16,行情64
        /// </summary>
        public long Date { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Order
        {
            // The lambda must name the same property it sits in, here Order. When a new property
            // is added by copying this pattern, both the getter and setter lambdas have to be
            // renamed along with the property, or they will keep naming the copied one.
            get { return GetValue(() => Order); }
            // Every write to Order passes through SetValue, so whatever the base class does on a
            // set applies here. This differs from the auto-properties such as Date, whose writes
            // bypass it.
            set { SetValue(() => Order, value); }
        }

        /// <summary>
        /// 代码
        /// </summary>
        public string ProdCode{ get { return GetValue(() =>ProdCode);} set {SetValue(() => ProdCode,value ); } }

        /// <summary>
        /// 名称
        /// </summary>
        public string ProdName { get { return GetValue(() => ProdName); } set { SetValue(() => ProdName, value); } }

        /// <summary>
        /// 市场
        /// </summary>
        public string HqTypeCode { get; set; }
         /// <summary>
        /// 市场名称
        /// </summary>
        public string MarketName { get; set; }

        /// <summary>
        /// 是否订阅行情
        /// </summary>
        public bool IsSubScribe { get; set; }

        /// <summary>
        /// 首拼列表
        /// </summary>
        public List<String> FirstPinyin { get; set; }


        /// <summary>
        /// 涨跌幅
        /// </summary>
        public Decimal PxChangeRate { get { return GetValue(() => PxChangeRate); } set { SetValue(() => PxChangeRate, value); } }

        /// <summary>
        /// 最新价
        /// </summary>
        public Decimal LastPx { get { return GetValue(() => LastPx); } set { SetValue(() => LastPx, value); } }

        /// <summary>
        /// 涨跌额
        /// </summary>
        public Decimal PxChange { get { return GetValue(() => PxChange); } set { SetValue(() => PxChange, value); } }

        /// <summary>
        /// 换手率
        /// </summary>
        public Decimal TurnOverRatio { get { return GetValue(() => TurnOverRatio); } set { SetValue(() => TurnOverRatio, value); } }

        /// <summary>
        /// 量比
        /// </summary>
        public Decimal VolRatio { get { return GetValue(() => VolRatio); } set { SetValue(() => VolRatio, value); } }

        /// <summary>
        /// 成交额增量
        /// </summary>
        public Double AmountDelta { get { return GetValue(() => AmountDelta); } set { SetValue(() => AmountDelta, value); } }

        /// <summary>
        /// 成交额
        /// </summary>
        public Decimal Amount { get { return GetValue(() => Amount); } set { SetValue(() => Amount, value); } }

        /// <summary>
        /// 昨日成交额
        /// </summary>
        public Decimal PrevAmount { get { return GetValue(() => PrevAmount); } set { SetValue(() => PrevAmount, value); } }

        /// <summary>
        /// 结算价
        /// </summary>
        public Decimal SettleMent { get { return GetValue(() => SettleMent); } set { SetValue(() => SettleMent, value); } }

        /// <summary>
        ///昨日结算价
        /// </summary>
        public Decimal PrevSettle { get { return GetValue(() => PrevSettle); } set { SetValue(() => PrevSettle, value); } }

        /// <summary>
        ///振幅
        /// </summary>
        public Decimal Amplitude { get { return GetValue(() => Amplitude); } set { SetValue(() => Amplitude, value); } }

        /// <summary>
        ///外盘
        /// </summary>
        public Decimal BusinessAmount { get { return GetValue(() => BusinessAmount); } set { SetValue(() => BusinessAmount, value); } }

        /// <summary>
        ///内盘
        /// </summary>
        public Decimal CurrenytAmount { get { return GetValue(() => CurrenytAmount); } set { SetValue(() => CurrenytAmount, value); } }

        /// <summary>
        ///持仓量
        /// </summary>
        public Decimal BusinessBalance { get { return GetValue(() => BusinessBalance); } set { SetValue(() => BusinessBalance, value); } }

        /// <summary>
        ///市盈率
        /// </summary>
        public Decimal PeRate { get { return GetValue(() => PeRate); } set { SetValue(() => PeRate, value); } }

        /// <summary>
        ///委比
        /// </summary>
        public Decimal EntrustRate { get { return GetValue(() => EntrustRate); } set { SetValue(() => EntrustRate, value); } }

        /// <summary>
        ///委差
        /// </summary>
        public Decimal EntrustDiff { get { return GetValue(() => EntrustDiff); } set { SetValue(() => EntrustDiff, value); } }

        /// <summary>
        /// 均价
        /// </summary>
        public Decimal WavgPx { get { return GetValue(() => WavgPx); } set { SetValue(() => WavgPx, value); } }

        /// <summary>
        ///内盘(卖盘)
        /// </summary>
        public Decimal BusinessAmountIn { get { return GetValue(() => BusinessAmountIn); } set { SetValue(() => BusinessAmountIn, value); } }

        /// <summary>
        ///外盘(买盘)
        /// </summary>
        public Decimal BusinessAmountOut { get { return GetValue(() => BusinessAmountOut); } set { SetValue(() => BusinessAmountOut, value); } }

        /// <summary>
        ///涨跌变化
        /// </summary>
        public Int32 ChangeCor { get { return GetValue(() => ChangeCor); } set { SetValue(() => ChangeCor, value); } }

        /// <summary>
        ///买付委托
        /// </summary>
        public ObservableCollection<EntrustInfo> BidGroup { get { return GetValue(() => BidGroup); } set { SetValue(() => BidGroup, value); } }

        /// <summary>
        ///卖付委托
        /// </summary>
        public ObservableCollection<EntrustInfo> OfferGroup { get { return GetValue(() => OfferGroup); } set { SetValue(() => OfferGroup, value); } }

        /// <summary>
        /// 每手股数
        /// </summary>
        public Int32 SharesPerHand { get { return GetValue(() => SharesPerHand); } set { SetValue(() => SharesPerHand, value); } }

        /// <summary>
        /// 最高价
        /// </summary>
        public Decimal HighPrice { get { return GetValue(() => HighPrice); } set { SetValue(() => HighPrice, value); } }

        /// <summary>
        /// 最低价
        /// </summary>
        public Decimal LowPrice { get { return GetValue(() => LowPrice); } set { SetValue(() => LowPrice, value); } }

        /// <summary>
        /// 涨停价
        /// </summary>
        public Decimal UpPrice { get { return GetValue(() => UpPrice); } set { SetValue(() => UpPrice, value); } }

        /// <summary>
        /// 跌停价
        /// </summary>
        public Decimal DownPrice { get { return GetValue(() => DownPrice); } set { SetValue(() => DownPrice, value); } }

        /// <summary>
        /// 昨收
        /// </summary>
        public Decimal PreclosePrice { get { return GetValue(() => PreclosePrice); } set { SetValue(() => PreclosePrice, value); } }

        /// <summary>
        /// 今开
        /// </summary>
        public Decimal OpenPrice { get { return GetValue(() => OpenPrice); } set { SetValue(() => OpenPrice, value); } }

        /// <summary>
        /// 总市值
        /// </summary>
        public Decimal MarketValue { get { return GetValue(() => MarketValue); } set { SetValue(() => MarketValue, value); } }

        /// <summary>
        /// 流通市值
        /// </summary>
        public Decimal CirculationValue { get { return GetValue(() => CirculationValue); } set { SetValue(() => CirculationValue, value); } }

        /// <summary>
        /// 流通股
        /// </summary>
        public Decimal CirculationShares { get { return GetValue(() => CirculationShares); } set { SetValue(() => CirculationShares, value); } }

        /// <summary>
        /// 交易分钟数
        /// </summary>
        public Int32 TradeMins { get { return GetValue(() => TradeMins); } set { SetValue(() => TradeMins, value); } }

        /// <summary>
        /// 收盘价
        /// </summary>
        public Decimal ClosePrice { get { return GetValue(() => ClosePrice); } set { SetValue(() => ClosePrice, value); } }

        /// <summary>
        /// 总股本
        /// </summary>
        public Decimal TotalShares { get { return GetValue(() => TotalShares); } set { SetValue(() => TotalShares, value); } }

        /// <summary>
        ///市净率
        /// </summary>
        public Decimal DynPbRate { get { return GetValue(() => DynPbRate); } set { SetValue(() => DynPbRate, value); } }

        /// <summary>
        /// 总买量
        /// </summary>
        public Decimal TolBuyAmount { get { return GetValue(() => TolBuyAmount); } set { SetValue(() => TolBuyAmount, value); } }

        /// <summary>
        /// 总卖量
        /// </summary>
        public Decimal TolSellAmount { get { return GetValue(() => TolSellAmount); } set { SetValue(() => TolSellAmount, value); } }

        /// <summary>
        /// 下跌数
        /// </summary>
        public Decimal FallCount { get { return GetValue(() => FallCount); } set { SetValue(() => FallCount, value); } }

        /// <summary>
        /// 上涨数
        /// </summary>
        public Decimal RiseCount { get { return GetValue(() => RiseCount); } set { SetValue(() => RiseCount, value); } }

        /// <summary>
        /// 平盘数
        /// </summary>
        public Decimal FlatCount { get { return GetValue(() => FlatCount); } set { SetValue(() => FlatCount, value); } }

        /// <summary>
        /// 产品状态
        /// </summary>
        public TradeStatus tradeStatus { get { return GetValue(() => tradeStatus); } set { SetValue(() => tradeStatus, value); } }


        /// <summary>
        /// 买一
        /// </summary>
        public decimal BuyPic { get { return GetValue(() => BuyPic); } set { SetValue(() => BuyPic, value); } }

        /// <summary>
        /// 卖一
        /// </summary>
        public decimal SellPic { get { return GetValue(() => SellPic); } set { SetValue(() => SellPic, value); } }

        /// <summary>
        /// 买几
        /// </summary>
        public decimal BuyAmount { get { return GetValue(() => BuyAmount); } set { SetValue(() => BuyAmount, value); } }

        /// <summary>
        /// 卖几
        /// </summary>
        public decimal SellAmount { get { return GetValue(() => SellAmount); } set { SetValue(() => SellAmount, value); } }

        /// <summary>
        /// 买一价
        /// </summary>
        public decimal BuyOnePic { get { return GetValue(() => BuyOnePic); } set { SetValue(() => BuyOnePic, value); } }

        /// <summary>
        /// 买二价
        /// </summary>
        public decimal BuyTwoPic { get { return GetValue(() => BuyTwoPic); } set { SetValue(() => BuyTwoPic, value); } }

        /// <summary>
        /// 买三价
        /// </summary>
        public decimal BuyThreePic { get { return GetValue(() => BuyThreePic); } set { SetValue(() => BuyThreePic, value); } }

        /// <summary>
        /// 买四价
        /// </summary>
        public decimal BuyFourPic { get { return GetValue(() => BuyFourPic); } set { SetValue(() => BuyFourPic, value); } }

        /// <summary>
        /// 买五价
        /// </summary>
        public decimal BuyFivePic { get { return GetValue(() => BuyFivePic); } set { SetValue(() => BuyFivePic, value); } }

        /// <summary>
        /// 买一量
        /// </summary>
        public decimal BuyOneAmount { get { return GetValue(() => BuyOneAmount); } set { SetValue(() => BuyOneAmount, value); } }

        /// <summary>
        /// 买二量
        /// </summary>
        public decimal BuyTwoAmount { get { return GetValue(() => BuyTwoAmount); } set { SetValue(() => BuyTwoAmount, value); } }

        /// <summary>
        /// 买三量
        /// </summary>
        public decimal BuyThreeAmount { get { return GetValue(() => BuyThreeAmount); } set { SetValue(() => BuyThreeAmount, value); } }

        /// <summary>
        /// 买四量
        /// </summary>
        public decimal BuyFourAmount { get { return GetValue(() => BuyFourAmount); } set { SetValue(() => BuyFourAmount, value); } }

        /// <summary>
        /// 买五量
        /// </summary>
        public decimal BuyFiveAmount { get { return GetValue(() => BuyFiveAmount); } set { SetValue(() => BuyFiveAmount, value); } }

        /// <summary>
        /// 卖一价
        /// </summary>
        public decimal SellOnePic { get { return GetValue(() => SellOnePic); } set { SetValue(() => SellOnePic, value); } }

        /// <summary>
        /// 卖二价
        /// </summary>
        public decimal SellTwoPic { get { return GetValue(() => SellTwoPic); } set { SetValue(() => SellTwoPic, value); } }

        /// <summary>
        /// 卖三价
        /// </summary>
        public decimal SellThreePic { get { return GetValue(() => SellThreePic); } set { SetValue(() => SellThreePic, value); } }

        /// <summary>
        /// 卖四价
        /// </summary>
        public decimal SellFourPic { get { return GetValue(() => SellFourPic); } set { SetValue(() => SellFourPic, value); } }

        /// <summary>
        /// 卖五价
        /// </summary>
        public decimal SellFivePic { get { return GetValue(() => SellFivePic); } set { SetValue(() => SellFivePic, value); } }

        /// <summary>
        /// 卖一量
        /// </summary>
        public decimal SellOneAmount { get { return GetValue(() => SellOneAmount); } set { SetValue(() => SellOneAmount, value); } }

        /// <summary>
        /// 卖二量
        /// </summary>
        public decimal SellTwoAmount { get { return GetValue(() => SellTwoAmount); } set { SetValue(() => SellTwoAmount, value); } }

        /// <summary>
        /// 卖三量
        /// </summary>
        public decimal SellThreeAmount { get { return GetValue(() => SellThreeAmount); } set { SetValue(() => SellThreeAmount, value); } }

        /// <summary>
        /// 卖四量
        /// </summary>
        public decimal SellFourAmount { get { return GetValue(() => SellFourAmount); } set { SetValue(() => SellFourAmount, value); } }

        /// <summary>
        /// 卖五量
        /// </summary>
        public decimal SellFiveAmount { get { return GetValue(() => SellFiveAmount); } set { SetValue(() => SellFiveAmount, value); } }

        /// <summary>
        /// 行情变化的来源
        /// </summary>
        public StockChangSource StockChangFlag { get { return GetValue(() => StockChangFlag); } set { SetValue(() => StockChangFlag, value); } }

        /// <summary>
        /// 交收价格
        /// </summary>
        public decimal SalePrice { get { return GetValue(() => SalePrice); } set { SetValue(() => SalePrice, value); } }

        /// <summary>
        /// 交收地点
        /// </summary>
        public string DeliveryPlace { get { return GetValue(() => DeliveryPlace); } set { SetValue(() => DeliveryPlace, value); } }


        /// <summary>
        /// 最后交易日
        /// </summary>
        public string LastTransferDate { get { return GetValue(() => LastTransferDate); } set { SetValue(() => LastTransferDate, value); } }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string Brand { get { return GetValue(() => Brand); } set { SetValue(() => Brand, value); } }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal TotalAmount { get { return GetValue(() => TotalAmount); } set { SetValue(() => TotalAmount, value); } }

        /// <summary>
        ///单位
        /// </summary>
        public decimal PerLotShare { get { return GetValue(() => PerLotShare); } set { SetValue(() => PerLotShare, value); } }
    }
}
