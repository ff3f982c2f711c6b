namespace COM.Model
{
    /// <summary>
    /// A class representing a trading bill confirmed parameter.
    /// </summary>
    public class TradingBillConfirmedParam
    { 
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        public string sessionId
        {
            // Session identifier for the confirmation request.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade account.
        /// </summary>
        /// <value>The trade account.</value>
        public string trade_account
        {
            // Trading account whose bill is being confirmed.
            get;
            set;
        }
    }
}
