/*
 * Routes of the REST back-end stand-in for part 019 (cybetix.mail.func.*.api: mail queue,
 * attachments, sender profiles). A queued mail's value is its body text (valueB, in the bytes
 * transformation.GetBytes makes); a profile's Id is its user's, which all/byManOrder names.
 */
using cybetix.mail.db;
using mailFunc = cybetix.mail.func;

namespace stubApi;

public partial class routes
{
    static void part019(routes t)
    {
        t.of<msgQuery>("mailService/msgQuery", typeof(mailFunc.msgQuery))
            .one("byId", op.find)
            .one("byValue", op.by(1, c => c.rows().Cast<msgQuery>().Where(m => m.valueB != null && m.valueB.SequenceEqual(cybetix.tools.transformation.GetBytes(c.args[0]))).ToList()))
            .list("all", op.all)
            .list("allNotSended", m => !m.sended)
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<userProfile>("mailService/userProfile", typeof(mailFunc.userProfile))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", op.take(100))
            .list("all/byManOrder", (p, id) => p.Id == long.Parse(id))
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId", "del.initAsync");

        t.of<msgQueryFile>("mailService/msgQueryFile", typeof(mailFunc.msgQueryFile))
            .one("byId", "load.byId")
            .list("byQueryId", "load.byQueryIdAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");
    }
}
