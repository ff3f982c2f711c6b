/*
 * Plugin contract: report its ID, and read or set its TrendState.
 */
namespace COM.Layout
{
    public interface ITradePlugin
    {
        LayoutOperation.TrendState GetTradeState();
        void SetTradeState(LayoutOperation.TrendState state);

        int GetPluginID();
      
    }
}
