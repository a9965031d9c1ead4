/*
 * Tests TcpTable.Current, a snapshot of the system's TCP connections. A loopback listener's port
 * shows up as a listening row, a port closed before the snapshot counts as free, and adding a
 * value that is not a TcpRow through IList throws an ArgumentException naming both types.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Chocoat.Utility;
using Xunit;

namespace Chocoat.Tests
{
    public class TcpTableTests
    {
        [Fact]
        public void ListeningPortShowsUpInTheCurrentTable()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                TcpTable table = TcpTable.Current;

                TcpRow row = null;
                // The listener's port is unique to it, so any row with that local port is the
                // listener's.
                for (int i = 0; i < table.Count; i++)
                {
                    if (table[i].LocalPort == port)
                    {
                        row = table[i];
                    }
                }
                Assert.NotNull(row);
                Assert.Equal(IPAddress.Loopback, row.LocalAddress);
                Assert.Equal(TcpState.Listen, row.State);
                Assert.True(table.AlreadyPortUse(port));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void PortNobodyUsesIsFree()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A port the system just handed out and that is closed again before the snapshot is
            // taken.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.False(TcpTable.Current.AlreadyPortUse(port));
        }

        [Fact]
        public void AddingSomethingElseThanATcpRowThrowsTheResourceMessage()
        {
            // Typed as the non-generic IList, so Add accepts any object and the type check falls
            // to TcpTable.
            IList table = TcpTable.Current;

            var e = Assert.Throws<ArgumentException>(() => table.Add("row"));
            Assert.Equal("value", e.ParamName);
            Assert.Contains(typeof(TcpRow).ToString(), e.Message);
            Assert.Contains(typeof(string).ToString(), e.Message);
        }
    }
}
