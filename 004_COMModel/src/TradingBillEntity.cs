namespace COM.Model
{
    /// <summary>
    /// A class representing a trading bill entity.
    /// </summary>
    public class TradingBillEntity
    {
        /// <summary>
        /// Gets or sets the market id.
        /// </summary>
        /// <value>The market id.</value>
        public string MarketId
        {
            // Market identifier of the bill.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public string UserId
        {
            // Identifier of the user who owns the bill.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade user id.
        /// </summary>
        /// <value>The trade user id.</value>
        public string TradeUserId
        {
            // Trade user identifier, as distinct from UserId.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade user account.
        /// </summary>
        /// <value>The trade user account.</value>
        public string TradeUserAccount
        {
            // Trading account the bill belongs to.
            get;
            set;        
        }

        /// <summary>
        /// Gets or sets the content HTML.
        /// </summary>
        /// <value>The content HTML.</value>
        public string ContentHtml
        {
            // Bill body as HTML text.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the trade date.
        /// </summary>
        /// <value>The trade date.</value>
        public string TradeDate
        {
            // Trade date, kept as a string in whatever format the source supplies.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the settlement account.
        /// </summary>
        /// <value>The settlement account.</value>
        public string SettlementAccount
        {
            // Settlement account for the bill.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        public string Operator
        {
            // Operator recorded on the bill.
            get;
            set;
        }

        /// <summary>
        /// Modification time, kept as a string. Anything that maps fields by name relies on the
        /// spelling GmtModefy.
        /// </summary>
        public string GmtModefy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the gmt create.
        /// </summary>
        /// <value>The gmt create.</value>
        public string GmtCreate
        {
            // Creation time, kept as a string.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the HTML flag.
        /// </summary>
        /// <value>The HTML flag.</value>
        public string HtmlFlag
        {
            // Flag about the HTML content, kept as the raw string.
            get;
            set;
        }
    }
}
