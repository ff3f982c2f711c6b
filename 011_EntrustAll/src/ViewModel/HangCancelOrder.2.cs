/*
 * Lists cancellable orders from T2Func.QueryCancel in pages and sends cancel requests through
 * T2Func.SubmitCancel. Each query result is mapped row by row into CancelModel items held in
 * LstApply. A double-clicked row is cancelled through the ISendEntrust methods, which read the row
 * stored in clickModel. Ticked rows, rows of one entrust way, or all rows are cancelled in batch
 * on a worker task. The task calls CancelOneOrder in turn, and on a failure it blocks on areWork
 * while the UI thread asks whether to retry. Paging state is held in index, isLast and
 * isMoreGetting; isAllSuccess and str carry batch results between CancelOneOrder and the batch
 * loops.
 */
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.TradeCore;
using COM.XmlOperate;
using EIRT.Controls.BizHelper;
using Galriro.SpotSale.T2;
using Eirt.SpotSale.ViewModelBase;
using Eirt.Trade.HangCtrl;
using EntrustAll.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// 功能：挂牌撤单查询撤单
    /// </summary>
    public class HangCancelOrder : DataGridViewModelBase, IDoubleClick, ISendEntrust, IExport2FileWithName, IExport2File
    {
        #region 变量
        /// <summary>
        /// 选择项命令
        /// </summary>
        private UserCommand selectCmd;
        /// <summary>
        /// 撤单命令
        /// </summary>
        private UserCommand cancelCmd;
        /// <summary>
        /// 按类型撤单命令
        /// </summary>
        private UserCommand cancelPropCmd;
        /// <summary>
        /// 全部撤单命令
        /// </summary>
        private UserCommand cancelAllCmd;
        /// <summary>
        /// 可撤单记录集合
        /// </summary>
        private ObservableCollection<CancelModel> lstApply;
        /// <summary>
        /// 委托是否成功
        /// </summary>
        bool isOK = false;
        /// <summary>
        /// Static, so it is shared by every instance of this view model. It starts unsignalled, and
        /// being auto-reset, each Set releases exactly one WaitOne. CancelOneOrder uses it to hand
        /// control between the worker task and the retry prompt on the UI thread.
        /// </summary>
        static AutoResetEvent areWork = new AutoResetEvent(false);
        /// <summary>
        /// Set to true at the start of each batch task and cleared by CancelOneOrder on any failed
        /// submit. A later successful retry does not set it back, so the closing summary box
        /// appears only when no submission failed at all.
        /// </summary>
        bool isAllSuccess = true;
        /// <summary>
        /// Receives the result text of the most recent SubmitCancel in CancelOneOrder. The
        /// single-order success message and the failure prompt append it.
        /// </summary>
        string str = string.Empty;
        /// <summary>
        /// 字典
        /// </summary>
        Dictionary<string, string> dic;
        /// <summary>
        /// 点击行  
        /// </summary>
        private CancelModel clickModel;
        #endregion

        #region IExportFile
        public bool Export2Excel(string file, out string result)
        {
            // Uses the same function constant and grid name that DealDt uses to build its column
            // map, so the export lines up with the columns the rows were read from.
            return ExcelHelper.GetExprotLst(T2FuncCons.QueryCancelOrder, "dgvHangCancelOrder", LstApply, file, out result);
        }
        #endregion

        #region MyRegion
        public string GetUseFor()
        {
            return "撤单";
        }
        #endregion
       
        /// <summary>
        /// 判断是否可导出
        /// </summary>
        /// <returns></returns>
        public override bool CanExport()
        {
            // A null list counts as empty, so export is offered only once at least one row is
            // loaded.
            if (this.LstApply != null && this.LstApply.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 加载更多
        /// </summary>
        public override void GetMore()
        {
            // Set before the request goes out; CallbackMore or the failure branch below clears it.
            isMoreGetting = true;
            // Moves to the next page, e.g. with OnceQueryAmount 50, index goes from 0 to 50 and
            // that value is passed to QueryCancel, where QueryData passes 0 for the first page.
            index += T2Data.OnceQueryAmount;

            this.Visloading = Visibility.Visible;
            if (!T2Func.QueryCancel(CallbackMore, "26", index))
            {
                // If the request could not be sent, the offset goes back, so the next attempt asks
                // for the same page. Clearing isMoreGetting lets another load-more attempt start.
                index -= T2Data.OnceQueryAmount;
                isLast = false;
                isMoreGetting = false;  
                this.Visloading = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 加载更多的回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // The returned table is recorded before the empty check, so a null result is recorded
            // too.
            T2Helper.ChangeCMDDateTable(T2FuncPara.QueryCancelOrder, dataTable);
            // An empty page ends paging, and nothing is appended.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                isLast = true;
                isMoreGetting = false;  
                this.Visloading = Visibility.Collapsed;
                return;
            }
            // A short page marks the end, e.g. 30 rows with OnceQueryAmount 50 sets isLast. A full
            // page of exactly 50 leaves isLast false; if the next request then returns nothing,
            // the empty branch above sets it.
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            ObservableCollection<CancelModel> tmp = DealDt(dataTable);
            // When LstApply is null, the fetched rows are dropped; the loading indicator and
            // isMoreGetting are reset all the same.
            if (tmp != null && LstApply != null)
            {
                // Captures the list present when the callback ran, so the rows go into that
                // collection even if LstApply is replaced before the dispatcher runs the append.
                // The append and the reset of isMoreGetting happen together on the UI thread
                // through BeginInvoke, which does not wait, so isMoreGetting is cleared only after
                // the rows are in.
                ObservableCollection<CancelModel> srcLst = LstApply;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (CancelModel model in tmp)
                    {
                        srcLst.Add(model);
                    }
                    this.Visloading = Visibility.Collapsed;
                    isMoreGetting = false;  
                }));
            }
            else
            {
                this.Visloading = Visibility.Collapsed;
                isMoreGetting = false;
            }
        }
        /// <summary>
        /// 刷新当前数据
        /// </summary>
        public override void RefreshCurrent()
        {
            // Restarts from the first page. The batch cancel tasks call this from their worker
            // thread.
            QueryData();
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj"></param>
        protected override void Query(object obj)
        {
            QueryData();
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        private void QueryData()
        {
            this.Visloading = Visibility.Visible;

            // Resetting to 0 makes later GetMore calls count pages from the start of the new
            // result.
            index = 0;

            // If the request cannot be sent, the grid is emptied by setting LstApply to null and
            // the recorded table is cleared.
            if (!T2Func.QueryCancel(CallbackQuery, "26", 0))
            {
                this.Visloading = Visibility.Collapsed;
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryCancelOrder, null);
                this.LstApply = null;
                return;
            }
        }
        /// <summary>
        /// 回调方法
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Each query replaces the whole list. An empty result sets LstApply to null rather
            // than to an empty collection, so CanExport returns false and the selection and batch
            // commands return at once.
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryCancelOrder, dataTable);
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                this.LstApply = null;
                isLast = true;
                this.Visloading = Visibility.Collapsed;
                return;
            }
            if (dataTable.Rows.Count < T2Data.OnceQueryAmount)
            {
                isLast = true;
            }
            else
            {
                isLast = false;
            }
            // The list is reassigned as a new collection, so ticks made on the old rows are lost
            // on every requery.
            this.LstApply = DealDt(dataTable);
            this.Visloading = Visibility.Collapsed;
        }
        /// <summary>
        /// 处理查询结果
        /// </summary>
        private ObservableCollection<CancelModel> DealDt(DataTable dt)
        {
            // Returns an empty collection, never null, when the table is null.
            ObservableCollection<CancelModel> tmpLst = new ObservableCollection<CancelModel>();
            if (dt != null)
            {
                // The column map is built on first use and kept for the life of this instance.
                // Each of the nine keys read below must be present in it, or the dictionary
                // indexer throws KeyNotFoundException.
                if (dic == null)
                {
                    dic = FormatterHelper.GetT2OutParaDic(T2FuncCons.QueryCancelOrder, "dgvHangCancelOrder", new List<string> { "OrderNo", "OrderStatus", "StockCode", "StockName", "OrderPrice", "OrderAmount", "DealAmount", "TradeAccount", "EntrustWay" });
                }
                foreach (DataRow dr in dt.Rows)
                {
                    CancelModel model = new CancelModel();

                    // New rows start unticked.
                    model.IsCheck = false;
                    model.OrderNo = FormatterHelper.GetColStringValue(dt, dr, dic["OrderNo"]);
                    model.OrderStatus = FormatterHelper.GetColStringValue(dt, dr, dic["OrderStatus"]);
                    model.StockCode = FormatterHelper.GetColStringValue(dt, dr, dic["StockCode"]);
                    model.StockName = FormatterHelper.GetColStringValue(dt, dr, dic["StockName"]);
                    model.OrderPrice = FormatterHelper.GetColDecimalValue(dt, dr, dic["OrderPrice"]);
                    model.OrderAmount = FormatterHelper.GetColIntValue(dt, dr, dic["OrderAmount"]);
                    model.DealAmount = FormatterHelper.GetColIntValue(dt, dr, dic["DealAmount"]);
                    model.TradeAccount = FormatterHelper.GetColStringValue(dt, dr, dic["TradeAccount"]);
                    model.EntrustWay = FormatterHelper.GetColStringValue(dt, dr, dic["EntrustWay"]);

                    tmpLst.Add(model);
                }
            }
            return tmpLst;
        }
        /// <summary>
        /// 双击撤单
        /// </summary>
        /// <param name="obj"></param>
        public void MouseDoubleClick(object obj)
        {
            // GetMsg and SendEntrust read clickModel, so it must be set before SendSingleEntrust
            // is given this view model. An argument that is not a CancelModel is ignored.
            clickModel = obj as CancelModel;
            if (clickModel == null)
            {
                return;
            }
            SingleTradeCore.SendSingleEntrust(this);
        }

        #region 输入委托
        /// <summary>
        /// 是否弹出确认息
        /// </summary>
        /// <returns></returns>
        public bool IsShowMsg()
        {
            return TradeSettings.SumbitEntrustInfo;
        }
        /// <summary>
        /// 获取弹出确认消息
        /// </summary>
        /// <returns></returns>
        public string GetMsg()
        {
            // The confirmation template is built from configured pieces joined by LinkString. Its
            // placeholders are filled in order with account, order number, code, name, price and
            // OrderAmount. This differs from CancelOrder's confirmation, which shows OrderAmount
            // minus DealAmount and appends "元" to the price. With no config section the result is
            // empty.
            List<Tuple<string, string>> lstData = IniOperate.GetPagePartList(enumBizType.Hang, "CancelOrder");
            if (lstData == null)
            {
                return string.Empty;
            }
            string strMsg = PriceHelper.LinkString(IniOperate.GetContentStr(lstData, "Way"), IniOperate.GetContentStr(lstData, "Account"), IniOperate.GetContentStr(lstData, "OrderNo"), IniOperate.GetContentStr(lstData, "Code"), IniOperate.GetContentStr(lstData, "Name"), IniOperate.GetContentStr(lstData, "OrderPrice"), IniOperate.GetContentStr(lstData, "OrderAmount"), IniOperate.GetContentStr(lstData, "ConfirmEntrust"));
            return string.Format(strMsg, clickModel.TradeAccount, clickModel.OrderNo, clickModel.StockCode, clickModel.StockName, clickModel.OrderPrice, clickModel.OrderAmount);
        }
        /// <summary>
        /// 发送委托
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool SendEntrust(out string result)
        {
            // The result is kept in isOK so that GetResultStr can pick the success or failure text
            // afterwards.
            isOK = T2Func.SubmitCancel(clickModel.TradeAccount, clickModel.OrderNo, out result);
            return isOK;
        }
        /// <summary>
        /// 设置忙碌状态
        /// </summary>
        /// <param name="isBusy"></param>
        public void SetBusy(bool isBusy)
        {
            // Drives the same Visloading indicator that the queries use.
            this.Visloading = isBusy ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// 是否显示提示信息
        /// </summary>
        /// <returns></returns>
        public bool IsShowResult()
        {
            return TradeSettings.DisplayResult;
        }
        /// <summary>
        /// 获取弹出框字符
        /// </summary>
        /// <returns></returns>
        public string GetResultStr()
        {
            // Depends on SendEntrust having run first, since isOK holds its last result.
            if (isOK)
            {
                return IniOperate.GetDisplaySetting("CancelOrder", "EntrustOK", enumBizType.Hang);
            }
            else
            {
                return IniOperate.GetDisplaySetting("CancelOrder", "EntrustFail", enumBizType.Hang);
            }
        }
        /// <summary>
        /// 是否清除刷新数据
        /// </summary>
        /// <returns></returns>
        public bool IsClearData()
        {
            // Refreshed data is never cleared, which is why ClearData below has nothing to do.
            return false;
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
        }
        /// <summary>
        /// 判断是否要刷新
        /// </summary>
        /// <returns></returns>
        public bool IsRefresh()
        {
            // Refresh after a single cancel follows the shared TradeSettings.IsRefresh flag.
            return TradeSettings.IsRefresh;
        }
        #endregion
        #region 批量撤单
        /// <summary>
        /// 选择
        /// </summary>
        public UserCommand SelectCmd
        {
            get
            {
                // Each command is created on first access and the same instance is returned after
                // that; the other three command properties follow the same pattern.
                if (selectCmd == null)
                {
                    selectCmd = new UserCommand(SelectCancel);
                }
                return selectCmd;
            }
        }
        /// <summary>
        /// 撤单
        /// </summary>
        public UserCommand CancelCmd
        {
            get
            {
                if (cancelCmd == null)
                {
                    cancelCmd = new UserCommand(CancelOrder);
                }
                return cancelCmd;
            }
        }
        /// <summary>
        /// 按类型撤单
        /// </summary>
        public UserCommand CancelPropCmd
        {
            get
            {
                if (cancelPropCmd == null)
                {
                    cancelPropCmd = new UserCommand(CancelPropOrder);
                }
                return cancelPropCmd;
            }
        }
        /// <summary>
        /// 全部撤单
        /// </summary>
        public UserCommand CancelAllCmd
        {
            get
            {
                if (cancelAllCmd == null)
                {
                    cancelAllCmd = new UserCommand(CancelAll);
                }
                return cancelAllCmd;
            }
        }
        #endregion
        #region 动作
        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCancel(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (LstApply == null || LstApply.Count < 1)
            {
                return;
            }
            // The parameter is converted with Convert.ToInt32: 0 unticks all, 1 ticks all and 10
            // inverts. Any other number does nothing, and a non-numeric string makes the
            // conversion throw.
            switch (Convert.ToInt32(obj))
            {
                case 0:
                    UnSelectAll();
                    break;
                case 1:
                    SelectAll();
                    break;
                case 10:
                    ReverseAll();
                    break;
            }
        }
        /// <summary>
        /// 全不选
        /// </summary>
        private void UnSelectAll()
        {
            foreach (CancelModel model in LstApply)
            {
                model.IsCheck = false;
            }
        }
        /// <summary>
        /// 反选
        /// </summary>
        private void ReverseAll()
        {
            foreach (CancelModel model in LstApply)
            {
                // Inverts each row independently, e.g. ticks of rows A on and B off become A off
                // and B on.
                model.IsCheck = !model.IsCheck;
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        private void SelectAll()
        {
            foreach (CancelModel model in LstApply)
            {
                model.IsCheck = true;
            }
        }
        /// <summary>
        /// 单个批量撤单
        /// </summary>
        /// <param name="obj"></param>
        private void CancelOrder(object obj)
        {
            if (LstApply == null || LstApply.Count < 1)
            {
                return;
            }
            int selectCounter = 0;
            CancelModel model = null;
            // Counts ticked rows and keeps the last ticked one. That row is used only for the
            // single-order confirmation text.
            foreach (CancelModel cm in LstApply)
            {
                if (cm.IsCheck)
                {
                    selectCounter++;
                    model = cm;
                }
            }
            if (model == null)
            {
                return;
            }
            if (selectCounter < 1)
            {
                HsMessageBox.Show(Application.Current.MainWindow, EirtConfig.NotSelect, EirtConfig.MsgInfo, MessageBoxButton.OK);
                return;
            }
            // A single ticked order gets a detailed confirmation only when
            // TradeSettings.SumbitEntrustInfo is set; otherwise it is cancelled without asking.
            // Several ticked orders always ask once, with the count.
            if (selectCounter == 1)
            {
                if (TradeSettings.SumbitEntrustInfo)
                {
                    List<Tuple<string, string>> lstData = IniOperate.GetPagePartList(enumBizType.Hang, "CancelOrder");
                    string strMsg;
                    if (lstData == null)
                    {
                        strMsg = string.Empty;
                    }
                    else
                    {
                        strMsg = PriceHelper.LinkString(IniOperate.GetContentStr(lstData, "Way"), IniOperate.GetContentStr(lstData, "Account"), IniOperate.GetContentStr(lstData, "OrderNo"), IniOperate.GetContentStr(lstData, "Code"), IniOperate.GetContentStr(lstData, "Name"), IniOperate.GetContentStr(lstData, "OrderPrice"), IniOperate.GetContentStr(lstData, "OrderAmount"), IniOperate.GetContentStr(lstData, "ConfirmEntrust"));
                    }
                    // Shows the unfilled remainder, e.g. OrderAmount 1000 and DealAmount 300 gives
                    // 700.
                    int amount = model.OrderAmount - model.DealAmount;
                    string msg = string.Format(strMsg, model.TradeAccount, model.OrderNo, model.StockCode, model.StockName, model.OrderPrice + "元", amount);

                    if (MessageBoxResult.Yes != HsMessageBox.Show(Application.Current.MainWindow, msg, EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
                    {
                        return;
                    }
                }
            }
            else
            {
                // The configured template gets the tick count, e.g. 3 selected fills its
                // placeholder with 3.
                string msg = string.Format(IniOperate.GetDisplaySetting("CancelOrder", "SelectMulty", enumBizType.Hang), selectCounter);
                if (MessageBoxResult.Yes != HsMessageBox.Show(Application.Current.MainWindow, msg, EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
                {
                    return;
                }
            }
            // The submissions run off the UI thread so the blocking SubmitCancel calls and the
            // areWork wait do not freeze the window. The task walks a copy of LstApply, so a page
            // loaded or a requery while it runs does not change what is walked.
            List<CancelModel> lst = LstApply.ToList();
            Task.Factory.StartNew(() =>
            {
                // The task reads IsCheck again as it walks, so ticks changed after confirming
                // decide what is sent. selectCounter, counted earlier, still decides which success
                // message appears. The loop stops at the first order whose failure the user
                // chooses not to retry, and later ticked orders are not sent.
                isAllSuccess = true;
                foreach (CancelModel tmpModel in lst)
                {
                    if (tmpModel.IsCheck)
                    {
                        if (!CancelOneOrder(tmpModel))
                        {
                            break;
                        }
                    }
                }
                if (isAllSuccess)
                {
                    if (selectCounter > 1)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting("CancelOrder", "CancelAllOK", enumBizType.Hang), EirtConfig.MsgInfo, MessageBoxButton.OK);
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Appends the result text from the last SubmitCancel, held in str.
                            HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting("CancelOrder", "CancelOk", enumBizType.Hang) + "\r\n" + str, EirtConfig.MsgInfo, MessageBoxButton.OK);
                        }));
                    }
                }
                // Refresh here depends on TradeSettings.IsRefresh, while the type and all-order
                // cancels refresh unconditionally.
                LoadingHelper.IsBusy = false;
                if (TradeSettings.IsRefresh)
                {
                    RefreshCurrent();
                }
            });
        }
        /// <summary>
        /// 撤单一单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool CancelOneOrder(CancelModel model)
        {
            // Runs on the worker task. isContinue is written inside the dispatcher delegate and
            // read only after areWork has been signalled by that delegate.
            bool isContinue = false;
            // str is overwritten by every call, so after a batch it holds the result text of the
            // last submission.
            if (!T2Func.SubmitCancel(model.TradeAccount, model.OrderNo, out str))
            {
                isAllSuccess = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    string msg = IniOperate.GetDisplaySetting("CancelOrder", "EntrustFail", enumBizType.Hang);
                    if (MessageBoxResult.Yes == HsMessageBox.Show(Application.Current.MainWindow, msg + "\r\n" + str + "\r\n" + IniOperate.GetDisplaySetting("CancelOrder", "IsContinue", enumBizType.Hang), EirtConfig.MsgInfo, MessageBoxButton.YesNo))
                    {
                        isContinue = true;
                    }
                    areWork.Set();
                }));
                areWork.WaitOne();
                if (isContinue)
                {
                    // A retry calls this method again for the same order, so every further failure
                    // shows another prompt. The retry's result is returned, so the calling loop
                    // goes on with the next order once the retry succeeds.
                    return CancelOneOrder(model);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 按类型撤销挂单
        /// </summary>
        /// <param name="obj"></param>
        private void CancelPropOrder(object obj)
        {
            // The parameter's string form is the entrust way, compared exactly against each row's
            // EntrustWay.
            if (obj == null || obj.ToString() == string.Empty)
            {
                return;
            }
            if (LstApply == null || LstApply.Count < 1)
            {
                return;
            }
            int tmpCount = 0;
            string way = obj.ToString();
            foreach (CancelModel model in LstApply)
            {
                if (model.EntrustWay == way)
                {
                    tmpCount++;
                }
            }
            if (tmpCount < 1)
            {
                // With no matching rows, the way value itself is used as the display-setting key,
                // so each way value needs its own entry in that section.
                string msg = IniOperate.GetDisplaySetting("CancelOrder", way, enumBizType.Hang);
                HsMessageBox.Show(Application.Current.MainWindow, msg, EirtConfig.MsgInfo, MessageBoxButton.OK);
                return;
            }
            string strMsg = "";
            // Way "1" gets one fixed prompt and any other value gets the other, so the prompt text
            // is fixed in code rather than read from settings.
            if (way == "1")
            {
                strMsg = "是否撤销所有买入挂牌？";
            }
            else
            {
                strMsg = "是否撤销所有卖出挂牌？";
            }
            if (MessageBoxResult.Yes != HsMessageBox.Show(Application.Current.MainWindow, strMsg, EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
            {
                return;
            }
            // Set here on the UI thread and cleared by the task once it finishes.
            LoadingHelper.IsBusy = true;
            List<CancelModel> lst = LstApply.ToList();
            Task.Factory.StartNew(() =>
            {
                isAllSuccess = true;
                // Only rows whose way matches are sent, in list order, stopping at the first
                // failure that is not retried.
                foreach (CancelModel tmpModel in lst)
                {
                    if (tmpModel.EntrustWay == way)
                    {
                        if (!CancelOneOrder(tmpModel))
                        {
                            break;
                        }
                    }
                }
                if (isAllSuccess)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting("CancelOrder", "CancelAllOK", enumBizType.Hang), EirtConfig.MsgInfo, MessageBoxButton.OK);
                    }));
                }

                LoadingHelper.IsBusy = false;
                // Refreshes whatever TradeSettings.IsRefresh says, so rows already cancelled drop
                // out of the grid.
                RefreshCurrent();
            });
        }
        /// <summary>
        /// 全部撤单
        /// </summary>
        /// <param name="obj"></param>
        private void CancelAll(object obj)
        {
            // Every row in the snapshot is sent, ticked or not, after one confirmation.
            if (LstApply == null || LstApply.Count < 1)
            {
                return;
            }
            string strMsg = "是否撤销全部挂单？";
            if (MessageBoxResult.Yes != HsMessageBox.Show(Application.Current.MainWindow, strMsg, EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes))
            {
                return;
            }
            LoadingHelper.IsBusy = true;
            List<CancelModel> lst = LstApply.ToList();
            Task.Factory.StartNew(() =>
            {
                isAllSuccess = true;
                foreach (CancelModel tmpModel in lst)
                {
                    if (!CancelOneOrder(tmpModel))
                    {
                        break;
                    }
                }
                if (isAllSuccess)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        HsMessageBox.Show(Application.Current.MainWindow, IniOperate.GetDisplaySetting("CancelOrder", "CancelAllOK", enumBizType.Hang), EirtConfig.MsgInfo, MessageBoxButton.OK);
                    }));
                }
                LoadingHelper.IsBusy = false;
                RefreshCurrent();
            });
        }
        #endregion
        #region 属性
        /// <summary>
        /// Raises the change only when a different reference is assigned. Rows appended by
        /// CallbackMore change the collection in place and raise collection events instead, not
        /// this property.
        /// </summary>
        public ObservableCollection<CancelModel> LstApply
        {
            get { return lstApply; }
            set 
            {
                if (lstApply != value)
                {
                    lstApply = value;
                    OnPropertyChanged("LstApply");
                }
            }
        }
        #endregion
  

    }
}
