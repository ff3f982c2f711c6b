using Xunit;

namespace Backend.Tests.BraveTra
{
    /// <summary>Each job starts the real task host through the scheduler stand-in, as the scheduler does.</summary>
    public class TaskHostJobTests : IClassFixture<T2ServerFixture>
    {
        private readonly T2ServerFixture t2;

        public TaskHostJobTests(T2ServerFixture t2)
        {
            this.t2 = t2;
        }

        [Fact]
        public void Job1_StartUp_LoadsTask_OpensT2_SendsIdentity()
        {
            // The server output holds handshakes from earlier tests, so the test later waits for
            // one more than this count.
            int handshakes = t2.Server.Count("function 0 from");
            using (BuiltProgram scheduler = t2.Schedule("Job1"))
            {
                scheduler.WaitFor("identity 1-1-Job1");
                Assert.Equal(0, scheduler.WaitExit());
                Assert.Contains("任务Dll类名: SampleTask", scheduler.Text);
                Assert.Contains("反射完任务类库，任务Task数:1", scheduler.Text);
                Assert.Contains("1-1-Job1 调度器连接成功!", scheduler.Text);
                t2.Server.WaitFor("function 0 from", handshakes + 1);
            }
        }

        [Fact]
        public void Job2_TaskStartsOnTheReply()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job2", "--operator", "张三 Zhang San"))
            {
                scheduler.WaitFor("status 任务开始执行");
                int identity = scheduler.IndexOf("identity 1-1-Job2");
                int onStart = scheduler.IndexOf("\"Message\":\"OnStart\"");
                int started = scheduler.IndexOf("status 任务启动完成: <%启动完成%>");
                // InRange(identity, 0, onStart - 1) requires the identity line to exist and to
                // come before the OnStart message; the start-completed status must fall after
                // OnStart and before the execution-start status.
                Assert.InRange(identity, 0, onStart - 1);
                Assert.InRange(started, onStart + 1, scheduler.IndexOf("status 任务开始执行: 任务开始执行") - 1);
                Assert.Equal(0, scheduler.WaitExit());
                // The operator argument, including its space and non-ASCII characters, reaches the
                // task unchanged.
                Assert.Contains("\"Message\":\"operator 张三 Zhang San\"", scheduler.Text);
            }
        }

