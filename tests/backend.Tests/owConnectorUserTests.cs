using mikrotikNetworking.func;
using Xunit;

namespace backend.Tests;

public class owConnectorUserTests
{
    [Fact]
    public void IpAddressIsInRange_tells_inside_from_outside()
    {
        Assert.True(owConnectorUser.func.IpAddressIsInRange("10.0.0.5", "10.0.0.0/24"));
        Assert.False(owConnectorUser.func.IpAddressIsInRange("10.0.1.5", "10.0.0.0/24"));
        Assert.True(owConnectorUser.func.IpAddressIsInRange("203.0.113.9", "0.0.0.0/0"));
        Assert.True(owConnectorUser.func.IpAddressIsInRange("10.0.0.5", "10.0.0.5/32"));
        Assert.False(owConnectorUser.func.IpAddressIsInRange("10.0.0.6", "10.0.0.5/32"));
    }

    [Fact]
    public void cidrIsInRange_tells_a_range_inside_another()
    {
        // inside
        Assert.True(owConnectorUser.func.cidrIsInRange("10.0.0.200/30", "10.0.0.192/26"));
        // outside
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.1.0/24", "10.0.0.0/24"));
        // overlapping without being inside: the other half of the same length, a wider range
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.0.128/25", "10.0.0.0/25"));
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.0.0/16", "10.0.0.0/24"));
        // /0 holds every range
        Assert.True(owConnectorUser.func.cidrIsInRange("203.0.113.0/24", "0.0.0.0/0"));
        // /32
        Assert.True(owConnectorUser.func.cidrIsInRange("10.0.0.7/32", "10.0.0.7/32"));
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.0.7/32", "10.0.0.6/32"));
    }

    [Fact]
    public void ParseIPv4Addresses_finds_every_address_in_a_text()
    {
        Assert.Equal(new[] { "10.0.0.1", "192.168.1.0" },
            owConnectorUser.func.ParseIPv4Addresses("10.0.0.1, 192.168.1.0/24").Select(a => a.ToString()));
    }

    [Fact]
    public async Task routeIPFinder_gives_the_whole_space_or_the_dns_server_with_the_services_ranges()
    {
        Assert.Equal("0.0.0.0/0", await owConnectorUser.func.routeIPFinder(new mikrotikNetworking.db.owConnectorUser { hideRealIP = true }, "10.53.0.1"));
        Assert.Equal("10.53.0.1/32", await owConnectorUser.func.routeIPFinder(new mikrotikNetworking.db.owConnectorUser { discord1 = false }, "10.53.0.1"));
    }
}
