using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ChocoaStandIn;
using Xunit;

namespace Chocoat.Tests
{
    public class ChocoatComponentsTests : IDisposable
    {
        /// <summary>
        /// Dispose disposes this container, the one the component was given in the constructor.
        /// </summary>
        private readonly Container container = new Container();
        private readonly ChocoatComponents chocoat;

        public ChocoatComponentsTests()
        {
            // Settings must be installed before the component starts, because starting reads the
            // file the variable names; a missing file makes Start fail.
            ChocoaSettings.Use(ChocoaSettings.Default);
            // As the designer writes it.
            chocoat = new ChocoatComponents(container);
            ((ISupportInitialize)chocoat).BeginInit();
            // Setting Enable inside BeginInit/EndInit does not start the component; EndInit does,
            // as StartsAtEndInitAndStopsAndStartsAgain checks.
            chocoat.Enable = true;
            ((ISupportInitialize)chocoat).EndInit();
        }

        public void Dispose()
        {
            container.Dispose();
        }

        [Fact]
        public void StartsAtEndInitAndStopsAndStartsAgain()
        {
            // A second component that goes through the same init steps, so IsStart can be checked
            // before and after EndInit.
            var late = new ChocoatComponents(new Container());
            ((ISupportInitialize)late).BeginInit();
            late.Enable = true;
            Assert.False(late.IsStart);
            ((ISupportInitialize)late).EndInit();
            Assert.True(late.IsStart);
            // Taken after EndInit has started the component, so this is the client it is attached
            // to.
            var client = ChocoaApplication.Current;
            late.SupportMessageEvent = true;
            bool raised = false;
            late.MessageEvent += (sender, e) => raised = true;

            // After Stop, a fired message raises nothing even though SupportMessageEvent is on.
            // Enable stays true, Version reads null, and Start brings the component back.
            late.Stop();
            client.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)0, "after stop");
            Assert.False(raised);
            Assert.False(late.IsStart);
            Assert.True(late.Enable);
            Assert.Null(late.Version);
            Assert.True(late.Start());
            Assert.True(late.IsStart);
            // Turning Enable off also stops a running component.
            late.Enable = false;
            Assert.False(late.IsStart);
            late.Dispose();

            // Made without a container or an init phase: it does not start by itself, and Start
            // reads the settings, giving their 2 servers.
            var plain = new ChocoatComponents();
            Assert.False(plain.IsStart);
            Assert.True(plain.Start());
            Assert.Equal(2, plain.SettingServerCount);
            plain.Dispose();

