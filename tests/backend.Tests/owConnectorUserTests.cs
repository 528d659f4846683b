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
    }
}
