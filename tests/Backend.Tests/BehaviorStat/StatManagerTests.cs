/*
 * These tests drive a StatManager against the collector process that StatServerFixture starts once
 * for the whole class. Each test checks what the manager sent by reading the collector's store
 * file. The file keeps every event from earlier tests, so a test first notes the stored count and
 * then skips past it. The tests read the events a manager holds unsent through reflection on its
 * private record. In batch mode, the tests expect events to be held until twenty-one have queued
 * or the oldest is more than 180 seconds old. In every mode, the tests expect an upload that fails
 * or is refused to keep its events for the next send.
 */
using System;
using System.Linq;
using System.Reflection;
using TORREBEX.BehaviorStat;
using Xunit;

namespace Backend.Tests.BehaviorStat
{
    public class StatManagerTests : IClassFixture<StatServerFixture>
    {
        private readonly StatServerFixture _server;

        public StatManagerTests(StatServerFixture server) { _server = server; }

        /// <summary>
        /// Every test builds its own manager pointed at the shared collector, so managers share
        /// nothing but the store file; batch sets IsSendBatch.
        /// </summary>
        private StatManager NewManager(bool batch = false) => new StatManager { ServerUrl = _server.Url, IsSendBatch = batch };

        /// <summary>
        /// Uses the fixture's key and, by default, its secret; any other secret makes the collector
        /// refuse the upload, as WrongSecret relies on.
        /// </summary>
        private static BSAppInfo App(string secret = StatServerFixture.Secret) => new BSAppInfo(StatServerFixture.Key, secret, "2.5.0", "store");

        [Fact]
        public void Init_UploadsStartAndClientEventsOfANewSession()
        {
            int before = _server.Stored().Length;
            Assert.True(NewManager().Init(App()));

            // Init of a new session sends exactly two events: the runtime start event first, then
            // the client event carrying channel and version.
            var sent = _server.Stored().Skip(before).ToArray();
            Assert.Equal(2, sent.Length);
            Assert.Equal("appruntimeevt", (string)sent[0]["type"]);
            Assert.Equal("start", (string)sent[0]["mode"]);
            Assert.Equal("appclientevt", (string)sent[1]["type"]);
            Assert.Equal("store", (string)sent[1]["channel"]);
            Assert.Equal("2.5.0", (string)sent[1]["version"]);
            Assert.False(string.IsNullOrEmpty((string)sent[0]["sessionId"]));
            Assert.Equal((string)sent[0]["sessionId"], (string)sent[1]["sessionId"]);
        }

        [Fact]
        public void SendUserPageAndCustomInfo_EachUploadsItsEventWithTheSessionId()
        {
            var manager = NewManager();
            manager.Init(App());
            int before = _server.Stored().Length;
            // The last stored event is the client event that Init just uploaded, so its sessionId
            // is the session the later events must carry.
            string session = (string)_server.Stored().Last()["sessionId"];

            Assert.True(manager.SendUserInfo(new BSUserInfo("u7", "Wang") { Age = 30 }));
            Assert.True(manager.SendPageInfo(new BSPageInfo("quote", PageMode.Exit)));
            Assert.True(manager.SendCustomInfo(new BSCustomInfo("order") { Duartion = 15 }));

            var sent = _server.Stored().Skip(before).ToArray();
            Assert.Equal(new[] { "user", "pageView", "incidentevt" }, sent.Select(e => (string)e["type"]));
            Assert.All(sent, e => Assert.Equal(session, (string)e["sessionId"]));
            // Each event carries its own fields: age from the user info, pageId, mode and the user
            // id (set just before) on the page view, and eventId and duration on the custom event.
            Assert.Equal(30, (int)sent[0]["age"]);
            Assert.Equal("quote", (string)sent[1]["pageId"]);
            Assert.Equal((int)PageMode.Exit, (int)sent[1]["mode"]);
            Assert.Equal("u7", (string)sent[1]["userId"]);
            Assert.Equal("order", (string)sent[2]["eventId"]);
            Assert.Equal(15, (int)sent[2]["duration"]);
        }

        [Fact]
        public void Finish_UploadsTheExitEventWithTheUser()
        {
            var manager = NewManager();
            manager.Init(App());
            manager.SendUserInfo(new BSUserInfo("u8", "Li"));

            Assert.True(manager.Finish());

            var last = _server.Stored().Last();
            Assert.Equal("appruntimeevt", (string)last["type"]);
            Assert.Equal("exit", (string)last["mode"]);
            Assert.Equal("u8", (string)last["userId"]);
        }

