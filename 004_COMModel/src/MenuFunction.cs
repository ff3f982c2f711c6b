/*
 * Holds one static string per trading or query function, shared across the whole process.
 */
using System.Windows.Resources;
namespace COM.Model
{
    public class MenuFunction
    {
        /// <summary>
        /// Each field is a mutable public static that starts as an empty string, so a reader sees
        /// whatever value was assigned last, or empty if none was.
        /// </summary>
        public static string buyEntrust = "";
		public static string sellEntrust = "";
		public static string buyAndSellEntrust = "";
		public static string preBuyEntrust = "";
		public static string preSellEntrust = "";
		public static string killOrderEntrust = "";
		public static string apply = "";
		public static string matchInfo = "";
		public static string luckInfo = "";
		public static string applyInfo = "";
		public static string applyHistory = "";
		public static string deliver = "";
		public static string assetAndHold = "";
		public static string todayOrder = "";
		public static string todayDeal = "";
		public static string historyOrder = "";
		public static string historyDeal = ""; 
        public static string tradeBalance = "";
		public static string tradeIn = "";
        public static string tradeOut = "";
        public static string tradeQuery = "";
		public static string changePwd = "";

        public static void InitMemu()
        {
        }
    }
}
