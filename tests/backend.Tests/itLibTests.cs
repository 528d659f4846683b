using itLib.func;
using Xunit;

namespace backend.Tests;

/// <summary>
/// Part 004 (itLib, itInvent, itInventWH, cybetix.clientUser): one test per job of its public calls.
/// </summary>
public class itLibTests
{
    [Fact]
    public void block_lists_add_a_stamped_row_once_per_host_then_modify_and_delete_it()
    {
        blockAddressBook.func.initNew("127.0.0.9");
        blockAddressBook.func.initNew("127.0.0.9");
        blockDomain.func.initNew("blocked.example");
        blockDomain.func.initNew("blocked.example");

        Assert.Equal(1, blockAddressBook.load.all("127.0.0.9"));
        Assert.Equal(1, blockDomain.load.all("blocked.example"));

        var row = new itLib.model().blockDomains.Single(b => b.address == "blocked.example");
        Assert.True(row.timeStamp > DateTime.Now.AddMinutes(-1));
        row.address = "other.example";
        Assert.True(blockDomain.modify.init(row));
        Assert.True(blockDomain.exists.byHost("other.example"));
        blockDomain.del.init(blockDomain.load.byId(row.Id));
        Assert.False(blockDomain.exists.byId(row.Id));
    }
}
