using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;

namespace COM.Model
{
    /// <summary>
    /// Process-wide session state held in public statics; every window shares one copy.
    /// </summary>
    public class GlobalData
    {
        public enum EntrustMode
        {
            /// <summary>
            /// 普通委托
            /// </summary>
            Entrust = 1,
            /// <summary>
            /// 批量委托
            /// </summary>
            BatchEntrust = 2,
            /// <summary>
            /// 撤单
            /// </summary>
            Revoke = 3,
            /// <summary>
            /// 普通委托（同Entrust）
            /// </summary>
            Common = Entrust,
            /// <summary>
            /// 撤单委托（同Revoke）
            /// </summary>
            revokeEntrust = Revoke,
            /// <summary>
            /// 不经确认直接下达的委托
            /// </summary>
            processEntrust = 4,
        }

        /// <summary>
        /// 是否显示T2命令面板
        /// </summary>
        public static bool IsShowT2Cmd = false;

        /// <summary>
        /// Assigned elsewhere; this code only gives it a false starting value.
        /// </summary>
        public static bool IsGetInfo = false;

        /// <summary>
        /// 账户切换Action
        /// </summary>
        public static Action<string> OnAccountChange;
        /// <summary>
        /// 账户
        /// </summary>
        private static string account = string.Empty;
        /// <summary>
        /// 账户
        /// </summary>
        public static string Account
        {
            get { return account; }
            set
            {
                // Ordinal string comparison. Assigning the same value is a no-op, so handlers
                // never fire twice for one account.
                if (account != value)
                {
                    account = value;
                    if (OnAccountChange != null)
                    {
                        // Receives the new value, which may be null if null was assigned.
                        OnAccountChange(account);
                    }
                }
            }
        }

        /// <summary>
        /// 是否加密
        /// </summary>
        public static bool IsEncrypt = true;

        /// <summary>
        /// 行情日期
        /// </summary>
        public static uint TradeDate = UInt32.Parse(DateTime.Now.ToString("yyyyMMdd"));

        /// <summary>
        /// 客户信息列表
        /// </summary>
        public static List<TradeAccountModel> LstTradeAccout = new List<TradeAccountModel>();

        /// <summary>
        /// 指定交易是否可以抓取一档价格
        /// </summary>
        public static bool IsTradeGetOnePrice = false;

        /// <summary>
        /// 从登录信息中查找市场对应的客户信息
        /// </summary>
        /// <param name="marketId"></param>
        /// <returns></returns>
        public static List<TradeAccountModel> GetMarketTradeAccount(string marketId)
        {
            // Null or empty id returns null, not an empty list, so callers must check for both.
            if (string.IsNullOrEmpty(marketId))
            {
                return null;
            }
            // A new list on every call. Matching is exact and ordinal, and no match yields an
            // empty list.
            List<TradeAccountModel> ret = new List<TradeAccountModel>();
            foreach (TradeAccountModel item in LstTradeAccout)
            {
                if (item.MarketID == marketId)
                {
                    ret.Add(item);
                }
            }
            return ret;
        }


        /// <summary>
        /// 是否允许无名氏
        /// </summary>
        public static bool CanNoName = false;

        /// <summary>
        /// 是否资讯入口
        /// </summary>
        public static bool ShowZiXun = false;

        /// <summary>
        /// 电话
        /// </summary>
        public static string cellPhone = "";

        /// <summary>
        /// 地址
        /// </summary>
        public static string personAddr = "";

        /// <summary>
        /// 行情表格每行高度
        /// </summary>
        public static double TradePanelHeight = 312.0;
       
        /// <summary>
        /// 客户端IP
        /// </summary>
        public static string ClientIP = "";

        /// <summary>
        /// 客户端MAC范围
        /// </summary>
        public static string ClientMAC = "";

         /// <summary>
        /// 市场ID
        /// </summary>
        public static string MarketId = "";

        /// <summary>
        /// 是否根操作员
        /// </summary>
        public static bool RootOperator = true;
       

