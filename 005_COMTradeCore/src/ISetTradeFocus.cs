/*
 * Moves input focus to the code, amount or price field.
 */
namespace COM.TradeCore
{
    public interface ISetTradeFocus
    {
        void SetCodeFocus();
        void SetAmountFocus();
        void SetPriceFocus();
    }
}
