/*
 * Keeps process-wide lock and busy state for trading panels in static fields, along with a
 * registry of named ITradePartFunc panels. LockAllTrade and UnLockAllTrade set the shared lock
 * flag and then forward to every registered panel. Add2LockerManager brings a newly added panel
 * into the current lock state. IsBusy notifies OnBusyChanged subscribers only when its value
 * actually changes.
 */
using System;
using System.Collections.Generic;

namespace COM.Model
{
    public class LoadingHelper
    {
        //目前可维持锁定，解锁是一致的，如有差异化，需另行进行切换或做拆分
        public enum NetConnectStat
        {
            NetDisconnect,
            NetConnect
        }

        private static event Action<bool> onBusyChanged; 

        public static List<Tuple<string, ITradePartFunc>> LstTradeUC =new List<Tuple<string, ITradePartFunc>>();

        private static bool isWndLock = false;

        private static bool isLock = false;

        private static bool isBusy = false;

        public static bool IsWndLock
        {
            set
            {
                if (isWndLock == value)
                {
                    return;
                }
                isWndLock = value;
            }
            get { return isWndLock; }
        }

        public static bool IsLock
        {
            get { return isLock; }
        }

        public static bool IsBusy
        {
            get { return isBusy; }
            set
            {
                if (isBusy == value)
                {
                    return;
                }
                isBusy = value;

                // Setting IsBusy to true twice raises the event once, and with no subscribers the
                // change is stored silently.
                if(onBusyChanged!=null)
                    onBusyChanged(value);
            }
        }

        public static event Action<bool> OnBusyChanged
        {
            add { onBusyChanged += value; }
            remove { onBusyChanged -= value; }
        }


        public static void Add2LockerManager(Tuple<string, ITradePartFunc> locker)
        {
            LstTradeUC.Add(locker);
            if (isLock)
            {
                // A panel added while locked is locked with an empty message, because the message
                // passed to LockAllTrade is not kept.
                locker.Item2.Lock("");
            }
        }



        public static void LockAllTrade(string msg)
        {
            isLock = true;

            foreach (var item in LstTradeUC)
            {
                item.Item2.Lock(msg);
            }
        }


        public static void RefrshLockInfo(int type)
        {
            foreach (var item in LstTradeUC)
            {
                item.Item2.RefrshLockInfo(type);
            }
        }

        public static void UnLockAllTrade()
        {
            isLock = false;

            foreach (var item in LstTradeUC)
            {
                item.Item2.UnLockTrade();
            }
        }
    }
}
