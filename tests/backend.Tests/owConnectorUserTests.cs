/*
 * Checks the IPv4 helpers of owConnectorUser.func: matching addresses and CIDR ranges, pulling
 * addresses out of text, building a user's route string and filtering ranges into a stored list.
 * The stored helper puts route entries through the API with the docker bot key, so the route
 * functions have lists to read.
 */
using System.Reflection;
using mikrotikNetworking.func;
using Xunit;

namespace backend.Tests;

public class owConnectorUserTests : IClassFixture<apiFixture>
{
    static async Task stored(string list, params string[] values)
    {
        foreach (string value in values)
            await ipToRoute.api.putData.putNewAsync(new mikrotikNetworking.db.ipToRoute { list = list, value = value, dtAdded = DateTime.Now }, pLib.globalConst.apiKeyForDockerBot);
    }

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
        // A /16 is wider than the /24 it is tested against, so it cannot lie inside it.
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.0.0/16", "10.0.0.0/24"));
        // /0 holds every range
        Assert.True(owConnectorUser.func.cidrIsInRange("203.0.113.0/24", "0.0.0.0/0"));
        // /32
        Assert.True(owConnectorUser.func.cidrIsInRange("10.0.0.7/32", "10.0.0.7/32"));
        // Two /32 ranges hold one address each, so they match only when the addresses are equal.
        Assert.False(owConnectorUser.func.cidrIsInRange("10.0.0.7/32", "10.0.0.6/32"));
    }

    [Fact]
    public void ParseIPv4Addresses_finds_every_address_in_a_text()
    {
        // The /24 suffix is dropped; only the addresses themselves come back.
        Assert.Equal(new[] { "10.0.0.1", "192.168.1.0" },
            owConnectorUser.func.ParseIPv4Addresses("10.0.0.1, 192.168.1.0/24").Select(a => a.ToString()));
    }

    [Fact]
    public async Task routeIPFinder_gives_the_whole_space_or_the_dns_server_with_the_services_ranges()
    {
        // hideRealIP routes the whole address space; with discord1 false and nothing else set,
        // only the DNS server's /32 is routed.
        Assert.Equal("0.0.0.0/0", await owConnectorUser.func.routeIPFinder(new mikrotikNetworking.db.owConnectorUser { hideRealIP = true }, "10.53.0.1"));
        Assert.Equal("10.53.0.1/32", await owConnectorUser.func.routeIPFinder(new mikrotikNetworking.db.owConnectorUser { discord1 = false }, "10.53.0.1"));

        await stored("CloudFlare", "10.1.0.0/16", "10.1.2.0/24", "10.2.0.5/32", "10.1.3.4");
        await stored("Meta", "10.3.0.0/16");
        Assert.Equal("10.53.0.1/32, 10.2.0.5, 10.1.0.0/16", await owConnectorUser.func.routeIPFinder(
            new mikrotikNetworking.db.owConnectorUser { discord1 = false, youtube2 = true }, "10.53.0.1"));
    }

    [Fact]
    public async Task ipFilter_writes_to_its_list_what_no_range_of_that_list_holds()
    {
        await stored("filterOther", "10.6.0.0/16");
        await stored("filterTo", "10.5.0.1");
        // ipFilter's one caller, routeIPFinder2, fills a fixed list, so the test calls it directly.
        await (Task)typeof(owConnectorUser.func).GetMethod("ipFilter", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, ["10.4.0.0/16, 10.4.1.0/24, 10.4.1.9, 10.5.0.1", "filterTo"]);
        Assert.Equal(new[] { "10.4.0.0/16", "10.5.0.1" },
            (await ipToRoute.api.getData.byList("filterTo", pLib.globalConst.apiKeyForDockerBot)).Select(i => i.value).Order());
    }
}
