/*
 * Tests the UPnP helper against an in-process Router. xUnit builds a new test instance for each
 * test, so each test gets its own Router, started in the constructor and stopped in Dispose. The
 * variable named by UPnP.SearchEndPointVariable is set to that Router's search endpoint. The tests
 * add, list and delete TCP and UDP mappings and read the WAN address. They also check what is
 * returned when no gateway answers or when a delete does not match.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using Chocoat.Utility;
using UPnPRouterStandIn;
using Xunit;

namespace Chocoat.Tests
{
    public class UPnPTests : IDisposable
    {
        private readonly Router router = new Router(IPAddress.Parse("203.0.113.7"));

        public UPnPTests()
        {
            router.Start(0);
            // SearchPort is read only after Start, so the variable holds the port of the started
            // router.
            Environment.SetEnvironmentVariable(UPnP.SearchEndPointVariable, "127.0.0.1:" + router.SearchPort);
        }

        public void Dispose()
        {
            router.Stop();
        }

        [Fact]
        public void AddsReadsAndDeletesMappings()
        {
            Assert.True(new UPnP().AddTcpPortMapping(6660, 3600, "Chocoat Open"));
            // A lease of 0 is accepted. This UDP mapping shows up below as row 1.
            Assert.True(new UPnP().AddUdpPortMapping(6661, 0, "DCC"));

            DataTable table = new UPnP().GetPortMapping();
            Assert.Equal(2, table.Rows.Count);
            // Rows come back in the order the mappings were added, with Index counting from 0.
            DataRow tcp = table.Rows[0];
            Assert.Equal("127.0.0.1", tcp["RemoteAddress"]);
            Assert.Equal(0, tcp["Index"]);
            Assert.Equal(6660, tcp["NewExternalPort"]);
            Assert.Equal("TCP", tcp["NewProtocol"]);
            Assert.Equal(6660, tcp["NewInternalPort"]);
            Assert.Equal("127.0.0.1", tcp["NewInternalClient"]);
            // NewEnabled is compared as the string "1", while the ports, Index and lease are ints.
            Assert.Equal("1", tcp["NewEnabled"]);
            Assert.Equal("Chocoat Open", tcp["NewPortMappingDescription"]);
            Assert.Equal(3600, tcp["NewLeaseDuration"]);
            Assert.Equal("UDP", table.Rows[1]["NewProtocol"]);
            Assert.Equal(1, table.Rows[1]["Index"]);

            Assert.True(new UPnP().DeleteTcpPortMapping(IPAddress.Loopback, 6660));

            table = new UPnP().GetPortMapping();
            Assert.Equal(6661, Assert.Single(table.Rows.Cast<DataRow>())["NewExternalPort"]);
        }

        [Fact]
        public void ReadsTheWanAddress()
        {
            Assert.Equal(IPAddress.Parse("203.0.113.7"), new UPnP().GetWanAddress());
        }

        [Fact]
        public void NoGatewayAnsweringGivesAnyAndAnEmptyTable()
        {
            // Stopping the router first leaves nothing to answer the search.
            router.Stop();

            var upnp = new UPnP();
            Assert.Equal(IPAddress.Any, upnp.GetWanAddress());
            DataTable table = upnp.GetPortMapping();
            Assert.Empty(table.Rows);
            // The empty table still keeps typed columns.
            Assert.Equal(typeof(int), table.Columns["NewExternalPort"].DataType);
            Assert.False(upnp.AddTcpPortMapping(6660, 0, "Chocoat Open"));
        }

        [Fact]
        public void DeletingWhatIsNotThereFails()
        {
            Assert.True(new UPnP().AddTcpPortMapping(6660, 0, "Chocoat Open"));

            // Each delete differs from the stored mapping in only one of protocol, port or client
            // address, and each fails.
            Assert.False(new UPnP().DeleteUdpPortMapping(IPAddress.Loopback, 6660));
            Assert.False(new UPnP().DeleteTcpPortMapping(IPAddress.Loopback, 6661));
            Assert.False(new UPnP().DeleteTcpPortMapping(IPAddress.Parse("127.0.0.2"), 6660));
            Assert.Single(new UPnP().GetPortMapping().Rows.Cast<DataRow>());
        }
    }
}
