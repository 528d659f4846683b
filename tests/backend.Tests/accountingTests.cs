using Xunit;
using accounting.func;

namespace backend.Tests;

public class accountingTests
{
    [Fact]
    public async Task bank_bill_is_kept_with_its_documents()
    {
        var bill = new accounting.db.bankBill { number = "BB-1", value = "100", dtAdded = DateTime.Now, dtLastUpdate = DateTime.Now };
        bill.bankBillDocuments.Add(new accounting.db.bankBillDocument { type = "in", number = "D-1", title = "rent", INN = "77", value = 60, dtAdded = DateTime.Now, dtDoc = DateTime.Now });
        bill.bankBillDocuments.Add(new accounting.db.bankBillDocument { type = "in", number = "D-2", title = "power", INN = "78", value = 40, dtAdded = DateTime.Now, dtDoc = DateTime.Now });
        await bankBill.add.initAsync(bill);

        Assert.Equal(bill.Id, (await bankBill.load.byNumber("BB-1")).Id);
        Assert.Equal(new[] { "D-1", "D-2" }, (await bankBillDocument.load.byManOrderId(bill.Id)).Select(s => s.number).OrderBy(o => o));
    }

    [Fact]
    public async Task bills_in_work_leave_out_paid_and_disabled_ones()
    {
        foreach (var (number, payed, disabled) in new[] { ("W-1", false, false), ("W-2", true, false), ("W-3", false, true) })
            await billToPay.add.initAsync(new accounting.db.billToPay { billNumber = number, billContragent = "Acme", project = "P", customComment = "", clientId = 501, payed = payed, disabled = disabled, dtAdded = DateTime.Now, billDate = DateTime.Now });

        Assert.Equal(new[] { "W-1" }, (await billToPay.load.allInWork()).Where(w => w.clientId == 501).Select(s => s.billNumber));
        Assert.Equal(new[] { "W-1", "W-2" }, (await billToPay.load.allActive()).Where(w => w.clientId == 501).Select(s => s.billNumber));
        Assert.Equal(3, (await billToPay.load.byClient(501)).Count);
    }

    [Fact]
    public async Task a_bill_keeps_its_comments_and_files()
    {
        var bill = await billToPay.add.initAsync(new accounting.db.billToPay { billNumber = "C-1", billContragent = "Acme", project = "P", customComment = "", clientId = 502, dtAdded = DateTime.Now, billDate = DateTime.Now });
        await billToPayComment.add.initAsync(new accounting.db.billToPayComment { billToPayId = bill.Id, clientUserId = 9, value = "check it", dtAdded = DateTime.Now });
        await billToPayFile.add.initAsync(new accounting.db.billToPayFile { billToPayId = bill.Id, name = "scan.pdf", data = new byte[] { 1, 2, 3 }, dtAdded = DateTime.Now });

        Assert.Equal("check it", (await billToPayComment.load.billToPay(bill.Id)).Single().value);
        Assert.Equal(new byte[] { 1, 2, 3 }, (await billToPayFile.load.billToPay(bill.Id)).Single().data);
    }

    [Fact]
    public async Task a_project_is_found_by_name_and_client_and_granted_to_a_user()
    {
        await billToPayProject.add.initAsync(new accounting.db.billToPayProject { name = "Road", clientId = 1 });
        var project = await billToPayProject.add.initAsync(new accounting.db.billToPayProject { name = "Road", clientId = 2 });
        await billToPayProjectSecSet.add.initAsync(new accounting.db.billToPayProjectSecSet { clientUserId = 601, billToPayProjectId = project.Id, dtAdded = DateTime.Now });

        Assert.Equal(project.Id, (await billToPayProject.load.byName("Road", 2)).Id);
        Assert.Equal(project.Id, (await billToPayProjectSecSet.load.byValues(601, project.Id)).billToPayProjectId);
        Assert.Single(await billToPayProjectSecSet.load.byClientUser(601));
    }

    [Fact]
    public async Task a_user_is_allowed_the_bills_of_a_client()
    {
        var allowed = await clientUserAllowedClientBillToPay.add.initAsync(new accounting.db.clientUserAllowedClientBillToPay { clientUserId = 701, clientId = 3 });

        Assert.Equal(allowed.Id, (await clientUserAllowedClientBillToPay.load.byValues(701, 3)).Id);
        Assert.Null(await clientUserAllowedClientBillToPay.load.byValues(701, 4));
        Assert.Single(await clientUserAllowedClientBillToPay.load.all(701));
    }

    [Fact]
    public async Task security_settings_are_kept_under_the_chosen_id()
    {
        Assert.False(clientUserSecuretySetting.exists.byGUID(801));
        clientUserSecuretySetting.add.init(new accounting.db.clientUserSecuretySetting { Id = 801, billToPayAllow = true, taxServersAllowSelvaNia = true });

        Assert.True(clientUserSecuretySetting.exists.byGUID(801));
        var found = await clientUserSecuretySetting.load.byIdAsync(801);
        Assert.True(found.billToPayAllow && found.taxServersAllowSelvaNia && !found.accessAllow);
    }

    [Fact]
    public async Task a_contract_is_found_by_number_and_by_contragent_and_type()
    {
        var contract = await accounting.func.contract.add.initAsync(new accounting.db.contract { number = "K-1", comment = "", type = "supply", contragendId = 42, clientId = 1, data = new byte[] { 7 }, dtAdded = DateTime.Now, onDate = DateTime.Now });

        Assert.Equal(contract.Id, (await accounting.func.contract.load.byNumber("K-1")).Id);
        Assert.Equal(contract.Id, (await accounting.func.contract.load.byContragentIdAndType(42, "supply")).Id);
        Assert.Null(await accounting.func.contract.load.byContragentIdAndType(42, "rent"));
    }
}