        /// <summary>
        /// 交易商登录获取交易权限到的市场列表
        /// </summary>
        public static Dictionary<int, string> MarketDic = new Dictionary<int, string>();

        /// <summary>
        /// 行情显示的市场ID序列
        /// </summary>
        public static List<string> MarketList = new List<string>();
        /// <summary>
        /// 调取K线图权限Dic
        /// </summary>
        public static Dictionary<int, bool> KLineAuthorityDic = new Dictionary<int, bool>();

        /// <summary>
        /// 黄金国际 商品信息权限Dic
        /// </summary>
        public static Dictionary<int, bool> UFTGoodsInfoDic = new Dictionary<int, bool>();

        /// <summary>
        /// 现货易展期委托提醒界面是否弹出提示 true 不弹出 false 弹出
        /// </summary>
        public static Dictionary<string, bool> SwapRemindDic = new Dictionary<string, bool>();


        /// <summary>
        /// 是否交易员模式
        /// </summary>
        public static bool IsBatchOrder = false;

        /// <summary>
        /// 行情服务器GMT时间
        /// </summary>
        public static string GMTDate = "";

        /// <summary>
        /// 交易申报是否带时间条件
        /// </summary>
        public static bool IsShowTimeFilter = false;

        /// <summary>
        /// 是否不显示证券简称   true 不显示 false 不隐藏
        /// </summary>
        public static bool IsHideSecdName = false;

        /// <summary>
        /// 是否账号密码登录
        /// </summary>
        public static bool IsPwdAndAccount = false;

        /// <summary>
        /// 是否自动隐藏左边栏  true 默认收缩显示
        /// </summary>
        public static bool IsShowLeftMenuByMouseOver = true;

        /// <summary>
        /// 是否支持T+0交易模式
        /// </summary>
        public static bool IsT0 = false;

        /// <summary>
        /// 是否T+0 市场显示分钟线 true 显示 false 不显示
        /// </summary>
        public static bool IsScrT = false;

        /// <summary>
        /// 是否开启自选功能
        /// </summary>
        public static bool IsOpenOptional = false;

        /// <summary>
        /// H5是否连接
        /// </summary>
        public static bool IsH5Connect = true;

        /// <summary>
        /// 菜单ID列表
        /// </summary>
        public static List<int> MenuIdList = new List<int>();

        /// <summary>
        /// 是否资金无关
        /// </summary>
        public static bool HasFinance = true;

        /// <summary>
        /// 是否卖方
        /// </summary>
        public static bool IsSeller = false;



        /// <summary>
        /// 合同信息集合
        /// </summary>
        public static ObservableCollection<GoodsInfo> goodInfoList = new ObservableCollection<GoodsInfo>();

        /// <summary>
        /// 合同信息集合(云上)
        /// </summary>
        public static ObservableCollection<GoodsInfo_ys> goodInfoList_ys = new ObservableCollection<GoodsInfo_ys>();

        /// <summary>
        /// 合同信息委托子系统是否以及获取过一次了
        /// </summary>
        public static bool GoodInfoFind = false;

        /// <summary>
        /// 合同信息委托子系统是否以及获取过一次了(云上)
        /// </summary>
        public static bool GoodInfoFind_ys = false;

        /// <summary>
        /// Null until assigned; readers must check before lookup.
        /// </summary>
        public static Dictionary<string, decimal> IPOPrice = null;


        /// <summary>
        /// Starts empty, not null.
        /// </summary>
        public static string WndLockData = string.Empty;
        /// <summary>
        /// 交易员列表
        /// </summary>
        public static ObservableCollection<Operator> OperatorList = new ObservableCollection<Operator>();

        /// <summary>
        /// 子线程更新交易员列表
        /// </summary>
        public static ObservableCollection<Operator> OperatorList_Thread = new ObservableCollection<Operator>();

        /// <summary>
        /// 调用证券名称缓存机制的委托界面
        /// </summary>
        private static List<ITradeViewModelSet> lstUpdateVM = new List<ITradeViewModelSet>();

