using System;

namespace QUABERIX.Engine.BackTesting.Common
{
    /// <summary>
    /// The trading side an engine hands a strategy's orders to and reads the account state from;
    /// it reports accepted orders and fills through its events.
    /// </summary>
    public abstract class BaseTradeHandler
    {
        public event EventHandler<TradeEventArgs> EntrustResponse;
        public event EventHandler<TradeEventArgs> BusinessResponse;

        public abstract Portfolio GetPortfolio();

        public abstract void SubmitOrder(Order order);
    }

    public class TradeEventArgs : EventArgs
    {
    }
}
