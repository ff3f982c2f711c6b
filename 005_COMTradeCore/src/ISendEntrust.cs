namespace COM.TradeCore
{
    /// <summary>
    /// 调用该接口可实现委托流程统一化
    /// </summary>
    public interface ISendEntrust
    {
        /// <summary>
        /// 判断发送委托信息是否显示
        /// </summary>
        bool IsShowMsg();
        /// <summary>
        /// 获取发送委托信息
        /// </summary>
        string GetMsg();
        /// <summary>
        /// 发送委托数据
        /// </summary>
        bool SendEntrust(out string result);
        /// <summary>
        /// 设置发送委托期间是否繁忙
        /// </summary>
        /// <param name="isBusy"></param>
        void SetBusy(bool isBusy);
        /// <summary>
        /// 判断是否要展示
        /// </summary>
        bool IsShowResult();

        /// <summary>
        /// Text shown above the send message in the result box.
        /// </summary>
        string GetResultStr();
        /// <summary>
        /// 判断是否清除数据
        /// </summary>
        bool IsClearData();
        /// <summary>
        /// 清除数据
        /// </summary>
        void ClearData();
        /// <summary>
        /// 判断委托成功之后是否刷新委托数据
        /// </summary>
        bool IsRefresh();
        /// <summary>
        /// 刷新委托数据
        /// </summary>
        void RefreshCurrent();
    }
}
