/*
 * Keeps a local, observable list of pending buy entries (HangPreBuyModel), filled at construction
 * from SpotSaleXmlHelper under the use key "pre". The user can move selected rows from the
 * inherited LstMsg grid into this list, toggle selection, remove entries and submit them. Moving
 * rows requires every selected row to have bIsLocal set, and each moved row is copied into a model
 * and then dropped from LstMsg. LoadPage reconciles both collections under a shared lock.
 * Submission and removal pass the selected items to inherited helpers, and submission runs on the
 * thread pool while VisBusy shows the busy indicator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using COM;
using COM.Model;
using COM.Model.CusMsgBox;
using COM.Model.TradeModel;
using COM.TradeCore;
using COM.XmlOperate;
using DB.DAL;
using DB.Tools;
using Eirt.SpotStop.LocalService;
using TORREBEX.WPF.Core;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Collections.Concurrent;
using System.Windows.Threading;

namespace EntrustAll.ViewModel
{
    internal class PreBuyViewModel : HangBuyViewModel
    {
        private int selectCounter = 0;
        private bool isSubmitAll;
        private Visibility visBusy;

        /// <summary>
        /// Bound busy-indicator visibility, written only through SetBusy, which maps true to
        /// Visible and false to Hidden.
        /// </summary>
        public Visibility VisBusy
        {
            get { return visBusy; }
            set
            {
                visBusy = value;
                RaisePropertyChanged("VisBusy");
            }
        }

        /// <summary>
        /// 是否能提交到本地
        /// </summary>
        private bool enableLocal = true;

        public bool EnableLocal
        {
            get { return enableLocal; }
            set
            {
                enableLocal = value;
                RaisePropertyChanged("EnableLocal");
            }
        }

        private ObservableCollection<HangPreBuyModel> lstPreBuy;

        /// <summary>
        /// GetUseFor is overridden below to return "pre", so the list is loaded for that key before
        /// any command can run.
        /// </summary>
        public PreBuyViewModel()
        {
            LstPreBuy = SpotSaleXmlHelper.GetPreLst(GetUseFor());
        }

        /// <summary>
        /// Exposes the same collection instance to the base class, so edits made here are what the
        /// inherited helpers see.
        /// </summary>
        protected override IList<HangPreBuyModel> PreOrders
        {
            get { return LstPreBuy; }
        }

        public ObservableCollection<HangPreBuyModel> LstPreBuy
        {
            get { return lstPreBuy; }
            set
            {
                lstPreBuy = value;
                RaisePropertyChanged("LstPreBuy");
            }
        }

        #region 命令数据

        /// <summary>
        /// 操作按钮命令(全部转挂起)
        /// </summary>
        private object cmdSubmitLocal = null;

        /// <summary>
        /// Created lazily and cached in an object-typed field, then cast on each get. It is enabled
        /// only while both IsCanOper and EnableLocal are true.
        /// </summary>
        public RelayCommand CmdSubmitLocal
        {
            get
            {
                if (cmdSubmitLocal == null)
                {
                    cmdSubmitLocal = new RelayCommand(o =>
                    {
                        SubmitLocal();
                    },
                    o => IsCanOper && EnableLocal);
                }
                return cmdSubmitLocal as RelayCommand;
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        private object selectCmd;

        /// <summary>
        /// Unlike the other commands, its can-execute test reads BaseService.IsCanOper instead of
        /// the instance IsCanOper.
        /// </summary>
        public UserCommand SelectCmd
        {
            get
            {
                if (selectCmd == null)
                {
                    selectCmd = new UserCommand(c => SelectCancel(c),
                        c => BaseService.IsCanOper);
                }
                return (UserCommand)selectCmd;
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        private object cancelCmd;

        public UserCommand CancelCmd
        {
            get
            {
                if (cancelCmd == null)
                {
                    cancelCmd = new UserCommand(c => CancelOrder(c),
                        c => IsCanOper);
                }
                return (UserCommand)cancelCmd;
            }
        }

        /// <summary>
        /// 预委托选中
        /// </summary>
        private RelayCommand<object> submitPreCmd;

        public RelayCommand<object> SubmitPreCmd
        {
            get
            {
                if (submitPreCmd == null)
                {
                    submitPreCmd = new RelayCommand<object>(SubmitPre, o => IsCanOper);
                }
                return (RelayCommand<object>)submitPreCmd;
            }
        }

        #endregion

        /// <summary>
        /// The query is deferred, so each Count() re-scans LstMsg. The rule is all-or-nothing: with
        /// 3 selected rows of which 2 have bIsLocal true, 3 != 2, so the message is shown and
        /// nothing is moved.
        /// </summary>
        private void SubmitLocal()
        {
            var lstSelect = from item in LstMsg
                            where (bool)item.Values["bSelect"] == true
                            select item;
            if (lstSelect == null || lstSelect.Count() < 1)
            {
                MyMsgBox.Show("没有选中条目!");
                return;
            }
            if (lstSelect.Count() != lstSelect.Count(o => (bool)o.Values["bIsLocal"]))
            {
                MyMsgBox.Show("存在不支持挂起的条目!");
                return;
            }
            if (MyMsgBox.Show("是否要挂起当前选中的数据?") != MessageBoxResult.Yes)
            {
                return;
            }
            // Add2Lst re-reads the bSelect flags from LstMsg instead of reusing lstSelect.
            Add2Lst();
        }

        /// <summary>
        /// 添加到本地数据集中
        /// </summary>
        private void Add2Lst()
        {
            foreach (var line in LstMsg)
            {
                bool isSelect = (bool)line.Values["bSelect"];
                if (isSelect)
                {
                    HangPreBuyModel model = new HangPreBuyModel();
                    // Casts unbox directly, so each stored value must already be of the exact
                    // type. The prices go through ToString and float.Parse instead, so any numeric
                    // boxed type is accepted there but a non-numeric value throws.
                    model.Index = (int)line.Values[COM.Entrust.ENTRUSTALL_FIELD_INDEX];
                    model.StockCode = (string)line.Values["ProdCode"];
                    model.OpSide = (int)line.Values["OpSide"];
                    model.lowPrice = float.Parse(line.Values["fPriceAbLow"].ToString());
                    model.highPrice = float.Parse(line.Values["fPriceAbLimitHigh"].ToString());
                    model.UsableQty = (decimal)line.Values["NetUsableQty"];
                    // Every moved entry starts with Balance 1 and the fixed log text shown.
                    model.Balance = 1;
                    model.Log = "合规";
                    Add2LstInternal(model);
                    // The row is removed from the message list by its index field after the model
                    // has been added, so the entry now lives only in LstPreBuy.
                    AllRemoveFromAllMsg(model.Index);
                }
            }
        }

        /// <summary>
        /// 添加到本地数据集中
        /// </summary>
        private void Add2LstInternal(HangPreBuyModel model)
        {
            LstPreBuy.Add(model);

        }

        /// <summary>
        /// 选中
        /// </summary>
        /// <param name="obj"></param>
        private void SelectCancel(object obj)
        {
            HangPreBuyModel hBuyModel = (HangPreBuyModel)obj;
            // Flips the flag on the bound item. The cast throws if the command parameter is not a
            // HangPreBuyModel.
            hBuyModel.IsSelect = !hBuyModel.IsSelect;
        }
        
        /// <summary>
        /// 反选
        /// </summary>
        private void ReverseAll()
        {
            SetBusy(true);
            try
            {
                if (GetSelectCount() == 0)
                {
                    MyMsgBox.Show("没有选中的条目!");
                    return;
                }

                foreach (var line in LstPreBuy)
                {
                    bool isSelect = (bool)line.IsSelect;
                    line.IsSelect = !isSelect;
                }
                // If the inversion leaves the selected count equal to the list size, the whole
                // selection is cleared through UnSelectAll.
                if (GetSelectCount() == LstPreBuy.Count)
                {
                    MyMsgBox.Show("选中不能包含所有的条目，操作取消！");
                    UnSelectAll();
                }
            }
            finally
            {
                SetBusy(false);
            }
        }

        /// <summary>
        /// 全部取消选中
        /// </summary>
        private void UnSelectAll()
        {
            SetBusy(true);
            try
            {
                if (GetSelectCount() == 0)
                {
                    MyMsgBox.Show("没有选中的条目!");
                    return;
                }

                foreach (var line in LstPreBuy)
                {
                    line.IsSelect = false;
                }
            }
            finally
            {
                SetBusy(false);
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void SelectAll()
        {
            SetBusy(true);
            try
            {
                foreach (var line in LstPreBuy)
                {
                    line.IsSelect = true;
                }
            }
            finally
            {
                SetBusy(false);
            }
        }

        /// <summary>
        /// 撤单
        /// </summary>
        /// <param name="obj"></param>
        private void CancelOrder(object obj)
        {
            // Removal needs two Yes answers: this prompt, and the one in RemoveSelect, which
            // defaults to No.
            if (MyMsgBox.Show("是否冲掉当前选中的数据?") != MessageBoxResult.Yes)
            {
                return;
            }
            RemoveSelect();
        }

        /// <summary>
        /// 移除查询中的数据
        /// </summary>
        private void RemoveSelect()
        {
            if (MyMsgBox.Show("是否确定冲掉当前选择的预委托记录?", "温馨提示", MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                RemovePreEntrust();
            }
        }

        /// <summary>
        /// 移除预委托
        /// </summary>
        private void RemovePreEntrust()
        {
            // ToList takes a snapshot first, so removing items from LstPreBuy below does not
            // disturb the enumeration. The inherited removal helper is called before the items
            // leave the in-memory list.
            var hBuyModel = LstPreBuy.Where(o => o.IsSelect == true).ToList();
            RemovePreBuy(hBuyModel);
            hBuyModel.ForEach(p =>
            {
                LstPreBuy.Remove(p);
            });
        }
        /// <summary>
        /// 移除全部本地预委托
        /// 
        /// </summary>
        private void RemoveAll()
        {
            if (MyMsgBox.Show("是否确定冲掉列表中的预委托记录?", "温馨提示", MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return;
            }
            SetBusy(true);
            try
            {
                // A copy of the list is passed, so the Clear on the next line does not empty what
                // RemovePreBuy received.
                RemovePreBuy(LstPreBuy.ToList());
                LstPreBuy.Clear();

                if (LstPreBuy.Count == 0)
                {
                    // After Clear the count is 0, so IsRemove is always reset here.
                    IsRemove = false;
                }
            }
            finally
            {
                SetBusy(false);
            }
        }

        /// <summary>
        /// 移除预委托记录
        /// </summary>
        /// <param name="lstPreBuy"></param>
        private void RemovePreBuy(List<HangPreBuyModel> lstPreBuy)
        {
            RemoveUpdatePreBuyList(lstPreBuy);
        }

        /// <summary>
        /// 提交预委托
        /// </summary>
        /// <param name="obj"></param>
        private void SubmitPre(object obj)
        {
            SubmitSelect((HangPreBuyModel)obj);
        }

        private void SubmitAll()
        {
        }

        /// <summary>
        /// 提交选中号码
        /// </summary>
        /// <param name="model"></param>
        internal void SubmitSelect(HangPreBuyModel model)
        {
            // The items submitted are those whose IsSelect is set in LstPreBuy, not the model
            // passed in.
            var lst = from item in LstPreBuy
                      where item.IsSelect == true
                      select item;
            if (lst == null || lst.Count() < 1)
            {
                MyMsgBox.Show("没有选中条目!");
                return;
            }
            if (MyMsgBox.Show("是否要提交当前选中的数据?") != MessageBoxResult.Yes)
            {
                return;
            }

            SetBusy(true);
            // Submission runs on a thread-pool thread, and the finally block always clears the
            // busy indicator. A failure is written to the log and shown to the user.
            // The selection is read here, when the user confirmed, and not on the worker thread.
            List<HangPreBuyModel> selected = lst.ToList();
            ThreadPool.QueueUserWorkItem(p =>
            {
                try
                {
                    SubmitList(selected);
                }
                catch (Exception ex)
                {
                    COM.Logger.Wirte(COM.LogType.Error, "提交预委托" + ex.Message + "\r\n" + ex.StackTrace);
                    MsgHelper.ShowMsg("提交预委托失败：" + ex.Message);
                }
                finally
                {
                    SetBusy(false);
                }
            });
        }

        /// <summary>
        /// 提交预警交数据
        /// </summary>
        internal void SubmitSelectPre()
        {
            // Unlike SubmitSelect, this variant skips items already flagged SubmitFlag, asks no
            // confirmation, and returns silently when nothing qualifies.
            var lst = from item in LstPreBuy
                      where item.IsSelect == true && item.SubmitFlag == false
                      select item;
            if (lst == null || lst.Count() < 1)
            {
                return;
            }

            SetBusy(true);
            // The qualifying items are read on the calling thread before the work is queued.
            List<HangPreBuyModel> selected = lst.ToList();
            ThreadPool.QueueUserWorkItem(p =>
            {
                try
                {
                    SubmitList(selected);
                }
                catch (Exception ex)
                {
                    COM.Logger.Wirte(COM.LogType.Error, "提交预委托" + ex.Message + "\r\n" + ex.StackTrace);
                    MsgHelper.ShowMsg("提交预委托失败：" + ex.Message);
                }
                finally
                {
                    SetBusy(false);
                }
            });
        }

        #region 继承接口

        public override bool CanExport()
        {
            return true;
        }

        public override string GetUseFor()
        {
            return "pre";
        }

        /// <summary>
        /// The shared Pre dataset is cleared before LoadPreData refills it, so no stale rows are
        /// exported. The file name is set afterwards, and then ExportPre fills result and supplies
        /// the return value.
        /// </summary>
        public override bool Export2Excel(string file, out string result)
        {
            this.FileName = file;
            this.DisplayName = "预委托";
            MyData.Instance.Pre.Clear();
            LogisDG.Instance.LoadPreData();
            MyData.Instance.Pre.FileName = file;
            bool r = Excel2DB.Instance.ExportPre(out result);
            return r;
        }

        public override void LoadPage()
        {
            // The lock object is reached through the class name, so it is static and shared by
            // every instance that takes it.
            lock (PreBuyViewModel.LockLstMsgCompleted)
            {
                foreach (HangPreBuyModel item in LstPreBuy)
                {
                    // First each pre-order is given the whole message list, then each row is
                    // tested against each pre-order.
                    item.GetPriceModel(LstMsg);
                }
                // Rows are walked from the end so RemoveAt does not shift rows not yet visited.
                // With 3 rows and a match at index 1, that row is removed and index 0 is still
                // checked next.
                for (int i = LstMsg.Count - 1; i >= 0; i--)
                {
                    bool isAdd = false;
                    foreach (HangPreBuyModel item in LstPreBuy)
                    {
                        // A row is dropped as soon as any pre-order returns -2 for it, and the
                        // remaining pre-orders are skipped for that row.
                        if (item.GetPriceModel(LstMsg[i]) == -2)
                        {
                            isAdd = true;
                            break;
                        }
                    }
                    if (isAdd)
                    {
                        LstMsg.RemoveAt(i);
                    }
                }
            }
        }

        public override void SetBusy(bool isBusy)
        {
            // Hidden, unlike Collapsed, keeps the indicator's layout space while it is not shown.
            this.VisBusy = isBusy ? Visibility.Visible : Visibility.Hidden;
        }

        public override string GetMsg()
        {
            return "预委托";
        }

        /// <summary>
        /// Reports success with a fixed message and sends nothing.
        /// </summary>
        public override bool SendEntrust(out string result)
        {
            result = "提交成功!";
            return true;
        }

        public override void RefreshCurrent()
        {
            Refresh();
        }

        /// <summary>
        /// Both Refresh and RefreshCurrent route to the parameterless CancelOrder.
        /// </summary>
        public override void Refresh()
        {
                CancelOrder();
        }

        /// <summary>
        /// This view never offers paging for more data.
        /// </summary>
        public override bool CanGetMore()
        {
            return false;
        }

        #endregion
    }
}
