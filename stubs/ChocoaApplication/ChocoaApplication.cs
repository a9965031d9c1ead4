// Stand-in for the automation object of the CHOCOA IRC client (ProgID CHOCOA.Application),
// a Windows host program that is not rebuilt here. It holds only the members that Chocoat's
// Core calls, in the argument forms Core uses, and reaches Core's event sink through the
// connection point as COM would: by the DispId of each method of the sink's interface.
//
// The connection settings come from the plain text file named by the environment variable
// CHOCOA_SETTINGS, read when the object is created. One line a fact; blank lines and lines
// starting with '#' are skipped:
//
//   server <setting name>           starts a setting; server IDs count from 1 in file order
//   nick <nick>                     the setting's nick
//   connected                       the setting is connected to its IRC server
//   channel <#channel> [user ...]   a joined channel and its users
//   variable <$name> <value>        a script variable, such as $usenat, $natip, $natport
//
// What the IRC network would cause (a message, a join, a numeric, a window move, ...) is
// delivered with Current.Fire(dispId, arguments...), only while that event's switch is on.
namespace ChocoaStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Text.RegularExpressions;

    [ComVisible(true)]
    [ProgId("CHOCOA.Application")]
    public sealed class ChocoaApplication : IConnectionPointContainer, IConnectionPoint
    {
        public const string SettingsVariable = "CHOCOA_SETTINGS";

        // The client's event interface, the only connection point it offers.
        private static readonly Guid EventsGuid = new Guid("432ED2D0-2057-11D2-903A-00000E7C45FA");

        private readonly List<Server> servers = new List<Server>();
        // Event switches by DispId: 1 message, 2 CTCP, 3 IRC, 4 script, 5 numeric, 6 CHOCOA.
        private readonly bool[] switches = new bool[7];
        private object sink;

        public ChocoaApplication()
        {
            this.Sent = new List<string>();
            string path = Environment.GetEnvironmentVariable(SettingsVariable);
            if (!string.IsNullOrEmpty(path))
            {
                this.Load(File.ReadAllLines(path));
            }
            Current = this;
        }

        /// <summary>The instance created last, as the running client.</summary>
        public static ChocoaApplication Current { get; private set; }

        /// <summary>Every message and notice sent, one line each.</summary>
        public List<string> Sent { get; private set; }

        public bool MessageEvent { get { return switches[1]; } set { switches[1] = value; } }
        public bool CTCPMessageEvent { get { return switches[2]; } set { switches[2] = value; } }
        public bool IRCEvent { get { return switches[3]; } set { switches[3] = value; } }
        public bool ScriptEvent { get { return switches[4]; } set { switches[4] = value; } }
        public bool NumericMessageEvent { get { return switches[5]; } set { switches[5] = value; } }
        public bool ChocoaEvent { get { return switches[6]; } set { switches[6] = value; } }

        private void Load(string[] lines)
        {
            Server server = null;
            foreach (string line in lines)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string rest = line.Trim().Substring(words[0].Length).Trim();
                switch (words[0])
                {
                    case "server":
                        server = new Server { Name = rest };
                        servers.Add(server);
                        break;
                    case "nick":
                        server.Nick = rest;
                        break;
                    case "connected":
                        server.Connected = true;
                        break;
                    case "channel":
                        server.Channels[words[1]] = words.Skip(2).ToList();
                        break;
                    case "variable":
                        server.Variables[words[1]] = words.Length > 2 ? words[2] : string.Empty;
                        break;
                    default:
                        throw new FormatException("Unknown line in the CHOCOA settings: " + line);
                }
            }
        }

        private Server Find(int serverID)
        {
            return serverID >= 1 && serverID <= servers.Count ? servers[serverID - 1] : null;
        }

        public bool GetVersion(ref string version)
        {
            version = "1.0 (stand-in)";
            return true;
        }

        public int GetSettingCount()
        {
            return servers.Count;
        }

        public void HideWnd()
        {
            servers.ForEach(s => s.Shown = false);
        }

        public void ShowWnd()
        {
            servers.ForEach(s => s.Shown = true);
        }

        public void HideWndEx(int serverID)
        {
            Server server = Find(serverID);
            if (server != null) server.Shown = false;
        }

        public void ShowWndEx(int serverID)
        {
            Server server = Find(serverID);
            if (server != null) server.Shown = true;
        }

        public bool IsShowWnd(int serverID)
        {
            Server server = Find(serverID);
            return server != null && server.Shown;
        }

        public string GetSettingAtEx(int serverID)
        {
            Server server = Find(serverID);
            return server == null ? string.Empty : server.Name;
        }

        /// <summary>The first setting whose name contains the text, or -1.</summary>
        public int FindServEx(string settingName)
        {
            int index = servers.FindIndex(s => s.Name.Contains(settingName));
            return index >= 0 ? index + 1 : -1;
        }

        public bool IsConnect(int serverID)
        {
            Server server = Find(serverID);
            return server != null && server.Connected;
        }

        public bool ChkServiceName(int serverID, ref string serviceName)
        {
            Server server = Find(serverID);
            return server != null && server.Services.ContainsKey(serviceName);
        }

        public bool RegScript(int serverID, ref string script, ref string serviceName, bool isSave)
        {
            return RegScriptFunc(serverID, ref script, ref serviceName);
        }

        /// <summary>
        /// Registers the functions of a script, each a line "/NAME" followed by a block in braces,
        /// under a generated service name.
        /// </summary>
        public bool RegScriptFunc(int serverID, ref string script, ref string serviceName)
        {
            Server server = Find(serverID);
            var functions = new Dictionary<string, List<string>>();
            string name = null;
            List<string> body = null;
            foreach (string line in script.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (body != null)
                {
                    if (line == "}")
                    {
                        functions[name] = body;
                        name = null;
                        body = null;
                    }
                    else
                    {
                        body.Add(line);
                    }
                }
                else if (line == "{" && name != null)
                {
                    body = new List<string>();
                }
                else if (line.StartsWith("/", StringComparison.Ordinal) && name == null)
                {
                    name = line.Substring(1);
                }
                else
                {
                    return false;
                }
            }
            if (server == null || name != null || functions.Count == 0)
            {
                return false;
            }
            server.ServiceCount++;
            serviceName = "CHOCOATSERVICE" + server.ServiceCount;
            server.Services[serviceName] = functions;
            return true;
        }

        /// <summary>
        /// Runs "/SERVICE.FUNCTION". The only command is "/comresult TEXT", which sets the result
        /// to TEXT with $me and the server's variables put in.
        /// </summary>
        public bool ExecScript(int serverID, ref string serviceName, ref string result)
        {
            Server server = Find(serverID);
            string[] call = serviceName.TrimStart('/').Split(new[] { '.' }, 2);
            Dictionary<string, List<string>> functions;
            List<string> body;
            if (server == null || call.Length != 2
                || !server.Services.TryGetValue(call[0], out functions) || !functions.TryGetValue(call[1], out body))
            {
                return false;
            }
            foreach (string line in body)
            {
                if (!line.StartsWith("/comresult ", StringComparison.Ordinal))
                {
                    return false;
                }
                result = Regex.Replace(line.Substring("/comresult ".Length), @"\$\w+", m =>
                    m.Value == "$me" ? server.Nick : server.Variables.TryGetValue(m.Value, out string value) ? value : m.Value);
            }
            return true;
        }

        public bool DelScript(int serverID, ref string serviceName)
        {
            Server server = Find(serverID);
            return server != null && server.Services.Remove(serviceName);
        }

        public bool SetVariableEx(int serverID, string type, string value)
        {
            Server server = Find(serverID);
            if (server == null)
            {
                return false;
            }
            server.Variables[type] = value;
            return true;
        }

        public bool GetVariable(int serverID, ref string type, ref string value)
        {
            Server server = Find(serverID);
            return server != null && server.Variables.TryGetValue(type, out value);
        }

        public bool GetServList(ref string list, ref int count)
        {
            List<string> names = servers.Where(s => s.Connected).Select(s => s.Name).ToList();
            list = string.Join(" ", names);
            count = names.Count;
            return true;
        }

        public bool GetChanList(int serverID, ref string list, ref int count)
        {
            Server server = Find(serverID);
            if (server == null)
            {
                return false;
            }
            list = string.Join(" ", server.Channels.Keys);
            count = server.Channels.Count;
            return true;
        }

        public bool GetChanUserList(int serverID, ref string channel, ref string list, ref int count)
        {
            Server server = Find(serverID);
            List<string> users;
            if (server == null || !server.Channels.TryGetValue(channel, out users))
            {
                return false;
            }
            list = string.Join(" ", users);
            count = users.Count;
            return true;
        }

        public bool PrivMessage(int serverID, ref string channel, ref string message)
        {
            return Send(serverID, "PRIVMSG", channel, message);
        }

        public bool NoticeMessage(int serverID, ref string channel, ref string message)
        {
            return Send(serverID, "NOTICE", channel, message);
        }

        private bool Send(int serverID, string command, string channel, string message)
        {
            if (!IsConnect(serverID))
            {
                return false;
            }
            string line = string.Format("{0}: {1} {2} :{3}", Find(serverID).Name, command, channel, message);
            Sent.Add(line);
            Console.WriteLine(line);
            return true;
        }

        /// <summary>Changes the nick and reports IRC event 4 with "new old".</summary>
        public bool Nick(int serverID, ref string newNick)
        {
            if (!IsConnect(serverID))
            {
                return false;
            }
            Server server = Find(serverID);
            string oldNick = server.Nick;
            server.Nick = newNick;
            Fire(3, server.Name, 4, newNick + " " + oldNick);
            return true;
        }

        /// <summary>
        /// Calls the sink's method with this DispId, as the client does when the IRC network or
        /// its window causes the event, only while the event's switch is on.
        /// </summary>
        public void Fire(int dispId, params object[] args)
        {
            if (sink == null || !switches[dispId])
            {
                return;
            }
            Type events = sink.GetType().GetInterfaces().First(i => i.GUID == EventsGuid);
            MethodInfo method = events.GetMethods().First(m => m.GetCustomAttribute<DispIdAttribute>().Value == dispId);
            method.Invoke(sink, args);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = riid == EventsGuid ? this : null;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            sink = pUnkSink;
            pdwCookie = 1;
        }

        public void Unadvise(int dwCookie)
        {
            sink = null;
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = EventsGuid;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotImplementedException();
        }

        private sealed class Server
        {
            public string Name;
            public string Nick = string.Empty;
            public bool Connected;
            public bool Shown = true;
            public int ServiceCount;
            public Dictionary<string, List<string>> Channels = new Dictionary<string, List<string>>();
            public Dictionary<string, string> Variables = new Dictionary<string, string>();
            public Dictionary<string, Dictionary<string, List<string>>> Services = new Dictionary<string, Dictionary<string, List<string>>>();
        }
    }
}
