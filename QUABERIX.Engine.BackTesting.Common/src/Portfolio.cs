/*
 * Plain data classes with no logic of their own, describing a back test account snapshot and
 * orders. A Portfolio holds accounts, each with cash figures and a list of positions, and an Order
 * describes one order passed to a trade handler. Position carries only Symbol, so code reading
 * Account.Positions must check for StockPosition, FuturePosition or OptionPosition to reach
 * amounts and prices.
 */
using System;
using System.Collections.Generic;

namespace QUABERIX.Engine.BackTesting.Common
{
    public class Portfolio
    {
        /// <summary>
        /// Starts as an empty list, so accounts can be added to a new Portfolio at once; the setter
        /// can still replace it, null included.
        /// </summary>
        public List<Account> Accounts { get; set; } = new List<Account>();
    }

    public class Account
    {
        public string AccountName { get; set; }
        public double TotalCash { get; set; }
        public double FrozenCash { get; set; }
        public double TransactionCost { get; set; }
        /// <summary>
        /// Holds any mix of the three position kinds, typed as their base class.
        /// </summary>
        public List<Position> Positions { get; set; } = new List<Position>();
    }

    public class Position
    {
        public string Symbol { get; set; }
    }

    public class StockPosition : Position
    {
        public double Amount { get; set; }
        public double AvgPrice { get; set; }
        public double TodayAmount { get; set; }
        public double FrozenAmount { get; set; }
        public double TransactionCost { get; set; }
    }

    /// <summary>
    /// Keeps the buy and sell sides apart, each with its own cost, realized profit, average price
    /// and frozen amount, and splits held amounts into today's and older ones.
    /// </summary>
    public class FuturePosition : Position
    {
        public double TodayBuyAmount { get; set; }
        public double TodaySellAmount { get; set; }
        public double OldBuyAmount { get; set; }
        public double OldSellAmount { get; set; }
        public double BuyTransactionCost { get; set; }
        public double sellTransactionCost { get; set; }
        public double BuyRealizedPnl { get; set; }
        public double SellRealizedPnl { get; set; }
        public double BuyAvgPrice { get; set; }
        public double SellAvgPrice { get; set; }
        public double HoldMargin { get; set; }
        public double BuyFrozeAmount { get; set; }
        public double SellFrozeAmount { get; set; }
        public int PositionType { get; set; }
        public double LastPrice { get; set; }
    }

    /// <summary>
    /// Keeps buy and sell sides apart like FuturePosition, but without the split into today's and
    /// older amounts.
    /// </summary>
    public class OptionPosition : Position
    {
        public double BuyAmount { get; set; }
        public double SellAmount { get; set; }
        public double HoldMargin { get; set; }
        public double HoldPremium { get; set; }
        public double BuyFrozeAmount { get; set; }
        public double SellFrozeAmount { get; set; }
        public double BuyTransactionCost { get; set; }
        public double SellTransactionCost { get; set; }
        public double BuyRealizedPnl { get; set; }
        public double SellRealizedPnl { get; set; }
        public double BuyAvgPrice { get; set; }
        public double SellAvgPrice { get; set; }
        public int PositionType { get; set; }
        public double LastPrice { get; set; }
    }

    public class Order
    {
        public string OrderId { get; set; }
        public string EntrustNo { get; set; }
        public DateTime CalendarDt { get; set; }
        public DateTime TradingDt { get; set; }
        /// <summary>
        /// Amount and FilledAmount are doubles, like the position amounts, so fractional quantities
        /// can be held.
        /// </summary>
        public double Amount { get; set; }
        public string Asset { get; set; }
        public string EntrustDirection { get; set; }
        public string FuturesDirection { get; set; }
        public string Message { get; set; }
        public double FilledAmount { get; set; }
        public string Status { get; set; }
        public double FrozenPrice { get; set; }
        public string Type { get; set; }
        public double AvgPrice { get; set; }
        public double TransactionCost { get; set; }
        public string HedgeType { get; set; }
        public string OrderProperty { get; set; }
    }
}
