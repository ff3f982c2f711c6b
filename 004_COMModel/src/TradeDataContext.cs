/*
 * Shared trading state for the whole process, all static: the current page id with a change event,
 * plus the chosen stock code and name, account, price, quantity and lot size. These are public
 * fields that any caller may read or overwrite at any time.
 */
using System;

namespace COM.Model
{
    /// <summary>
    /// 存储交易数据的容器
    /// </summary>
    public static class TradeDataContext
    {
        public const int IDFinance = 18;

        static int pageId;

        public static int PageId
        {
            get
            {
                return pageId;
            }
            set
            {
                // This check guards only the store. The notification below runs on every
                // assignment, so setting PageId to 5 twice calls the handlers twice, both times
                // with 5.
                if (pageId != value)
                {
                    pageId = value;
                }
                if (onPageIDChanged != null)
                {
                    // Handlers get the new value. Since pageId was already updated, a handler
                    // reading PageId sees the same number.
                    onPageIDChanged(value);
                }
            }
        }

        /// <summary>
        /// This private event is the backing field for OnPageIDChanged. Because it is static, each
        /// handler added stays referenced until it is removed.
        /// </summary>
        static event Action<int> onPageIDChanged;

        public static event Action<int> OnPageIDChanged
        {
            add
            {
                onPageIDChanged += value;
            }
            remove
            {
                onPageIDChanged -= value;
            }
        }

        /// <summary>
        /// 股票代码
        /// </summary>
        public static string StockCode;

        /// <summary>
        /// 股票名称
        /// </summary>
        public static string StockName;

        /// <summary>
        /// 交易账户
        /// </summary>
        public static TradeAccountModel TradeAccount;


        /// <summary>
        /// 价格
        /// </summary>
        public static Decimal Price;


        /// <summary>
        /// 股票数目
        /// </summary>
        public static int Amount;

        /// <summary>
        /// 每手股数
        /// </summary>
        public static int ExchangUnit;
    }
}
