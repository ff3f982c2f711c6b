using System.Collections.Generic;
using COM.Model;

namespace DB.Database
{
    /// <summary>
    /// The client's shared lists: every goods loaded from the code tables, the goods shown in the
    /// quote views and the main menu now open.
    /// </summary>
    public static class Database
    {
        public static List<Stock> AllStockList { get; set; }

        public static Stock QuoteStock { get; set; }

        public static int CurMainMenuID { get; set; }
    }
}
