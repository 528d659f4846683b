/*
 * Checks the pass calls against the in-process REST back end that apiFixture starts for the class.
 * A pass is written through the API and read back through both the API and the database, and
 * another is changed through the modify route. A sign-in to a program without a licence is
 * refused.
 */
using passSystemLib.func;
using Xunit;

namespace backend.Tests;

public class backendApiTests : IClassFixture<apiFixture>
{
    /// <summary>
    /// Each call stores a new object and pass type, so no two passes share them. Only the returned
    /// pass is left unsaved, with contragent taken from the argument.
    /// </summary>
    private static async Task<passSystemLib.db.pass> newPass(string contragent)
    {
        var site = await object_.add.initAsync(new passSystemLib.db.@object { name = "Gate", clientId = 3 });
        var type = await passType.add.initAsync(new passSystemLib.db.passType { name = "Truck", clientId = 3 });
        return new passSystemLib.db.pass
        {
            forFIO = "Ivanov", auto = "A123BC", autoMark = "Volvo", document = "N-1", contragent = contragent,
            forTime = "10:00", onDate = new DateTime(2024, 5, 1), objectId = site.Id, passTypeId = type.Id
        };
    }

    [Fact]
    public async Task A_pass_put_through_the_API_is_read_back_through_the_API_and_the_database()
    {
        var sent = await newPass("Roga i kopyta");

        var put = await pass.api.putData.putNewAsync(sent, "auth");

        Assert.NotEqual(0, put.Id);
        var byObject = await pass.api.getData.byObject(sent.objectId, "auth");
        // Single holds because newPass made a new object, so this pass is the only one belonging
        // to it.
        Assert.Equal(put.Id, Assert.Single(byObject).Id);
        Assert.Equal("Roga i kopyta", (await pass.api.getData.byId(put.Id, "auth")).contragent);
        Assert.Equal("Roga i kopyta", (await pass.load.byIdAsync(put.Id)).contragent);
        // An unknown id is expected to come back as an empty pass with Id 0 rather than as null.
        Assert.Equal(0, (await pass.api.getData.byId(put.Id + 1000, "auth")).Id);
    }

    [Fact]
    public async Task A_pass_changed_through_the_API_modify_route_is_changed_in_the_database()
    {
        var stored = await pass.add.initAsync(await newPass("Old name"));
        stored.contragent = "New name";

        var answer = await pass.api.putData.putModifyAsync(stored, "auth");

        Assert.Equal(stored.Id, answer.Id);
        Assert.Equal("New name", (await pass.load.byIdAsync(stored.Id)).contragent);
    }

    [Fact]
    public async Task Sign_in_to_a_program_the_client_has_no_licence_for_is_refused()
    {
        string email = "nolicence@company.example";
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "No licence" });
        // password1 holds what pswdGet makes of the password and email, so start can get past the
        // credentials and fail only on the licence.
        await cybetix.client.func.clientUser.add.initAsync(new cybetix.client.db.clientUser
        {
            email = email, fio = "Petrov", clientId = client.Id, password = "", password1 = cybetix.auth.pswdGet("secret", email)
        });

        await cybetix.auth.start(email, "secret", 5, 1, false, false);

        Assert.False(cybetix.auth.verified);
        Assert.Equal("Лицензия на данную программу не выдана для вашей организации.", cybetix.auth.verifiedReason);
    }
}
