/*
 * Tests of the accounting entities that write rows through both direct calls (add.initAsync,
 * load.*) and the api.* calls that take key, then read them back the other way, checking lookups,
 * filters, drop-down lists, modify and delete. Most tests use their own client or user number
 * (501, 502, 601, 701, 801, 901) and filter their assertions on it, because every test in the
 * class shares one apiFixture instance.
 */
using Xunit;
using accounting.func;

namespace backend.Tests;

public class accountingTests : IClassFixture<apiFixture>
{
    /// <summary>
    /// Passed as the last argument of every api.* call below.
    /// </summary>
    private const string key = "auth";

    /// <summary>
    /// Builds a bill with every field the tests don't care about already filled; callers set payed
    /// or disabled on the result before or after storing it.
    /// </summary>
    private static accounting.db.billToPay bill(string number, long clientId, string project = "P", string contragent = "Acme") =>
        new accounting.db.billToPay { billNumber = number, billContragent = contragent, project = project, customComment = "", clientId = clientId, dtAdded = DateTime.Now, billDate = DateTime.Now };

    [Fact]
    public async Task Bank_bills_and_their_documents_go_through_the_API_and_the_database()
    {
        var sent = new accounting.db.bankBill { number = "BB-1", value = "100", dtAdded = DateTime.Now, dtLastUpdate = DateTime.Now };
        // This document is attached to the bill object, not stored on its own, so storing the bill
        // must store it too.
        sent.bankBillDocuments.Add(new accounting.db.bankBillDocument { type = "in", number = "D-1", title = "rent 01/2026", INN = "77", value = 60, dtAdded = DateTime.Now, dtDoc = new DateTime(2026, 1, 5) });
        var stored = await bankBill.add.initAsync(sent);
        var put = await bankBill.api.putData.putNewAsync(new accounting.db.bankBill { number = "BB-2", value = "5", dtAdded = DateTime.Now, dtLastUpdate = DateTime.Now }, key);
        var doc = await bankBillDocument.api.putData.putNewAsync(new accounting.db.bankBillDocument { type = "out", number = "D-2", title = "power", INN = "78", value = 5, bankBillId = put.Id, dtAdded = DateTime.Now, dtDoc = DateTime.Now }, key);

        // The direct add and the api lookup must see the same row: the Id given by add.initAsync
        // comes back from byNumber.
        Assert.Equal(stored.Id, (await bankBill.api.getData.byNumber("BB-1", key)).Id);
        Assert.Equal("BB-2", (await bankBill.api.getData.byId(put.Id, key)).number);
        // The test expects take(1) to yield BB-2, the later of the two bills added here.
        Assert.Equal(put.Id, (await bankBill.api.getData.take(1, key)).Single().Id);
        // The exact count of 2 expects no other bank bills to exist in the shared database.
        Assert.Equal(2, (await bankBill.api.getData.all(key)).Count);
        Assert.Equal(2, (await bankBill.api.getData.take100(key)).Count);
        Assert.Equal(stored.Id, (await bankBill.api.getData.byManOrderId(stored.Id, key)).Single().Id);
        Assert.Equal("D-1", (await bankBillDocument.api.getData.byManOrderId(stored.Id, key)).Single().number);
        Assert.Equal(doc.Id, (await bankBillDocument.load.byManOrderId(put.Id)).Single().Id);
        Assert.Equal(sent.bankBillDocuments[0].Id, (await bankBillDocument.api.getData.haveThat(new accounting.db.bankBillDocument { type = "in", number = "D-1", title = "rent 01/2026", INN = "77", value = 60, dtDoc = new DateTime(2026, 1, 5) }, key)).Id);
        // With no match haveThat still returns an object, whose Id is 0, rather than null.
        Assert.Equal(0, (await bankBillDocument.api.getData.haveThat(new accounting.db.bankBillDocument { type = "in", number = "D-9", title = "x", INN = "77", value = 60 }, key)).Id);
        put.value = "6";
        await bankBill.api.putData.putModifyAsync(put, key);
        // The change made through the api is read back through the direct load.
        Assert.Equal("6", (await bankBill.load.byIdAsync(put.Id)).value);
        await bankBillDocument.api.delete.init(doc.Id, key);
        await bankBill.api.delete.init(put.Id, key);
        // After deletion, load.byIdAsync returns null.
        Assert.Null(await bankBill.load.byIdAsync(put.Id));
        Assert.Equal(new[] { "D-1" }, (await bankBillDocument.api.getData.all(key)).Select(s => s.number));
    }

