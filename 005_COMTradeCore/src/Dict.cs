using COM.XmlOperate;

namespace COM.TradeCore
{
    /// <summary>
    /// Switches kept in the trade key/value file, under a settings name.
    /// </summary>
    public static class Dict
    {
        public enum Key
        {
            ctrlseat
        }

        public static bool Exist(string name, Key key)
        {
            return TradeKeyValues.GetDictionValue(name, key.ToString()) != string.Empty;
        }
    }
}
