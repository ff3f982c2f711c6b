/*
 * Drives order submission over ISendEntrust: optional input checks, an optional Yes/No
 * confirmation on the calling thread, then the send and its follow-ups on a thread-pool task. The
 * three-interface overload checks account, code, price and amount first, and shows the failure
 * text instead of sending. The single-interface overload skips the checks. CheckMultyEntrust and
 * SendMultyEntrust split checking from sending for repeated orders.
 */
using System.Windows;
using System.Threading.Tasks;


namespace COM.TradeCore
{
    public class SingleTradeCore
    {
        /// <summary>
        /// 发送单個委托
        /// </summary>
        public static void SendSingleEntrust(IXHTYCheckInput checker, IXHTYSetFocus focusSetter, ISendEntrust sender)
        {
            string str = string.Empty;
            if (CheckInputCore.CheckXHTYInput(checker, focusSetter, ref str))
            {
                if (sender.IsShowMsg())
                {
                    // Any answer other than Yes cancels before anything is sent.
                    if (MsgHelper.ShowMsg(sender.GetMsg(), null) != MessageBoxResult.Yes)
                        return;
                }
                // From here on, the send, refresh, clear and focus calls run off the UI thread,
                // and only MsgHelper.ShowMsg marshals back. str now receives the send result and
                // is always appended as a second line, even when empty.
                Task.Factory.StartNew(() =>
                {
                    sender.SendEntrust(out str);
                    if (sender.IsShowResult())
                    {
                        string result = sender.GetResultStr();
                        MsgHelper.ShowMsg(string.Format("{0}\r\n{1}", result, str));
                    }
                    if (sender.IsRefresh())
                        sender.RefreshCurrent();
                    if (sender.IsClearData())
                        sender.ClearData();
                    focusSetter.SetPriceFocus();
                });
            }
            else
            {
                // str holds the failing check's message, and focus has already moved to that
                // field.
                MsgHelper.ShowMsg(str);
            }
        }
        /// <summary>
        /// 发送单個委托
        /// </summary>
        public static void SendSingleEntrust(ISendEntrust sender)
        {
            if (sender.IsShowMsg())
            {
                if (MsgHelper.ShowMsg(sender.GetMsg(), null) != MessageBoxResult.Yes)
                    return;
            }
            Task.Factory.StartNew(() =>
            {
                string result = string.Empty;
                sender.SendEntrust(out result);
                if (sender.IsShowResult())
                {
                    string msgstr = sender.GetResultStr();
                    string str;
                    // An empty send result shows the result text alone. Otherwise the two become
                    // separate lines: "OK" and "No. 7" give "OK\r\nNo. 7".
                    if (result == string.Empty)
                    {
                        str = msgstr;
                    }
                    else
                    {
                        str = string.Format("{0}\r\n{1}", msgstr, result);
                    }
                    MsgHelper.ShowMsg(str);
                }
                // Clearing runs before refreshing here, the reverse of the checked overload.
                if (sender.IsClearData())
                    sender.ClearData();
                if (sender.IsRefresh())
                    sender.RefreshCurrent();
            });
        }

        /// <summary>
        /// 发送单个委托
        /// </summary>
        public static void SendSingleEntrust(AsyncXHTYEntrustViewModel vm)
        {
            SingleTradeCore.SendSingleEntrust(vm, vm, vm);
        }

        /// <summary>
        /// 检查多次单委托
        /// </summary>
        public static bool CheckMultyEntrust(IXHTYCheckInput checker, IXHTYSetFocus focusSetter, ISendEntrust sender)
        {
            string str = string.Empty;
            // Skips the account check and sends nothing. True means the fields passed and the user
            // said Yes, or no confirmation is configured.
            if (CheckInputCore.CheckInput(checker, focusSetter, ref str))
            {
                if (sender.IsShowMsg())
                {
                    if (MsgHelper.ShowMsg(sender.GetMsg(), null) == MessageBoxResult.Yes)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            else
            {
                MsgHelper.ShowMsg(str);
                return false;
            }
        }

        /// <summary>
        /// 发送多次单个委托
        /// </summary>
        public static Task SendMultyEntrust(ISendEntrust sender)
        {
            // There is no confirmation or result display, and the send result text is dropped. The
            // returned task lets the caller wait for each send.
            return Task.Factory.StartNew(() =>
            {
                string str;
                sender.SendEntrust(out str);
            });
        }
    }
}
