/*
 * Loads the list of goods from a dynamic configuration query and keeps it in a shared instance.
 * RefreshCurrent acts only when TradeUtil.BlanceService is true; it issues an asynchronous T2 call
 * and passes GoodsInfoQuery to it. GoodsInfoQuery starts a task whose body runs on the UI
 * dispatcher, fetches a DataTable and turns it into GoodsInfo_ys items. OnGoodsInfoLoaded then
 * stores that result in LstGoodsInfo.
 */
using COM.Model;
using COM.TradeCore;
using Alnonex.Framework.H5Common;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows;

namespace EntrustAll.ViewModel
{
    public class GoodsInfoViewModel_YS : ViewModelBase
    {
        //商品字典
        System.Collections.Generic.Dictionary<string, string> dicGoodsInfo;
        static GoodsInfoViewModel_YS goodsInfoVm;
        public ObservableCollection<GoodsInfo_ys> LstGoodsInfo;

        public GoodsInfoViewModel_YS() { }
        /// <summary>
        /// Creates the instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static GoodsInfoViewModel_YS GetGoodsInfoVm() 
        {
            if (goodsInfoVm == null)
                goodsInfoVm = new GoodsInfoViewModel_YS();
            return goodsInfoVm;
        }

        public void RefreshCurrent()
        {
             if (TradeUtil.BlanceService)
                TradeUtil.Trade.AsynT2Api(TradeConstant.shortUrl_get_all_business, null, null, this.GoodsInfoQuery);
            else
                logger.Error("GoodsInfoViewModel_YS负载均衡未查询到信息！");
            
        }
        void GoodsInfoQuery()
        {
            bool condition = true;

            if (condition)
            {
                Task<ObservableCollection<GoodsInfo_ys>> t = new Task<ObservableCollection<GoodsInfo_ys>>(
                        () =>
                        {
                            DataTable dataTable=null;
                            // Although started as a task, the query and conversion run on the UI
                            // thread through Dispatcher.Invoke, which returns object and so needs
                            // this cast.
                            return (ObservableCollection<GoodsInfo_ys>)Application.Current.Dispatcher.Invoke(
                                (Func<ObservableCollection<GoodsInfo_ys>>)delegate
                                {
                                    // With no current user, dataTable stays null and DealDt
                                    // returns an empty list, which then replaces the stored one.
                                    if (!string.IsNullOrEmpty(TradeUtil.Instance.CurUser))
                                        dataTable = TradeUtil.Trade.GetDynamicConfig(TradeConstant.shortUrl_get_all_business, null);
                                    return DealDt(dataTable);
                                });
                        }
                        );
                // The continuation replaces LstGoodsInfo; if the task faults, the error is logged
                // and the list kept.
                t.ContinueWith(OnGoodsInfoLoaded);
                t.Start();
            }
        }

        void CallbackGoodInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            if (dataTable != null) 
            {
                ObservableCollection<GoodsInfo_ys>lstGoodsInfo = DealDt(dataTable);
            }
        }

        private ObservableCollection<GoodsInfo_ys> DealDt(DataTable dt)
        {
            // Builds a new collection on each call rather than filling the LstGoodsInfo field; the
            // local only shares its name.
            ObservableCollection<GoodsInfo_ys> LstGoodsInfo = new ObservableCollection<GoodsInfo_ys>();
            if (dt != null)
            {
                // The first three columns are read by position and the rest by name; a non-numeric
                // delist_flag or jybd_price makes Parse throw, which faults the task when DealDt
                // is called from GoodsInfoQuery.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    LstGoodsInfo.Add(new GoodsInfo_ys()
                    {
                        hqType = dt.Rows[i][0].ToString(),
                        GoodCode = dt.Rows[i][1].ToString(),
                        StockName = dt.Rows[i][2].ToString(),
                        exch_code=dt.Rows[i]["exch_code"].ToString(),
                        delist_flag=int.Parse(dt.Rows[i]["delist_flag"].ToString()),
                        jybd_price=decimal.Parse(dt.Rows[i]["jybd_price"].ToString())
                    });
                }
            }
            return LstGoodsInfo;
        }
        void OnGoodsInfoLoaded(Task<ObservableCollection<GoodsInfo_ys>> t)
        {
              if (t.IsFaulted)
              {
                  // GetBaseException unwraps the task's AggregateException so the log shows the
                  // innermost error message.
                  logger.Error("GoodsInfoViewModel_YS查询商品信息失败：" + t.Exception.GetBaseException().Message);
                  return;
              }
              this.LstGoodsInfo = t.Result;
        }
    }
}