        [Fact]
        public void Job3_ProgressAndStatusReachTheScheduler()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job3", "--steps", "4"))
            {
                scheduler.WaitFor("status 任务执行进度: steps done: 4");
                int last = -1;
                // With 4 steps, progress is reported at 25, 50, 75 and 100; last starts at -1, so
                // a missing first value (-1) also fails the check.
                foreach (string percent in new[] { "25", "50", "75", "100" })
                {
                    int at = scheduler.IndexOf("status 任务执行进度: " + percent);
                    Assert.True(at > last, percent + "% out of order:\n" + scheduler.Text);
                    last = at;
                }
                Assert.Equal(0, scheduler.WaitExit());
            }
        }

        [Fact]
        public void Job4_TaskLogsAreForwarded()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job4", "--steps", "2"))
            {
                scheduler.WaitFor("\"Message\":\"step 2 of 2 done\"");
                // Splitting Text on '\n' gives the same lines that IndexOf searches, so the index
                // picks out the first step's log line.
                string log = scheduler.Text.Split('\n')[scheduler.IndexOf("\"Message\":\"step 1 of 2 done\"")];
                Assert.StartsWith("log {", log);
                Assert.Contains("\"TaskUniqueID\":\"1-1-Job4\"", log);
                Assert.Contains("\"TaskDllName\":\"BraveTra.TaskSample.dll\"", log);
                Assert.Contains("\"Operation\":\"RunSteps\"", log);
                Assert.Equal(0, scheduler.WaitExit());
            }
        }

        [Fact]
        public void Job5_Completion_ReportsUnloadsAndExitsAfterTheAcknowledgement()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job5"))
            {
                Assert.Equal(0, scheduler.WaitExit());
                string[] order = { "status 任务执行完成", "status 任务执行成功", "\"Message\":\"unloaded after step 3\"", "exit request", "收到退出进程响应", "host exit code 0" };
                // For each neighbouring pair, the earlier text must exist and come before the
                // later one; a missing later text gives -1 and fails.
                for (int i = 1; i < order.Length; i++)
                    Assert.True(scheduler.IndexOf(order[i - 1]) >= 0 && scheduler.IndexOf(order[i - 1]) < scheduler.IndexOf(order[i]), order[i] + " not after " + order[i - 1] + ":\n" + scheduler.Text);
                // Unload is logged once and the exit is requested once, even though both
                // completion and exit go through the host.
                Assert.Equal(1, scheduler.Count("\"Operation\":\"OnUnLoad\""));
                Assert.Equal(1, scheduler.Count("exit request"));
            }
        }

        [Fact]
        public void Job6_FailingAction_ReportsTheExceptionAndAsksToExit()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job6", "--steps", "2", "--fail"))
            {
                Assert.Equal(0, scheduler.WaitExit());
                Assert.Contains("status 任务报告异常: 1-1-Job6:<%执行异常%>step 2 failed", scheduler.Text);
                Assert.Contains("exception: System.InvalidOperationException: step 2 failed", scheduler.Text);
                // The exception status is reported before the exit request.
                Assert.True(scheduler.IndexOf("status 任务报告异常") < scheduler.IndexOf("exit request"));
                Assert.DoesNotContain("任务执行完成", scheduler.Text);
                Assert.DoesNotContain("任务执行成功", scheduler.Text);
            }
        }

        [Fact]
        public void Job7_Stop_StopsUnloadsOnceAndExitsWithoutCompleting()
        {
            // 400 steps keep the task running long enough; waiting for progress 0 makes sure the
            // task has started before stop is sent.
            using (BuiltProgram scheduler = t2.Schedule("Job7", "--steps", "400"))
            {
                scheduler.WaitFor("status 任务执行进度: 0");
                scheduler.Command("stop");
                Assert.Equal(0, scheduler.WaitExit());
                Assert.Contains("status 任务停止开始: 1-1-Job7:开始停止", scheduler.Text);
                Assert.Contains("status 任务停止开始: 任务停止完成!", scheduler.Text);
                Assert.Contains("stopped before step", scheduler.Text);
                Assert.Equal(1, scheduler.Count("\"Operation\":\"OnUnLoad\""));
                // Stopping leads to a single unload and a single exit request, and none of the
                // completion, success or failure statuses appear.
                Assert.Equal(1, scheduler.Count("exit request"));
                Assert.DoesNotContain("status 任务执行完成", scheduler.Text);
                Assert.DoesNotContain("status 任务执行成功", scheduler.Text);
                Assert.DoesNotContain("status 任务执行失败", scheduler.Text);
            }
        }

        [Theory]
        [InlineData("quit")]
        [InlineData("drop")]
        public void Job8_SchedulerQuitOrDroppedConnection_EndsTheHost(string command)
        {
            using (BuiltProgram scheduler = t2.Schedule("Job8" + command, "--steps", "400"))
            {
                scheduler.WaitFor("status 任务执行进度: 0");
                scheduler.Command(command);
                // The host must end within 15 seconds without sending an exit request, since the
                // scheduler has quit or the connection was dropped.
                Assert.Equal(0, scheduler.WaitExit(15000));
                Assert.DoesNotContain("任务执行完成", scheduler.Text);
                Assert.DoesNotContain("exit request", scheduler.Text);
            }
        }

        [Fact]
        public void Job9_SchedulerUnreachable_FailureIsLogged()
        {
            using (BuiltProgram scheduler = t2.Schedule("Job9", "--unreachable"))
            {
                scheduler.WaitFor("1-1-Job9 连接调度器失败!");
                scheduler.Command("close");
                Assert.Equal(0, scheduler.WaitExit());
                Assert.DoesNotContain("identity", scheduler.Text);
                Assert.DoesNotContain("status ", scheduler.Text);
            }
        }

        [Fact]
        public void Job10_MalformedTaskConfig_EndsTheHost()
        {
            // The host is started directly with task-config arguments that cannot be parsed, and
            // it must exit with code 1.
            using (BuiltProgram host = new BuiltProgram("003_BraveTra", "BraveTra.dll", null, "127.0.0.1", "127.0.0.1", "1", "%7B", "%7B"))
            {
                Assert.Equal(1, host.WaitExit());
                Assert.Contains("加载TaskHost<%执行异常%>", host.Text);
            }
        }
    }
}
