namespace Chocoat.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Net;
    using System.Net.Sockets;
    using System.Security;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// UPnP でルーター(InternetGatewayDevice)の WAN アドレスとポートマップを扱うクラスです。
    /// </summary>
    public class UPnP
    {
        /// <summary>
        /// M-SEARCH の送り先 (アドレス:ポート) を指定する環境変数の名前です。
        /// 指定が無い時は SSDP のマルチキャストアドレスに送ります。
        /// </summary>
        public const string SearchEndPointVariable = "CHOCOAT_UPNP_SEARCH";

        /// <summary>
        /// SSDP の標準の送り先です。
        /// </summary>
        public const string DefaultSearchEndPoint = "239.255.255.250:1900";

        // ポートマップを扱うサービスの種類です。
        private const string ServiceType = "urn:schemas-upnp-org:service:WANIPConnection:1";

        // M-SEARCH の応答を集める時間(ミリ秒)です。
        private const int SearchMilliseconds = 1000;

        // M-SEARCH の送り先です。
        private readonly IPEndPoint searchEndPoint;

        // 応答したルーターの一覧です。最初に使う時に探します。
        private List<Gateway> gateways;

        /// <summary>
        /// UPnP の新しいインスタンスを初期化します。
        /// </summary>
        public UPnP()
        {
            // The variable is read only here. A change made after construction does not affect
            // this instance.
            string setting = Environment.GetEnvironmentVariable(SearchEndPointVariable);
            if (string.IsNullOrEmpty(setting))
            {
                setting = DefaultSearchEndPoint;
            }

            // Only the last colon separates host from port, so a bare IPv6 host works:
            // "ff02::c:1900" gives ff02::c and port 1900. A value with no colon makes Substring(0,
            // -1) throw.
            int colon = setting.LastIndexOf(':');
            this.searchEndPoint = new IPEndPoint(
                IPAddress.Parse(setting.Substring(0, colon)),
                int.Parse(setting.Substring(colon + 1), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// ルーターの WAN 側の IP アドレスを取得します。
        /// </summary>
        /// <returns>WAN 側の IP アドレス。応答するルーターが無い時は IPAddress.Any。</returns>
        public IPAddress GetWanAddress()
        {
            // Routers are tried in discovery order, and the first answer that parses as an address
            // wins.
            foreach (Gateway gateway in this.Gateways)
            {
                IPAddress address;
                Dictionary<string, string> result = Invoke(gateway, "GetExternalIPAddress");
                if (result != null && IPAddress.TryParse(result["NewExternalIPAddress"], out address))
                {
                    return address;
                }
            }

            // IPAddress.Any stands for no answer, so callers compare against it instead of
            // checking for null.
            return IPAddress.Any;
        }

        /// <summary>
        /// 応答した全てのルーターのポートマップの一覧を取得します。
        /// </summary>
        /// <returns>1 行が 1 つのポートマップの表。RemoteAddress は応答したルーターのアドレスです。</returns>
        public DataTable GetPortMapping()
        {
            // The invariant locale keeps sorting and filtering independent of the machine's
            // culture.
            DataTable table = new DataTable("PortMapping");
            table.Locale = CultureInfo.InvariantCulture;
            table.Columns.Add("RemoteAddress", typeof(string));
            table.Columns.Add("Index", typeof(int));
            table.Columns.Add("NewRemoteHost", typeof(string));
            table.Columns.Add("NewExternalPort", typeof(int));
            table.Columns.Add("NewProtocol", typeof(string));
            table.Columns.Add("NewInternalPort", typeof(int));
            table.Columns.Add("NewInternalClient", typeof(string));
            table.Columns.Add("NewEnabled", typeof(string));
            table.Columns.Add("NewPortMappingDescription", typeof(string));
            table.Columns.Add("NewLeaseDuration", typeof(int));

            foreach (Gateway gateway in this.Gateways)
            {
                // ルーターがインデックスを拒むまで順に読みます。
                for (int index = 0; ; index++)
                {
                    // The index restarts at 0 for each router. It is stored with the router's
                    // address so each row can be traced to its entry.
                    Dictionary<string, string> entry = Invoke(gateway, "GetGenericPortMappingEntry",
                        "NewPortMappingIndex", index.ToString(CultureInfo.InvariantCulture));
                    if (entry == null)
                    {
                        break;
                    }

                    // Values follow the column order above. Non-numeric port or lease text throws
                    // FormatException, and a missing key throws KeyNotFoundException. Either ends
                    // the whole call.
                    table.Rows.Add(
                        gateway.Address.ToString(),
                        index,
                        entry["NewRemoteHost"],
                        int.Parse(entry["NewExternalPort"], CultureInfo.InvariantCulture),
                        entry["NewProtocol"],
                        int.Parse(entry["NewInternalPort"], CultureInfo.InvariantCulture),
                        entry["NewInternalClient"],
                        entry["NewEnabled"],
                        entry["NewPortMappingDescription"],
                        int.Parse(entry["NewLeaseDuration"], CultureInfo.InvariantCulture));
                }
            }

            return table;
        }

        /// <summary>
        /// TCP のポートマップを追加します。
        /// </summary>
        /// <param name="port">外部と内部のポート</param>
        /// <param name="leaseDuration">リース期間(秒)。0 は無制限です。</param>
        /// <param name="description">説明</param>
        /// <returns>ルーターが受け付けた場合は true。</returns>
        public bool AddTcpPortMapping(int port, int leaseDuration, string description)
        {
            return this.AddPortMapping("TCP", port, leaseDuration, description);
        }

        /// <summary>
        /// UDP のポートマップを追加します。
        /// </summary>
        /// <param name="port">外部と内部のポート</param>
        /// <param name="leaseDuration">リース期間(秒)。0 は無制限です。</param>
        /// <param name="description">説明</param>
        /// <returns>ルーターが受け付けた場合は true。</returns>
        public bool AddUdpPortMapping(int port, int leaseDuration, string description)
        {
            return this.AddPortMapping("UDP", port, leaseDuration, description);
        }

        /// <summary>
        /// 指定したルーターの TCP のポートマップを削除します。
        /// </summary>
        /// <param name="gateway">ルーターのアドレス</param>
        /// <param name="externalPort">外部ポート</param>
        /// <returns>ルーターが受け付けた場合は true。</returns>
        public bool DeleteTcpPortMapping(IPAddress gateway, int externalPort)
        {
            return this.DeletePortMapping("TCP", gateway, externalPort);
        }

        /// <summary>
        /// 指定したルーターの UDP のポートマップを削除します。
        /// </summary>
        /// <param name="gateway">ルーターのアドレス</param>
        /// <param name="externalPort">外部ポート</param>
        /// <returns>ルーターが受け付けた場合は true。</returns>
        public bool DeleteUdpPortMapping(IPAddress gateway, int externalPort)
        {
            return this.DeletePortMapping("UDP", gateway, externalPort);
        }

        private bool AddPortMapping(string protocol, int port, int leaseDuration, string description)
        {
            // ポートマップは最初に応答したルーターに追加します。
            if (this.Gateways.Count == 0)
            {
                return false;
            }

            Gateway gateway = this.Gateways[0];
            // このマシンからルーターへ向かう時のアドレスを内部クライアントにします。
            IPAddress internalClient;
            // Connecting a UDP socket sends no packet. It only makes the system pick the local
            // address on the route to the router, and that address becomes NewInternalClient.
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(gateway.Address, gateway.ControlUrl.Port);
                internalClient = ((IPEndPoint)socket.LocalEndPoint).Address;
            }

            string portText = port.ToString(CultureInfo.InvariantCulture);
            // An empty NewRemoteHost lets the mapping accept any remote host. The same port number
            // is used for both sides. A non-null result means the router answered without an HTTP
            // error.
            return Invoke(gateway, "AddPortMapping",
                "NewRemoteHost", string.Empty,
                "NewExternalPort", portText,
                "NewProtocol", protocol,
                "NewInternalPort", portText,
                "NewInternalClient", internalClient.ToString(),
                "NewEnabled", "1",
                "NewPortMappingDescription", description,
                "NewLeaseDuration", leaseDuration.ToString(CultureInfo.InvariantCulture)) != null;
        }

        private bool DeletePortMapping(string protocol, IPAddress address, int externalPort)
        {
            // Only the first router whose address matches is asked. With no match, false is
            // returned without sending any request.
            foreach (Gateway gateway in this.Gateways)
            {
                if (gateway.Address.Equals(address))
                {
                    return Invoke(gateway, "DeletePortMapping",
                        "NewRemoteHost", string.Empty,
                        "NewExternalPort", externalPort.ToString(CultureInfo.InvariantCulture),
                        "NewProtocol", protocol) != null;
                }
            }

            return false;
        }

        /// <summary>
        /// SSDP の M-SEARCH に応答したルーターの一覧を取得します。
        /// </summary>
        private List<Gateway> Gateways
        {
            get
            {
                // The search runs once, on first use. Its result is kept even when empty, so a
                // router that starts answering later is not seen by this instance.
                if (this.gateways == null)
                {
                    this.gateways = this.Search();
                }

                return this.gateways;
            }
        }

        private List<Gateway> Search()
        {
            List<Gateway> found = new List<Gateway>();
            HashSet<string> locations = new HashSet<string>();
            // MX: 1 asks devices to reply within one second, which matches SearchMilliseconds.
            // HOST echoes the search end point, including an override from the environment
            // variable.
            string request = string.Format(
                CultureInfo.InvariantCulture,
                "M-SEARCH * HTTP/1.1\r\nHOST: {0}\r\nMAN: \"ssdp:discover\"\r\nMX: 1\r\nST: {1}\r\n\r\n",
                this.searchEndPoint,
                ServiceType);
            byte[] data = Encoding.ASCII.GetBytes(request);
            DateTime end = DateTime.UtcNow.AddMilliseconds(SearchMilliseconds);

            // Port 0 lets the system choose a free local port, and replies come back to it as
            // unicast.
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                try
                {
                    client.Send(data, data.Length, this.searchEndPoint);
                    int wait;
                    // The remaining time is recomputed before each receive, so the total wait
                    // stays near SearchMilliseconds however many answers arrive.
                    while ((wait = (int)(end - DateTime.UtcNow).TotalMilliseconds) > 0)
                    {
                        client.Client.ReceiveTimeout = wait;
                        IPEndPoint from = null;
                        string answer = Encoding.ASCII.GetString(client.Receive(ref from));
                        foreach (string line in answer.Split(new[] { "\r\n" }, StringSplitOptions.None))
                        {
                            // For a line without a colon, IndexOf gives -1, so the whole trimmed
                            // line is taken. Only LOCATION lines use the value.
                            string location = line.Substring(line.IndexOf(':') + 1).Trim();
                            // 同じルーターが何度応答しても 1 つとして数えます。
                            if (line.StartsWith("LOCATION:", StringComparison.OrdinalIgnoreCase) && locations.Add(location))
                            {
                                Uri controlUrl = ReadControlUrl(new Uri(location));
                                if (controlUrl != null)
                                {
                                    // The router is recorded under the sender's address rather
                                    // than the LOCATION host. Delete calls must pass that address.
                                    found.Add(new Gateway(from.Address, controlUrl));
                                }
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                    // 時間切れ、またはネットワークに送れない時は、それまでに見つかったルーターを返します。
                }
            }

            return found;
        }

        /// <summary>
        /// デバイス記述を読んで、ポートマップを扱うサービスの制御 URL を取得します。
        /// </summary>
        private static Uri ReadControlUrl(Uri location)
        {
            XmlDocument description = new XmlDocument();
            try
            {
                using (WebClient client = new WebClient())
                {
                    description.LoadXml(client.DownloadString(location));
                }
            }
            catch (WebException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }

            Uri baseUrl = location;
            // When several URLBase elements exist, the last one wins. Without any, relative URLs
            // resolve against the description location.
            foreach (XmlElement urlBase in description.GetElementsByTagName("URLBase"))
            {
                baseUrl = new Uri(urlBase.InnerText.Trim());
            }

            foreach (XmlElement service in description.GetElementsByTagName("service"))
            {
                // Only the exact WANIPConnection:1 type matches. A device offering only another
                // service type or version gives null.
                if (service["serviceType"] != null && service["serviceType"].InnerText.Trim() == ServiceType
                    && service["controlURL"] != null)
                {
                    return new Uri(baseUrl, service["controlURL"].InnerText.Trim());
                }
            }

            return null;
        }

        /// <summary>
        /// ルーターのアクションを SOAP で呼び出します。
        /// </summary>
        /// <param name="gateway">ルーター</param>
        /// <param name="action">アクション名</param>
        /// <param name="arguments">引数の名前と値を交互に並べたもの</param>
        /// <returns>応答の引数。ルーターが拒んだ時は null。</returns>
        private static Dictionary<string, string> Invoke(Gateway gateway, string action, params string[] arguments)
        {
            StringBuilder body = new StringBuilder();
            body.Append("<?xml version=\"1.0\"?>");
            body.Append("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body>");
            body.AppendFormat(CultureInfo.InvariantCulture, "<u:{0} xmlns:u=\"{1}\">", action, ServiceType);
            // arguments holds name and value pairs, so its length must be even. An odd length
            // throws IndexOutOfRangeException at the last name.
            for (int i = 0; i < arguments.Length; i += 2)
            {
                // Only values are escaped. Names are written as given and must be valid XML
                // element names.
                body.AppendFormat(CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", arguments[i], SecurityElement.Escape(arguments[i + 1]));
            }
            body.AppendFormat(CultureInfo.InvariantCulture, "</u:{0}></s:Body></s:Envelope>", action);

            XmlDocument response = new XmlDocument();
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=\"utf-8\"";
                    client.Headers["SOAPACTION"] = "\"" + ServiceType + "#" + action + "\"";
                    response.LoadXml(client.UploadString(gateway.ControlUrl, body.ToString()));
                }
            }
            catch (WebException)
            {
                // SOAP の Fault は HTTP 500 で返ります。
                return null;
            }

            Dictionary<string, string> result = new Dictionary<string, string>();
            // Only action plus "Response" in the service namespace is read, for example
            // GetExternalIPAddressResponse. A success reply with no outputs gives an empty
            // dictionary, not null, so callers count it as success.
            foreach (XmlNode node in response.GetElementsByTagName(action + "Response", ServiceType))
            {
                foreach (XmlNode argument in node.ChildNodes)
                {
                    if (argument.NodeType == XmlNodeType.Element)
                    {
                        // LocalName drops any prefix, so keys are plain names such as
                        // NewExternalPort. A repeated name keeps its last value.
                        result[argument.LocalName] = argument.InnerText;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// M-SEARCH に応答したルーターです。
        /// </summary>
        private sealed class Gateway
        {
            public Gateway(IPAddress address, Uri controlUrl)
            {
                this.Address = address;
                this.ControlUrl = controlUrl;
            }

            public IPAddress Address { get; private set; }

            public Uri ControlUrl { get; private set; }
        }
    }
}
