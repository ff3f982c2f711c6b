using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using COM.Model;
using COM.Model.TradeModel;
using COM.XmlOperate;
using Eirt.SpotStop.LocalService;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// Base of the buy-side pre-order page: the market lines of a goods (LstMsg) that can be held
    /// locally as pre-orders, and the sending and removing of those pre-orders.
    /// </summary>
    class HangBuyViewModel : HangEntrustViewModel
    {
        public static readonly object LockLstMsgCompleted = new object();

        private ObservableCollection<EntrustLine> lstMsg = new ObservableCollection<EntrustLine>();
        private decimal canAmount;

        public ObservableCollection<EntrustLine> LstMsg
        {
            get { return lstMsg; }
            set
            {
                lstMsg = value;
                RaisePropertyChanged("LstMsg");
            }
        }

        public bool IsCanOper
        {
            get { return BaseService.IsCanOper; }
        }

        public bool IsRemove { get; set; }

        public string FileName { get; set; }

        public string DisplayName { get; set; }

        public bool isBatchOrder
        {
            get { return GlobalData.IsBatchOrder; }
        }

        /// <summary>
        /// How many can be bought at the price with the funds available.
        /// </summary>
        public decimal CanAmount
        {
            get { return canAmount; }
            set
            {
                canAmount = value;
                RaisePropertyChanged("CanAmount");
            }
        }

        /// <summary>
        /// F4 (OP_Query 5) loads the market lines of QueryCode; F1/F3 (OP_Query 0) send the typed buy order.
        /// </summary>
        public void ExecuteOperate(ref KeyEventArgs keyArgs, ref MouseEventArgs mouseArgs)
        {
            if (OperateParam.OP_Query == 5)
                QueryMsg(OperateParam.QueryCode);
            else
                ExecuteOPerateCmd();
        }

        /// <summary>
        /// Loads the listed sell orders of the goods as market lines, then takes out those already held.
        /// </summary>
        protected void QueryMsg(string code)
        {
            string msg;
            DataTable dt = QueryT2(T2FuncPara.QueryHangList, "查询挂牌",
                new List<string> { "user_id", "goods_code", "entrust_bs" },
                new List<object> { GlobalData.UserId, code, "2" }, out msg);
            ObservableCollection<EntrustLine> lines = new ObservableCollection<EntrustLine>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    EntrustLine line = new EntrustLine();
                    line.Values[COM.Entrust.ENTRUSTALL_FIELD_INDEX] = Convert.ToInt32(dr["entrust_no"]);
                    line.Values["ProdCode"] = Convert.ToString(dr["goods_code"]);
                    line.Values["OpSide"] = 1;
                    line.Values["fPriceAbLow"] = dr["entrust_price"];
                    line.Values["fPriceAbLimitHigh"] = dr["entrust_price"];
                    line.Values["NetUsableQty"] = Convert.ToDecimal(dr["entrust_amount"]) - Convert.ToDecimal(dr["business_amount"]);
                    line.Values["bSelect"] = false;
                    line.Values["bIsLocal"] = true;
                    lines.Add(line);
                }
            }
            lock (LockLstMsgCompleted)
            {
                LstMsg = lines;
            }
            LoadPage();
        }

        /// <summary>
        /// Loads the market lines of the goods again.
        /// </summary>
        protected void CancelOrder()
        {
            if (!string.IsNullOrEmpty(OperateParam.QueryCode))
                QueryMsg(OperateParam.QueryCode);
        }

        /// <summary>
        /// Takes a held line out of the market lines: the page gets the other lines as a new list, so
        /// a hold walking LstMsg goes on over the list it started with. The line's pre-order is held
        /// under the page's account (Master).
        /// </summary>
        protected void AllRemoveFromAllMsg(int index)
        {
            lock (LockLstMsgCompleted)
            {
                LstMsg = new ObservableCollection<EntrustLine>(LstMsg.Where(l => (int)l.Values[COM.Entrust.ENTRUSTALL_FIELD_INDEX] != index));
            }
            foreach (HangPreBuyModel model in PreOrders.Where(m => m.Index == index && string.IsNullOrEmpty(m.TradeAccount)))
                model.TradeAccount = master.TradeAccount;
        }

        protected int GetSelectCount()
        {
            return PreOrders == null ? 0 : PreOrders.Count(m => m.IsSelect);
        }

        /// <summary>
        /// Forgets the pre-orders and saves the pre-order file.
        /// </summary>
        protected void RemoveUpdatePreBuyList(List<HangPreBuyModel> lst)
        {
            ObservableCollection<HangPreBuyModel> saved = SpotSaleXmlHelper.GetPreLst(GetUseFor());
            if (saved != PreOrders)
                lst.ForEach(m => saved.Remove(m));
            SpotSaleXmlHelper.SavePreXml();
        }

        /// <summary>
        /// Sends each pre-order at its high price for the quantity still on offer; a sent one is
        /// marked SubmitFlag, with the server's answer in Log.
        /// </summary>
        protected void SubmitList(List<HangPreBuyModel> lst)
        {
            foreach (HangPreBuyModel model in lst)
            {
                string msg;
                model.SubmitFlag = SendOrder(model.TradeAccount ?? master.TradeAccount, model.StockCode, (decimal)model.highPrice, (int)model.UsableQty, GetEntrustProp().App_Code, out msg);
                model.Log = msg;
            }
            SpotSaleXmlHelper.SavePreXml();
        }

        /// <summary>
        /// Refreshes the lists and what can be bought.
        /// </summary>
        public void DataUpdate()
        {
            UpdateDeal();
            UpdateCanAmount();
        }

        /// <summary>
        /// Available funds (enable_balance of the asset query) divided by the typed price.
        /// </summary>
        public void UpdateCanAmount()
        {
            string msg;
            DataTable dt = QueryT2(T2FuncPara.QueryAsset, "查询资金", new List<string> { "user_id" }, new List<object> { GlobalData.UserId }, out msg);
            decimal balance = dt != null && dt.Rows.Count > 0 && dt.Columns.Contains("enable_balance") ? Convert.ToDecimal(dt.Rows[0]["enable_balance"]) : 0m;
            Fund = balance;
            CanAmount = Price > 0 ? Math.Floor(balance / Price) : 0m;
        }
    }
}
