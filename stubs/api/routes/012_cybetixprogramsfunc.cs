/*
 * Routes of the REST back-end stand-in for part 012 (cybetix.programs.func.*.api: programs,
 * licences, builds, usage log, file-server routes).
 */
using cybetix.programs.db;
using programsFunc = cybetix.programs.func;

namespace stubApi;

public partial class routes
{
    static void part012(routes t)
    {
        t.of<programm>("programm", typeof(programsFunc.programm))
            .one("", "load.byIdAsync")
            .one("byName", "load.byNameAsync")
            .list("", "load.allAsync")
            .post("", "add.initNew")
            .put("modify");

        t.of<programmToClient>("programmToClient", typeof(programsFunc.programmToClient))
            .list("all", "load.all")
            // cybetix.auth.start takes a null answer as "no licence for this program".
            .oneOrNull("byProgIdAndClientId", "load.byProgrammIdAndClientIdAsync")
            .list("byClientId", "load.byClientIdAsync")
            .one("", "load.byIdAsync")
            .post("new", "add.initAsync")
            .post("", "add.initAsync")
            .put("modify", "Modify")
            .delete("delete/byId", "del.initAsync");

        t.of<version>("version", typeof(programsFunc.version))
            .list("byProgId", "load.byProgIdAllVersionsAsync")
            .one("byProgIdLast", "load.byProgIdLast")
            .list("byProgId/take25", "load.byProgIdAllVersionsTake25Async")
            .one("", "load.byIdAsync")
            .post("", "add.initNew")
            .put("modify")
            .delete("delete/byId", "del.initAsync");

        t.of<clientUserProgrammUse>("programm/clientUserProgrammUse", typeof(programsFunc.clientUserProgrammUse))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("all/byProgToClientId", "load.allByProgToClientIdAsync")
            .list("all/byClientUserId", "load.allByClientUserIdAsync")
            .post("new", "add.initAsync")
            .put("modify");

        t.of<ftpRoute>("ftpRoute", typeof(programsFunc.ftpRoute))
            .one("byId", "load.byIdAsync")
            .list("", "load.allAsync")
            .post("", "add.initNew")
            .put("modify");
    }
}
