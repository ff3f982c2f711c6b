/*
 * Serves as the host object a task sees. It keeps a keyed table of shared values, opens a T2
 * connection as soon as it is built, and turns calls from tasks into events that Program handles.
 * Report sends Exception to the exception path and every other type to the progress path; both
 * paths write a console line before raising their event. Log entries always go to the local log,
 * and they go to the ReportDllLog event only while IsAllowLogToMgr is set, one at a time under a
 * lock. An event raised with no handler attached is skipped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BraveTra.Common;
using BraveTra.Common.Log;

namespace BraveTra
{
    using Alnonex.Framework.Communication;

    public class TaskHost : ITaskHost
    {
        private IT2DataHandler t2;
        private ICommunication communication;

        /// <summary>
        /// Program fills this by key. AddObject overwrites an existing key, and GetObject returns
        /// null for a missing one.
        /// </summary>
        private Dictionary<ObjectKey, object> objectList = new Dictionary<ObjectKey, object>();

        /// <summary>
        /// 配置文件路径
        /// </summary>
        private string t2configFile = @"Frame\t2sdk.ini";

        /// <summary>
        /// Assigning Communication runs its setter, which fetches and connects the T2 handler; the
        /// table then stores that handler.
        /// </summary>
        public TaskHost() 
        {

            this.Communication = new Communication();
            objectList.Add(ObjectKey.T2Socket, T2);
        }

        public TaskHost(string taskID) : this() 
        {
            
        }

        public void AddObject(ObjectKey key, object value)
        {
            if (objectList.ContainsKey(key))
            {
                objectList[key] = value;
            }
            else
            {
                objectList.Add(key, value);
            }
        }

        public object GetObject(ObjectKey key)
        {
            if (objectList.ContainsKey(key))
            {
                return objectList[key];
            }
            return null;
        }

        /// <summary>
        /// Writes only to the local task-DLL log, with an empty operation. Any failure is
        /// swallowed, so this method never throws to the caller.
        /// </summary>
        public void LogWrite(int error, Alnonex.Framework.Data.LogLevel level, string msg)
        {
            try
            {
                // Before ID and TaskDllName are registered (as during the constructor's T2 connect),
                // they are written as empty texts.
                string taskid = Convert.ToString(GetObject(ObjectKey.ID));
                string tasTaskDllNamekorder = Convert.ToString(GetObject(ObjectKey.TaskDllName));

                LogEntity logEntity = Log.TaskDllWriteLog(level, taskid, tasTaskDllNamekorder, "",msg);
                
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Unlike LogWrite, this needs ID and TaskDllName registered first: a missing key gives
        /// null, and ToString throws. The entry then goes on for the optional forward to the
        /// scheduler.
        /// </summary>
        public void TaskDllWriteLog(Alnonex.Framework.Data.LogLevel logLevel, string operation, string message)
        {
            string taskid = GetObject(ObjectKey.ID).ToString();
            string taskDllName = GetObject(ObjectKey.TaskDllName).ToString();

            LogEntity logEntity = Log.TaskDllWriteLog(logLevel, taskid, taskDllName, operation, message);
            //事件上报消息给调度器
            DoReportDllLog(logEntity);

        }

        /// <summary>
        /// Every type except Exception, including the Status reports Job sends, takes the progress
        /// path. obj0 is the status or label; obj1 is the detail or the exception.
        /// </summary>
        public void Report(ReportType type, object obj0, object obj1 = null)
        {
            switch (type)
            {
                case ReportType.Progress:
                    DoReportProgress(obj0, obj1);
                    break;
                case ReportType.Exception:
                    DoReportException(obj0, obj1);
                    break;
                default:
                    DoReportProgress(obj0, obj1);
                    break;
            }
        }

        #region Communication
        internal IT2DataHandler T2
        {
            get
            {
                return this.t2;
            }
        }

        internal ICommunication Communication
        {
            get
            {
                return this.communication;
            }
            // A non-null value fetches a new T2 handler, limits T2 logging to errors and connects
            // at once on the calling thread. A null value keeps the old handler.
            set
            {
                this.communication = value;

                if (this.communication == null) return;

                this.t2 = this.communication.DBFactory.GetT2Data();
                
                HSLog.LogT2.LogLevel = HSLogLevel.ERROR;
                    ThreadT2Connect();
            }
        }


        /// <summary>
        /// 建立T2链接
        /// </summary>

        private void ThreadT2Connect()
        {
            string t2configFilePath = System.AppDomain.CurrentDomain.BaseDirectory;
               // Resolved against the application base directory, giving <base>\Frame\t2sdk.ini.
               t2configFilePath=System.IO.Path.Combine(t2configFilePath, t2configFile);


            try
            {
                // A handler that is already connected is left as it is.
                if (!t2.Connected)
                {
                    t2.InitT2Connect(t2configFilePath, 10000);
                }
            }
            catch(Exception ex)
            {
                // A failed connect is reported, not thrown. This runs inside the constructor,
                // before Program attaches handlers, so only the console line and the local log
                // record it.
                Report(ReportType.Exception, "T2连接失败", ex);
            }
        }

        /// <summary>
        /// 是否允许写LOG到TCP,进度不限制
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IsAllowLogToMgr
        {
            get { return isAllowLogToMgr; }
            set { isAllowLogToMgr = value; }
        }

        #endregion

        #region Event

        /// <summary>
        /// 子任务日志
        /// </summary>
        public event EventHandler<ReportLogArgs> ReportDllLog;

        /// <summary>
        /// False by default, so DLL log entries stay local unless a task turns this on.
        /// </summary>
        private bool isAllowLogToMgr = false;
        private object lockObj = new object();

        public void DoReportDllLog(LogEntity logMsg)
        {
            if (IsAllowLogToMgr)
            {
                if (ReportDllLog != null)
                {
                    // The lock serializes forwards from concurrent action threads. Each one sleeps
                    // 100 ms while holding it, so forwards are sent at least 100 ms apart.
                    lock (lockObj)
                    {
                        Thread.Sleep(100);
                        ReportDllLog(null, new ReportLogArgs(logMsg));
                    }
                }
            }
        }

        /// <summary>
        /// 子任务异常
        /// </summary>
        public event EventHandler<ExceptionArgs> ExecException;
        /// <summary>
        /// 子任务异常
        /// </summary>
        /// <param name="ex"></param>
        public void DoExecException(Exception ex,string reportInfo="")
        {
            if (ExecException != null)
            {
                //引发调度器事件
                ExecException(this, new ExceptionArgs(ex,reportInfo));
            }
        }

        /// <summary>
        /// 上报异常信息
        /// </summary>
        /// <param name="obj0"></param>
        /// <param name="obj1"></param>
        public void DoReportException(object obj0,object obj1)
        {
            // obj0 is cast to string, so it must be a string or null. With obj1 null, a new
            // exception carrying obj0 as its message is reported, and excinfo stays empty.
            string excinfo = "";
            Exception ex = new Exception((string)obj0);
            if (obj1 != null)
            {
                ex = obj1 as Exception;
                excinfo = Common.Communication.DataPacker.CreateExceptionInfo(ex);
            }

            //本地控制台输出异常
            ConsoleWrite.Instance.WriteLine(string.Format("{0}  Exception :{1}", (string)obj0, excinfo));
            // Order: console line, then the ExecException event, then the local error log.
            DoExecException(ex, (string)obj0);
            //发生异常，记录异常信息
            LogWrite(0, Alnonex.Framework.Data.LogLevel.Error, excinfo);
        }

        /// <summary>
        /// 进度事件
        /// </summary>
        public event EventHandler<ProgressArgs> Progressing;
        public void DoProgressing(object obj0, object obj1)
        {
            if (Progressing != null)
            {
                Progressing(this, new ProgressArgs(obj0, obj1));
            }

        }

        public void DoReportProgress(object obj0, object obj1)
        {
            //本地控制台输出进度
            ConsoleWrite.Instance.WriteLine(string.Format("{0}  Progress :{1}", obj0 == null ? "" : obj0.ToString(), (obj1 == null ? "" : obj1.ToString()) + "%"));
            DoProgressing(obj0, obj1);
        }


        /// <summary>
        /// 请示状退出进程
        /// </summary>
        public event EventHandler RequestExitProcess;
        /// <summary>
        /// TaskHost请求状退出进程
        /// </summary>
        public void DoRequestExitProcess()
        {
            // Program answers this by sending the exit request and starting its 10-second fallback
            // thread.
            if (RequestExitProcess != null)
            {
                RequestExitProcess(this, new EventArgs());
            }
        }
        #endregion
    }

}
