/*
 * Carries two untyped values as progress event data; Program reads Obj0 as a status type and Obj1
 * as its text.
 */
using System;

namespace BraveTra
{
    /// <summary>
    /// 进度事件参数
    /// </summary>
    public class ProgressArgs : EventArgs
    {
        public object Obj0 { get; set; }

        public object Obj1 { get; set; }

        public ProgressArgs(object obj0, object obj1)
        {
            Obj0 = obj0;
            Obj1 = obj1;
        }
    }
}
