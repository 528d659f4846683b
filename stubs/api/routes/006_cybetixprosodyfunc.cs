/*
 * Routes of the REST back-end stand-in for part 006 (cybetix.prosody.func.messUser.api). The class
 * has only an add twin; the other routes work on cybetix.prosody.model's set.
 */
namespace stubApi;

public partial class routes
{
    static void part006(routes t)
    {
        t.of<cybetix.prosody.db.messUser>("messUser", typeof(cybetix.prosody.func.messUser))
            .one("byId", op.find)
            .one("byLogin", op.where("login"))
            .list("all", op.all)
            .list("allInGAL", u => u.gal)
            .list("allNotRegistered", u => !u.registered)
            .list("take100", op.take(100))
            .list("take", op.takeN)
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");
    }
}
