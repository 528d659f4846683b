/*
 * Exercises the client-side calls for clients, client users, their settings, client settings,
 * devices and work groups against the in-process API. API routes are mixed with direct database
 * loads to show that both see the same rows. A call that returns nothing to await is followed by
 * until, which repeats a read until its result looks arrived. Users come from signInTests.newUser.
 * Where a helper takes no key, cybetix.auth.currentUserWebApiAuthString is set before it runs.
 */
using cybetix.client.func;
using Xunit;

namespace backend.Tests;

public class clientTests : IClassFixture<apiFixture>
{
    /// <summary>
    /// Passed as the auth string on every API call in this class, and written into cybetix.auth
    /// where a call takes no key.
    /// </summary>
    private const string key = "auth";

    /// <summary>
    /// Waits for what a fire-and-forget call (async void putNew) has sent to arrive.
    /// </summary>
    public static async Task<T> until<T>(Func<Task<T>> read, Func<T, bool> arrived)
    {
        T value = await read();
        for (int i = 0; i < 50 && !arrived(value); i++)
        {
            await Task.Delay(100);
            value = await read();
        }
        return value;
    }

    [Fact]
    public async Task Clients_put_through_the_API_are_read_back_and_listed_in_the_drop_down()
    {
        // putNew is not awaited, so the read below repeats byName until a non-zero Id shows that
        // the client is stored.
        client.api.putData.putNew(new cybetix.client.db.client { name = "Beta" }, key);
        var beta = await until(() => client.api.getData.byName("Beta", key), c => c.Id != 0);
        var alpha = await client.add(new cybetix.client.db.client { name = "Alpha" });

        Assert.Equal("Alpha", (await client.api.getData.getClient(alpha.Id, key)).name);
        Assert.Equal(beta.Id, (await client.load.byNameAsync("Beta")).Id);
        Assert.Equal("Beta", (await client.load.byIdAsync(beta.Id)).name);
        Assert.Contains(await client.load.allAsync(), c => c.Id == alpha.Id);
        var items = await client.comboBoxs.all(key);
        // The drop-down starts with an empty item whose ID is "0". The items after it are expected
        // to be sorted by name.
        Assert.Equal(("0", ""), (items[0].ID, items[0].Value));
        Assert.Equal(items.Skip(1).Select(i => i.Value).OrderBy(v => v), items.Skip(1).Select(i => i.Value));
        Assert.Equal(beta.Id, items.Single(i => i.Value == "Beta").ID);
    }

    [Fact]
    public async Task Client_users_are_found_by_client_email_telegram_chat_and_password()
    {
        var user = await signInTests.newUser("users@company.example");
        var other = await clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser
        {
            email = "off@company.example", fio = "Off", clientId = user.clientId, password = "", password1 = "x", disabled = true, telegramName = 555
        }, key);
        // Sending the same user a second time is expected to return null rather than add a second
        // row.
        Assert.Null(await clientUser.api.putData.putNewAsync(other, key));

