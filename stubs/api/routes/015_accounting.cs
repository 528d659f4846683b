/*
 * Routes of the REST back-end stand-in for part 015 (accounting.func.*.api: bank bills, bills to
 * pay, their comments, files and projects, contracts, security settings).
 */
using accounting.db;
using accountingFunc = accounting.func;

namespace stubApi;

public partial class routes
{
    static void part015(routes t)
    {
        t.of<bankBill>("accounting/bankBill", typeof(accountingFunc.bankBill))
            .one("byId", "load.byIdAsync")
            .one("byNumber", "load.byNumber")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            // As load.byManOrderId of the documents reads the bill's key, so does this one.
            .list("all/byManOrder", op.where("Id"))
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<bankBillDocument>("accounting/bankBillDocument", typeof(accountingFunc.bankBillDocument))
            .one("byId", "load.byIdAsync")
            .one("haveThat", op.by(0, haveThat))
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .list("all/byManOrder", "load.byManOrderId")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<billToPay>("accounting/billToPay", typeof(accountingFunc.billToPay))
            .one("byId", "load.byIdAsync")
            .one("byNumber", op.where("billNumber"))
            .list("all", "load.allAsync")
            .list("allActive", "load.allActive")
            .list("allInWork", "load.allInWork")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .list("all/byClient", "load.byClient")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<billToPayComment>("accounting/billToPayComment", typeof(accountingFunc.billToPayComment))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .list("all/billToPay", "load.billToPay")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<billToPayFile>("accounting/billToPayFile", typeof(accountingFunc.billToPayFile))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .list("all/billToPay", "load.billToPay")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<billToPayProject>("accounting/billToPayProject", typeof(accountingFunc.billToPayProject))
            .one("byId", "load.byIdAsync")
            .one("byName", "load.byName")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<billToPayProjectSecSet>("accounting/billToPayProjectSecSet", typeof(accountingFunc.billToPayProjectSecSet))
            .one("byId", "load.byIdAsync")
            .one("byValues", "load.byValues")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .list("all/billToPay", "load.billToPay")
            .list("all/byClientUser", "load.byClientUser")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<clientUserAllowedClientBillToPay>("accounting/clientUserAllowedClientBillToPay", typeof(accountingFunc.clientUserAllowedClientBillToPay))
            .one("byId", "load.byIdAsync")
            .one("byValues", "load.byValues")
            .list("all", "load.allAsync")
            .list("all/byClientUser", "load.all")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<clientUserSecuretySetting>("accounting/clientUserSecuretySetting", typeof(accountingFunc.clientUserSecuretySetting))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify");

        t.of<contract>("accounting/contract", typeof(accountingFunc.contract))
            .one("byId", "load.byIdAsync")
            .one("byNumber", "load.byNumber")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("take", "load.take")
            .one("byContragentIdAndType", "load.byContragentIdAndType")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");
    }

    /// <summary>
    /// The stored document with the same type, number, date, value, title and INN as the one sent
    /// as JSON before the auth string, or nothing.
    /// </summary>
    static object haveThat(call c)
    {
        var d = Newtonsoft.Json.JsonConvert.DeserializeObject<bankBillDocument>(c.segment.Substring(0, c.segment.LastIndexOf(',')));
        return c.rows().Cast<bankBillDocument>().FirstOrDefault(w => d != null && w.type == d.type && w.number == d.number && w.dtDoc == d.dtDoc
            && w.value == d.value && w.title == d.title && w.INN == d.INN);
    }
}
