/*
 * Shows message boxes over the application's main window.
 */
using System.Windows;
using TORREBEX.WPF.Controls;
using COM.Model;
using System.Threading;

namespace COM.TradeCore
{
    /// <summary>
    /// 消息帮助类
    /// </summary>
    public class MsgHelper
    {
        public static void ShowMsg(string msg)
        {
            // Off the UI thread, the call re-runs itself through Dispatcher.Invoke, which blocks
            // until the box closes, so background send tasks can report their results.
            if (Thread.CurrentThread ==
                Application.Current.Dispatcher.Thread)
                HsMessageBox.Show(Application.Current.MainWindow, msg, EirtConfig.MsgInfo, MessageBoxButton.OK);
            else
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    ShowMsg(msg);
                }));
        }

        /// <summary>
        /// There is no thread switch here, so callers must be on the UI thread. The flag argument
        /// only picks this Yes/No overload, which defaults to Yes.
        /// </summary>
        public static MessageBoxResult ShowMsg(string msg, object flag)
        {
            return HsMessageBox.Show(Application.Current.MainWindow, msg,
                EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes);
        }
    }
}
