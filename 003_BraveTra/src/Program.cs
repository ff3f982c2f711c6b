/*
 * Runs as a separate task-host process for one task. The constructor decodes the command line,
 * loads the named task classes from their DLL, wraps each in a Job that shares one TaskHost, and
 * connects to the scheduler, sending its ID. Replies from the scheduler then drive the process: an
 * accepted identity starts the jobs, a stop command stops them, and an exit command or an exit
 * reply ends the process. Host events become status, log and exit-request packets sent over the
 * same client. Several paths end the process with Environment.Exit, some of them after letting the
 * log queue drain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Alnonex.Framework.Data;
using System.Collections.Concurrent;
using BraveTra.Common.Communication;
using BraveTra.Common;
using BraveTra.Common.Log;
using System.Net.Sockets;
using System.Diagnostics;

namespace BraveTra
{
    class Program
    {
        private TaskGroup taskGroup { get; set; }
        private TaskConfig taskConfig { get; set; }
        private HSClient client { get; set; }
        /// <summary>
        /// 任务组序号
        /// </summary>
        private int GroupOrder { get; set; }
        /// <summary>
        /// 任务组名称
        /// </summary>
        private string GroupName { get; set; }
        /// <summary>
        /// 任务编号
        /// </summary>
        private int Order { get; set; }
        /// <summary>
        /// 任务名
        /// </summary>
        private string TaskName { get; set; }
        /// <summary>
        /// TaskDLL名称
        /// </summary>
        private string TaskDllName { get; set; }
        /// <summary>
        /// 任务DLL类名
        /// </summary>
        private string TaskClassName { get; set; }

        /// <summary>
        /// 任务ID
        /// </summary>
        private string ID
        {
            get
            {
                // Example: group 2, order 5, task name X gives "2-5-X". This is the identity sent
                // to the scheduler and written in each log entry; before the config is read it is
                // "0-0-".
                return GroupOrder + "-" + Order + "-" + TaskName;
            }
        }


        /// <summary>
        /// 任务配置内容
        /// </summary>
        private string TaskConfigContent { get; set;}

        /// <summary>
        /// 作业列表
        /// </summary>
        private List<Job> jobs { get; set; }
        
        /// <summary>
        /// 任务宿主
        /// </summary>
        private TaskHost host { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        string taskOperator;

        /// <summary>
        /// 是否自动启动
        /// </summary>
        private bool isAutoStart = true;

        /// <summary>
        /// 调度器已接受身份标识
        /// </summary>
        private bool isConnected;
        public Program(string[] args)
        {
            try {
                // With no arguments nothing is loaded or connected, and the process just waits in
                // Main's ReadLine.
                if (args.Length == 0) return;

                // Argument layout: args[1] and args[2] are the scheduler address and port, and
                // args[3] and args[4] are URL-encoded JSON for the group and the task config.
                // args[5] (operator) and args[6] (auto-start) are optional and are not
                // URL-decoded. Fewer than five arguments throws, and the catch turns that into
                // exit code 1.
                taskGroup = TaskGroup.JsonToObject(Utility.UrlDecode(args[3]));
                taskConfig = TaskConfig.JsonToObject(Utility.UrlDecode(args[4]));

                string ip = Utility.UrlDecode(args[0]);
                GroupOrder = taskGroup.GroupOrder;
                GroupName = taskGroup.GroupName;


                string ip1 = Utility.UrlDecode(args[1]);
                // A port that is not a number throws here, which also ends the process with code
                // 1.
                int port = Convert.ToInt32(Utility.UrlDecode(args[2]));
                Order = taskConfig.Order;
                TaskDllName = taskConfig.TaskDllName;
                TaskClassName = taskConfig.TaskClassName;
                TaskConfigContent = taskConfig.TaskConfigContent;
                TaskName = taskConfig.TaskName;

                // The operator is only registered with the host once a start command arrives.
                if (args.Length >=6) taskOperator=args[5];

                // Boolean.Parse accepts "true" or "false" in any case; any other text throws and
                // ends the process with code 1.
                if (args.Length >= 7) isAutoStart = Boolean.Parse(args[6]);

                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "任务Dll类名:", TaskClassName);

                //1.从TaskDll取任务类
                List<string> taskDllPath = new List<string>() { ConfigConst.GetTaskDll(TaskDllName) };
                // Looks only in the one configured DLL and keeps classes with this exact short
                // name that pass LoadObject's checks. An empty list gives no jobs, and a later
                // start command then reports start complete straight away.
                List<TaskBase> TaskList = TaskHostHelp.GetTasks(taskDllPath, TaskClassName);

                

                ShowMsg(string.Format("反射完任务类库，任务Task数:{0}",TaskList.Count),true);

                //2.加载Task类库
                host = new TaskHost();

                ShowMsg(string.Format("TaskHost实例化完毕"), true);


                //3.TaskHost增加自定义参数
                host.AddObject(ObjectKey.TaskName, TaskName);
                // These are the keys TaskHost's logging reads. TaskOperator is added later, when a
                // start or stop command arrives.
                host.AddObject(ObjectKey.ID, ID);
                host.AddObject(ObjectKey.TaskGroupOrder, GroupOrder);
                host.AddObject(ObjectKey.TaskOrder, Order);
                host.AddObject(ObjectKey.TaskDllName, TaskDllName);
                host.AddObject(ObjectKey.TaskConfigContent, TaskConfigContent);

                //4.关联事件
                host.ReportDllLog += new EventHandler<ReportLogArgs>(host_ReportDllLog);
                host.ExecException += new EventHandler<ExceptionArgs>(host_ExecException);
                host.Progressing += new EventHandler<ProgressArgs>(host_Progressing);
                // The handlers are attached before any Job is built, because TaskHost drops events
                // that have no handler, and OnLoad may already raise some.
                host.RequestExitProcess += new EventHandler(host_RequestExitProcess);


                 jobs = new List<Job>();

                ShowMsg(string.Format("增加任务到Job"), true);
                //////4.实例化Job类
                for (int i = 0; i < TaskList.Count; i++)
                {
                    TaskBase task = TaskList[i];
                    // All jobs share this one host, so every task reports through the same
                    // handlers and the same object table.
                    jobs.Add(new Job(host, task));
                }

                //6.串联HSTask宿主
                ShowMsg(string.Format("{0}->Job加载完成!", ID), false);

                client = new HSClient();


                client.OnReceived += new EventHandler<SocketReceiveArgs>(client_OnReceived);
                client.OnSocketDroped += new EventHandler<SocketDropArgs>(client_OnSocketDroped);
                client.OnStoped += new EventHandler(client_OnStoped);

                // On success the identity packet goes out, and the jobs wait for the reply handled
                // in client_OnReceived. On failure only a status report is attempted, and the
                // process keeps waiting in Main.
                if (client.Connect(ip1, port))
                {
                    ShowMsg(string.Format("向调度器发送身份标识,LocalEndPoint({0}),RemoteEndPoint({1})",
                        ((HSSocket)client.ClientSocket).Socket.LocalEndPoint.ToString(),
                        ((HSSocket)client.ClientSocket).Socket.RemoteEndPoint.ToString()), true);

                    // The packet carries only the ID; the scheduler's reply to it decides whether
                    // the jobs start.
                    ConnectDataPacker packer = new ConnectDataPacker(this.ID);
                    client.Send(packer.ToBytes());
                }
                else
                {
                    string reportMsg = string.Format("{0} 连接调度器失败!", ID);
                    ShowMsg(reportMsg, true);
                    ReportStatu(DateTime.Now, ID, ReportStatuType.连接调度器失败, reportMsg, "");
                }
            }
            catch (Exception ex) 
            {
                // ID can still read "0-0-" here if the failure came before the config was parsed.
                Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Error, ID, "加载TaskHost<%执行异常%>", ex.Message + "\n" + ex.StackTrace);
                // A host that failed to load has no jobs to run: it ends, with exit code 1.
                WaitLogThread();
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Sends the exit request with the auto-start flag, then starts a fallback thread. If no
        /// exit reply ends the process within 10 seconds, that thread drains the log queue,
        /// disposes the client and exits with code 0. Each request starts its own fallback thread.
        /// </summary>
        void host_RequestExitProcess(object sender, EventArgs e)
        {
            try
            {
                Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Info, ID, "向调度器请求退出进程", "向调度器请求退出TaskHost进程");
                TaskDataPacker dp = new TaskDataPacker((int)PackFunc.退出进程, ID, "", this.isAutoStart); 
                client.Send(dp.ToBytes());

                // A new Thread is a foreground thread by default, so the process stays alive until
                // it calls Exit.
                new Thread(new ThreadStart(delegate
                {
                    System.Threading.Thread.Sleep(10000);
                    Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Info, ID, "10秒内没收到应答包", "退出TaskHost进程");

                    WaitLogThread();

                    client.Dispose();
                    Environment.Exit(0);
                })).Start();
            }
            catch(Exception ex)
            {
                Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Info, ID, "向调度器请求退出进程异常", ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Polls once a second until the log queue is empty, with no time limit; callers use it
        /// before Exit so queued entries are written first.
        /// </summary>
        private void WaitLogThread()
        {
            while (true)
            {
                if (Common.Log.Log.IsLogQueueEmpty()) return;
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Forwards a task DLL's log entry to the scheduler as JSON. TaskHost raises this only
        /// while IsAllowLogToMgr is set. A failed send is only logged locally.
        /// </summary>
        void host_ReportDllLog(object sender, ReportLogArgs e)
        {
            try
            {
                //转交调度器。
                LogDataPacker dp = new LogDataPacker(JsonConvertHelper.ObjectToJson<LogEntity>(e.LogObj));
                client.Send(dp.ToBytes());
            }
            catch(Exception ex) 
            {
                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "host_ReportDllLog函数<%执行异常%>", ex.Message + "\n" + ex.StackTrace);
            }
        }


        void host_Progressing(object sender, ProgressArgs e)
        {
            // Obj0 must render as a ReportStatuType name or number, or Enum.Parse throws; Job
            // passes the enum value, whose ToString is its name. Obj1 must not be null. Both
            // branches send the same kind of report.
            ReportStatuType reportStatuType=(ReportStatuType)Enum.Parse(typeof(ReportStatuType),e.Obj0.ToString());
            switch (reportStatuType) { 
                case ReportStatuType.任务执行完成:
                    string reportDescription = e.Obj1.ToString();
                    ReportStatu(DateTime.Now, ID, reportStatuType, reportDescription, "");
                    break;
                default:
                    string reportInfo = e.Obj1.ToString();
                    ReportStatu(DateTime.Now, ID, reportStatuType, reportInfo, "");
                    break;
            }
        }

        void host_ExecException(object sender, ExceptionArgs e)
        {
            // Example: an empty ReportInfo with ID "2-5-X" gives "2-5-X:<%执行异常%>", followed
            // directly by the message and the stack trace.
            string reportMsg = string.IsNullOrEmpty(e.ReportInfo) ? string.Format("{0}:<%执行异常%>", ID) : e.ReportInfo;
            reportMsg += e.Exception.Message + "\n" + e.Exception.StackTrace;

            ReportStatu(DateTime.Now, ID, ReportStatuType.任务报告异常, reportMsg, DataPacker.CreateExceptionInfo(e.Exception));
        }


        /// <summary>
        /// 向调度器发任务报告状态信息，不再区分进度条信息和异常
        /// </summary>
        /// <param name="reportTime">报告时间</param>
        /// <param name="sourceID">源TaskID</param>
        /// <param name="reportStatuType">报告状态类型</param>
        /// <param name="reportInfo">报告描述信息</param>
        /// <param name="description">报告异常信息</param>
        private void ReportStatu(DateTime reportTime, string sourceID, ReportStatuType reportStatuType, string reportInfo,string description)
        {
            // Each status goes out as one packet holding both the fields and a LogEntity JSON copy
            // with this process's ID. Failures are logged and swallowed, so callers carry on.
            try
            {

                LogEntity logEntity = new LogEntity()
                {
                    LogDateTime = reportTime,
                    LogLevel = LogLevel.Info,
                    PID = Process.GetCurrentProcess().Id.ToString(),
                    LogRole = LogRole.TaskHost,
                    TaskUniqueID = sourceID,
                    TaskDllName= this.TaskDllName,
                    Operation=reportInfo,
                    Message = description
                }; 

                // The auto-start flag from args[6] goes with every status report, as it does with
                // the exit request.
                ReportStatuDataPacker dp = new ReportStatuDataPacker((int)PackFunc.任务状态上报, reportTime, sourceID, reportStatuType, reportInfo, description, logEntity.ToJsonString(), this.isAutoStart);
                client.Send(dp.ToBytes());
                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "发送任务状态", reportInfo);
            }
            catch (Exception ex)
            {
                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "ReportStatu函数<%执行异常%>", ex.Message + "\n" + ex.StackTrace);
            
            }
        }

        /// <summary>
        /// Logs msg at Info level under the current ID, with an empty operation.
        /// </summary>
        private void ShowMsg(string msg,bool sourceID=true)
        {
            Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "", msg);
        }

        /// <summary>
        /// Exits at once with code 0, without waiting for the log queue.
        /// </summary>
        void client_OnStoped(object sender, EventArgs e)
        {
            Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "Socket停止", "<%退出TaskHost进程%>");
            Environment.Exit(0);
        }

        /// <summary>
        /// A dropped connection is logged with the exception text if there is one, and the process
        /// exits with code 0 without waiting for the log queue.
        /// </summary>
        void client_OnSocketDroped(object sender, SocketDropArgs e)
        {
            string excStr = "";
            if (e.Exception != null) excStr = "\n" + e.Exception.Message + "\n" + e.Exception.StackTrace;
            Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "与调度器连接失败", string.Format("<%退出TaskHost进程%>" + excStr));

            Environment.Exit(0);
        }

        

        /// <summary>
        /// e.Data is read as a three-item array: the length-and-check number, the function ID and
        /// the payload bytes. The casts throw if the items have other types. Function IDs that are
        /// not handled are ignored.
        /// </summary>
        private void client_OnReceived(object sender, SocketReceiveArgs e)
        {
            HSSocket hsSocket = sender as HSSocket;
            object[] tuple = e.Data;
            int lengthAndCheckNo = (int)tuple[0];
            int funcid = (int)tuple[1];
            byte[] buffer = tuple[2] as byte[];

            switch (funcid)
            {
                case (int)PackFunc.应答:
                    // The jobs start on the first reply that accepts the identity; a refusal or a
                    // later reply starts nothing.
                    if (DoConnect(hsSocket, lengthAndCheckNo, funcid, buffer))
                        DoStartTask(hsSocket, lengthAndCheckNo, funcid, buffer);
                    break;
                case (int)PackFunc.停止任务:
                    DoStopTask(hsSocket, lengthAndCheckNo, funcid, buffer);
                    break;
                // The scheduler's exit ends this process at once; running jobs are not stopped
                // first.
                case (int)PackFunc.调度器退出:
                    DoStopScheduler(hsSocket, lengthAndCheckNo, funcid, buffer);
                    break;
                // This reply ends the process before the 10-second fallback thread fires.
                case (int)PackFunc.退出进程应答:
                    Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "收到退出进程响应", "<%退出TaskHost进程%>");
                    
                    WaitLogThread();

                    client.Dispose();
                    Environment.Exit(0);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The operator from the command line is registered only now, just before the jobs run.
        /// </summary>
        private void DoStartTask(HSSocket hsSocket, int lengthAndCheckNo, int funcid, byte[] buffer)
        {
            try
            {
                host.AddObject(ObjectKey.TaskOperator, taskOperator);


                //5.遍历Job列表，并开始启动
                string message = string.Format("收到执行任务命令");

                string method = string.Format("开始执行");
                // Jobs start in order, and the first failed start stops the rest; the "start
                // complete" reports are then not sent.
                for (int i = 0; i < jobs.Count; i++)
                {
                    // Start returns false on a stop during start or on a failed OnStart; it has
                    // already reported the exception itself.
                    if (!jobs[i].Start())
                    {
                        return;
                    }
                }
                message = string.Format("<%启动完成%>");
                ReportStatu(DateTime.Now, ID, ReportStatuType.任务启动完成, message, "");

                message = string.Format("任务开始执行");
                ReportStatu(DateTime.Now, ID, ReportStatuType.任务开始执行, message, "");
            }
            catch (Exception ex)
            {
                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "DoStartTask函数<%执行异常%>", ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The payload must hold the 操作员 and 任务ID keys; a missing key throws before any job stops,
        /// and the catch only logs it. The operator in this packet replaces the one set at start.
        /// </summary>
        private void DoStopTask(HSSocket hsSocket, int lengthAndCheckNo, int funcid, byte[] buffer)
        {
            try
            {
                
                Dictionary<string, object> dic = TaskDataPacker.UnpackerToTask(buffer);

                string Operator = dic["操作员"].ToString();
                string ModuleCode = dic["任务ID"].ToString();

                host.AddObject(ObjectKey.TaskOperator, Operator);

                Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Info, ID, "收到停止任务命令", "");

                string message = string.Format("{0}:开始停止", ID);
                ReportStatu(DateTime.Now, ID, ReportStatuType.任务停止开始, message, "");

                // Each Stop blocks until that job's actions return, so this handler does not
                // return until every job has stopped or failed.
                for (int i = 0; i < jobs.Count; i++)
                {
                    jobs[i].Stop();
                }
                
                

            }
            catch (Exception ex)
            {
                Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "DoStopTask函数执行异常", ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void DoStopScheduler(HSSocket hsSocket, int lengthAndCheckNo, int funcid, byte[] buffer)
        {
            Common.Log.Log.TaskHostWriteLog(LogLevel.Info, ID, "收到调度器退出命令", "");

            Environment.Exit(0);
        }

        /// <summary>
        /// 处理连接，并直接回调用方法
        /// </summary>
        /// <param name="hsSocket"></param>
        /// <param name="lengthAndCheckNo"></param>
        /// <param name="funcid"></param>
        /// <param name="buffer"></param>
        private bool DoConnect(HSSocket hsSocket, int lengthAndCheckNo, int funcid, byte[] buffer)
        {
            // isConnected is set only here and never cleared, so at most one reply per process
            // returns true. The payload must contain the 应答状态 key, or the lookup throws out of the
            // receive handler.
            Dictionary<string, object> dic = ReplyDataPacker.UnpackerToReply(buffer);

            if (dic["应答状态"].ToString() == "0" && !isConnected)
            {
                isConnected = true;
                ShowMsg(string.Format("{0} 调度器连接成功!", ID), true);
                return true;
            }
            return false;
        }

        static void Main(string[] args)
        {
            // The handler is registered before the Program is built. A failure during construction
            // is caught there and ends the process with exit code 1; an unhandled one ends it
            // with exit code 0.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionEventHandler);

            Program p = new Program(args);
            // ReadLine keeps the main thread alive. The process normally ends through one of the
            // Environment.Exit calls.
            Console.ReadLine();
        }

        /// <summary>
        /// Logs the exception and exits with code 0 in every case. If the thrown object is not an
        /// Exception, ex is null, the logging call throws, and the empty catch skips it. The log
        /// queue is not drained first.
        /// </summary>
        private static void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = e.ExceptionObject as Exception;

                Common.Log.Log.TaskHostWriteLog(Alnonex.Framework.Data.LogLevel.Info, "Exception", "TaskHost<%执行异常%>:", ex.Message + "\n" + ex.StackTrace);
            }
            catch
            {
            }
            finally 
            {
                Environment.Exit(0);
            }

            
        }
    }
}