    [Fact]
    public async Task Bills_to_pay_in_work_leave_out_paid_and_disabled_ones()
    {
        await billToPay.add.initAsync(bill("W-1", 501));
        var paid = await billToPay.api.putData.putNewAsync(bill("W-2", 501), key);
        paid.payed = true;
        await billToPay.api.putData.putModifyAsync(paid, key);
        var gone = bill("W-3", 501);
        gone.disabled = true;
        await billToPay.add.initAsync(gone);
        var deleted = await billToPay.api.putData.putNewAsync(bill("W-4", 501), key);
        // W-4 is stored and then deleted, so each list below must leave it out.
        await billToPay.api.delete.init(deleted.Id, key);

        // allInWork leaves out the paid W-2, the disabled W-3 and the deleted W-4; only rows of
        // client 501 are compared, so other tests' bills don't matter.
        Assert.Equal(new[] { "W-1" }, (await billToPay.api.getData.allInWork(key)).Where(w => w.clientId == 501).Select(s => s.billNumber));
        Assert.Equal(new[] { "W-1" }, (await billToPay.load.allInWork()).Where(w => w.clientId == 501).Select(s => s.billNumber));
        // allActive keeps the paid W-2 but still leaves out the disabled and deleted ones.
        Assert.Equal(new[] { "W-1", "W-2" }, (await billToPay.api.getData.allActive(key)).Where(w => w.clientId == 501).Select(s => s.billNumber));
        // byClient counts W-1, W-2 and W-3: the disabled bill is counted, the deleted one is not.
        Assert.Equal(3, (await billToPay.api.getData.byClient(501, key)).Count);
        Assert.Equal(paid.Id, (await billToPay.api.getData.byNumber("W-2", key)).Id);
        Assert.True((await billToPay.api.getData.byId(paid.Id, key)).payed);
        Assert.Equal(gone.Id, (await billToPay.api.getData.take(1, key)).Single().Id);
        Assert.Equal((await billToPay.api.getData.all(key)).Count, (await billToPay.api.getData.take100(key)).Count);
    }

    [Fact]
    public async Task A_bill_keeps_its_comments_and_files()
    {
        var b = await billToPay.add.initAsync(bill("C-1", 502));
        var comment = await billToPayComment.api.putData.putNewAsync(new accounting.db.billToPayComment { billToPayId = b.Id, clientUserId = 9, value = "check it", dtAdded = DateTime.Now }, key);
        await billToPayComment.add.initAsync(new accounting.db.billToPayComment { billToPayId = b.Id, clientUserId = 9, value = "paid?", dtAdded = DateTime.Now });
        var file = await billToPayFile.add.initAsync(new accounting.db.billToPayFile { billToPayId = b.Id, name = "scan.pdf", data = new byte[] { 1, 2, 3 }, dtAdded = DateTime.Now });
        comment.value = "checked";
        await billToPayComment.api.putData.putModifyAsync(comment, key);
        await billToPayFile.api.putData.putNewAsync(new accounting.db.billToPayFile { billToPayId = b.Id, name = "copy.pdf", data = new byte[] { 4 }, dtAdded = DateTime.Now }, key);

        Assert.Equal(new[] { "checked", "paid?" }, (await billToPayComment.api.getData.billToPay(b.Id, key)).Select(s => s.value).OrderBy(o => o));
        Assert.Equal(new byte[] { 1, 2, 3 }, (await billToPayFile.api.getData.byId(file.Id, key)).data);
        await billToPayFile.api.delete.init(file.Id, key);
        // After file.Id is deleted, only the file added through the api is left for the bill.
        Assert.Equal("copy.pdf", (await billToPayFile.load.billToPay(b.Id)).Single().name);
        await billToPayComment.api.delete.init(comment.Id, key);
        // Deleting the modified comment leaves the one added directly.
        Assert.Equal("paid?", (await billToPayComment.load.billToPay(b.Id)).Single().value);
    }

