using System;
using System.Collections.Generic;

namespace BraveTra
{
    /// <summary>
    /// 任务基类：任务DLL中的任务类继承它，TaskHost按类名反射创建后交给Job运行
    /// </summary>
    public abstract class TaskBase
    {
        /// <summary>
        /// 任务宿主，Job在OnLoad之前赋值
        /// </summary>
        public ITaskHost _taskHost;

        /// <summary>
        /// 停止标志，任务的各个Action自行检查
        /// </summary>
        public volatile bool _shouldStop;

        /// <summary>
        /// 加载任务，返回要并行执行的Action列表
        /// </summary>
        public abstract void OnLoad(out List<Action> actions);

        /// <summary>
        /// 控制命令（启动、卸载）
        /// </summary>
        public abstract void Control(ControlCmd cmd, object objIn, out object objOut);

        /// <summary>
        /// 全部Action返回后，任务是否执行成功
        /// </summary>
        public abstract bool IsTaskRunSuccess();

        /// <summary>
        /// 卸载任务
        /// </summary>
        public abstract void OnUnLoad();
    }
}
