/*
 * Routes of the REST back-end stand-in for part 001 (passSystemLib.func.*.api).
 */
namespace stubApi;

public partial class routes
{
    static void part001(routes t)
    {
        t.of<passSystemLib.db.pass>("pass", typeof(passSystemLib.func.pass))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("all/notFinished", "load.allNotFinishedAsync")
            .list("take100", "load.take100Async")
            .list("all/byObject", "load.byObject")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<passSystemLib.db.passType>("passType", typeof(passSystemLib.func.passType))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("all/clientId", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<passSystemLib.db.@object>("object", typeof(passSystemLib.func.object_))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("byClientId", "load.ByClientIdAsync")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<passSystemLib.db.secureSetting>("secureSetting", typeof(passSystemLib.func.secureSetting))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify");
    }
}
