using System.Windows;

namespace COM.Model.CusMsgBox
{
    /// <summary>
    /// Message box of the order lists: a question (text ending in "?") asks Yes/No, anything else only informs.
    /// </summary>
    public static class MyMsgBox
    {
        public static MessageBoxResult Show(string msg)
        {
            return Show(msg, EirtConfig.MsgInfo, MessageBoxImage.None, MessageBoxResult.Yes);
        }

        public static MessageBoxResult Show(string msg, string caption, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            MessageBoxButton button = msg.EndsWith("?") ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            Window owner = Application.Current == null ? null : Application.Current.MainWindow;
            return owner == null ? MessageBox.Show(msg, caption, button, image, defaultResult) : MessageBox.Show(owner, msg, caption, button, image, defaultResult);
        }
    }
}
