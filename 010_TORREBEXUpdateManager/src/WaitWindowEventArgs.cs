/*
 * Carries a WaitWindow, an argument list and a settable result for a wait-window callback. The
 * constructor keeps the given window and list references rather than copies, and Result stays null
 * until a callback sets it.
 */
using System;
using System.Collections.Generic;

namespace TORREBEX.UpdateManager
{
    /// <summary>
    /// 等待窗口回调方法参数
    /// </summary>
    public class WaitWindowEventArgs : EventArgs
    {
        private WaitWindow _Window = null;
        private List<object> _Arguments = null;
        private object _Result = null;
        public WaitWindowEventArgs(WaitWindow GUI, List<object> args)
        {
            this._Window = GUI;
            this._Arguments = args;
        }

        public WaitWindow Window
        {
            get { return _Window; }
        }

        public List<object> Arguments
        {
            get { return _Arguments; }
        }

        public object Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
    }
}
