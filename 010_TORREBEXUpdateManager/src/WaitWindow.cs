/*
 * Shows a wait window while a worker delegate runs on a background thread, then closes it. Show
 * stores the worker and its argument, builds the thread without starting it, and creates a
 * WaitWindowGUI, shown modally when no parent is given. Start() launches the thread, which runs
 * Start(object): the worker, a sleep up to LeastShowTime, then _GUI.Complete(). End aborts a
 * running thread, and RollBack invokes the CancelEvent handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using TORREBEX.Log;

namespace TORREBEX.UpdateManager
{
    /// <summary>
    /// 旋转等待功能类
    /// </summary>
    public sealed class WaitWindow
    {
        #region 字段
        /// <summary>
        /// Delegate chain behind CancelEvent; it stays null until a handler is added.
        /// </summary>
        private Action cancelHandler;

        /// <summary>
        /// A new background thread per Show call, so it does not keep the process alive.
        /// </summary>
        private Thread task;

        internal Control Parent { get; set; }

        private int leastShowTime = 2000;

        #endregion

        #region 事件
        public event Action CancelEvent
        {
            add
            {
                Action handler = cancelHandler;
                Action assumedValue;
                do
                {
                    assumedValue = handler;
                    Action newValue = (Action)Delegate.Combine(assumedValue, value);
                    // If another thread changed cancelHandler between the read and the exchange,
                    // CompareExchange returns that newer value and the loop combines again, so no
                    // concurrent subscription is lost.
                    handler = System.Threading.Interlocked.CompareExchange<Action>(ref cancelHandler, newValue, assumedValue);
                } while (handler != assumedValue);
            }
            remove
            {
                Action handler = cancelHandler;
                Action assumedValue;
                do
                {
                    assumedValue = handler;
                    // Same retry loop as add.
                    Action newValue = (Action)Delegate.Remove(assumedValue, value);
                    handler = System.Threading.Interlocked.CompareExchange<Action>(ref cancelHandler, newValue, assumedValue);
                } while (handler != assumedValue);
            }
        }
        #endregion

        #region 属性
        #region GUI
        WaitWindowGUI _GUI;
        #endregion

        #region WorkerMethod
        internal Action<object> _WorkerMethod;
        #endregion

        #region Args
        internal object _Args;
        #endregion

        public string Message
        {
            // Only valid after Show has created _GUI; before that it throws
            // NullReferenceException.
            set { _GUI.SetMessage(value); }
        }
        #endregion

        internal void RollBack()
        {
            if (cancelHandler != null)
            {
                cancelHandler();
            }
        }

        #region 入口
        public void Show(Action<object> workerMethod, string message = null, bool canClose = false, object args = null,Control parent=null)
        {
            Parent = parent;
            if (workerMethod == null)
            {
                throw new ArgumentException(Properties.Resources.NoWorkerMethod, "workerMethod");
            }
            _WorkerMethod = workerMethod;
            // The thread is only built here and runs once Start() is called.
            task = new Thread(new ParameterizedThreadStart(Start));
            task.IsBackground = true;
            _Args = args;
            //message 为空则使用默认的等待提示字符串
            if (string.IsNullOrWhiteSpace(message))
            {
                message = Properties.Resources.WaitingMsg;
            }
            _GUI = new WaitWindowGUI(this, canClose);
            _GUI.Text = message;
            _GUI.pbWait.Visible = true;
            if (parent == null)
            {
                // Blocks the caller until the dialog closes.
                _GUI.ShowDialog();
                // A closed modal form is not disposed by closing it.
                _GUI.Dispose();
            }
            else
            {
                _GUI.Show();
            }
        }
        #endregion

        public int LeastShowTime
        {
            get { return leastShowTime; }
            set { leastShowTime = value; }
        }

        #region 开始任务和结束任务

        internal void Start()
        {
            // A thread can be started only once, so a second call within one Show throws
            // ThreadStateException.
            task.Start(_Args);
        }

        internal void End()
        {
            try
            {
                if (task.IsAlive)
                {
                    // Any exception, including one from a null task before Show, is swallowed.
                    task.Abort();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Pads the run so the window stays up at least LeastShowTime ms: a 500 ms job with the
        /// default 2000 sleeps 1500 ms before closing. An exception of the worker is logged and the
        /// window still closes; the caller reads the worker's result as the worker left it.
        /// </summary>
        internal void Start(object parm)
        {
            DateTime start = DateTime.Now;
            try
            {
                _WorkerMethod(parm);
            }
            catch (Exception e)
            {
                Program.log.LogException(e, Program.module + "WaitWindow.Start(object)", HSLogLevel.Error);
            }
            DateTime end = DateTime.Now;
            TimeSpan span = end - start;
            // Whole milliseconds; a zero or negative LeastShowTime means no sleep.
            int seconds = (int)span.TotalMilliseconds;
            if (seconds < LeastShowTime)
                Thread.Sleep(LeastShowTime - seconds);
            // Runs on the worker thread after the worker returned or threw.
            _GUI.Complete();
        }

        #endregion
    }
}
