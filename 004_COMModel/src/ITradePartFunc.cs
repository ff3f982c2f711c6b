/*
 * Contract that lets other code lock, unlock and refresh a trade view, and update its lock notice.
 */
namespace COM.Model
{
    public interface ITradePartFunc
    {
        //锁定
        void Lock(string msg);

        //刷新当前的界面
        void RefreshCur();

        //解锁
        void UnLockTrade();

        //锁定功能与T2未登录同步提醒
        void RefrshLockInfo(int type);
    }
}
