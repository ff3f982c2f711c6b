/*
 * Pairs a function name with the name of its shortcut key, both stored through the ViewModelBase
 * GetValue and SetValue helpers, each passed a lambda naming the property.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    /// <summary>
    /// 快捷键模型
    /// </summary>
    public class ShortcutKeySet : ViewModelBase
    {
        /// <summary>
        /// 菜单名称
        /// </summary>
        public string FuncName
        {
            get { return GetValue(() => FuncName); }
            set { SetValue(() => FuncName, value); }
        }
        /// <summary>
        /// 菜单快捷键名称
        /// </summary>
        public string ShortcutKeyName
        {
            get { return GetValue(() => ShortcutKeyName); }
            set { SetValue(() => ShortcutKeyName, value); }
        }
    }
}
