/*
 * Runs speed tests against a list of sites through the native tester and passes each result on as
 * events. Start converts each Endpoint into a native one, creates a fresh VelocimetryCallback,
 * wires its three events to this class's handlers and hands everything to the native Start with
 * the timeout. When the native side calls back, VelocimetryCallback wraps the native endpoint in
 * an Endpoint and raises its event, and Velocimetry in turn raises OnSucceedEvent, OnFailEvent or
 * OnCompleteEvent when someone has subscribed.
 */
using System;
using System.Collections.Generic;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 测速回调类
    /// </summary>
    class VelocimetryCallback: CH5VelocimetryCallbackInterface
    {
        private Velocimetry _ownerVelocimetry;

        internal VelocimetryCallback(Velocimetry owner)
        {
            _ownerVelocimetry = owner;    
        }

        #region CH5VelocimetryCallbackInterface 成员

        /// <summary>
        /// 单个站点测速成功事件
        /// </summary>
        public event OnVelocimetrySucceedEventHandler OnVelocimetrySucceedEvent;

        /// <summary>
        /// Returns the handler's result to the native caller, or 0 when no handler is attached.
        /// </summary>
        public override int OnVelocimetrySucceed(CH5Endpoint endpoint, int delay, int load)
        {
            if (OnVelocimetrySucceedEvent != null)
            {
                Endpoint localEndpoint = new Endpoint(endpoint);
                return OnVelocimetrySucceedEvent(localEndpoint, delay, load);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 单个站点测速失败事件
        /// </summary>
        public event OnVelocimetryFailEventHandler OnVelocimetryFailEvent;

        public override int OnVelocimetryFail(CH5Endpoint endpoint, CH5VelocimetryErrorNo errorNo)
        {
            if (OnVelocimetryFailEvent != null)
            {
                Endpoint localEndpoint = new Endpoint(endpoint);
                // The native error number is cast straight to VelocimetryErrorNo, so it keeps its
                // numeric value.
                return OnVelocimetryFailEvent(localEndpoint, (VelocimetryErrorNo)errorNo);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 测速全部完成事件
        /// </summary>
        public event OnVelocimetryCompleteEventHandler OnVelocimetryCompleteEvent;

        public override int OnVelocimetryComplete()
        {
            if (OnVelocimetryCompleteEvent != null)
            {
                return OnVelocimetryCompleteEvent();
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }

    /// <summary>
    /// 速度探测器，同一时间只支持单个探测
    /// 探测完成后，可复用进行下次探测
    /// 探测进行中可调用Stop终止探测
    /// </summary>
    public class Velocimetry : IVelocimetry
    {
        private CH5Velocimetry _mgrVelocimetry;
        /// <summary>
        /// Holds the callback given to the native tester, so this instance keeps it referenced
        /// after Start returns.
        /// </summary>
        private VelocimetryCallback _callback;

        internal Velocimetry(CH5Velocimetry mgrVelocimetry)
        {
            _mgrVelocimetry = mgrVelocimetry;
        }

        /// <summary>
        /// 单个站点测速成功事件
        /// </summary>
        public event OnVelocimetrySucceedEventHandler OnSucceedEvent;

        /// <summary>
        /// 单个站点测速失败事件
        /// </summary>
        public event OnVelocimetryFailEventHandler OnFailEvent;

        /// <summary>
        /// 测速全部完成事件
        /// </summary>
        public event OnVelocimetryCompleteEventHandler OnCompleteEvent;

        /// <summary>
        /// 开始测试(异步接口)
        /// </summary>
        /// <param name="endpoints">用于测试的中间件站点列表(站点的个数由通讯框架控制，目前是4个)</param>
        /// <param name="timeout">超时时间(单位：秒)</param>
        public void Start(List<Endpoint> endpoints, int timeout)
        {
            // A null or empty list is refused with NullReferenceException before any native call.
            if (endpoints == null || endpoints.Count == 0)
            {
                throw new NullReferenceException("站点列表不能为空");
            }

            int count = endpoints.Count;

            // Filled index for index, so native endpoint i mirrors endpoints[i]; UserData is
            // assigned as the same array reference.
            CH5Endpoint[] endpointArr = new CH5Endpoint[count];
            for (int i = 0; i < count; i++)
            {
                endpointArr[i] = new CH5Endpoint();
                endpointArr[i].ip = endpoints[i].IP;
                endpointArr[i].port = endpoints[i].Port;
                endpointArr[i].userData = endpoints[i].UserData;
            }

            // A new callback is made on every Start, so handlers wired in an earlier run stay
            // attached only to the earlier callback.
            _callback = new VelocimetryCallback(this);
            _callback.OnVelocimetrySucceedEvent += new OnVelocimetrySucceedEventHandler(_callback_OnVelocimetrySucceedEvent);
            _callback.OnVelocimetryFailEvent += new OnVelocimetryFailEventHandler(_callback_OnVelocimetryFailEvent);
            _callback.OnVelocimetryCompleteEvent += new OnVelocimetryCompleteEventHandler(_callback_OnVelocimetryCompleteEvent);


            // count equals endpointArr.Length and is passed alongside the array.
            _mgrVelocimetry.Start(endpointArr, count, _callback, timeout);

            
        }

        /// <summary>
        /// 中断测速
        /// </summary>
        public void Stop()
        {
            _mgrVelocimetry.Stop();
        }

        #region 回调接口

        int _callback_OnVelocimetrySucceedEvent(Endpoint endpoint, int delay, int load)
        {
            if (OnSucceedEvent != null)
            {
                // Only the success path passes the subscriber's return value back to the native
                // side; the fail and complete handlers below ignore theirs and return 0.
                return OnSucceedEvent(endpoint, delay, load);
            }
            return 0;
        }

        int _callback_OnVelocimetryFailEvent(Endpoint endpoint, VelocimetryErrorNo errorNo)
        {
            if (OnFailEvent != null)
            {
                OnFailEvent(endpoint, errorNo);
            }
            return 0;
        }

        int _callback_OnVelocimetryCompleteEvent()
        {
            if(OnCompleteEvent != null)
            {
                OnCompleteEvent();
            }
            return 0;
        }
        


        #endregion
    }
}
