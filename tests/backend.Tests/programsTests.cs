/*
 * Tests the programs library: programs, per-client licences (programmToClient), usage logs, builds
 * and file-server routes. Each is written through the keyed API wrappers or the direct database
 * helpers and read back through the other path. newProgramm gives each test its own program name,
 * so per-program counts stay independent of the other tests that share apiFixture. The last test
 * reads a settings file from a folder under BACKEND_DB directly.
 */
using cybetix.programs.func;
using Xunit;

namespace backend.Tests;

public class programsTests : IClassFixture<apiFixture>
{
    private const string key = "auth";

    /// <summary>
    /// Creates a program straight in the database with folder equal to its name and process set to
    /// the name plus ".exe"; for example "Built" gives folder "Built" and process "Built.exe". The
    /// returned entity carries the Id that later licence and build records point at.
    /// </summary>
    private static async Task<cybetix.programs.db.programm> newProgramm(string name)
    {
        return await programm.add.initNew(new cybetix.programs.db.programm { name = name, folder = name, process = name + ".exe" });
    }

    [Fact]
    public async Task Programs_go_through_the_API_and_the_database_and_fill_the_drop_down()
    {
        // The result of putNew is not used, so the record is looked up again by name to get its
        // Id.
        await programm.api.putData.putNew(new cybetix.programs.db.programm { name = "Zeta", folder = "zeta", process = "zeta.exe" }, key);
        var zeta = await programm.api.getData.byName("Zeta", key);
        await programm.Add(new cybetix.programs.db.programm { name = "Alpha", folder = "alpha", process = "alpha.exe" });
        var alpha = await programm.load.byNameAsync("Alpha");

        Assert.Equal("Zeta", (await programm.api.getData.byId(zeta.Id, key)).name);
        // An Id of -1 is expected to give null, not an exception.
        Assert.Null(await programm.api.getData.byId(-1, key));
        // byName is called here without a key and must still find the same record.
        Assert.Equal(zeta.Id, (await programm.api.getData.byName("Zeta")).Id);
        Assert.Equal("alpha", (await programm.load.byIdAsync(alpha.Id)).folder);
        // Counts only this test's two records, because the full list also holds programs from
        // other tests.
        Assert.Equal(2, (await programm.api.getData.all(key)).Count(p => p.Id == alpha.Id || p.Id == zeta.Id));
        alpha.folder = "alpha2";
        await programm.api.putData.putModifyAsync(alpha, key);
        Assert.Equal("alpha2", (await programm.load.byIdAsync(alpha.Id)).folder);
        // The drop-down starts with a blank Value, followed by names in default string order; the
        // Alpha item's ID must equal the program's Id.
        var items = await programm.comboBoxs.all(key);
        Assert.Equal("", items[0].Value);
        Assert.Equal(items.Skip(1).Select(i => i.Value).OrderBy(v => v), items.Skip(1).Select(i => i.Value));
        Assert.Equal(alpha.Id, items.Single(i => i.Value == "Alpha").ID);
    }

    [Fact]
    public async Task Licences_are_kept_per_program_and_client_without_adding_their_program_again()
    {
        var prog = await newProgramm("Licensed");
        var fromApi = await programm.api.getData.byId(prog.Id, key);

        // Four licences for one program go to clients 71 to 74 through four different calls. Those
        // for 72 and 73 carry the program object read from the API, and the Single assert below
        // checks that this adds no second "Licensed" program.
        var put = await programmToClient.api.putData.putNewAsync(new cybetix.programs.db.programmToClient { programmId = prog.Id, clientId = 71, onlyAdmin = false }, key);
        await programmToClient.Add(new cybetix.programs.db.programmToClient { programmId = prog.Id, clientId = 72, onlyAdmin = true, programm = fromApi });
        await programmToClient.add.initNew(new cybetix.programs.db.programmToClient { programmId = prog.Id, clientId = 73, onlyAdmin = false, programm = fromApi });
        // This putNew is not awaited, so client 74's licence may arrive later, and its read below
        // polls with clientTests.until.
        programmToClient.api.putData.putNew(new cybetix.programs.db.programmToClient { programmId = prog.Id, clientId = 74, onlyAdmin = false }, key);

        Assert.Single(await programm.load.allAsync(), p => p.name == "Licensed");
        Assert.Equal(put.Id, (await programmToClient.api.getData.byProgIdAndClientId(prog.Id, 71, key)).Id);
        // An unknown client (79) gives null.
        Assert.Null(await programmToClient.api.getData.byProgIdAndClientId(prog.Id, 79, key));
        // With true, the one licence of client 72, which has onlyAdmin set, is listed; with false,
        // nothing is.
        Assert.Single(await programmToClient.api.getData.byClientId(72, true, key));
        Assert.Empty(await programmToClient.api.getData.byClientId(72, false, key));
        Assert.Equal(73, (await programmToClient.load.byProgrammIdAndClientIdAsync(prog.Id, 73)).clientId);
        // until repeats the read until it returns non-null, then hands back that result.
        Assert.Equal(74, (await clientTests.until(() => programmToClient.api.getData.byProgIdAndClientId(prog.Id, 74, key), l => l != null)).clientId);
        put.userCount = 5;
        await programmToClient.api.putData.putModifyAsync(put, key);
        Assert.Equal(5, (await programmToClient.api.getData.byId(put.Id, key)).userCount);
        await programmToClient.api.delete.init(put.Id, key);
        // After the API delete, the direct lookup of client 71's licence must return null.
        Assert.Null(await programmToClient.load.byProgrammIdAndClientIdAsync(prog.Id, 71));
    }

