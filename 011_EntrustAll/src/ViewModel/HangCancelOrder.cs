/*
 * View model for a grid of cancellable orders, subscribing to the trade API's network message
 * event to receive query results. QueryData and RefreshCurrent reset the grid and resubscribe
 * QueryCallBackFunc with netType Level1, while GetMore resubscribes with Level2 for a continuation
 * page. CallbackQuery rebuilds LstApply as CancelModel rows and enables CanExecute only when rows
 * arrived, while CallbackMore appends Entrust records to LstData and saves the paging position in
 * PageCache. SelectCancel marks rows by order number or contract code. LstApply reads and writes
 * the inherited CancelOrderData, so both names share one collection.
 */
using COM.Interface;
using COM.Interface.TradeSP;
using COM.Model;
using COM.TradeCore;
using COM.T2;
using COM.XmlOperate;
using DB.Database;
using EntrustAll.Model;
using TORREBEX.WPF.Core.Command;
using TORREBEX.Communication;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Eirt.SpotSale.ViewModelBase;
using System.Linq;
using COM.Log;
using H5Service.Com.ViewModelBase;
using Com.MetaData;

namespace EntrustAll.ViewModel
{
    //撤单导出体现差异性
    public class HangCancelOrder : DataGridViewModelBase, IDoubleClick, ISendEntrust, IExport2FileWithName, IExport2File
    {
        /// <summary>
        /// Static and created unsignaled, so one event object is shared by every instance of this
        /// view model.
        /// </summary>
        private static AutoResetEvent areWork = new AutoResetEvent(false);

        public bool Export2Excel(string file, out string result)
        {
            result = string.Empty;
            return true;
        }

        public string GetUseFor()
        {
            return "委托";
        }

        public override bool CanExport()
        {
            return true;
        }

        //点击加载更多
        public override void GetMore()
        {
            // Removing before adding keeps a single subscription; WeakEventManager does not skip
            // duplicates, so repeated clicks would otherwise run the callback once per
            // registration.
            WeakEventManager<TradeApi, NetMessageRecieveEventArgs>.RemoveHandler(source: TradeApi.Instance,
                eventName: "NetMessageRecieveEvent", handler: QueryCallBackFunc);

            // Switching to Level2 before resubscribing marks the next reply as a continuation page
            // rather than a fresh query; QueryData is not called, as it clears the rows shown and
            // goes back to Level1.
            this.netType = ELoadMoreType.Level2;

            WeakEventManager<TradeApi, NetMessageRecieveEventArgs>.AddHandler(TradeApi.Instance,
                "NetMessageRecieveEvent", QueryCallBackFunc);
        }
        private void CallbackMore(IT2ESBMessage esbmsg,DataTable dataTable)
        {
            // On an API error the method returns early, leaving the rows shown unchanged and the
            // handler still subscribed.
            if (!this.CheckApiError(esbmsg))
            {
                return;
            }

            // With local paging the rows are added under a view update lock on AppView, and then
            // the handler is removed, so no further replies reach this view model until it
            // resubscribes.
            if (this.IsLocalPaging)
            {
                using (ViewUpdateLocker.Lock(this.AppView))
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        this.LstData.Add((Entrust)this.DealWithRecord(this.ApiName, dr));
                    }
                }
                this.HasMore();
                WeakEventManager<TradeApi, NetMessageRecieveEventArgs>.RemoveHandler(source: TradeApi.Instance,
                    eventName: "NetMessageRecieveEvent", handler: QueryCallBackFunc);
                return;
            }

            // 保存请求到的Level2的值,判断是否还有数据
            PageCache.Instance.LastPosInfo[this.ViewModelTypeName] = esbmsg["position_str"];
            this.IsHave_more = (PageCache.Instance.LastPosInfo[this.ViewModelTypeName] != "-1");

