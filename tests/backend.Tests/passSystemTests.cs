/*
 * Exercises the pass-system library's sites, pass types, passes and permission settings. Each test
 * writes records through both the keyed API wrappers and the direct database helpers, then reads
 * each one back the other way round, so both paths must see the same store. Every test uses its
 * own clientId values (41 to 46) so that per-client counts stay apart from records other tests
 * add.
 */
using passSystemLib.func;
using Xunit;

namespace backend.Tests;

public class passSystemTests : IClassFixture<apiFixture>
{
    /// <summary>
    /// Key handed to each api.* call; the direct add, load and del helpers take no key.
    /// </summary>
    private const string key = "auth";

    [Fact]
    public async Task Sites_go_through_the_API_and_the_database()
    {
        // One site goes in through the API and one straight into the database, both for client 41,
        // so the API-made record is read from the database and the database-made one through the
        // API.
        var put = await object_.api.putData.putNewAsync(new passSystemLib.db.@object { name = "North gate", clientId = 41 }, key);
        var added = await object_.add.initAsync(new passSystemLib.db.@object { name = "South gate", clientId = 41 });

        Assert.Equal("North gate", (await object_.load.byIdAsync(put.Id)).name);
        Assert.Equal("South gate", (await object_.api.getData.byId(added.Id, key)).name);
        // Exactly 2 holds only while no other test writes client 41.
        Assert.Equal(2, (await object_.api.getData.byClientId(41, key)).Count);
        Assert.Equal(2, (await object_.load.ByClientIdAsync(41)).Count);
        Assert.Contains(await object_.api.getData.all(key), o => o.Id == put.Id);
        Assert.Contains(await object_.api.getData.take100(key), o => o.Id == put.Id);
        Assert.Contains(await object_.load.take100Async(), o => o.Id == added.Id);
        // put is the object putNewAsync returned; renaming it and sending it back through
        // putModifyAsync must change the row that load.byIdAsync sees.
        put.name = "Main gate";
        await object_.api.putData.putModifyAsync(put, key);
        Assert.Equal("Main gate", (await object_.load.byIdAsync(put.Id)).name);
        // After the API delete the row must also be gone from the full database listing.
        await object_.api.delete.init(put.Id, key);
        Assert.DoesNotContain(await object_.load.allAsync(), o => o.Id == put.Id);
    }

    [Fact]
    public async Task Drop_downs_hold_one_item_per_name_sorted_after_a_blank_first_item()
    {
        // Client 42 gets two sites named "B site" and one "A site"; the first B comes before a and
        // the second after it, which the expected IDs below rely on.
        await object_.add.initAsync(new passSystemLib.db.@object { name = "B site", clientId = 42 });
        var a = await object_.add.initAsync(new passSystemLib.db.@object { name = "A site", clientId = 42 });
        var b = await object_.add.initAsync(new passSystemLib.db.@object { name = "B site", clientId = 42 });
        var truck = await passType.api.putData.putNewAsync(new passSystemLib.db.passType { name = "Truck", clientId = 42 }, key);
        var car = await passType.add.initAsync(new passSystemLib.db.passType { name = "Car", clientId = 42 });
        // Bus belongs to client 43, so it must not show up in client 42's pass-type list.
        await passType.add.initAsync(new passSystemLib.db.passType { name = "Bus", clientId = 43 });

        // The API lists a client's sites newest first, so of two equal names the newer one stays.
        var sites = await object_.comboBox.allObject(42, key);
        var types = await passType.comboBox.allTypes(42, key);
        // This overload covers every client, so only what holds whatever other tests wrote is
        // checked: a blank first item, unique names, and culture order after the blank.
        var allSites = await object_.comboBox.allObject(key);

        // The blank item carries the string "0" while real items carry the numeric Id, hence
        // object[]; the duplicate "B site" resolves to b, the one created later.
        Assert.Equal(new object[] { "0", a.Id, b.Id }, sites.Select(i => i.ID));
        Assert.Equal(new[] { "", "A site", "B site" }, sites.Select(i => i.Value));
        // Car sorts before Truck even though Truck was made first, and Bus from client 43 is
        // absent.
        Assert.Equal(new object[] { "0", car.Id, truck.Id }, types.Select(i => i.ID));
        Assert.Equal("", allSites[0].Value);
        Assert.Equal(allSites.Count, allSites.Select(i => i.Value).Distinct().Count());
        // Skip(1) drops the blank entry; the rest must already equal its own CurrentCulture
        // ordering.
        Assert.Equal(allSites.Skip(1).Select(i => i.Value).OrderBy(v => v, StringComparer.CurrentCulture), allSites.Skip(1).Select(i => i.Value));
    }