    [Fact]
    public async Task Program_uses_are_logged_per_licence_and_user()
    {
        var prog = await newProgramm("Used");
        // A licence for client 81 made directly; both uses, from users 810 and 811, point at it.
        var licence = await programmToClient.add.initAsync(new cybetix.programs.db.programmToClient { programmId = prog.Id, clientId = 81 });

        var use = await clientUserProgrammUse.api.putData.putNewAsync(new cybetix.programs.db.clientUserProgrammUse { clientUserId = 810, programmToClientId = licence.Id, timeStamp = DateTime.Now, version = 3 }, key);
        await clientUserProgrammUse.add.initAsync(new cybetix.programs.db.clientUserProgrammUse { clientUserId = 811, programmToClientId = licence.Id, timeStamp = DateTime.Now, version = 4 });

        // Both uses share one licence, so the per-licence list holds 2, while the per-user list
        // for 811 holds only its version-4 use.
        Assert.Equal(2, (await clientUserProgrammUse.api.getData.byProgToClientId(licence.Id, key)).Count);
        Assert.Equal(4, Assert.Single(await clientUserProgrammUse.api.getData.byClientUserId(811, key)).version);
        Assert.Equal(810, (await clientUserProgrammUse.api.getData.byId(use.Id, key)).clientUserId);
        Assert.Equal(3, (await clientUserProgrammUse.load.byIdAsync(use.Id)).version);
        // Deleting the API-made use leaves only 811's use on the licence.
        await clientUserProgrammUse.del.initAsync(use);
        Assert.Single(await clientUserProgrammUse.load.allByProgToClientIdAsync(licence.Id));
    }

    [Fact]
    public async Task Builds_of_a_program_are_listed_newest_first_with_the_last_one_apart()
    {
        var prog = await newProgramm("Built");
        // Build 100 goes in directly and build 101 through the API; 101, made second with the
        // higher number, must count as the last build and head the take-25 list.
        var first = await version.add.initNew(new cybetix.programs.db.version { programmId = prog.Id, number = 100, filePath = "a", changesNew = "", changesModify = "" });
        var second = await version.api.putData.putNewAsync(new cybetix.programs.db.version { programmId = prog.Id, number = 101, filePath = "b", changesNew = "", changesModify = "" }, key);

        Assert.Equal(101, (await version.api.getData.byProgIdLast(prog.Id, key)).number);
        Assert.Equal(new long[] { 101, 100 }, (await version.api.getData.byProgIdTake25(prog.Id, key)).Select(v => v.number));
        Assert.Equal(2, (await version.api.getData.byProgId(prog.Id, key)).Count);
        Assert.Equal(second.Id, (await version.load.byProgIdLast(prog.Id)).Id);
        // Once 101 is deleted, the last build falls back to 100.
        await version.api.delete.init(second.Id, key);
        Assert.Equal(first.Id, (await version.api.getData.byProgIdLast(prog.Id, key)).Id);
        Assert.Equal(100, (await version.api.getData.byId(first.Id, key)).number);
    }

    [Fact]
    public async Task File_server_routes_go_through_the_API_and_the_database()
    {
        // Routes are told apart by login, because neither putNew nor Add hands back an Id here.
        await ftpRoute.api.putData.putNew(new cybetix.programs.db.ftpRoute { ip = "127.0.0.1", port = "21", login = "put", password = "p" }, key);
        var put = (await ftpRoute.api.getData.all(key)).Single(r => r.login == "put");
        await ftpRoute.Add(new cybetix.programs.db.ftpRoute { ip = "127.0.0.1", port = "2121", login = "added", password = "p" });
        var added = (await ftpRoute.load.allAsync()).Single(r => r.login == "added");

        Assert.Equal("2121", (await ftpRoute.api.getData.byId(added.Id, key)).port);
        // Changing only the port and putting the whole object back must update the stored row.
        put.port = "990";
        await ftpRoute.api.putData.putModifyAsync(put, key);
        Assert.Equal("990", (await ftpRoute.load.byIdAsync(put.Id)).port);
    }

    [Fact]
    public async Task checkSettingsFile_reads_the_number_on_the_first_line_or_0()
    {
        // BACKEND_DB is set by settings.init before any test runs, so this folder sits under that
        // run's temporary directory.
        string folder = Path.Combine(Environment.GetEnvironmentVariable("BACKEND_DB"), "prog");

        // Before s.ttt exists, 0 is expected.
        Assert.Equal(0, pLib.globalConst.checkSettingsFile(folder));
        // With lines "42" and "7", only the first line counts, giving 42.
        File.WriteAllLines(Path.Combine(folder, "s.ttt"), new[] { "42", "7" });
        Assert.Equal(42, pLib.globalConst.checkSettingsFile(folder));
        // A new pLib.model is expected to list no programs.
        Assert.Empty(new pLib.model().programms.ToList());
    }
}
