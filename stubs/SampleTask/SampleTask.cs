// Sample task DLL for the BraveTra task host (stands in for a real task DLL deployed in the host's Lib/).
// Its config content is JSON: {"Steps":3,"StepMs":50,"Fail":false}. One action logs the operator it was
// started by, then runs the steps, checking _shouldStop before each; every step reports progress and writes
// a log (forwarded to the scheduler, IsAllowLogToMgr is on); with Fail the last step throws.
using System;
using System.Collections.Generic;
using System.Threading;
using Alnonex.Framework.Data;
using BraveTra.Common;
using BraveTra.Common.Communication;

namespace BraveTra.TaskSample
{
    public class SampleTask : TaskBase
    {
        public class Settings
        {
            public int Steps { get; set; } = 3;
            public int StepMs { get; set; } = 50;
            public bool Fail { get; set; }
        }

        private Settings settings;
        private int stepsDone;

        public override void OnLoad(out List<Action> actions)
        {
            settings = JsonConvertHelper.JsonToObject<Settings>((string)_taskHost.GetObject(ObjectKey.TaskConfigContent) ?? "{}");
            _taskHost.IsAllowLogToMgr = true;
            actions = new List<Action> { RunSteps };
        }

        public override void Control(ControlCmd cmd, object objIn, out object objOut)
        {
            objOut = null;
            if (cmd == ControlCmd.OnStart) stepsDone = 0;
            _taskHost.TaskDllWriteLog(LogLevel.Info, "Control", cmd.ToString());
        }

        private void RunSteps()
        {
            _taskHost.TaskDllWriteLog(LogLevel.Info, "RunSteps", "operator " + _taskHost.GetObject(ObjectKey.TaskOperator));
            for (int i = 1; i <= settings.Steps; i++)
            {
                if (_shouldStop)
                {
                    _taskHost.TaskDllWriteLog(LogLevel.Info, "RunSteps", "stopped before step " + i);
                    return;
                }
                Thread.Sleep(settings.StepMs);
                if (settings.Fail && i == settings.Steps) throw new InvalidOperationException("step " + i + " failed");
                stepsDone = i;
                _taskHost.TaskDllWriteLog(LogLevel.Info, "RunSteps", "step " + i + " of " + settings.Steps + " done");
                _taskHost.Report(ReportType.Progress, ReportStatuType.任务执行进度, i * 100 / settings.Steps);
            }
            _taskHost.Report(ReportType.Status, ReportStatuType.任务执行进度, "steps done: " + stepsDone);
        }

        public override bool IsTaskRunSuccess()
        {
            return stepsDone == settings.Steps;
        }

        public override void OnUnLoad()
        {
            _taskHost.TaskDllWriteLog(LogLevel.Info, "OnUnLoad", "unloaded after step " + stepsDone);
        }
    }
}