    [Fact]
    public async Task Pass_types_go_through_the_API_and_the_database()
    {
        // Van and Lorry go to different clients (44 and 45), so each per-client listing must hold
        // exactly one record.
        var put = await passType.api.putData.putNewAsync(new passSystemLib.db.passType { name = "Van", clientId = 44 }, key);
        var added = await passType.add.initAsync(new passSystemLib.db.passType { name = "Lorry", clientId = 45 });

        Assert.Equal("Lorry", (await passType.api.getData.byId(added.Id, key)).name);
        // Assert.Single checks that the count is one and returns that element for the Id compare.
        Assert.Equal(put.Id, Assert.Single(await passType.api.getData.all(44, key)).Id);
        Assert.Equal(added.Id, Assert.Single(await passType.load.allAsync(45)).Id);
        Assert.Contains(await passType.api.getData.all(key), t => t.Id == added.Id);
        Assert.Contains(await passType.api.getData.take100(key), t => t.Id == put.Id);
        put.name = "Minivan";
        await passType.api.putData.putModifyAsync(put, key);
        Assert.Equal("Minivan", (await passType.load.byIdAsync(put.Id)).name);
        await passType.api.delete.init(put.Id, key);
        // For a deleted pass type, load.byIdAsync is expected to return null.
        Assert.Null(await passType.load.byIdAsync(put.Id));
    }

    [Fact]
    public async Task Passes_are_listed_finished_or_not_and_reported_with_their_type_name()
    {
        // A site and a pass type for client 46 give both passes valid objectId and passTypeId
        // values.
        var site = await object_.add.initAsync(new passSystemLib.db.@object { name = "Dock", clientId = 46 });
        var type = await passType.add.initAsync(new passSystemLib.db.passType { name = "Delivery", clientId = 46 });
        // Local factory, so the two passes differ only in contragent and trigFinished.
        passSystemLib.db.pass newPass(string contragent, bool finished) => new passSystemLib.db.pass
        {
            forFIO = "Petrov", auto = "B456CE", autoMark = "MAN", document = "TTN-7", contragent = contragent, forTime = "09:00",
            onDate = new DateTime(2024, 6, 3), objectId = site.Id, passTypeId = type.Id, trigFinished = finished, comment = ""
        };
        var open = await pass.api.putData.putNewAsync(newPass("Open Ltd", false), key);
        var done = await pass.add.initAsync(newPass("Done Ltd", true));

        // allNotFinished must include open (trigFinished false) and leave out done (true).
        var notFinished = await pass.api.getData.allNotFinished(key);
        var report = await pass.func.telegramSendStringReport1(open, key);

        Assert.Contains(notFinished, p => p.Id == open.Id);
        Assert.DoesNotContain(notFinished, p => p.Id == done.Id);
        Assert.Equal(2, (await pass.load.byObject(site.Id)).Count);
        Assert.Contains(await pass.api.getData.take100(key), p => p.Id == done.Id);
        Assert.Contains(await pass.load.allNotFinishedAsync(), p => p.Id == open.Id);
        // Expected report: the line /PassSystem_open_ plus the Id, then the type name, contragent,
        // document and a date line in the current culture's short date format, each ended by \n;
        // forFIO, auto, autoMark and forTime do not appear.
        Assert.Equal($"/PassSystem_open_{open.Id}\nDelivery\nOpen Ltd\nTTN-7\nДата отгрузки: {new DateTime(2024, 6, 3).ToShortDateString()}\n", report);
        await pass.api.delete.init(done.Id, key);
        Assert.DoesNotContain(await pass.api.getData.all(key), p => p.Id == done.Id);
    }

    [Fact]
    public async Task Permission_settings_keep_the_callers_Id_and_every_value()
    {
        // Here the caller sets Id (501, 502) instead of the store assigning one, and the API must
        // keep it.
        var put = await secureSetting.api.putData.putNewAsync(new passSystemLib.db.secureSetting { Id = 501, allowToUse = true, passSystemPassModifyOptionalTimeAllow = 0 }, key);
        await secureSetting.add.initAsync(new passSystemLib.db.secureSetting { Id = 502, passSystemReportAllow = true });

        Assert.Equal(501, put.Id);
        // A 0 set explicitly must come back as 0.
        Assert.Equal(0, (await secureSetting.load.byIdAsync(501)).passSystemPassModifyOptionalTimeAllow);
        Assert.True((await secureSetting.api.getData.byId(502, key)).passSystemReportAllow);
        // Setting 502 never set passSystemPassModifyOptionalTimeAllow, and the test expects 1 for
        // it; load.byId is the synchronous read.
        Assert.Equal(1, secureSetting.load.byId(502).passSystemPassModifyOptionalTimeAllow);
        put.passSystemDeleteAllow = true;
        await secureSetting.api.putData.putModifyAsync(put, key);
        Assert.True((await secureSetting.load.byIdAsync(501)).passSystemDeleteAllow);
        Assert.Contains(await secureSetting.api.getData.all(key), s => s.Id == 502);
        // del.initAsync takes the loaded entity rather than an Id.
        await secureSetting.del.initAsync(secureSetting.load.byId(502));
        Assert.DoesNotContain(await secureSetting.load.allAsync(), s => s.Id == 502);
    }
}
