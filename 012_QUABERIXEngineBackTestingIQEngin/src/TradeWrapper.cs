/*
 * Connects Python strategy code to a C# trade handler in a backtesting engine. SetTradeHandler
 * must be called first: it stores the handler that both query and order calls use, and moves this
 * wrapper's response-event subscriptions onto it. OnAccountQuery reads the handler's portfolio and
 * copies it into nested Python dictionaries keyed by account name and then by symbol.
 * OnSecurityEntrust goes the other way: it reads the attributes of a Python order object into a C#
 * Order and passes it to the handler.
 */
using Python.Runtime;
using System;
using QUABERIX.Engine.BackTesting.Common;

namespace QUABERIX.Engine.BackTesting.IQEngine
{
    /// <summary>
    /// Python calls its public methods. All state lives in the one handler reference, so the
    /// wrapper reflects whichever handler was set last.
    /// </summary>
    public class TradeWrapper
    {
        /// <summary>
        /// Stays null until SetTradeHandler runs. Both OnAccountQuery and OnSecurityEntrust
        /// dereference it without a check, so calling either one earlier throws a
        /// NullReferenceException.
        /// </summary>
        private BaseTradeHandler _tradeHandler;

        public void SetTradeHandler(BaseTradeHandler tradeHandler)
        {
            if (_tradeHandler != null)
            {
                _tradeHandler.EntrustResponse -= TradeHandler_EntrustResponse;
                _tradeHandler.BusinessResponse -= TradeHandler_BusinessResponse;
            }

            _tradeHandler = tradeHandler;

            _tradeHandler.EntrustResponse += TradeHandler_EntrustResponse;
            _tradeHandler.BusinessResponse += TradeHandler_BusinessResponse;
        }

        private void TradeHandler_BusinessResponse(object sender, TradeEventArgs e)
        {
        }

        private void TradeHandler_EntrustResponse(object sender, TradeEventArgs e)
        {
        }

