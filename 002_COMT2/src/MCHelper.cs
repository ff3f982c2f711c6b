/*
 * Keeps one message-center subscriber per topic in a static dictionary and hands out the cached
 * one on repeat requests. InitMCSubscriber creates a subscriber through UcfContext, attaches the
 * caller's handler and calls SubTopic. SubTopic builds topic-specific filters and return fields
 * from GlobalData and subscribes. Only after all of that succeeds is the subscriber cached.
 * GetPublishedMsg turns a published byte payload into a DataTable and logs its first row.
 * CancelTopic and CancelAllTopic cancel, dispose and uncache subscribers, so a later
 * InitMCSubscriber call for the same topic builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using COM.Model;

namespace COM.T2
{
    /// <summary>
    /// Stateless apart from the static topic cache, so every caller in the process shares the same
    /// subscribers.
    /// </summary>
    public class MCHelper
    {
        //存储已订阅主题
        static Dictionary<string, IMC2Subscriber> dicMc = new Dictionary<string, IMC2Subscriber>();

        /// <summary>
        /// 初始化 主题订阅服务
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="Recieved"></param>
        public static IMC2Subscriber InitMCSubscriber(string topic ,OnReceivedPubMsgEventHandler Recieved)
        {
            // Stays null when an MC2Exception is caught, which is how callers see that setup
            // failed.
            IMC2Subscriber subscriber = null;
            if (!dicMc.ContainsKey(topic))
            {
                try
                {
                    // Passes 30000 as the second argument; nothing is cached yet at this point.
                    subscriber = UcfContext.GetSubscriber(topic, 30000);
                    // The handler is attached before the subscribe call, so the subscriber already
                    // has a handler when the subscription becomes active.
                    subscriber.OnPublished += new OnReceivedPubMsgEventHandler(Recieved);
                    //订阅主题                    
                    SubTopic(subscriber, topic);
                    // The topic is cached only after GetSubscriber, the handler hookup and the
                    // subscribe succeed. If an MC2Exception is thrown first, nothing is cached and
                    // null is returned, so a later call retries.
                    dicMc.Add(topic, subscriber);
                }
                catch (MC2Exception mcEx)
                {
                    // Only MC2Exception is caught here; any other exception type propagates to the
                    // caller with nothing cached.
                    UcfContext.LogError(mcEx.ToString(), null);
                    // If GetSubscriber itself threw, subscriber is still null and nothing is
                    // disposed; if the handler hookup or the subscribe threw, the created
                    // subscriber is disposed here.
                    subscriber?.Dispose();
                    subscriber = null;
                }
            }
            else
            {
                // A cached topic is returned as is: the handler passed in this call is not
                // attached, so only the first caller's handler receives messages.
                subscriber = dicMc[topic];
            }
            return subscriber;
        }

        /// <summary>
        /// Returns null for a null payload, a payload too short or an empty unpack; otherwise
        /// returns the unpacked table even when it has no rows.
        /// </summary>
        public static DataTable GetPublishedMsg(int subscribeID, byte[] data, SubscribeRecvData appendData)
        {
            // A 20-byte array returns null here, while a 21-byte array goes on to be unpacked.
            if (data == null || data.Length <= 20)
            {
                return null;
            }
            IT2UnPacker upacker = new T2UnPacker(data);
            if (upacker.IsEmpty)
            {
                return null;
            }
            DataTable dt = upacker.ToDataTable(null);
            if (dt != null && dt.Rows.Count >= 1)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("MC Get Return");
                ////根据 MC 返回的结果 业务逻辑
                int colLen = dt.Columns.Count;
                DataRow dr = dt.Rows[0];
                // Values are appended with no separator; a first row of "A" and "1" logs "MC Get
                // ReturnA1". Rows after the first are not logged.
                for (int i = 0; i < colLen; i++)
                {
                    sb.Append(dr[i].ToString());
                }
                UcfContext.LogInfo(sb.ToString(), null);
            }
            else
            {
                // Covers both a null table and a table with zero rows; dt is still returned as it
                // is.
                UcfContext.LogInfo("MC Return Error Msg", null);
            }
            return dt;
        }

        /// <summary>
        /// Every topic starts from the same defaults: only new messages, replace any existing
        /// subscription, and an interval of 0. One branch per known topic name then adds filters or
        /// return fields.
        /// </summary>
        static void SubTopic(IMC2Subscriber subscriber,string topicName)
        {
            int sendInterval = 0;
            IMC2SubscribeParameter subParameter = new MC2SubscribeParameter();
            subParameter.TopicName = topicName;
            subParameter.FromNow = true;
            subParameter.Replace = true;
            subParameter.SendInterval = sendInterval;
            //帐户状态
            if ("EXCH_ACCOUC_STATE_NOTICE" == topicName)
            {
                subParameter.SetFilter("positionAccount", GlobalData.UserId);
                subParameter.SetReturnField("op_ip");
                subParameter.SetReturnField("op_entrust_way");
                subParameter.SetReturnField("positionAccount");
            }//预约订单过期提醒
            else if ("exchange.uft.entrust.swap.remind" == topicName)
            {
                // When market key 11112 is missing, no filter is set and this topic is subscribed
                // without filters.
                if (GlobalData.MarketDic.ContainsKey(11112))
                {
                    string marketId = GlobalData.MarketDic[11112];
                    string tradeAccount = "";
                    var accounts = GlobalData.GetMarketTradeAccount(marketId);
                    // With no trade accounts for the market, the trade_account filter is set to an
                    // empty string; otherwise the first account is used.
                    if (accounts.Count > 0)
                    {
                        tradeAccount = accounts[0].TradeAccount;
                    }
                    subParameter.SetFilter("market_id", marketId);
                    subParameter.SetFilter("trade_account", tradeAccount);
                }
            }//预约单成交提醒
            else if ("exchange.uft.report.ys.advance" == topicName)
            {
                // Without market key 11115, neither the filter nor the return fields are set for
                // this topic.
                if (GlobalData.MarketDic.ContainsKey(11115))
                {
                    string marketId = GlobalData.MarketDic[11115];
                    subParameter.SetFilter("market_id", marketId);
                    subParameter.SetReturnField("goods_code");
                    subParameter.SetReturnField("buyer_account_no"); //买方账号
                    subParameter.SetReturnField("seller_account_no");//卖方账号
                }
            }
            else if ("exchange.uft.market.status" == topicName)
            {
                //市场状态开盘推送
                subParameter.SetReturnField("market_id");
                subParameter.SetReturnField("trade_mode");
                subParameter.SetReturnField("market_status");
            }
            else if (topicName == "exchange.ct.message.notify")//自选盘
            {
                if (GlobalData.MarketDic.ContainsKey(11112))
                {
                    string marketId = GlobalData.MarketDic[11112];
                    subParameter.SetFilter("market_id", marketId);
                    subParameter.SetFilter("user_id", GlobalData.RootUserId);
                }
            }
            else if (topicName == "notice.update.notify.message")//公告
            {
                subParameter.SetReturnField("market_id");
                subParameter.SetReturnField("notice_code");
                subParameter.SetReturnField("notice_type");
                subParameter.SetReturnField("notice_title");
                // This is the only branch that turns FromNow back off, so earlier notices can also
                // be delivered for this topic.
                subParameter.FromNow = false;
            }
            else if (topicName =="webmsg.update.notify.message") //Web消息
            {
                subParameter.SetFilter("user_id", GlobalData.UserId);
            }
            else if (topicName == "exchange.uft.entrust.status")//委托状态
            {
                //委托状态
                subParameter.SetFilter("user_id", GlobalData.UserId);
                subParameter.SetReturnField("entrust_no");
                subParameter.SetReturnField("withdraw_no");
            }
            else if ("exchange.uft.report.lx.match" == topicName)//智能配单成功推送
            {
                if (GlobalData.MarketDic.ContainsKey(11112))
                {
                    string tradeAccount = "";
                    string marketId = GlobalData.MarketDic[11112];
                    var accounts = GlobalData.GetMarketTradeAccount(marketId);
                    if (accounts.Count > 0)
                    {
                        tradeAccount = accounts[0].TradeAccount;
                    }
                    subParameter.SetFilter("market_id", marketId);
                    subParameter.SetFilter("trade_account", tradeAccount);
                    subParameter.SetReturnField("market_id");
                    subParameter.SetReturnField("trade_account");
                    subParameter.SetReturnField("entrust_no");
                    subParameter.SetReturnField("business_no");
                }
            }
            else
            {
                // Reached by every topic name not matched above.
                subParameter.SetReturnField("goods_code"); //汇报实时行情更新
            }
            try
            {
                // A failed subscribe is logged and thrown on to InitMCSubscriber, which caches
                // nothing, so a later call for the same topic retries.
                subscriber.Subscribe(subParameter, 3000u);
            }
            catch (MC2Exception mcEx)
            {
                UcfContext.LogError(mcEx.ToString(), null);
                throw;
            }
            finally
            {
                // Runs whether Subscribe succeeds or throws, so the parameter object never
                // outlives this call.
                subParameter.Dispose();
            }
        }

        //取消所有主题订阅
        public static void CancelAllTopic()
        {
            // A failure on one topic is logged and the loop moves on; because Dispose is in the
            // same try, it is skipped for a subscriber whose cancel threw.
            foreach (var dic in dicMc)
            {
                try
                {
                    dic.Value.CancelSubscribe(dic.Key);
                    dic.Value.Dispose();
                }
                catch (TORREBEX.Communication.MC2Exception mcEx)
                {
                    UcfContext.LogError(mcEx.ToString(), null);
                }
            }
            // Runs after the loop whatever happened, so every topic is uncached even if its cancel
            // failed.
            dicMc.Clear();
        }
        //取消特定主题订阅
        public static void CancelTopic(string topicName)
        {
            IMC2Subscriber subscriber = null;
            if (dicMc.ContainsKey(topicName))
            {
                subscriber = dicMc[topicName];
                // The entry is removed before cancelling, so a failed cancel still leaves the
                // topic uncached.
                dicMc.Remove(topicName);
            }
            else
            {
                // An uncached topic is a no-op, so calling this twice for one topic is harmless.
                return;
            }
            try
            {
                subscriber.CancelSubscribe(topicName);
            }
            catch (TORREBEX.Communication.MC2Exception mcEx)
            {
                UcfContext.LogError(mcEx.ToString(), null);
            }
            finally
            {
                // Runs even when the cancel throws, so the removed subscriber is always disposed.
                subscriber.Dispose();
            }
        }
    }
}
