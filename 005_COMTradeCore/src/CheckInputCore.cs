namespace COM.TradeCore
{
    /// <summary>
    /// Runs the field checks in a fixed order and moves focus to the first field that fails.
    /// </summary>
    public class CheckInputCore
    {
        public static bool CheckInput(ICheckInput checker, ISetTradeFocus focuser, ref string str)
        {
            if (!checker.CheckCode(ref str))
            {
                focuser.SetCodeFocus();
                return false;
            }
            if (!checker.CheckPrice(ref str))
            {
                focuser.SetPriceFocus();
                return false;
            }
            if (!checker.CheckAmount(ref str))
            {
                focuser.SetAmountFocus();
                return false;
            }
            // On success focus returns to the code box, ready for the next order.
            focuser.SetCodeFocus();
            return true;
        }
        /// <summary>
        /// The account check runs first; if it fails, focus goes to the account box.
        /// </summary>
        public static bool CheckXHTYInput(IXHTYCheckInput checker, IXHTYSetFocus focuser, ref string str)
        {
            if (checker.CheckTradeAccount(ref str))
            {
                if (CheckInputCore.CheckInput(checker, focuser, ref str))
                {
                    return true;
                }
                // A later field check that fails has already moved focus to its field.
                return false;
            }
            focuser.SetTradeAccountFocus();
            return false;
        }
    }
}