        // The disabled user counts in byClientId but is left out of every Enabled variant below,
        // while getAll still lists it.
        Assert.Equal(2, (await clientUser.api.getData.byClientId(user.clientId, key)).Count);
        Assert.Equal(user.Id, Assert.Single(await clientUser.api.getData.byClientIdEnabled(user.clientId, key)).Id);
        Assert.DoesNotContain(await clientUser.api.getData.getAllEnabled(key), u => u.Id == other.Id);
        Assert.Contains(await clientUser.api.getData.getAll(key), u => u.Id == other.Id);
        Assert.Equal(other.Id, (await clientUser.api.getData.byTelegramChatId(555, key)).Id);
        Assert.Equal(user.Id, (await clientUser.api.getData.byEmail("users@company.example", key)).Id);
        Assert.Equal(user.Id, (await clientUser.api.getData.byEncryptedPasswordAndEmail("users@company.example", user.password1, key)).Id);
        Assert.Equal(user.Id, (await clientUser.load.clientUserByEncryptedPasswordAndEmailAsync("users@company.example", user.password1)).Id);
        other.fio = "Renamed";
        await clientUser.api.putData.putModifyAsync(other, key);
        Assert.Equal("Renamed", (await clientUser.api.getData.getClientUser(other.Id, key)).fio);
        // After the delete goes through the API, the direct database load gives null for that id.
        await clientUser.api.delete.init(other.Id, key);
        Assert.Null(await clientUser.load.byIdAsync(other.Id));
    }

    [Fact]
    public async Task User_settings_get_an_auth_string_a_telegram_code_and_a_domain_name()
    {
        var user = await signInTests.newUser("settings@company.example");
        var second = await signInTests.newUser("settings2@company.example");

        // defaultInit goes through the API with the key, while defaultInitAPI takes none. Both
        // must give a 32-character alphanumeric authStr that finds its user.
        await clientUserSetting.func.defaultInit(user.Id, "", "", key);
        await clientUserSetting.func.defaultInitAPI(second.Id, "", "");
        var settings = await clientUserSetting.api.getData.byId(user.Id, key);
        var settings2 = await clientUserSetting.load.byIdAsync(second.Id);

        Assert.Matches("^[0-9A-Za-z]{32}$", settings.authStr);
        Assert.Matches("^[0-9A-Za-z]{32}$", settings2.authStr);
        Assert.Equal(user.Id, (await clientUser.api.getData.forAuth(settings.authStr)).Id);
        Assert.Equal(second.Id, (await clientUserSetting.load.byAuthStrAsync(settings2.authStr)).Id);
        // Returns the settings with a six-letter upper-case code, which both the API lookup and
        // the database lookup resolve to the same user.
        var coded = await clientUserSetting.func.sendTGAuthCode(settings);
        Assert.Matches("^[A-Z]{6}$", coded.telegramAuthCode);
        Assert.Equal(user.Id, (await clientUserSetting.api.getData.byTGMode(coded.telegramAuthCode)).Id);
        Assert.Equal(user.Id, (await clientUserSetting.load.bytgCode(coded.telegramAuthCode)).Id);
        Assert.Contains(await clientUserSetting.api.getData.all(key), s => s.Id == second.Id);
        // Given surname "Иванов" and given name "Пётр", the result is "p.ivanov": the given name's
        // first letter, a dot, then the surname, both in Latin lower case.
        Assert.Equal("p.ivanov", clientUserSetting.func.getDomainName("Иванов", "Пётр"));
    }

    [Fact]
    public async Task Client_settings_are_stored_changed_and_make_a_domain_user()
    {
        var c = await client.add(new cybetix.client.db.client { name = "Settings client" });

        await clientSetting.func.init(c.Id, "corp.example", "dc1", "admin", "pw", key);
        var stored = await clientSetting.api.getData.byId(c.Id, key);
        stored.adDomainSrv = "dc2";
        await clientSetting.api.putData.putModify(stored, key);
        stored = await clientSetting.load.byIdAsync(c.Id);
        // allData takes no key, so the key in cybetix.auth is set before it runs.
        cybetix.auth.currentUserWebApiAuthString = key;
        var items = await clientSetting.comboBoxs.allData(new List<cybetix.client.db.clientSetting> { stored });
        // The account is read back from PrincipalContext.savedUsers below. Its name, surname and
        // password are taken from the arguments, and it is expected to be enabled.
        clientSetting.func.createDomainUser("admin", "pw", "corp.example", "p.ivanov@corp.example", "OU=Users", "p.ivanov", "Secret1", "Иванов", "Пётр");

        Assert.Equal("dc2", stored.adDomainSrv);
        // The client-settings picker starts with an empty item, then has one item per settings
        // row, named after its client.
        Assert.Equal(new[] { "", "Settings client" }, items.Select(i => i.Value));
        var created = System.DirectoryServices.AccountManagement.PrincipalContext.savedUsers.Single(u => u.SamAccountName == "p.ivanov");
        Assert.Equal(("Пётр", "Иванов", "Secret1", true), (created.Name, created.Surname, created.Password, created.Enabled.Value));
    }

    [Fact]
    public async Task This_machine_is_registered_as_a_device_with_its_IPv4_addresses()
    {
        var user = await signInTests.newUser("device@company.example");

        var device = await clientUserDevice.func.initNew(user.Id, 5900, key);
        // A second initNew for the same user on this machine returns the same device and keeps the
        // first vncPort, 5900.
        var again = await clientUserDevice.func.initNew(user.Id, 5901, key);
        var updated = await clientUserDevice.func.update(user.Id, key);

        Assert.Equal(device.Id, again.Id);
        Assert.Equal(device.Id, updated.Id);
        // The device row is keyed by this machine's SimpleUid.
        Assert.Equal(cybetix.tools.pcguid.init.SimpleUid, (await clientUserDevice.api.getData.byId(device.Id, key)).GUID);
        Assert.Equal(5900, (await clientUserDevice.load.byIdAsync(device.Id)).vncPort);
        var ips = await clientUserDeviceIP.api.getData.byDevice(device.Id, key);
        Assert.NotEmpty(ips);
        // Each stored IP of the device appears once, and the per-user lookup finds the same number
        // of rows.
        Assert.Equal(ips.Count, ips.Select(i => i.ip).Distinct().Count());
        Assert.Equal(ips.Count, (await clientUserDeviceIP.api.getData.byClientUser(user.Id, key)).Count);
    }

    [Fact]
    public async Task Work_groups_are_made_once_and_listed_for_their_members()
    {
        var user = await signInTests.newUser("groups@company.example");

        // initNew is synchronous and returns the existing group for the same client and name, so
        // "Accounting" is made only once.
        var group = workGroup.func.initNew(user.clientId, "Accounting");
        var same = workGroup.func.initNew(user.clientId, "Accounting");
        var other = await workGroup.api.putData.putNewAsync(new cybetix.client.db.workGroup { name = "Ops", clientId = user.clientId }, key);
        await workGroupTeam.api.putData.putNewAsync(new cybetix.client.db.workGroupTeam { clientUserId = user.Id, workGroupId = other.Id }, key);
        // With one team added through the API and one through initNew, the user belongs to two
        // groups.
        workGroupTeam.func.initNew(user.Id, group.Id, true);

        Assert.Equal(group.Id, same.Id);
        Assert.Equal(2, (await workGroup.api.getData.allByClientId(user.clientId, key)).Count);
        Assert.Equal(2, (await workGroupTeam.api.getData.byUserId(user.Id, key)).Count);
        // The picker built from a user starts with an empty item and lists that client's groups by
        // name.
        Assert.Equal(new[] { "", "Accounting", "Ops" }, workGroup.comboBoxs.all(user).Select(i => i.Value));
        Assert.Contains("Ops", (await workGroup.comboBoxs.all(key)).Select(i => i.Value));
        await workGroup.api.delete.init(other.Id, key);
        Assert.Null(await workGroup.load.byIdAsync(other.Id));
    }
}
