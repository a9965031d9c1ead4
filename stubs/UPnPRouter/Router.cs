// Stand-in for a UPnP router (an InternetGatewayDevice), a device that is not rebuilt here.
// On 127.0.0.1 it answers an SSDP M-SEARCH at the UDP port it is given, serves its device
// description over HTTP, and handles the WANIPConnection actions GetExternalIPAddress,
// GetGenericPortMappingEntry, AddPortMapping and DeletePortMapping over SOAP, keeping the
// mappings in memory. Its WAN address is only shown, never contacted.
//
//   mono UPnPRouter.exe <ssdp port> <wan address>
//
// Tests use it in-process: new Router(wanAddress).Start(0), then SearchPort.
namespace UPnPRouterStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Xml;

    public sealed class Router
    {
        private const string ServiceType = "urn:schemas-upnp-org:service:WANIPConnection:1";

        private readonly IPAddress wanAddress;
        private readonly List<Dictionary<string, string>> mappings = new List<Dictionary<string, string>>();
        private UdpClient ssdp;
        private HttpListener http;
        private int httpPort;

        public Router(IPAddress wanAddress)
        {
            this.wanAddress = wanAddress;
        }

        /// <summary>The UDP port that answers M-SEARCH.</summary>
        public int SearchPort
        {
            get { return ((IPEndPoint)ssdp.Client.LocalEndPoint).Port; }
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: UPnPRouter.exe <ssdp port> <wan address>");
                Environment.Exit(2);
            }
            var router = new Router(IPAddress.Parse(args[1]));
            router.Start(int.Parse(args[0]));
            Console.WriteLine("UPnP router stand-in: M-SEARCH on 127.0.0.1:{0}, WAN address {1}", router.SearchPort, args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int searchPort)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            httpPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            ssdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, searchPort));
            new Thread(AnswerSearches) { IsBackground = true }.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            ssdp.Close();
            http.Close();
        }

        private void AnswerSearches()
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = null;
                    string request = Encoding.ASCII.GetString(ssdp.Receive(ref from));
                    // One answer naming only the WANIPConnection service goes out even for
                    // ssdp:all. A real gateway answers ssdp:all with one response for each of its
                    // devices and services.
                    if (request.StartsWith("M-SEARCH", StringComparison.Ordinal)
                        && (request.Contains(ServiceType) || request.Contains("ssdp:all")))
                    {
                        byte[] answer = Encoding.ASCII.GetBytes(
                            "HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=120\r\nEXT:\r\n" +
                            "LOCATION: http://127.0.0.1:" + httpPort + "/description.xml\r\n" +
                            "SERVER: UPnP router stand-in\r\nST: " + ServiceType + "\r\n" +
                            "USN: uuid:router-stand-in::" + ServiceType + "\r\n\r\n");
                        ssdp.Send(answer, answer.Length, from);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }

        private void ServeHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = http.GetContext();
                    int status = 200;
                    string body;
                    if (context.Request.HttpMethod == "GET")
                    {
                        body = Description;
                    }
                    else
                    {
                        string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                        body = Control(request, ref status);
                    }
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "text/xml; charset=\"utf-8\"";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (HttpListenerException)
            {
            }
        }

        private const string Description =
            "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\">" +
            "<specVersion><major>1</major><minor>0</minor></specVersion><device>" +
            "<deviceType>urn:schemas-upnp-org:device:InternetGatewayDevice:1</deviceType><friendlyName>Router stand-in</friendlyName>" +
            "<deviceList><device><deviceType>urn:schemas-upnp-org:device:WANDevice:1</deviceType>" +
            "<deviceList><device><deviceType>urn:schemas-upnp-org:device:WANConnectionDevice:1</deviceType>" +
            "<serviceList><service><serviceType>" + ServiceType + "</serviceType>" +
            "<serviceId>urn:upnp-org:serviceId:WANIPConn1</serviceId><controlURL>/control</controlURL>" +
            "<eventSubURL>/event</eventSubURL><SCPDURL>/scpd.xml</SCPDURL></service></serviceList>" +
            "</device></deviceList></device></deviceList></device></root>";

        /// <summary>Runs one SOAP action; a refused one sets status 500 and answers a UPnP error.</summary>
        private string Control(string request, ref int status)
        {
            var document = new XmlDocument();
            document.LoadXml(request);
            XmlElement action = document.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                .Cast<XmlElement>().Single().ChildNodes.OfType<XmlElement>().Single();
            var args = action.ChildNodes.OfType<XmlElement>().ToDictionary(e => e.LocalName, e => e.InnerText);
            var result = new Dictionary<string, string>();
            lock (mappings)
            {
                Dictionary<string, string> found = null;
                if (args.ContainsKey("NewExternalPort"))
                {
                    found = mappings.FirstOrDefault(m => m["NewRemoteHost"] == args["NewRemoteHost"]
                        && m["NewExternalPort"] == args["NewExternalPort"] && m["NewProtocol"] == args["NewProtocol"]);
                }
                switch (action.LocalName)
                {
                    case "GetExternalIPAddress":
                        result["NewExternalIPAddress"] = wanAddress.ToString();
                        break;
                    case "GetGenericPortMappingEntry":
                        int index = int.Parse(args["NewPortMappingIndex"]);
                        if (index >= mappings.Count)
                        {
                            return Fault(713, "SpecifiedArrayIndexInvalid", ref status);
                        }
                        result = mappings[index];
                        break;
                    case "AddPortMapping":
                        if (found != null && found["NewInternalClient"] != args["NewInternalClient"])
                        {
                            return Fault(718, "ConflictInMappingEntry", ref status);
                        }
                        mappings.Remove(found);
                        // NewLeaseDuration is stored only as text, and nothing removes a mapping
                        // later, unlike a gateway, where a nonzero lease runs out.
                        mappings.Add(args);
                        break;
                    case "DeletePortMapping":
                        if (found == null)
                        {
                            return Fault(714, "NoSuchEntryInArray", ref status);
                        }
                        mappings.Remove(found);
                        break;
                    default:
                        return Fault(401, "Invalid Action", ref status);
                }
            }
            var response = new StringBuilder();
            response.AppendFormat("<u:{0}Response xmlns:u=\"{1}\">", action.LocalName, ServiceType);
            foreach (var pair in result)
            {
                response.AppendFormat("<{0}>{1}</{0}>", pair.Key, SecurityElement.Escape(pair.Value));
            }
            response.AppendFormat("</u:{0}Response>", action.LocalName);
            return Envelope(response.ToString());
        }

        private static string Fault(int code, string description, ref int status)
        {
            status = 500;
            return Envelope(
                "<s:Fault><faultcode>s:Client</faultcode><faultstring>UPnPError</faultstring><detail>" +
                "<UPnPError xmlns=\"urn:schemas-upnp-org:control-1-0\"><errorCode>" + code + "</errorCode>" +
                "<errorDescription>" + description + "</errorDescription></UPnPError></detail></s:Fault>");
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\"?><s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body>" + body + "</s:Body></s:Envelope>";
        }
    }
}