        /// <summary>
        /// 用于封装发送通知消息的实际通知对象以及插桩判断的过程锁对象
        /// </summary>
        public static object msgLock = new object();

        /// <summary>
        /// 查询商品信息，添加倍数
        /// </summary>
        public static DataTable goodsInfoDt;

        /// <summary>
        /// 当前登陆用户交易账户
        /// </summary>
        public static string TradeUserAccount;
        /// <summary>
        /// 当前登陆用户读取
        /// </summary>
        public static string UserFullName;
        /// <summary>
        /// 当前登陆用户编码
        /// </summary>
        public static string UserId;
        /// <summary>
        /// 当前登陆拥护密码
        /// </summary>
        public static string SecretPwd;
        /// <summary>
        /// 当前登陆用户的根节点
        /// </summary>
        public static string RootUserId;
        /// <summary>
        /// 登陆的Token
        /// </summary>
        public static string Token;
        /// <summary>
        /// 登陆的Session
        /// </summary>
        public static string Session;
        /// <summary>
        /// 当前登陆用户的做市商
        /// </summary>
        public static string MiddleMan;

        /// <summary>
        /// 交易商登录返回的统一体团队ID
        /// </summary>
        public static string ParentID;
        /// <summary>
        /// 查询组合账户返回的客户名称
        /// </summary>
        public static string holderName;
        /// <summary>
        /// 获取每手数量
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static decimal GetPerShare(string code)
        {
            // Falls back to 1 when the code is empty, the table is null or empty, or no row
            // matches.
            decimal result = 1;
            // A null code passes this check and is queried as an empty string.
            if (code != "" && goodsInfoDt != null && goodsInfoDt.Rows.Count > 0)
            {
                // Doubles single quotes for the DataTable.Select filter syntax. For example, O'K
                // becomes goods_code = 'O''K'.
                string safeCode = code == null ? string.Empty : code.Replace("'", "''");
                DataRow[] rows = goodsInfoDt.Select("goods_code = '" + safeCode + "'");
                if (rows != null && rows.Length != 0)
                {
                    // Only the first matching row is used. The value is formatted and parsed with
                    // the current culture, so it round-trips.
                    result = Convert.ToDecimal(rows[0]["per_lot_share"].ToString());

                }
            }
            return result;
        }

        /// <summary>
        /// 注册调取余额查询接口的更新VM的界面对象
        /// </summary>
        /// <param name="tradeViewModel"></param> 
        public static void RegesitorUpdateVm(ITradeViewModelSet tradeViewModel)
        {
            // Duplicates are not filtered; registering the same object twice keeps two entries.
            lstUpdateVM.Add(tradeViewModel);
        }

        /// <summary>
        /// Returns the first entry whose MenuID matches, skipping null entries. No match gives
        /// null, and a null list throws in foreach.
        /// </summary>
        public static MarketBelong GetMarketBelongInfo(List<MarketBelong> list, int nId)
        {        
           
            foreach (MarketBelong item in list)
            {
                if (item != null && item.MenuID == nId)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 市场切换后一些属性的设置
        /// </summary>
        public static MarketChangeInfo marketChangeInfo = new MarketChangeInfo
        { bPreSettleMode = false, bUseShareHand = false };

        /// <summary>
        /// 市场切换后一些属性的设置
        /// </summary>
        /// <param name="nId"></param>
        public static void SetMarketChangePara(int nId, bool bBrowserMarket = false)
        {
            // The current id and browser flag are always overwritten.
            marketChangeInfo.currentMarketId = nId;
            marketChangeInfo.bBrowserMarket = bBrowserMarket;
            // Only these two ids touch the share-hand and pre-settle flags. Any other id keeps
            // whatever the last of them set.
            if (nId == 11112)
            {
                marketChangeInfo.bUseShareHand = true;
                marketChangeInfo.bPreSettleMode = true;
            }
            else if (nId == 11115)
            {
                marketChangeInfo.bUseShareHand = false;
                marketChangeInfo.bPreSettleMode = false;
            }
        }
    }
}
