/*
 * Supplies a HangEntrustViewModel subclass whose overrides answer the base class's validation,
 * send, confirmation and page calls. Each check and the send return true, the message and send
 * text are null, and the page and code-change overrides run no code, so Direction keeps the base
 * value.
 */
using COM.Model;
using COM.TradeCore;
using System;
using System.Windows;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 提取买入
    /// </summary>
    internal class PickBuyViewModel : HangEntrustViewModel
    {
        private object strInfo = null;
        private object entrustNo = null;
        private object tradeAccount = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PickBuyViewModel()
        {
        }

        /// <summary>
        /// 检查数量
        /// </summary>
        /// <returns></returns>
        public override bool CheckAmount(ref string result)
        {
            // Accepts any amount; result is a ref and is left as the caller passed it.
            return true;
        }

        /// <summary>
        /// 检查价格
        /// </summary>
        /// <returns></returns>
        public override bool CheckPrice(ref string result)
        {
            // Price is accepted the same way, with result untouched.
            return true;
        }

        public bool CheckMinAmount()
        {
            return true;
        }

        /// <summary>
        /// 提取
        /// </summary>
        /// <param name="result"></param>
        public override bool SendEntrust(out string result)
        {
            // The out text is null on success, so callers reading result must handle null.
            result = null;
            return true;
        }

        #region 方法

        /// <summary>
        /// 获取确认信息内容
        /// </summary>
        public override string GetMsg()
        {
            // Returns null as the confirmation text, so code building a prompt from it must allow
            // for null.
            return null;
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        public override void LoadPage()
        {
        }

        /// <summary>
        /// 卸载页面
        /// </summary>
        public override void UnLoadPage()
        {
        }


        /// <summary>
        /// 刷新
        /// </summary>
        public override void RefreshCurrent()
        {
        }

        /// <summary>
        /// 品种代码改变事件
        /// </summary>
        /// <param name="code"></param>
        protected override void OnStockCodeChange(string code)
        {
        }

        protected void MsgHandle(Stock value, EventArgs args)
        {
        }

        #endregion

    }
}
