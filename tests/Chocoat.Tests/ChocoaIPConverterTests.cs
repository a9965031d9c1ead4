/*
 * Checks that ChocoaIPConverter turns an IPv4 address into a signed int and back, and gives 0 for
 * an address that is not IPv4.
 */
using System;
using System.Net;
using Chocoat.Utility;
using Xunit;

namespace Chocoat.Tests
{
    public class ChocoaIPConverterTests
    {
        [Fact]
        public void AddressAbove127RoundTripsThroughANegativeInt()
        {
            int value = ChocoaIPConverter.ToInt32(IPAddress.Parse("192.168.1.2"));

            Assert.Equal(-1062731518, value);
            Assert.Equal(IPAddress.Parse("192.168.1.2"), ChocoaIPConverter.ToIPAddress(value));
        }

        [Fact]
        public void AddressThatIsNotIPv4GivesZero()
        {
            Assert.Equal(0, ChocoaIPConverter.ToInt32(IPAddress.IPv6Loopback));
        }
    }
}