    [Fact]
    public async Task A_user_sees_in_the_drop_down_the_projects_granted_to_him()
    {
        var road = await billToPayProject.add.initAsync(new accounting.db.billToPayProject { name = "Road", clientId = 1 });
        var road2 = await billToPayProject.api.putData.putNewAsync(new accounting.db.billToPayProject { name = "Road", clientId = 2 }, key);
        var bridge = await billToPayProject.add.initAsync(new accounting.db.billToPayProject { name = "Bridge", clientId = 2 });
        await billToPayProjectSecSet.add.initAsync(new accounting.db.billToPayProjectSecSet { clientUserId = 601, billToPayProjectId = road2.Id, dtAdded = DateTime.Now });
        var grant = await billToPayProjectSecSet.api.putData.putNewAsync(new accounting.db.billToPayProjectSecSet { clientUserId = 601, billToPayProjectId = road.Id, dtAdded = DateTime.Now }, key);
        await billToPayProjectSecSet.api.putData.putNewAsync(new accounting.db.billToPayProjectSecSet { clientUserId = 601, billToPayProjectId = bridge.Id, dtAdded = DateTime.Now }, key);

        // byName needs the client as well: two projects are named "Road", and client 2 picks
        // road2.
        Assert.Equal(road2.Id, (await billToPayProject.api.getData.byName("Road", 2, key)).Id);
        Assert.Equal(road.Id, (await billToPayProject.load.byName("Road", 1)).Id);
        Assert.Equal(grant.Id, (await billToPayProjectSecSet.api.getData.byValues(601, road.Id, key)).Id);
        // All three grants of user 601 are counted, whether added directly or through the api.
        Assert.Equal(3, (await billToPayProjectSecSet.api.getData.byClientUser(601, key)).Count);
        var forClient2 = await billToPayProject.comboBox.allProjects(601, 2, key);
        // The drop-down starts with a blank entry whose ID is the string "0", then lists the
        // client-2 projects granted to user 601, sorted by name: Bridge before Road.
        Assert.Equal(new object[] { "0", bridge.Id, road2.Id }, forClient2.Select(s => s.ID));
        // Without a client argument the test expects the same three entries, and road of client 1
        // is not among them although it is granted to user 601.
        Assert.Equal(new object[] { "0", bridge.Id, road2.Id }, (await billToPayProject.comboBox.allProjects(601, key)).Select(s => s.ID));
        // Without a user, names are listed once each: "Road" appears once although two projects
        // carry it.
        Assert.Equal(new[] { "", "Bridge", "Road" }, (await billToPayProject.comboBox.allProjects(key)).Select(s => s.Value));
    }

    [Fact]
    public async Task A_user_is_offered_the_clients_whose_bills_he_may_pay()
    {
        var zeta = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Zeta" });
        var eta = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Eta" });
        var allowed = await clientUserAllowedClientBillToPay.add.initAsync(new accounting.db.clientUserAllowedClientBillToPay { clientUserId = 701, clientId = zeta.Id });
        var allowed2 = await clientUserAllowedClientBillToPay.api.putData.putNewAsync(new accounting.db.clientUserAllowedClientBillToPay { clientUserId = 701, clientId = eta.Id }, key);

        Assert.Equal(allowed.Id, (await clientUserAllowedClientBillToPay.api.getData.byValues(701, zeta.Id, key)).Id);
        // An unknown pair yields an object with Id 0, as with haveThat above.
        Assert.Equal(0, (await clientUserAllowedClientBillToPay.api.getData.byValues(701, zeta.Id + 1000, key)).Id);
        Assert.Equal(2, (await clientUserAllowedClientBillToPay.api.getData.all(701, key)).Count);
        // Client names follow the blank entry in sorted order, Eta before Zeta, though Zeta was
        // added first.
        Assert.Equal(new[] { "", "Eta", "Zeta" }, (await clientUserAllowedClientBillToPay.comboBox.allClients(701, key)).Select(s => s.Value));
        await clientUserAllowedClientBillToPay.api.delete.init(allowed2.Id, key);
        // Deleting the api-added grant leaves one row for user 701.
        Assert.Single(await clientUserAllowedClientBillToPay.load.all(701));
    }

