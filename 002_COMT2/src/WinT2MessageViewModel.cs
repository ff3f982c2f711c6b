/*
 * Keeps one shared view model with a bindable list of T2 message models, plus the dispatcher its
 * list is changed through. GetInstance creates it on first use and records the dispatcher;
 * AddModel queues each addition onto that dispatcher, so any thread can add.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Threading;

using TORREBEX.WPF.Core;

using COM.Model.TradeModel;

namespace COM.T2
{
    public class WinT2MessageViewModel : ViewModelBase
    {
        private static Dispatcher currentDispather;

        private static WinT2MessageViewModel vm;

        private WinT2MessageViewModel()
        {
            LstT2Msg = new ObservableCollection<WinT2MessageModel>();
        }
        /// <summary> 获取本实例 </summary>
        /// <param name="dispather">显示主线程</param>
        public static WinT2MessageViewModel GetInstance(Dispatcher dispather)
        {
            if (vm == null)
            {
                vm = new WinT2MessageViewModel();
            }
            // A null dispatcher keeps the earlier one, so later callers may pass null.
            if (dispather != null)
            {
                currentDispather = dispather;
            }
            return vm;
        }
        /// <summary> 释放本实例 </summary>
        public static void DestroyInstance()
        {
            // Only the instance is cleared; the stored dispatcher survives, and the next
            // GetInstance builds a fresh, empty list.
            vm = null;
        }

        /// <summary> 一个T2消息结构体绑定.spy </summary>
        public ObservableCollection<WinT2MessageModel> LstT2Msg
        {
            get { return GetValue(() => LstT2Msg); }
            set { SetValue(() => LstT2Msg, value); }
        }
		
        /// <summary> 添加一个模型 </summary>
        public void AddModel(WinT2MessageModel model)
        {
            if (vm != null && currentDispather != null)
            {
                // BeginInvoke returns without waiting. After DestroyInstance, or before any
                // dispatcher is known, the model is dropped.
                currentDispather.BeginInvoke(new System.Action(delegate
                {
                    LstT2Msg.Add(model);
                }));
            }
        }
        /// <summary> 本实例是否可以添加模型 </summary>
        public static bool CanAddModel()
        {
            return vm != null;
        }
    }
}
