using System.Windows;

namespace TORREBEX.WPF.Controls
{
    /// <summary>
    /// The client's message box: the overloads its callers use, shown through the WPF message box.
    /// </summary>
    public static class HsMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text)
        {
            return Show(owner, text, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button)
        {
            return Show(owner, text, caption, button, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            if (owner == null)
                return MessageBox.Show(text, caption, button, icon, defaultResult);
            return MessageBox.Show(owner, text, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return Show(Application.Current == null ? null : Application.Current.MainWindow, text, caption, button);
        }

        /// <summary>
        /// With topMost the box stays above every window instead of being owned by the main window.
        /// </summary>
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool topMost)
        {
            if (topMost)
                return MessageBox.Show(text, caption, button, icon, defaultResult, MessageBoxOptions.DefaultDesktopOnly);
            return Show(Application.Current == null ? null : Application.Current.MainWindow, text, caption, button, icon, defaultResult);
        }
    }
}