    [Fact]
    public async Task initNew_makes_a_users_security_settings_then_changes_them()
    {
        Assert.False(clientUserSecuretySetting.exists.byGUID(801));

        await clientUserSecuretySetting.func.initNew(801, true, false, false, false, false, false, false, false, false, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true, false, true);
        Assert.True(clientUserSecuretySetting.exists.byGUID(801));
        Assert.True((await clientUserSecuretySetting.api.getData.byId(801, key)).taxServersAllowSelvaNia);

        // This call differs from the first only in its tenth flag; the assertions expect
        // taxServersAllowSelvaNia to follow it from true to false, while billToPayAllow and
        // accessAllow stay true.
        var changed = await clientUserSecuretySetting.func.initNew(801, true, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, false, true, false, true);
        var found = await clientUserSecuretySetting.load.byIdAsync(801);
        Assert.True(found.billToPayAllow && found.accessAllow && !found.taxServersAllowSelvaNia);
        // A second initNew for the same user changes the existing row instead of adding another:
        // exactly one row has Id 801.
        Assert.Single(await clientUserSecuretySetting.api.getData.all(key), w => w.Id == 801);
    }

    [Fact]
    public async Task A_contract_is_found_by_number_and_by_contragent_and_type()
    {
        var contract = await accounting.func.contract.api.putData.putNewAsync(new accounting.db.contract { number = "K-1", comment = "", type = "supply", contragendId = 42, clientId = 1, data = new byte[] { 7 }, dtAdded = DateTime.Now, onDate = DateTime.Now }, key);
        var rent = await accounting.func.contract.add.initAsync(new accounting.db.contract { number = "K-2", comment = "", type = "rent", contragendId = 42, clientId = 1, data = new byte[] { 8 }, dtAdded = DateTime.Now, onDate = DateTime.Now });

        Assert.Equal(contract.Id, (await accounting.func.contract.api.getData.byNumber("K-1", key)).Id);
        // Both contracts have contragent 42, so the type alone picks K-2.
        Assert.Equal(rent.Id, (await accounting.func.contract.api.getData.byContragentIdAndType(42, "rent", key)).Id);
        Assert.Equal(new byte[] { 7 }, (await accounting.func.contract.load.byContragentIdAndType(42, "supply")).data);
        rent.signed = true;
        await accounting.func.contract.api.putData.putModifyAsync(rent, key);
        Assert.True((await accounting.func.contract.api.getData.byId(rent.Id, key)).signed);
        // The test expects take(1) to yield K-2, the later of the two contracts added here.
        Assert.Equal(rent.Id, (await accounting.func.contract.api.getData.take(1, key)).Single().Id);
        await accounting.func.contract.api.delete.init(contract.Id, key);
        // After K-1 is deleted, all holds only K-2, so no other contracts are expected in the
        // database.
        Assert.Equal(new[] { rent.Id }, (await accounting.func.contract.api.getData.all(key)).Select(s => s.Id));
        Assert.Single(await accounting.func.contract.api.getData.take100(key));
    }

    [Fact]
    public async Task Bill_drop_downs_list_each_value_once_sorted_after_a_blank_0()
    {
        var first = await billToPay.add.initAsync(bill("D-1", 901, "Zulu", "Omega"));
        await billToPay.add.initAsync(bill("D-2", 901, "Alpha", "Omega"));
        await billToPay.add.initAsync(bill("D-3", 901, "Zulu", "Beta"));

        var contragents = await billToPay.comboBox.allContragent(901, key);
        // Contragents for client 901 are listed once each and sorted after the blank entry: Omega
        // appears once though two bills carry it.
        Assert.Equal(new[] { "", "Beta", "Omega" }, contragents.Select(s => s.Value));
        // The blank entry's ID is "0"; the Omega entry carries the Id of D-1, not of D-2, which
        // has the same contragent.
        Assert.Equal(new object[] { "0", first.Id }, new[] { contragents[0].ID, contragents[2].ID });
        // This list is not limited to client 901, so it may hold other tests' projects; only its
        // shape is checked below.
        var projects = (await billToPay.comboBox.allProjects(key)).Select(s => s.Value).ToList();
        Assert.Equal("", projects[0]);
        // Every entry after the blank one must already be distinct and in sorted order.
        Assert.Equal(projects.Skip(1).Distinct().OrderBy(o => o), projects.Skip(1));
        Assert.Contains("Alpha", projects);
    }
}