            // As the designer loads a saved Enable = false: no core in design mode.
            var designed = new ChocoatComponents(new DesignContainer());
            designed.Enable = false;
            Assert.False(designed.Start());
        }

        /// <summary>
        /// Hands each added component a site whose DesignMode is true, which is what the component
        /// checks before starting a core.
        /// </summary>
        private sealed class DesignContainer : Container
        {
            protected override ISite CreateSite(IComponent component, string name)
            {
                return new DesignSite { Component = component, Container = this };
            }
        }

        private sealed class DesignSite : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get; set; }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            /// <summary>
            /// The site offers no services; every lookup gives null.
            /// </summary>
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void FailedStartTurnsEnableOff()
        {
            // Points the settings variable at a file that does not exist, so starting the client
            // fails.
            Environment.SetEnvironmentVariable(ChocoaApplication.SettingsVariable, "/nonexistent/chocoa.txt");
            var failing = new ChocoatComponents();

            // A failed Start returns false and turns Enable off. The queries after it give zero or
            // an empty list, not an exception.
            Assert.False(failing.Start());
            Assert.False(failing.Enable);
            Assert.False(failing.IsStart);
            Assert.Equal(0, failing.SettingServerCount);
            Assert.Empty(failing.GetConnectedServerList());
        }

        [Fact]
        public void ReadsTheClientAndItsSettings()
        {
            Assert.Equal("1.0 (stand-in)", chocoat.Version);
            Assert.Equal(2, chocoat.SettingServerCount);
            Assert.Equal("friendly-offline", chocoat.GetSettingServerName(2));
            Assert.Null(chocoat.GetSettingServerName(3));
            Assert.Equal(new[] { "friend", "friendly-offline" }, chocoat.GetSettingServerNames());
            // Server IDs start at 1, and a part of a name is enough. "friend" is in both names and
            // gives 1, while "ly" is only in friendly-offline and gives 2.
            Assert.Equal(1, chocoat.FindServerID("friend"));
            Assert.Equal(2, chocoat.FindServerID("ly"));
            Assert.Equal(-1, chocoat.FindServerID("nobody"));
            Assert.True(chocoat.IsConnect(1));
            Assert.False(chocoat.IsConnect(2));
        }

        [Fact]
        public void HidesAndShowsWindows()
        {
            // HideWindow with no argument hides every window. ShowWindow(2) shows only window 2,
            // and ShowWindow() shows all, so HideWindow(1) then leaves 2 showing.
            chocoat.HideWindow();
            Assert.False(chocoat.IsShowWindow(1));
            Assert.False(chocoat.IsShowWindow(2));
            chocoat.ShowWindow(2);
            Assert.False(chocoat.IsShowWindow(1));
            Assert.True(chocoat.IsShowWindow(2));
            chocoat.ShowWindow();
            chocoat.HideWindow(1);
            Assert.False(chocoat.IsShowWindow(1));
            Assert.True(chocoat.IsShowWindow(2));
        }

        [Fact]
        public void RegistersRunsAndDeletesScripts()
        {
            string service;
            // A script is a /NAME line followed by a braced body, with CRLF line ends. The service
            // name comes back through the out argument and prefixes calls as /service.NAME. $me
            // and $usenat expand to alice and 0 from the settings.
            Assert.True(chocoat.RegisterScript(1, "/HELLO\r\n{\r\n    /comresult $me uses $usenat\r\n}", false, out service));
            Assert.True(chocoat.CheckScriptServiceName(1, service));

            string result;
            Assert.True(chocoat.ExecuteScript(1, "/" + service + ".HELLO", out result));
            Assert.Equal("alice uses 0", result);
            // Calling a function the service lacks returns false with an empty string, not null,
            // as its result.
            Assert.False(chocoat.ExecuteScript(1, "/" + service + ".MISSING", out result));
            Assert.Equal(string.Empty, result);

            Assert.True(chocoat.DeleteScript(1, service));
            Assert.False(chocoat.CheckScriptServiceName(1, service));
            // The service is gone after the first delete, so deleting it again fails.
            Assert.False(chocoat.DeleteScript(1, service));

            Assert.True(chocoat.RegisterScriptFunction(2, "/F\r\n{\r\n/comresult x\r\n}", out service));
            // Text that is not a script is refused, and the service name comes back as an empty
            // string.
            Assert.False(chocoat.RegisterScriptFunction(1, "not a script", out service));
            Assert.Equal(string.Empty, service);
        }

        [Fact]
        public void GetNickRunsTheClientsScript()
        {
            Assert.Equal("alice", chocoat.GetNick(1));
            Assert.Equal("alice2", chocoat.GetNick(2));
            Assert.Null(chocoat.GetNick(3));
        }

        [Fact]
        public void SetsAndGetsVariables()
        {
            // Variables are kept per server. $natport set on server 1 reads null on server 2, and
            // server 3 does not exist, so setting there fails.
            Assert.Equal("0", chocoat.GetVariable(1, "$usenat"));
            Assert.True(chocoat.SetVariable(1, "$natport", "6660"));
            Assert.Equal("6660", chocoat.GetVariable(1, "$natport"));
            Assert.Null(chocoat.GetVariable(2, "$natport"));
            Assert.False(chocoat.SetVariable(3, "$natport", "1"));
        }

        [Fact]
        public void ListsConnectedServersChannelsAndUsers()
        {
            // Only connected servers are listed. Server 2 has no channels, and an unknown channel
            // gives an empty user list rather than null.
            Assert.Equal(new[] { "friend" }, chocoat.GetConnectedServerList());
            Assert.Equal(new[] { "#chocoa", "#dcc" }, chocoat.GetChannelList(1));
            Assert.Equal(new[] { "alice", "bob" }, chocoat.GetChannelUserList(1, "#chocoa"));
            Assert.Empty(chocoat.GetChannelList(2));
            Assert.Empty(chocoat.GetChannelUserList(2, "#chocoa"));
            Assert.Empty(chocoat.GetChannelUserList(1, "#none"));
        }

        [Fact]
        public void SendsMessagesAndChangesNickOnlyWhenConnected()
        {
            // A send to server 2, which is not connected, fails and records nothing. Sent holds
            // only the two lines that went out, each as "server: COMMAND target :text".
            Assert.True(chocoat.SendPrivateMessage(1, "#chocoa", "hello"));
            Assert.True(chocoat.SendNoticeMessage(1, "bob", "notice"));
            Assert.False(chocoat.SendPrivateMessage(2, "#chocoa", "lost"));
            Assert.Equal(new[] { "friend: PRIVMSG #chocoa :hello", "friend: NOTICE bob :notice" }, ChocoaApplication.Current.Sent);

            // The nick change on server 2 fails for the same reason, so its nick stays alice2.
            Assert.True(chocoat.ChangeNick(1, "carol"));
            Assert.Equal("carol", chocoat.GetNick(1));
            Assert.False(chocoat.ChangeNick(2, "dave"));
            Assert.Equal("alice2", chocoat.GetNick(2));
        }

        [Fact]
        public void SwitchesReachTheClientAndGateItsEvents()
        {
            var messages = new List<MessageEventArgs>();
            chocoat.MessageEvent += (sender, e) => messages.Add(e);

            // Fired before the switch is on, so it is not passed on; the same goes for the one
            // after the switch goes off, leaving only "hi".
            ChocoaApplication.Current.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)0, "dropped");
            chocoat.SupportMessageEvent = true;
            Assert.True(chocoat.SupportMessageEvent);
            Assert.True(ChocoaApplication.Current.MessageEvent);
            Assert.False(ChocoaApplication.Current.IRCEvent);
            ChocoaApplication.Current.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)0, "hi");
            chocoat.SupportMessageEvent = false;
            ChocoaApplication.Current.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)0, "dropped");

            Assert.Equal("hi", Assert.Single(messages).Message);
        }

        [Fact]
        public void SwitchesSetWhileInitializingReachTheClientAtStart()
        {
            // Switches set during initialization reach the client at EndInit, and only those set
            // do: MessageEvent stays false.
            var late = new ChocoatComponents(new Container());
            ((ISupportInitialize)late).BeginInit();
            late.Enable = true;
            late.SupportIRCEvent = true;
            late.SupportChocoaEvent = true;
            ((ISupportInitialize)late).EndInit();

            Assert.True(ChocoaApplication.Current.IRCEvent);
            Assert.True(ChocoaApplication.Current.ChocoaEvent);
            Assert.False(ChocoaApplication.Current.MessageEvent);
            late.Dispose();
        }

        [Fact]
        public void ReraisesMessagesWithTheirType()
        {
            var messages = new List<MessageEventArgs>();
            chocoat.MessageEvent += (sender, e) =>
            {
                Assert.Same(chocoat, sender);
                messages.Add(e);
            };
            chocoat.SupportMessageEvent = true;
            chocoat.SupportCTCPMessageEvent = true;

            var client = ChocoaApplication.Current;
            // The first number and the short pick the type. (1, 0) gives PrivMessage, (1, 1)
            // NoticeMessage, (2, 0) CTCPMessage and (2, 1) CTCPReplyMessage.
            client.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)0, "private");
            client.Fire(1, "friend", "#chocoa", "bob", "bob@host", (short)1, "notice");
            client.Fire(2, "friend", "alice", "bob", "bob@host", (short)0, "VERSION");
            client.Fire(2, "friend", "alice", "bob", "bob@host", (short)1, "VERSION reply");

            Assert.Equal(
                new[] { MessageType.PrivMessage, MessageType.NoticeMessage, MessageType.CTCPMessage, MessageType.CTCPReplyMessage },
                messages.ConvertAll(m => m.MessageType).ToArray());
            Assert.Equal("bob@host", messages[0].Address);
            Assert.Equal("friend", messages[3].SettingServerName);
        }

        /// <summary>
        /// Fire(3, server, code, text) raises an IRC event whose type is picked by code. The text
        /// is split on spaces into fields, and the last field takes the rest of the text: for code
        /// 10, "bob host #chocoa bye all" gives Comment "bye all", and with no comment left the
        /// value is "".
        /// </summary>
        [Theory]
        [InlineData(4, typeof(IRCNickEventArgs), "carol alice", "NewNick", "carol")]
        [InlineData(5, typeof(IRCJoinEventArgs), "bob host #chocoa", "Channel", "#chocoa")]
        [InlineData(8, typeof(IRCTopicEventArgs), "bob host #chocoa good news", "Topic", "good news")]
        [InlineData(9, typeof(IRCNamesEventArgs), "#chocoa alice bob", "Channel", "#chocoa")]
        [InlineData(10, typeof(IRCPartEventArgs), "bob host #chocoa bye all", "Comment", "bye all")]
        [InlineData(10, typeof(IRCPartEventArgs), "bob host #chocoa", "Comment", "")]
        [InlineData(11, typeof(IRCQuitEventArgs), "bob host gone for now", "Message", "gone for now")]
        [InlineData(11, typeof(IRCQuitEventArgs), "bob host", "Message", "")]
        [InlineData(12, typeof(IRCModeEventArgs), "bob host #chocoa +o alice", "Mode", "+o alice")]
        [InlineData(14, typeof(IRCKickEventArgs), "bob host #chocoa alice out of here", "KickedUser", "alice")]
        [InlineData(14, typeof(IRCKickEventArgs), "bob host #chocoa alice out of here", "Comment", "out of here")]
        [InlineData(18, typeof(IRCInviteEventArgs), "bob host #dcc", "Channel", "#dcc")]
        [InlineData(22, typeof(IRCActionEventArgs), "bob host #chocoa waves at alice", "Message", "waves at alice")]
        [InlineData(24, typeof(IRCIsonEventArgs), "bob host alice carol", "HostName", "host")]
        [InlineData(25, typeof(IRCWhoisEventArgs), "bob host away for now", "Message", "away for now")]
        [InlineData(27, typeof(IRCWhoEventArgs), "bob host 0 Bob Smith", "Message", "0 Bob Smith")]
        public void ReraisesEachIrcEventParsed(int code, Type type, string reValue, string property, string expected)
        {
            // One list gathers events from every handler, so Assert.Single proves that the code
            // reaches exactly one event type.
            var raised = new List<IRCEventArgs>();
            chocoat.IRCNickEvent += (sender, e) => raised.Add(e);
            chocoat.IRCJoinEvent += (sender, e) => raised.Add(e);
            chocoat.IRCTopicEvent += (sender, e) => raised.Add(e);
            chocoat.IRCNamesEvent += (sender, e) => raised.Add(e);
            chocoat.IRCPartEvent += (sender, e) => raised.Add(e);
            chocoat.IRCQuitEvent += (sender, e) => raised.Add(e);
            chocoat.IRCModeEvent += (sender, e) => raised.Add(e);
            chocoat.IRCKickEvent += (sender, e) => raised.Add(e);
            chocoat.IRCInviteEvent += (sender, e) => raised.Add(e);
            chocoat.IRCActionEvent += (sender, e) => raised.Add(e);
            chocoat.IRCIsonEvent += (sender, e) => raised.Add(e);
            chocoat.IRCWhoisEvent += (sender, e) => raised.Add(e);
            chocoat.IRCWhoEvent += (sender, e) => raised.Add(e);
            chocoat.SupportIRCEvent = true;

            // Code 99 is not one the component handles, so it adds nothing to the list.
            ChocoaApplication.Current.Fire(3, "friend", code, reValue);
            ChocoaApplication.Current.Fire(3, "friend", 99, reValue);

            IRCEventArgs args = Assert.Single(raised);
            Assert.IsType(type, args);
            Assert.Equal("friend", args.SettingServerName);
            Assert.Equal(expected, args.GetType().GetProperty(property).GetValue(args));
        }

        [Fact]
        public void NickChangeIsReportedAsAnIrcEvent()
        {
            IRCNickEventArgs nick = null;
            chocoat.IRCNickEvent += (sender, e) => nick = e;
            chocoat.SupportIRCEvent = true;

            // ChangeNick itself raises IRCNickEvent with both nicks once SupportIRCEvent is on.
            chocoat.ChangeNick(1, "carol");

            Assert.Equal("carol", nick.NewNick);
            Assert.Equal("alice", nick.OldNick);
        }

        [Fact]
        public void ReraisesScriptNumericAndWindowEvents()
        {
            ScriptEventArgs script = null;
            NumericMessageEventArgs numeric = null;
            var windows = new List<ChocoaWindowEventArgs>();
            chocoat.ScriptEvent += (sender, e) => script = e;
            chocoat.NumericMessageEvent += (sender, e) => numeric = e;
            chocoat.ChocoaWindowEvent += (sender, e) => windows.Add(e);
            chocoat.SupportScriptEvent = true;
            chocoat.SupportNumericMessageEvent = true;
            chocoat.SupportChocoaEvent = true;

            var client = ChocoaApplication.Current;
            client.Fire(4, "friend", (short)2, "CHOCOATSERVICE1", "HELLO", "error");
            client.Fire(5, "friend", 433, "Nickname is already in use");
            // The first number matches WindowState (2 for the Size event), and the other four read
            // as left, top, right and bottom. Left 10, top 20, right 110 and bottom 70 give
            // Location (10, 20) and Size (110 − 10, 70 − 20) = (100, 50).
            client.Fire(6, "friend", "move", new[] { 1, 10, 20, 110, 70 });
            client.Fire(6, "friend", "Size", new[] { 2, 0, 0, 300, 200 });
            client.Fire(6, "friend", "ACTIVEWINDOW", new[] { 3, 5, 5, 6, 6 });
            client.Fire(6, "friend", "CLOSE", new[] { 0, 0, 0, 0, 0 });

            Assert.Equal("HELLO", script.FunctionName);
            Assert.Equal(2, script.EventType);
            Assert.Equal(433, numeric.Numeric);
            // Four window events are fired but three arrive; move and Size are the first two, so
            // one of ACTIVEWINDOW and CLOSE is not passed on.
            Assert.Equal(3, windows.Count);
            Assert.Equal(new Point(10, 20), windows[0].Location);
            Assert.Equal(new Size(100, 50), windows[0].Size);
            Assert.Equal(2, windows[1].WindowState);
        }
    }
}
