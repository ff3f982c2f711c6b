/*
 * Drives the quote SDK's public surface against the quote server process. It covers adapter
 * creation and logging, session start with password or token login, synchronous and asynchronous
 * calls with pushes, message encoding, refused logins, reconnection across addresses, speed tests,
 * batches, user registration and the message factory. Most tests start their own server through
 * QuoteServerProcess, build sessions with its Options helper, bring them up through StartAll and
 * wait on delayed effects with WaitFor. Messages, errors and speed-test results from SDK callbacks
 * reach the test thread through BlockingCollection queues read with 10-second takes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Alnonex.H5.SDK;
using Xunit;
using static Backend.Tests.H5Sdk.QuoteServerProcess;

namespace Backend.Tests.H5Sdk
{
    /// <summary>The quote SDK as a caller uses it, against the quote-server stand-in. One collection: the SDK's sessions are process-wide.</summary>
    [Collection("H5Sdk")]
    public class H5SdkTests
    {
        /// <summary>
        /// Each call gets a fresh GUID parent folder, so tests never read another run's data or log
        /// files; the folder is not created here.
        /// </summary>
        private static string TempDir(string name)
        {
            return Path.Combine(Path.GetTempPath(), "h5sdk-tests-" + Guid.NewGuid().ToString("N"), name);
        }

        /// <summary>
        /// Creating an adapter with data and log paths creates the data folder and writes the
        /// version into h5sdk.log in the log folder; an empty app key throws ArgumentNullException.
        /// </summary>
        [Fact]
        public void Job1_AdapterWithDataAndLogPathsReportsVersion()
        {
            string data = TempDir("data"), log = TempDir("log");
            IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret, data, log);

            Assert.False(string.IsNullOrEmpty(adapter.Version));
            Assert.True(Directory.Exists(data));
            Assert.Contains(adapter.Version, File.ReadAllText(Path.Combine(log, "h5sdk.log")));
            Assert.Throws<ArgumentNullException>(() => H5SDK.CreateH5SdkAdapter("", AppSecret));
        }

        /// <summary>
        /// One session logs in by user name and password, the other by token with null user and
        /// password; StartAll reports both sessions up.
        /// </summary>
        [Fact]
        public void Job2_StartAllSessionsLogsInByPasswordAndByToken()
        {
            using (QuoteServerProcess server = new QuoteServerProcess())
            {
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
                ISessionOptions byPassword = Options(adapter, server.Port);
                ISessionOptions byToken = Options(adapter, server.Port, null, null);
                byToken.UserToken = "token-trader";
                byToken.AuthId = "auth-trader";
                ISession first = adapter.CreateSession(byPassword);
                ISession second = adapter.CreateSession(byToken);
                // Options configured exactly one server address.
                Assert.Equal(1, byPassword.ServerCount);

                Assert.Equal(2, StartAll(adapter));
                Assert.True(first.Logon && first.Connected);
                Assert.Equal(server.Port, first.PeerPort);
                // After a password login the server's token shows up in the session's options.
                Assert.Equal("token-demo", first.Options.UserToken);
                Assert.True(second.Logon);

                adapter.StopAllSessions();
                // Either flag dropping counts as stopped.
                WaitFor(() => !first.Connected || !first.Logon, "session still up after StopAllSessions");
            }
        }

        [Fact]
        public void Job4_SyncCallAsyncSendPushesAndMessageContent()
        {
            using (QuoteServerProcess server = new QuoteServerProcess())
            {
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
                ISession session = adapter.CreateSession(Options(adapter, server.Port));
                BlockingCollection<string> received = new BlockingCollection<string>();
                // Pushes and asynchronous answers are queued as function/type/text. Each expected
                // message carries only one of the two tags, so the text ends with either the auth
                // string or the server name.
                session.OnReceivedEvent += (s, msg) => received.Add(msg.FunctionID + "/" + msg.PacketType + "/" + msg.GetItem(H5TagDef.H5SDK_TAG_AUTH_STRING).GetString(0) + msg.GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0));
                Assert.Equal(1, StartAll(adapter));

                string push;
                Assert.True(received.TryTake(out push, 10000));
                // The first message after login is the user-auth push, carrying auth string
                // level1.
                Assert.Equal(H5TagDef.H5SDK_MSG_PUSH_USER_AUTH + "/" + H5TagDef.PUSH + "/level1", push);

                IHsCommMessage request = session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST);
                // The second argument bounds the wait for the answer; the answer is disposed after
                // its checks.
                using (IHsCommMessage answer = session.SyncCall(request, 5000))
                {
                    Assert.Equal((uint)H5TagDef.H5SDK_SERVER_INFO, answer.FunctionID);
                    Assert.Equal((uint)H5TagDef.ANSWER, answer.PacketType);
                    Assert.Equal(0u, answer.ErrorNo);
                    Assert.Equal("H5QuoteServer", answer.GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0));
                    // At least this session is online.
                    Assert.True(answer.GetItem(H5TagDef.H5SDK_TAG_CURR_ONLINE_COUNT).GetInt32(0) >= 1);
                }

                // AsyncSend returns at once; its answer arrives through OnReceivedEvent instead of
                // a return value.
                session.AsyncSend(session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST));
                string answered;
                Assert.True(received.TryTake(out answered, 10000));
                Assert.Equal(H5TagDef.H5SDK_SERVER_INFO + "/" + H5TagDef.ANSWER + "/H5QuoteServer", answered);

                // An unknown function id, 9999, is answered with error 1020 whose text names the
                // id, not with an exception.
                using (IHsCommMessage unknown = session.SyncCall(session.CreateMessage(H5TagDef.BIZ_H5PROTO, 9999, H5TagDef.REQUEST)))
                {
                    Assert.Equal(1020u, unknown.ErrorNo);
                    Assert.Contains("9999", unknown.ErrorInfo);
                }

                // Tags, records and groups survive the wire encoding.
                IHsCommMessage built = session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_MSG_SNAPSHOT, H5TagDef.REQUEST);
                built.GetItem(H5TagDef.H5SDK_TAG_HQ_FILE_NAME).SetString("codes.txt", 0);
                // Each record gets offset i*10 and length i+0.5, so records 0 and 1 carry 10 with
                // 1.5 and 20 with 2.5.
                IGroup group = built.SetGroup(H5TagDef.H5SDK_TAG_BATCH_GRP);
                for (uint i = 1; i <= 2; i++)
                {
                    IRecord record = group.AddRecord();
                    record.GetItem(H5TagDef.H5SDK_TAG_FILE_OFFSET).SetInt32(i * 10, 0);
                    record.GetItem(H5TagDef.H5SDK_TAG_FILE_LENGTH).SetDouble(i + 0.5, 0);
                }
                // Round trip: the encoded buffer is decoded into a fresh message.
                HsCommMessage copy = new HsCommMessage();
                copy.SetBuffer(built.GetBuffer());
                Assert.Equal((uint)H5TagDef.H5SDK_MSG_SNAPSHOT, copy.FunctionID);
                Assert.Equal("codes.txt", copy.GetItem(H5TagDef.H5SDK_TAG_HQ_FILE_NAME).GetString(0));
                IGroup readGroup = copy.GetGroup(H5TagDef.H5SDK_TAG_BATCH_GRP);
                Assert.Equal(2, readGroup.RecordCount);
                // Records are indexed from 0, so record 1 is the second, with offset 20.
                Assert.Equal(20u, readGroup.GetRecord(1).GetItem(H5TagDef.H5SDK_TAG_FILE_OFFSET).GetInt32(0));
                Assert.True(readGroup.GetRecord(1).IsDouble(H5TagDef.H5SDK_TAG_FILE_LENGTH));
                IRecord body = copy.GetBody();
                // A tour walks the body's top-level tags in order. GetTag returns a plain tag's
                // item, while for a group it returns null, sets isGroup and hands the group out
                // through the last parameter.
                body.BeginTour();
                int tag; bool isGroup; IGroup toured;
                Assert.NotNull(body.GetTag(out tag, out isGroup, out toured));
                Assert.Equal(H5TagDef.H5SDK_TAG_HQ_FILE_NAME, tag);
                Assert.Null(body.GetTag(out tag, out isGroup, out toured));
                Assert.True(isGroup);
                Assert.Equal(2, toured.RecordCount);
                // The result set iterates the group's records, Next advancing until IsEOF.
                IBizResultSet lines = copy.GetBizResultSet(H5TagDef.H5SDK_TAG_BATCH_GRP);
                List<double> lengths = new List<double>();
                for (; !lines.IsEOF; lines.Next()) lengths.Add(lines.GetItem(H5TagDef.H5SDK_TAG_FILE_LENGTH).GetDouble(0));
                Assert.Equal(new[] { 1.5, 2.5 }, lengths);
                adapter.StopAllSessions();
            }
        }

        /// <summary>
        /// Logins the server refuses leave StartAll at 0 sessions and raise Unauthorized through
        /// OnErrorEvent; an explicit LoginByUser returns the server's error text.
        /// </summary>
        [Fact]
        public void Job3_WrongPasswordAndUnknownAppKeyFailWithTheServersError()
        {
            using (QuoteServerProcess server = new QuoteServerProcess())
            {
                string log = TempDir("log");
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret, null, log);
                // Right user, wrong password.
                ISession session = adapter.CreateSession(Options(adapter, server.Port, "demo", "wrong"));
                BlockingCollection<H5SDK.ErrorCode> errors = new BlockingCollection<H5SDK.ErrorCode>();
                session.OnErrorEvent += (s, code) => errors.Add(code);
                Assert.Equal(0, StartAll(adapter));
                Assert.False(session.Logon);
                H5SDK.ErrorCode error;
                Assert.True(errors.TryTake(out error, 10000));
                Assert.Equal(H5SDK.ErrorCode.Unauthorized, error);
                ILoginAnsInfo answer = session.LoginByUser("demo", "wrong");
                Assert.True(answer.HasError);
                Assert.Equal("wrong user name or password", answer.Error);
                adapter.StopAllSessions();

                // A second adapter whose app key the server does not know.
                IH5SdkAdapter unknown = H5SDK.CreateH5SdkAdapter("no-such-app", AppSecret);
                ISession refused = unknown.CreateSession(Options(unknown, server.Port));
                refused.OnErrorEvent += (s, code) => errors.Add(code);
                // The same handler is registered twice; both must fire, so two queued errors are
                // expected.
                refused.OnErrorEvent += (s, code) => errors.Add(code);
                Assert.Equal(0, StartAll(unknown));
                Assert.False(refused.Logon);
                Assert.True(errors.TryTake(out error, 10000));
                Assert.Equal(H5SDK.ErrorCode.Unauthorized, error);
                Assert.True(errors.TryTake(out error, 10000), "the second error handler was not called");
                // The refusal is expected in the log folder given to the first adapter, though the
                // second adapter was created without one.
                Assert.Contains("unknown app key no-such-app", File.ReadAllText(Path.Combine(log, "h5sdk.log")));
                unknown.StopAllSessions();
            }
        }

        /// <summary>
        /// The session's address list ends up as the first server, then the second; killing the
        /// first makes the session log in at the second. Disconnect, SwitchConnectIndex with
        /// AsyncConnect, and Logout are checked afterwards.
        /// </summary>
        [Fact]
        public void Job5_ReconnectsToTheNextAddressAfterADropThenDisconnectAndLogout()
        {
            // Not in a using block, because it is disposed midway to cause the drop.
            QuoteServerProcess first = new QuoteServerProcess();
            using (QuoteServerProcess second = new QuoteServerProcess())
            {
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
                ISession session = adapter.CreateSession(Options(adapter, first.Port));
                // Adds a second address at a dead port, then replaces it (index 1, counted from 0)
                // with the second server.
                Assert.Equal(0, session.AddIpAndPort("127.0.0.1", QuoteServerProcess.DeadPort()));
                Assert.Equal(0, session.ChangeIpAndPort(1, "127.0.0.1", second.Port));
                Assert.Equal(2, session.GetAddressCount());
                string ip = null; ushort port = 0;
                Assert.Equal(0, session.GetIpAndPort(1, ref ip, ref port));
                Assert.Equal(second.Port, port);
                // Index 5 lies past the two addresses, so the change fails.
                Assert.NotEqual(0, session.ChangeIpAndPort(5, "127.0.0.1", 1));
                int closes = 0;
                session.OnCloseEvent += (s, reason) => Interlocked.Increment(ref closes);
                session.OnCloseEvent += (s, reason) => Interlocked.Increment(ref closes);
                Assert.Equal(1, StartAll(adapter));
                Assert.Equal(first.Port, session.PeerPort);

                // Killing the first server drops the session, and it reconnects to the next
                // address.
                first.Dispose();
                WaitFor(() => session.Logon && session.PeerPort == second.Port, "no new login at the second address");
                // Two handlers are registered, so one drop gives a count of 2.
                WaitFor(() => closes == 2, "no close event for the drop to each handler");

                Assert.Equal(0, session.Disconnect());
                WaitFor(() => !session.Connected, "still connected after Disconnect");
                // Gives an automatic reconnect time to happen; staying disconnected shows
                // Disconnect is not handled like a drop.
                Thread.Sleep(2500);
                Assert.False(session.Connected);

                // Only indexes 0 and 1 exist.
                Assert.NotEqual(0, session.SwitchConnectIndex(2));
                Assert.Equal(0, session.SwitchConnectIndex(1));
                session.AsyncConnect();
                WaitFor(() => session.Logon, "no login after AsyncConnect");
                Assert.Equal(0, session.Logout());
                using (IHsCommMessage answer = session.SyncCall(session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST)))
                {
                    // After Logout, a call returns an answer with error 1010 instead of the
                    // server's data.
                    Assert.Equal(1010u, answer.ErrorNo);
                }
                adapter.StopAllSessions();
            }
        }

        /// <summary>
        /// With ReconnRetries 0 the drop goes straight to one close event and the session stays
        /// disconnected.
        /// </summary>
        [Fact]
        public void Job5_CloseIsReportedWhenNoReconnectIsLeft()
        {
            QuoteServerProcess server = new QuoteServerProcess();
            IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
            ISessionOptions options = Options(adapter, server.Port);
            options.ReconnRetries = 0;
            ISession session = adapter.CreateSession(options);
            int closes = 0;
            session.OnCloseEvent += (s, reason) => Interlocked.Increment(ref closes);
            Assert.Equal(1, StartAll(adapter));

            // Disposed without a using block because killing it is the event under test.
            server.Dispose();
            WaitFor(() => closes == 1, "no close event when the reconnect is refused");
            Assert.False(session.Connected);
            adapter.StopAllSessions();
        }

        /// <summary>
        /// Velocimetry probes each endpoint and reports through callbacks in this order: success
        /// for the live port, failure with PORT_NOT_OPEN for the dead one, then completion.
        /// </summary>
        [Fact]
        public void Job6_SpeedTestTimesLiveAndFailsDeadEndpoints()
        {
            using (QuoteServerProcess server = new QuoteServerProcess())
            {
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
                IVelocimetry velocimetry = adapter.CreateVelocimetry();
                BlockingCollection<string> results = new BlockingCollection<string>();
                // A negative delay changes the queued text, so the sequence assertion catches it.
                velocimetry.OnSucceedEvent += (ep, delay, load) => { results.Add("ok " + ep.Port + (delay >= 0 ? "" : " bad delay")); return 0; };
                velocimetry.OnFailEvent += (ep, error) => { results.Add("fail " + ep.Port + " " + error); return 0; };
                velocimetry.OnCompleteEvent += () => { results.Add("complete"); return 0; };
                ushort dead = QuoteServerProcess.DeadPort();

                velocimetry.Start(new List<Endpoint> { new Endpoint { IP = "127.0.0.1", Port = server.Port }, new Endpoint { IP = "127.0.0.1", Port = dead } }, 3);

                List<string> seen = new List<string>();
                string r;
                // Collects until completion or a 10-second gap.
                while (results.TryTake(out r, 10000)) { seen.Add(r); if (r == "complete") break; }
                Assert.Equal(new[] { "ok " + server.Port, "fail " + dead + " " + VelocimetryErrorNo.PORT_NOT_OPEN, "complete" }, seen);
                // Start with an empty endpoint list is expected to throw NullReferenceException.
                Assert.Throws<NullReferenceException>(() => velocimetry.Start(new List<Endpoint>(), 3));
            }
        }

        /// <summary>
        /// A batch of two requests returns two answers in request order, the unknown function still
        /// answering 1020. A name registers once and can then log in, and the factory maps field
        /// and function ids to names and back.
        /// </summary>
        [Fact]
        public void Job7_BatchRegisterUserAndMessageFactory()
        {
            using (QuoteServerProcess server = new QuoteServerProcess())
            {
                IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(AppKey, AppSecret);
                ISession session = adapter.CreateSession(Options(adapter, server.Port));
                Assert.Equal(1, StartAll(adapter));

                IHsCommMessage batch = session.CreateBatchMessage();
                Assert.Equal(0, session.AddMessagetoBatch(session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST), batch));
                Assert.Equal(0, session.AddMessagetoBatch(session.CreateMessage(H5TagDef.BIZ_H5PROTO, 9999, H5TagDef.REQUEST), batch));
                IAnsBatch answers = session.GetBatchInfo(session.SyncCall(batch));
                Assert.Equal(2, answers.MessageCount);
                Assert.Equal("H5QuoteServer", answers.GetMessage(0).GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0));
                Assert.Equal(1020u, answers.GetMessage(1).ErrorNo);

                IRegisterAnsInfo registered = session.RegisterUser("newcomer", "pw1", "555", "n@example.org");
                Assert.False(registered.HasError);
                Assert.Equal("newcomer", registered.UserName);
                // Registering the same name again fails.
                Assert.True(session.RegisterUser("newcomer", "pw2", "", "").HasError);
                Assert.False(session.LoginByUser("newcomer", "pw1").HasError);

                IHsComMessageFactory factory = session.GetMessageFactory();
                Assert.Equal("user_name", factory.GetFieldNameByID(H5TagDef.H5SDK_TAG_USER_NAME, H5TagDef.BIZ_H5PROTO));
                Assert.Equal(H5TagDef.H5SDK_TAG_APP_KEY, factory.GetFieldIDByName("app_key", H5TagDef.BIZ_H5PROTO));
                Assert.Equal(6, factory.GetFieldType(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_TAG_USER_NAME));
                Assert.Equal("login", factory.GetFuncNameByID(H5TagDef.H5SDK_MSG_LOGIN, H5TagDef.REQUEST, H5TagDef.BIZ_H5PROTO));
                Assert.NotNull(factory.GetESBMsg());
                adapter.StopAllSessions();
            }
        }
    }
}