        /// <summary>
        /// Builds account name -&gt; {total_cash, frozen_cash, transaction_cost, positions}, where
        /// positions maps symbol -&gt; per-type fields, and returns it. The event argument is not
        /// read. A call from Python comes without the GIL, so it is taken here.
        /// </summary>
        public PyDict OnAccountQuery(dynamic @event)
        {
            // The using declaration keeps the GIL until the method returns. That covers every
            // PyDict and PyFloat created below and the building of the returned dictionary.
            using var gil = Py.GIL();
            var portfolio = _tradeHandler.GetPortfolio();
            var objPortfolio = new PyDict();

            // An account with no positions still gets all four keys, with an empty positions dict.
            // If two accounts share a name, the later one replaces the earlier entry.
            foreach (var account in portfolio.Accounts)
            {
                // Each later line reaches back into this dict through repeated Python item lookups
                // such as objPortfolio[name]["positions"][symbol]. Each level must exist before a
                // key is written beneath it, which is why the empty dicts are created first.
                objPortfolio[account.AccountName] = new PyDict();
                objPortfolio[account.AccountName]["total_cash"] = new PyFloat(account.TotalCash);
                objPortfolio[account.AccountName]["frozen_cash"] = new PyFloat(account.FrozenCash);
                objPortfolio[account.AccountName]["transaction_cost"] = new PyFloat(account.TransactionCost);
                objPortfolio[account.AccountName]["positions"] = new PyDict();

                foreach (var position in account.Positions)
                {
                    // The symbol entry is created before the type checks. A position that is not a
                    // stock, future or option position therefore appears as an empty dict. A
                    // symbol repeated within one account keeps only the fields of its last
                    // position.
                    objPortfolio[account.AccountName]["positions"][position.Symbol] = new PyDict();

                    // Stock positions carry a single amount and average price. Futures and options
                    // are split into buy and sell sides.
                    if (position is StockPosition)
                    {
                        var sp = position as StockPosition;
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["amount"] = new PyFloat(sp.Amount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["avg_price"] = new PyFloat(sp.AvgPrice);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["today_amount"]
                            = new PyFloat(sp.TodayAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["froze_amount"] = new PyFloat(sp.FrozenAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["transaction_cost"]
                            = new PyFloat(sp.TransactionCost);
                    }
                    else if (position is FuturePosition)
                    {
                        var fp = position as FuturePosition;
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["today_buy_amount"]
                            = new PyFloat(fp.TodayBuyAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["today_sell_amount"]
                            = new PyFloat(fp.TodaySellAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["old_buy_amount"]
                            = new PyFloat(fp.OldBuyAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["old_sell_amount"]
                            = new PyFloat(fp.OldSellAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_transaction_cost"]
                            = new PyFloat(fp.BuyTransactionCost);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_transaction_cost"]
                            = new PyFloat(fp.sellTransactionCost);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_realized_pnl"]
                            = new PyFloat(fp.BuyRealizedPnl);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_realized_pnl"]
                            = new PyFloat(fp.SellRealizedPnl);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_avg_price"]
                            = new PyFloat(fp.BuyAvgPrice);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_avg_price"]
                            = new PyFloat(fp.SellAvgPrice);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["hold_margin"]
                            = new PyFloat(fp.HoldMargin);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_froze_amount"]
                            = new PyFloat(fp.BuyFrozeAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_froze_amount"]
                            = new PyFloat(fp.SellFrozeAmount);
                        // PositionType is passed through PyFloat like every other field, so Python
                        // receives it as a float. For example, a value of 1 arrives as 1.0.
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["position_type"]
                            = new PyFloat(fp.PositionType);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["last_price"]
                            = new PyFloat(fp.LastPrice);
                    }
                    else if (position is OptionPosition)
                    {
                        var op = position as OptionPosition;
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_amount"]
                            = new PyFloat(op.BuyAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_amount"]
                            = new PyFloat(op.SellAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["hold_margin"]
                            = new PyFloat(op.HoldMargin);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["hold_premium"]
                             = new PyFloat(op.HoldPremium);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_froze_amount"]
                            = new PyFloat(op.BuyFrozeAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_froze_amount"]
                            = new PyFloat(op.SellFrozeAmount);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_transaction_cost"]
                            = new PyFloat(op.BuyTransactionCost);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_transaction_cost"]
                            = new PyFloat(op.SellTransactionCost);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_realized_pnl"]
                            = new PyFloat(op.BuyRealizedPnl);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_realized_pnl"]
                            = new PyFloat(op.SellRealizedPnl);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["buy_avg_price"]
                            = new PyFloat(op.BuyAvgPrice);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["sell_avg_price"]
                            = new PyFloat(op.SellAvgPrice);
                        // Same conversion as the futures branch: the option's PositionType reaches
                        // Python as a float.
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["position_type"]
                            = new PyFloat(op.PositionType);
                        objPortfolio[account.AccountName]["positions"][position.Symbol]["last_price"]
                            = new PyFloat(op.LastPrice);
                    }
                }
            }
            return objPortfolio;
        }

        /// <summary>
        /// The event must expose an order attribute carrying every field read below. Each value is
        /// fetched through dynamic binding and converted to the matching Order property type at
        /// runtime.
        /// </summary>
        public void OnSecurityEntrust(dynamic @event)
        {
            // All attributes are read inside one object initializer. If any attribute is missing
            // or cannot be converted, the exception is raised before SubmitOrder, so no partly
            // filled order reaches the handler.
            var order = new Order()
            {
                OrderId = @event.order.order_id,
                EntrustNo = @event.order.entrust_no,
                CalendarDt = @event.order.calendar_dt,
                TradingDt = @event.order.trading_dt,
                Amount = @event.order.amount,
                Asset = @event.order.asset,
                EntrustDirection = @event.order.entrust_direction,
                FuturesDirection = @event.order.futures_direction,
                Message = @event.order.message,
                FilledAmount = @event.order.filled_amount,
                Status = @event.order.status,
                FrozenPrice = @event.order.frozen_price,
                Type = @event.order.type,
                AvgPrice = @event.order.avg_price,
                TransactionCost = @event.order.transaction_cost,
                HedgeType = @event.order.hedge_type,
                OrderProperty = @event.order.order_property,
            };

            // The order goes to whichever handler was set last through SetTradeHandler.
            _tradeHandler.SubmitOrder(order);
        }
    }
}
