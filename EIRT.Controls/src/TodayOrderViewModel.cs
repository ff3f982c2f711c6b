/*
 * Loads today's orders from the trading server in pages of T2Data.OnceQueryAmount rows and shows
 * them as DtOrder. Query restarts from offset 0 and replaces the table; GetMore advances the
 * offset by one page and merges the next answer into it. The callbacks compute isLast and filter
 * rows on their own thread, then set DtOrder through the UI dispatcher. Export writes DtOrder as
 * tab-separated text through ExcelHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Interface;
using COM.Model;
using COM.T2;
using COM.XmlOperate;
using EIRT.Controls.BizHelper;
using Eirt.SpotSale.ViewModelBase;
using TORREBEX.Communication;

namespace Eirt.Trade.Query.ViewModel
{
    /// <summary>
    /// Today's orders, page by page, kept to the business flags (B, S) in BusinessCollection.
    /// </summary>
    public class TodayOrderViewModel : DataGridViewModelBase, IExport2FileWithName, IExport2File
    {
        private DataTable dtOrder;

        public TodayOrderViewModel(enumBizType bizCode)
        {
            BizCode = bizCode;
        }

        public enumBizType BizCode { get; private set; }

        /// <summary>
        /// Key of the grid's column settings.
        /// </summary>
        public string ColumnFilterKey { get; set; }

        public ObservableCollection<string> BusinessCollection { get; } = new ObservableCollection<string>();

        public DataTable DtOrder
        {
            get { return dtOrder; }
            set
            {
                dtOrder = value;
                OnPropertyChanged("DtOrder");
            }
        }

        public void Load_TodayOrder(object obj)
        {
            Query(obj);
        }

        protected override void Query(object obj)
        {
            // Resets the offset so a fresh query starts at the first page even after GetMore has
            // moved it.
            index = 0;
            Visloading = Visibility.Visible;
            // When the request cannot be sent no callback comes, so the loading mark is hidden
            // here.
            if (!Send(CallbackQuery))
                Visloading = Visibility.Collapsed;
        }

        public override void GetMore()
        {
            // Ignored once the last page came or while a page is pending, so repeated calls send
            // one request at a time.
            if (isLast || isMoreGetting)
                return;
            isMoreGetting = true;
            // Example: with a page size of 100 the offsets go 0, 100, 200.
            index += T2Data.OnceQueryAmount;
            if (!Send(CallbackMore))
                isMoreGetting = false;
        }

        private bool Send(OnReceivedDataTableDelegate callback)
        {
            T2Exception error = null;
            // delist_flag is "1" only when BizCode is q_T2DelisTodayOrders, otherwise empty.
            T2Operate.AsyncSendT2(T2FuncPara.QueryTodayOrder, "查询当日委托",
                new List<string> { "user_id", "position_str", "request_num", "delist_flag" },
                new List<object> { GlobalData.UserId, index, T2Data.OnceQueryAmount, BizCode == enumBizType.q_T2DelisTodayOrders ? "1" : "" },
                callback, ref error);
            return error == null;
        }

        private void CallbackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A short page ends paging: with page size 100, 37 rows set isLast, while exactly 100
            // leave it false and one more request may return none. Counted before filtering.
            isLast = dataTable == null || dataTable.Rows.Count < T2Data.OnceQueryAmount;
            DataTable rows = Filter(dataTable);
            // DtOrder and Visloading are set on the dispatcher's thread, not the callback's.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DtOrder = rows;
                Visloading = Visibility.Collapsed;
            }));
        }

        private void CallbackMore(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            isLast = dataTable == null || dataTable.Rows.Count < T2Data.OnceQueryAmount;
            DataTable rows = Filter(dataTable);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // With no table yet, the page simply becomes the table.
                if (DtOrder == null)
                    DtOrder = rows;
                else if (rows != null)
                {
                    // Merge changes the table in place, so the change is raised by hand to make
                    // bindings re-read it.
                    DtOrder.Merge(rows);
                    OnPropertyChanged("DtOrder");
                }
                // Cleared only after the merge, so GetMore cannot start another page in between.
                isMoreGetting = false;
            }));
        }

        /// <summary>
        /// Keeps the rows whose side (entrust_bs 1 for B, 2 for S) is in BusinessCollection; all rows
        /// when it is empty.
        /// </summary>
        private DataTable Filter(DataTable dt)
        {
            // No filtering when nothing is selected or the answer has no entrust_bs column.
            if (dt == null || BusinessCollection.Count == 0 || !dt.Columns.Contains("entrust_bs"))
                return dt;
            DataTable result = dt.Clone();
            // Any entrust_bs other than "1", such as "2" or empty, counts as S; a row passes when
            // its letter is in BusinessCollection.
            foreach (DataRow dr in dt.Rows.Cast<DataRow>().Where(r => BusinessCollection.Contains(Convert.ToString(r["entrust_bs"]) == "1" ? "B" : "S")))
                result.ImportRow(dr);
            return result;
        }

        public override bool CanExport()
        {
            return DtOrder != null && DtOrder.Rows.Count > 0;
        }

        public string GetUseFor()
        {
            return "当日委托";
        }

        public bool Export2Excel(string file, out string result)
        {
            // A null DtOrder makes DataTable2File throw inside its try, so it returns false with
            // the exception message.
            return ExcelHelper.DataTable2File(DtOrder, file, out result);
        }
    }
}
