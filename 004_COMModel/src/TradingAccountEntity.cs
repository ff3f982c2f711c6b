namespace COM.Model
{
    /// <summary>
    /// A class representing a trading account entity.
    /// </summary>
    public class TradingAccountEntity
    {
        /// <summary>
        /// Gets or sets the market id.
        /// </summary>
        /// <value>The market id.</value>
        public string MarketId
        {
            // Market identifier of the account, as a string.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string UserId
        {
            // Identifier of the user who owns the account.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade account.
        /// </summary>
        /// <value>The trade account.</value>
        public string TradeAccount
        {
            // Trading account number. It is the value passed as trade_account in bill requests.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public string AccountName
        {
            // Account holder's display name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the account property.
        /// </summary>
        /// <value>The account property.</value>
        public string AccountProperty
        {
            // Account property code, kept as the raw string.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the settlement account.
        /// </summary>
        /// <value>The settlement account.</value>
        public string SettlementAccount
        {
            // Settlement account linked to this trading account.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default account flag t.
        /// </summary>
        /// <value>The default account flag t.</value>
        public string DefaultAccountFlagT
        {
            // Flag marking the default account, kept as the raw string rather than a bool.
            get;
            set;
        }
    }
}
