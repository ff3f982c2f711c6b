/*
 * Supplies the sell-side counterpart of PickBuyViewModel on HangEntrustViewModel, differing only
 * in setting Direction to true and in passing stock-code changes on to the base class. Its checks
 * and send all report success, its confirmation text is null, and its page lifecycle overrides run
 * no code.
 */
using COM.Model;
using COM.TradeCore;
using System;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 提取卖出
    /// </summary>
    internal class PickSellViewModel : HangEntrustViewModel
    {
        private object strInfo = null;
        private object entrustNo = null;
        private object tradeAccount = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PickSellViewModel()
        {
            // Direction is set before any base handler can run, and setting it true is what sets
            // this class apart from PickBuyViewModel, which leaves it unset.
            Direction = true;
        }

        /// <summary>
        /// 检查数量
        /// </summary>
        /// <returns></returns>
        public override bool CheckAmount(ref string result)
        {
            // Accepts any amount; result is a ref and stays as passed in.
            return true;
        }

        public bool CheckMinAmount()
        {
            return true;
        }

        /// <summary>
        /// 检查价格
        /// </summary>
        /// <returns></returns>
        public override bool CheckPrice(ref string result)
        {
            return true;
        }

        /// <summary>
        /// 提取
        /// </summary>
        /// <param name="result"></param>
        public override bool SendEntrust(out string result)
        {
            // Success comes with a null out text, so callers must not assume a message.
            result = null;
            return true;
        }

        #region 方法

        /// <summary>
        /// 获取确认信息内容
        /// </summary>
        public override string GetMsg()
        {
            // Null confirmation text; callers showing it must allow for null.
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
            // Forwards to the base handler, so any base reaction to a new code still runs here,
            // unlike in PickBuyViewModel.
            base.OnStockCodeChange(code);
        }

        protected void MsgHandle(Stock value, EventArgs args)
        {
        }

        #endregion

    }
}
