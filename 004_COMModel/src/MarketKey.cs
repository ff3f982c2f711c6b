using System.Windows.Input;

namespace COM.Model
{
    /// <summary>
    /// Pairs a pressed key with plugin and panel names and keeps the raw WPF KeyEventArgs.
    /// </summary>
    public class MarketKey
    {
      /// <summary>
      /// 按键
      /// </summary>
        public Key curKey { get; set; }

        /// <summary>
        /// 插件
        /// </summary>
        public string pluginName { get; set; }

         /// <summary>
        /// 面板名
        /// </summary>
        public string panelName { get; set; }

         /// <summary>
        /// 按键事件
        /// </summary>
        public KeyEventArgs keyEvent { get; set; }
    }
}
