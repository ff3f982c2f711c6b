/*
 * Code, price and amount checks, which CheckInputCore runs in that order.
 */
using COM.Model;

namespace COM.TradeCore
{
    public interface ICheckInput
    {
        bool CheckCode(ref string result);
        bool CheckPrice(ref string result);
        bool CheckAmount(ref string result);
    }
}
