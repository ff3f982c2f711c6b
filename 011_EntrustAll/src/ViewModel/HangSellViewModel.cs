using System;
using System.Windows.Threading;
using COM.Model;
using System.Data;
using System.Windows;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 卖出挂单数据模型
    /// </summary>
    class HangSellViewModel : HangEntrustViewModel
    {
        #region 只显示不保存
        /// <summary>
        /// 买入提示信息
        /// </summary>
        private object strInfo;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HangSellViewModel()
        {
            //取本地价格数据转换开关状态
            G_HangSellPrice = SaveForEntrustData.sellPrice;
            // This sell-side model always sets Direction to true when constructed, after the
            // stored sell price has been read.
            Direction = true;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 验证委托数量 验证的说明请参考父类的提示
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool CheckAmount(ref string result)
        {
            // This override accepts every quantity and leaves result as the caller passed it, so
            // no amount check in this class blocks an order.
            return true;
        }

        /// <summary>
        /// 是否最小卖出数量
        /// </summary>
        /// <returns></returns>
        public bool CheckMinAmount()
        {
            // Always true, so a caller using this check never sees a quantity below a minimum.
            return true;
        }

        /// <summary>
        /// 验证委托价格合法性 验证的说明请参考父类的提示
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool CheckPrice(ref string result)
        {
            // Every price is accepted here and result is not changed, so any price the screen
            // holds passes this check.
            return true;
        }

        /// <summary>
        /// 发送T2委托指令
        /// </summary>
        /// <returns></returns>
        public override bool SendEntrust(out string result)
        {
            // The out parameter must be assigned before returning, so result is set to null;
            // callers get a true return with no message text.
            result = null;
            return true;
        }

        /// <summary>
        /// 设置代码输入
        /// </summary>
        public override string GetMsg()
        {
            // Callers receive null rather than an empty string and must handle that case.
            return null;
        }

        /// <summary>
        /// 页面可视时的操作
        /// </summary>
        public override void LoadPage()
        {
        }

        /// <summary>
        /// 页面不可视时的操作
        /// </summary>
        public override void UnLoadPage()
        {
        }

        /// <summary>
        /// 闪购产品切换时调用
        /// </summary>
        public void RefreshtBalanceAndMaxEntrust()
        {
        }

        /// <summary>
        /// 刷新现价
        /// </summary>
        public override void RefreshCurrent()
        {
        }

        /// <summary>
        /// 价格变化
        /// </summary>
        /// <param name="value"></param>
        protected override void OnPriceChange(decimal value)
        {
        }

        /// <summary>
        /// 代码变化
        /// </summary>
        /// <param name="code"></param>
        protected override void OnStockCodeChange(string code)
        {
            base.OnStockCodeChange(code);
        }
        #endregion

        /// <summary>
        /// The parameter order (Stock, EventArgs) lets this method be attached as a handler taking
        /// a sender and event arguments.
        /// </summary>
        protected void MsgHandle(Stock value, EventArgs args)
        {
        }

        /// <summary>
        /// 获得最大挂买单数
        /// </summary>
        private void GetMaxEntrust(string code, string account)
        {
        }
        #region
        /// <summary>
        /// 查成功的委托接口 callback
        /// </summary>
        private void CallbackMaxEntrust(TORREBEX.Communication.IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
        }

        /// <summary>
        /// 账户当前信息 callback
        /// </summary>
        private void CallbackGoodInfo(TORREBEX.Communication.IT2ESBMessage esbmsg, System.Data.DataTable dataTable)
        {
        }

        #endregion
    }
}
