namespace COM.Model
{ 
    /// <summary>
    /// A class representing a template entity.
    /// </summary>
    public class TempLateEntity
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            // Numeric key of the template. It defaults to zero until it is set.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the template.
        /// </summary>
        /// <value>The name of the template.</value>
        public string TemplateName
        {
            // Display name of the template. It may be null when the object is built without it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the market no.
        /// </summary>
        /// <value>The market no.</value>
        public string MarketNo
        {
            // Market number, kept as a string, so any leading characters are preserved exactly.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the market.
        /// </summary>
        /// <value>The name of the market.</value>
        public string MarketName
        {
            // Market name, shown alongside MarketNo.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sys include.
        /// </summary>
        /// <value>The sys include.</value>
        public string SysInclude
        {
            // Kept as a string. Nothing in this class checks or converts its value.
            get;
            set;
        }
    }
}
