namespace COM.Model
{
    /// <summary>
    /// A class representing a trading bill list parameter.
    /// </summary>
    public class TradingBillListParam
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        public string sessionId
        {
            // Session identifier for the bill list request.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the market id.
        /// </summary>
        /// <value>The market id.</value>
        public string market_id
        {
            // Market to filter on. The snake_case names match the request fields.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string user_id
        {
            // User whose bills are requested.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade user id.
        /// </summary>
        /// <value>The trade user id.</value>
        public string trade_user_id
        {
            // Trade user whose bills are requested.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade account.
        /// </summary>
        /// <value>The trade account.</value>
        public string trade_account
        {
            // Trading account whose bills are requested.
            get;
            set;
        }
    }
}