        [Fact]
        public void Batch_HoldsTwentyEventsAndSendsThemWithTheTwentyFirst()
        {
            var manager = NewManager(batch: true);
            Assert.True(manager.Init(App()));
            int before = _server.Stored().Length;

            for (int i = 0; i < 20; i++)
                Assert.True(manager.SendCustomInfo(new BSCustomInfo("tick" + i)));
            // Twenty held events stay below the threshold, so the collector has received nothing
            // new yet.
            Assert.Equal(before, _server.Stored().Length);

            Assert.True(manager.SendCustomInfo(new BSCustomInfo("tick20")));
            // The twenty-first event triggers one upload of all twenty-one, and the held list is
            // emptied after it succeeds.
            Assert.Equal(before + 21, _server.Stored().Length);
            Assert.Empty(StatServerFixture.Held(manager));
        }

        [Fact]
        public void Batch_SendsWhenTheOldestEventIsOver180SecondsOld()
        {
            var manager = NewManager(batch: true);
            manager.Init(App());
            int before = _server.Stored().Length;
            manager.SendCustomInfo(new BSCustomInfo("old"));
            var oldest = StatServerFixture.Held(manager)[0];
            // Moves the private CreateTime of the held event back 181 seconds, so the age rule
            // fires on the next send without the test having to wait.
            oldest.GetType().GetField("CreateTime", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(oldest, DateTime.Now.AddSeconds(-181));

            Assert.True(manager.SendCustomInfo(new BSCustomInfo("new")));

            Assert.Equal(new[] { "old", "new" }, _server.Stored().Skip(before).Select(e => (string)e["eventId"]));
        }

        [Fact]
        public void Batch_KeepsEventsAfterAFailedUploadAndSendsThemWithTheNext()
        {
            var manager = NewManager(batch: true);
            // Nothing listens at this address, so Init's upload fails and both of its events stay
            // held.
            manager.ServerUrl = StatServerFixture.DeadUrl();
            Assert.False(manager.Init(App()));
            Assert.Equal(2, StatServerFixture.Held(manager).Count);

            manager.ServerUrl = _server.Url;
            int before = _server.Stored().Length;
            // 2 held + 18 + 1 = 21, so the nineteenth custom event reaches the threshold; the held
            // start and client events are sent first, in their original order.
            for (int i = 0; i < 18; i++)
                manager.SendCustomInfo(new BSCustomInfo("tick" + i));
            Assert.True(manager.SendCustomInfo(new BSCustomInfo("tick18")));

            var sent = _server.Stored().Skip(before).ToArray();
            Assert.Equal(21, sent.Length);
            Assert.Equal(new[] { "appruntimeevt", "appclientevt" }, sent.Take(2).Select(e => (string)e["type"]));
        }

        [Fact]
        public void NullInfo_Throws()
        {
            var manager = NewManager();
            // Each call is checked with a fresh argument check; Init(null) runs before any Init,
            // so no session exists.
            Assert.Throws<ArgumentNullException>(() => manager.Init(null));
            Assert.Throws<ArgumentNullException>(() => manager.SendUserInfo(null));
            Assert.Throws<ArgumentNullException>(() => manager.SendPageInfo(null));
            Assert.Throws<ArgumentNullException>(() => manager.SendCustomInfo(null));
        }

        [Fact]
        public void WrongSecret_IsRefusedAndTheEventsAreKeptForTheNextUpload()
        {
            var manager = NewManager();
            int before = _server.Stored().Length;

            // The manager is not in batch mode, yet the refused events are still kept: nothing is
            // stored and the two Init events stay held.
            Assert.False(manager.Init(App("wrong")));
            Assert.Equal(before, _server.Stored().Length);
            Assert.Equal(2, StatServerFixture.Held(manager).Count);

            Assert.True(manager.Init(App()));
            var sent = _server.Stored().Skip(before).ToArray();
            // The retry sends the 2 held events plus the 2 new Init events, 4 in all; each Init
            // starts its own session, so two distinct session ids appear.
            Assert.Equal(4, sent.Length);
            Assert.Equal(2, sent.Select(e => (string)e["sessionId"]).Distinct().Count());
            Assert.Empty(StatServerFixture.Held(manager));
        }
    }
}
