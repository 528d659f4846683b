/*
 * Tests sign-in through auth. newUser creates a client with one user whose password field comes
 * from auth.pswdGet, and program2 makes sure a program with Id 2 exists before start is called for
 * it. auth keeps its result in members read through the type (verified, verifiedReason,
 * clientUser, client, the auth string), so each test reads them right after its own call. This
 * works because settings turns off parallel test runs for the assembly.
 */
using cybetix;
using cybetix.client.func;
using Xunit;

namespace backend.Tests;

public class signInTests : IClassFixture<apiFixture>
{
    /// <summary>
    /// A client with one user whose password is "secret", made by the library's own calls.
    /// </summary>
    public static async Task<cybetix.client.db.clientUser> newUser(string email, bool disabled = false)
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Client of " + email });
        // password stays empty, and password1 holds what pswdGet makes of "secret" and the email.
        return await clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser
        {
            email = email, fio = "Иванов Пётр", clientId = client.Id, password = "", password1 = auth.pswdGet("secret", email), disabled = disabled
        }, pLib.globalConst.apiKeyForDockerBot);
    }

    private static async Task program2()
    {
        // The pattern "?.Id is null or 0" treats both a missing record and one with Id 0 as
        // absent, so program 2 is added only when needed.
        if ((await cybetix.programs.func.programm.api.getData.byId(2, "auth"))?.Id is null or 0)
            await cybetix.programs.func.programm.Add(new cybetix.programs.db.programm { Id = 2, name = "Program 2", folder = "p2", process = "p2" });
    }

    [Fact]
    public async Task start_signs_a_user_in_to_program_2_and_logs_the_use()
    {
        var user = await newUser("start@company.example");
        await program2();

        // The arguments 2 and 7 show up below as the licence's program and the logged use's
        // version.
        await auth.start("start@company.example", "secret", 2, 7, false, false);

        Assert.True(auth.verified);
        Assert.Equal("Ok", auth.verifiedReason);
        Assert.Equal(user.Id, auth.clientUser.Id);
        Assert.Equal(user.clientId, auth.client.Id);
        Assert.Equal(auth.currentUserWebApiAuthString, auth.clientUserSettings.authStr);
        // The auth string is 32 characters long, and authForApi must map it back to the same user.
        Assert.Equal(32, auth.currentUserWebApiAuthString.Length);
        // start is expected to have created the licence for program 2 and this client, and the
        // logged use points at it.
        var licence = await cybetix.programs.func.programmToClient.load.byProgrammIdAndClientIdAsync(2, user.clientId);
        var use = Assert.Single(await cybetix.programs.func.clientUserProgrammUse.api.getData.byClientUserId(user.Id, "auth"));
        Assert.Equal(licence.Id, use.programmToClientId);
        Assert.Equal(7, use.version);
        Assert.Equal(user.Id, (await auth.authForApi(auth.currentUserWebApiAuthString)).Id);
    }

    [Fact]
    public async Task start_refuses_a_wrong_password_and_a_disabled_user()
    {
        await newUser("wrong@company.example");
        await newUser("disabled@company.example", disabled: true);

        await auth.start("wrong@company.example", "not secret", 2, 1, false, false);
        Assert.False(auth.verified);
        Assert.Equal("Введён недействительный логин или пароль.", auth.verifiedReason);

        await auth.start("disabled@company.example", "secret", 2, 1, false, false);
        Assert.False(auth.verified);
        Assert.Equal("Ваша учётная запись заблокированна.", auth.verifiedReason);
    }

    [Fact]
    public async Task startMain_and_startMainAPI_answer_the_same_auth_string_for_the_right_password_only()
    {
        await newUser("main@company.example");

        string overApi = await auth.startMain("main@company.example", "secret", false);
        string overDatabase = await auth.startMainAPI("main@company.example", "secret", false);
        // With the flag true, the caller passes modifySTR of pswdGet's value instead of the plain
        // password, and the result must be the same auth string.
        string secure = await auth.startMain("main@company.example", cybetix.tools.transformation.modifySTR(auth.pswdGet("secret", "main@company.example")), true);

        Assert.Equal(32, overApi.Length);
        Assert.Equal(overApi, overDatabase);
        Assert.Equal(overApi, secure);
        // A wrong password or an unknown email gives an empty string rather than an exception.
        Assert.Equal("", await auth.startMain("main@company.example", "wrong", false));
        Assert.Equal("", await auth.startMainAPI("nobody@company.example", "secret", false));
    }
}
