namespace COM.Model
{
    /// <summary>
    /// A class representing a trading account list paramter.
    /// </summary>
    public class TradingAccountListParam
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        public string sessionId
        {
            // Session identifier for the request. The lower-case member names here match the
            // request field names.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade user id.
        /// </summary>
        /// <value>The trade user id.</value>
        public string trade_user_id
        {
            // Trade user whose accounts are listed.
            get;
            set;
        }
    }
}
