using COM.Model;

namespace Eirt.SpotStop.LocalService
{
    /// <summary>
    /// Whether orders may be sent: a user is logged in to the trading server.
    /// </summary>
    public static class BaseService
    {
        public static bool IsCanOper
        {
            get { return !string.IsNullOrEmpty(GlobalData.UserId); }
        }
    }
}
