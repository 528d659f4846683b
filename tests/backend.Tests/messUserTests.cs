/*
 * Takes chat accounts through both direct database calls and the api wrappers. It checks lookups
 * by login, the not-registered and GAL filters, take, modify and delete.
 */
using cybetix.prosody.func;
using Xunit;

namespace backend.Tests;

public class messUserTests : IClassFixture<apiFixture>
{
    [Fact]
    public async Task A_chat_account_goes_through_the_API_and_the_database()
    {
        // The first account is added directly with its registration and GAL flags at their
        // defaults, so the filters below list it and not the second account.
        var ann = await messUser.add.initAsync(new cybetix.prosody.db.messUser { name = "Ann", login = "ann", sWord = "s1", dtAdded = DateTime.Now });
        var ben = await messUser.api.putData.putNewAsync(new cybetix.prosody.db.messUser
        {
            name = "Ben", login = "ben", sWord = "s2", dtAdded = DateTime.Now, registered = true, gal = false
        }, "auth");

        Assert.Equal(ann.Id, (await messUser.api.getData.byLogin("ann", "auth")).Id);
        Assert.Equal(new[] { ann.Id }, (await messUser.api.getData.allNotRegistered("auth")).Select(u => u.Id));
        Assert.Equal(new[] { ann.Id }, (await messUser.api.getData.allInGAL("auth")).Select(u => u.Id));
        // take(1) returns the second, later-added account.
        Assert.Equal(new[] { ben.Id }, (await messUser.api.getData.take(1, "auth")).Select(u => u.Id));
        ben.name = "Ben B";
        await messUser.api.putData.putModifyAsync(ben, "auth");
        Assert.Equal("Ben B", (await messUser.api.getData.byId(ben.Id, "auth")).name);
        await messUser.api.delete.init(ben.Id, "auth");
        // After the API delete, only the first account is left in all.
        Assert.Equal(new[] { ann.Id }, (await messUser.api.getData.all("auth")).Select(u => u.Id));
    }
}
