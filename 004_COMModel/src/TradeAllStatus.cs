namespace COM.Model
{
    /// <summary>
    /// 全局的一些状态和枚举的定义
    /// </summary>
    public class TradeAllStatus
    {
        /// <summary>
        /// 交易密码锁类型
        /// </summary>
        public enum LockStatus
        {
            /// <summary>
            /// 默认是正常的
            /// </summary>
            UnLock,

            /// <summary>
            /// 撤指令
            /// </summary>
            Cancel,

            /// <summary>
            /// 离开页面
            /// </summary>
            Quit
        }
    }
}