            // 加载更多数据
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Rows are appended to the existing list without clearing it, and each record from
                // DealWithRecord must be an Entrust, or the cast throws.
                this.LstData.Add((Entrust)this.DealWithRecord(this.ApiName, dataRow));
            }
        }
        public override void RefreshCurrent()
        {
            // Refresh follows the same path as a new query, so it also discards the rows already
            // shown.
            this.QueryData();
        }

        protected override void Query(object obj)
        {
            this.QueryData();
        }

        private void QueryData()
        {
            // The order matters: paging is reset and the rows are cleared before the handler is
            // resubscribed with Level1, so the next reply counts as a first page.
            this.IsLocalPaging = false;
            this.Clear();
            // A new collection replaces the old reference instead of clearing it, so any binding
            // to the old list keeps its former contents.
            this.LstData = DataGridBatchBindingUtility.CreateObsevableCollection<Entrust>();
            WeakEventManager<TradeApi, NetMessageRecieveEventArgs>.RemoveHandler(source: TradeApi.Instance,
                eventName: "NetMessageRecieveEvent", handler: QueryCallBackFunc);

            this.netType = ELoadMoreType.Level1;

            WeakEventManager<TradeApi, NetMessageRecieveEventArgs>.AddHandler(TradeApi.Instance,
                "NetMessageRecieveEvent", QueryCallBackFunc);
        }

        private void CallbackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The grid is cleared even when the reply holds an error; LstApply and CanExecute
            // change only on success, so an error keeps the previous cancel rows.
            this.Clear();
            this.LstData = DataGridBatchBindingUtility.CreateObsevableCollection<Entrust>();
            if (this.CheckApiError(esbmsg))
            {
                this.LstApply = DealDt(dataTable);

            // Example: a table with 0 rows gives CanExecute false, and one with 3 rows gives true.
            this.CanExecute = (this.LstApply.Count > 0);
            }
        }

        /// <summary>
        /// Each listed column must exist in the table, because the DataRow indexer throws for an
        /// unknown name; an empty table yields an empty collection.
        /// </summary>
        ObservableCollection<CancelModel> DealDt(DataTable  dt)
        {
            ObservableCollection<CancelModel> obs = new ObservableCollection<CancelModel>();
            foreach (DataRow dr in dt.Rows)
            {
                CancelModel model = new CancelModel();
                model.ContractCode = dr["anscode"].ToString();//合约代码
                // Coded fields are turned into display text through CommUtil lookup collections,
                // and prices and amounts are formatted by GetPriceText.
                model.BuySellText = tj131_B2.GetText(CommUtil.Instance.BuySellCollection, dr["entrust_bs"]);


                model.EntrustType = tj131_B2.GetText(CommUtil.Instance.EntrustOperCollection, dr["entrust_oper"]);
                model.EntrustPrice = CommUtil.Instance.GetPriceText(dr["entrust_price"]);
                model.EntrustAmount = CommUtil.Instance.GetPriceText(dr["entrust_amount"]);
                model.MatchPrice = CommUtil.Instance.GetPriceText(dr["match_price"]);

                //是否可以撤单
                if (dr["cancel_able"].ToString() == "2")
                {
                    model.CancelAble = "true";
                }
                else
                {
                    model.CancelAble = "false";
                }
                model.MatchAmount = CommUtil.Instance.GetPriceText(dr["match_amount"]);
                model.ConeEntrustType = tj131_B2.GetText(CommUtil.Instance.ConeEntrustCollection, dr["cone_entrust_type"]);
                model.ConeExcutePrice = CommUtil.Instance.GetPriceText(dr["cone_excute_price"]);
                // These fields are copied as raw strings, so a DBNull cell becomes an empty
                // string.
                model.EntrustNo = dr["entrust_no"].ToString();
                model.EntrustSource = dr["entrust_source"].ToString();
                model.EntrustDate = dr["entrust_date"].ToString();
                model.EntrustTime = dr["entrust_time"].ToString();
                model.CancelInfo = tj131_B2.GetText(CommUtil.Instance.CancelInfo, dr["cancel_info"]);
                model.DelistDate = dr["delist_date"].ToString();
                model.DelivMgmtEndDate = dr["deliv_mgmt_end_date"].ToString();
                model.DelivDate = dr["deliv_date"].ToString();

                obs.Add(model);
            }
            return obs;
        }

        public void MouseDoubleClick(object obj)
        {

        }

        public bool IsShowMsg()
        {
            return true;
        }

        public string GetMsg()
        {
            string msg = string.Empty;
            // An empty return means a row is selected; otherwise the localized prompt is returned.
            if (this.SelectedData == null)
            {
                msg = WindowUtil.GetLanguage("COMM_SELECT_DATA");
            }


            return msg;
        }
        /// <summary>
        /// 发送委托
        /// </summary>
        public bool SendEntrust(out string result)
        {
            result = string.Empty;
            return true;
        }
        public void SetBusy(bool isBusy)
        {
        }

        public bool IsShowResult()
        {
            return true;
        }
        public string GetResultStr()
        {
            // OrderNum goes through Convert.ToInt32: null becomes 0, and a non-numeric string
            // throws FormatException.
            return string.Format(WindowUtil.GetLanguage("CANCELORDER_SUCCESS"), Convert.ToInt32(this.OrderNum));
        }

        public bool IsClearData()
        {
            return true;
        }
        public void ClearData()
        {
        }


        public bool IsRefresh()
        {
            return true;
        }
        #region 撤单相关命令

        /// <summary>
        /// Each getter builds a new UserCommand on every access, bound to AppView.
        /// </summary>
        public UserCommand SelectCmd => new UserCommand(Eirt.SpotSale.ViewModelBase.Command.CommandBindingUtil.CreateCommandBinding(new Eirt.SpotSale.ViewModelBase.Command.CommonCommand(this.SelectCancel)), this.AppView);

        public UserCommand CancelCmd => new UserCommand(Eirt.SpotSale.ViewModelBase.Command.CommandBindingUtil.CreateCommandBinding(new Eirt.SpotSale.ViewModelBase.Command.CommonCommand(this.CancelOrder)), this.AppView);

        public UserCommand CancelPropCmd => new UserCommand(Eirt.SpotSale.ViewModelBase.Command.CommandBindingUtil.CreateCommandBinding(new Eirt.SpotSale.ViewModelBase.Command.CommonCommand(this.CancelPropOrder)), this.AppView);

        public UserCommand CancelAllCmd => new UserCommand(Eirt.SpotSale.ViewModelBase.Command.CommandBindingUtil.CreateCommandBinding(new Eirt.SpotSale.ViewModelBase.Command.CommonCommand(this.CancelAll)), this.AppView);

        private void CancelOrder(object obj)
        {

        }
        /// <summary>
        /// 撤单确认
        /// </summary>
        private bool  CancelOneOrder(CancelModel model)
        {
            return true;
        }

        private void CancelPropOrder(object obj)
        {

        }

        private void CancelAll(object obj)
        {

        }
        /// <summary>
        /// 选中撤单
        /// </summary>
        private void SelectCancel(object obj)
        {
            // Order number takes precedence over stock code; when both are empty, every selection
            // is cleared. obj must be a boxed bool, or the cast throws.
            if (!string.IsNullOrEmpty(this.InOrderNoVal))
            {
                // Any positive TmpSelectStock clears earlier selections here, while the stock-code
                // branch does so only when it equals exactly 1; for example, a value of 2 clears
                // selections in this branch but not in the other.
                if (this.TmpSelectStock>0)
                {
                    this.TmpSelectStock =0;
                    UnSelectAll();
                    
                }
                // Only the first match is updated, so rows that share the order number are left
                // alone, and no match changes nothing.
                var item = (this.LstApply.FirstOrDefault(s => s.EntrustNo == this.InOrderNoVal));
                if (item != null)
                {
                    item.IsSelectStock= (bool)obj;
                    item.FOperEntrust = "0";
                }
            }
            else if (!string.IsNullOrEmpty(this.InStockCode))
            {
                if (this.TmpSelectStock==1)
                {
                    this.TmpSelectStock = 0;
                    UnSelectAll();
                }
                var item = (this.LstApply.FirstOrDefault(s => s.ContractCode == this.InStockCode));
                if (item != null)
                {
                    item.IsSelectStock = (bool)obj;
                    item.FOperEntrust = "0";
                }
            }
            else
            {
                // The inline clear repeats UnSelectAll and also resets TmpSelectStock
                // unconditionally.
                this.TmpSelectStock = 0;
                //清空所有股票选中
                this.LstApply.Where(s => s.IsSelectStock == true).ToList().ForEach(t =>
                {
                    t.IsSelectStock = false;
                    t.FOperEntrust = "0";
                });
            }
        }

        /// <summary>
        /// 全部取消
        /// </summary>
        private void UnSelectAll()
        {
            //清空所有股票选中
            this.LstApply.Where(s => s.IsSelectStock == true).ToList().ForEach(t =>
            {
                t.IsSelectStock = false;
                t.FOperEntrust = "0";
            });
        }
        /// <summary>
        /// 反向选择
        /// </summary>
        private void ReverseAll()
        {
           

        }
        /// <summary>
        /// 全部选择
        /// </summary>
        private void SelectAll()
        {

        }


        #endregion

        /// <summary>
        /// The property adds no change notification of its own; it only forwards to
        /// CancelOrderData.
        /// </summary>
        public ObservableCollection<CancelModel> LstApply
        {
            get => CancelOrderData;
            set
            {
                CancelOrderData = value;
            }
        }
        /// <summary>
        /// Nothing is initialized here; the rows and the subscription are set up by the first
        /// query.
        /// </summary>
        public HangCancelOrder()
        {
        }
    }
}
