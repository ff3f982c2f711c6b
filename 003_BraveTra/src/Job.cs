/*
 * Runs one loaded task. The constructor links the task to the host and takes its list of actions
 * from OnLoad. Start launches one System.Threading.Tasks.Task per action, and Stop cancels them
 * and waits for them. The shared counter complete decides which path reports completion, unloads
 * the task and asks the host to exit: the last action to finish, or Stop when that block never
 * began. The task's _shouldStop flag is shared by Start, the action bodies and Stop; an exception
 * in any action sets it and asks for exit after a one-second pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BraveTra
{
    public class Job
    {
        const int completeMax = 2;

        public TaskBase Task { get; set; }

        /// <summary>
        /// 调用函数委托序列
        /// </summary>
        public List<Action> Actions { get; set; }

        /// <summary>
        /// 工作现场列表
        /// </summary>
        internal List<Task> WorkThreadList { get; set; }

        /// <summary>
        /// 任务完成报告线程
        /// </summary>
        public Task TaskCompleteReportThread { get; set; }

        public ITaskHost TaskHost { get; set; }
       
        /// <summary>
        /// The task gets the host before OnLoad runs, so OnLoad can already use it. The action list
        /// it returns is kept as is.
        /// </summary>
        public Job(ITaskHost taskHost, TaskBase task)
        {
            this.TaskHost = taskHost;
            this.Task = task;
            Task._taskHost = taskHost;


            List<Action> actions;
            Task.OnLoad(out actions);
            this.Actions = actions;
        }

        string _space = "      ";
        /// <summary>
        /// Counts finished actions. Start resets it, and the completion block pushes it one past
        /// Actions.Count so that Stop can tell that block has begun.
        /// </summary>
        int complete = 0;

        /// <summary>
        /// 启动任务
        /// </summary>
        /// <returns></returns>
        public bool Start() 
        {
            object objOut;

            // A fresh list on each call; Stop waits on whichever list the latest Start built.
            WorkThreadList = new List<Task>();

            try
            {
                complete = 0;
                // Cleared before OnStart, so a stop flag left by an earlier run does not cancel
                // this one.
                Task._shouldStop = false;

                // OnStart runs before any action thread exists; if it throws, no action starts and
                // Start returns false.
                Task.Control(ControlCmd.OnStart, null, out objOut);

                for (int i = 0; i < Actions.Count; i++)
                {
                    if (Task._shouldStop) break;//启动中，发现要求要停止了，马上退出启动。

                    // Declared inside the loop, so each lambda captures its own action and not a
                    // shared loop variable.
                    Action method = Actions[i];

                    WorkThreadList.Add(new Task(() =>
                    {
                        string methodSourceTypeName = method.Method.DeclaringType.Name;
                        string methodName = method.Method.Name;
                        try
                        {
                            method();

                            // Only the action whose increment brings the count to Actions.Count
                            // runs the completion block. With three actions, that is the third one
                            // to finish, whatever order they started in. A stopped task skips it:
                            // Stop reports, unloads and requests the exit itself; once this block has
                            // begun, complete passes Actions.Count and Stop leaves those steps to it.
                            if (System.Threading.Interlocked.Increment(ref complete) == Actions.Count && !Task._shouldStop)
                            {
                                complete++;
                                this.TaskHost.Report(ReportType.Progress, Common.Communication.ReportStatuType.任务执行完成, "任务执行完成");


                                // The task's own verdict picks which of the two status reports
                                // follows.
                                bool issuccess = Task.IsTaskRunSuccess();

                                if (issuccess)
                                {
                                    this.TaskHost.Report(ReportType.Status, Common.Communication.ReportStatuType.任务执行成功, "<%任务执行结果:成功!%>");
                                }
                                else
                                {
                                    this.TaskHost.Report(ReportType.Status, Common.Communication.ReportStatuType.任务执行失败, "<%任务执行结果:失败!%>");
                                }

                                // Order: the task's OnUnLoad control command, then OnUnLoad, then
                                // the exit request, the same sequence Stop uses.
                                Task.Control(ControlCmd.OnUnLoad,null,out objOut);//任务执行完成后调用自动任务相应操作
                                OnUnLoad();
                                this.TaskHost.DoRequestExitProcess();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the action or from the completion block both land
                            // here. The flag makes any later finisher skip the completion block.
                            this.TaskHost.Report(ReportType.Exception, "", ex);
                            Task._shouldStop = true;
                            System.Threading.Thread.Sleep(1000);
                            this.TaskHost.DoRequestExitProcess();
                        }
                        finally { }
                    }));
                    // Index i is the task just added, because exactly one task is added per pass
                    // and the break comes before the add.
                    WorkThreadList[i].Start();
                }
            }
            catch (Exception ex)
            {
                this.TaskHost.Report(ReportType.Exception, "ControlOnStart<%异常%>", ex);
                Task._shouldStop = true;
                System.Threading.Thread.Sleep(1000);
            }
            finally { }

            // False if a stop came during start, if OnStart or the loop failed, or if an action
            // already failed by this point.
            return !Task._shouldStop; //启动成功：true, 启动失败：false；

        }

        /// <summary>
        /// 停止任务
        /// </summary>
        public void Stop()
        {
            try
            {
                // Set first, so actions that finish during the wait skip the completion block.
                Task._shouldStop = true;//取消
                if (WorkThreadList != null && WorkThreadList.Count > 0)
                {
                    // Stop only sets a flag, so this waits for each action to return on its own.
                    System.Threading.Tasks.Task.WaitAll(WorkThreadList.ToArray());
                }
                // Example with 3 actions: the last finisher raises complete to 3 and then 4, so
                // Stop returns here and leaves unloading and the exit request to that block.
                if (complete > Actions.Count) return;

                object objOut;
                Task.Control(ControlCmd.OnUnLoad, null, out  objOut);

                this.TaskHost.Report(ReportType.Status, Common.Communication.ReportStatuType.任务停止开始, "任务停止完成!");
                OnUnLoad();
                this.TaskHost.DoRequestExitProcess();

            }
            catch (Exception ex)
            {
                this.TaskHost.Report(ReportType.Exception, "任务停止<%异常%>", ex);
                System.Threading.Thread.Sleep(1000);
                this.TaskHost.DoRequestExitProcess();
            }
            finally
            {
            }


        }

        public void OnUnLoad()
        {
            Task.OnUnLoad();
        }

    }
}
