/*
 * Routes of the REST back-end stand-in for part 004 (itLib.func.*.api: tickets, comments, admins,
 * access lists, client IT records, backups, inventory).
 */
namespace stubApi;

public partial class routes
{
    static void part004(routes t)
    {
        // A GUID names the tasks of one machine (backUpTask.GUID): its servers are the ones those
        // tasks copy to.
        t.of<itLib.db.backUpSrv>("backUpSrv", typeof(itLib.func.backUpSrv))
            .one("byId", "load.byIdAsync")
            .list("byGUID", op.of(1, async c =>
            {
                var ids = (await itLib.func.backUpTask.load.byGUID(c.args[0])).Select(x => x.backUpSrvId).ToList();
                return (await itLib.func.backUpSrv.load.allAsync()).Where(s => ids.Contains(s.Id)).ToList();
            }))
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<itLib.db.backUpTask>("backUpTask", typeof(itLib.func.backUpTask))
            .one("byId", "load.byIdAsync")
            .list("byServer", "load.byServer")
            .list("byGUID", "load.byGUID")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<itLib.db.clientAdmin>("clientAdmin", typeof(itLib.func.clientAdmin))
            .one("", "load.byIdAsync")
            .list("byClientId/all", "load.allByClientIdAsync")
            .list("byClientId/all/it", "load.allByClientIdITOnlyAsync")
            .list("byClientId/it/all/firstLine", "load.allITFirstLineByClientIdAsync")
            .list("byClientId/1c/all/firstLine", "load.all1cFirstLineByClientIdAsync")
            .list("byClientId/all/firstLine", "load.allFisrtLine")
            .list("byClientUserId/it", "load.byClientIdItOnlyAsync")
            .list("byClientUserId/multyVPN", "load.byClientIdMultyOnlyAsync")
            .list("byClientUserId", "load.allByClientUserIdAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initAsync")
            .delete("delete/byId", "del.initAsync");

        // The byClientId and it/multyVPN lists of the access list are read by its callers as
        // admin checks (which client users may manage a client): they answer the client admins.
        Func<Func<long, Task<List<itLib.db.clientAdmin>>>, op> admins = load => op.of(1, async c => await load(c.id()));
        t.of<itLib.db.clientUserAccessList>("clientUserAccessList", typeof(itLib.func.clientUserAccessList))
            .one("", "load.byIdAsync")
            .list("byClientId/all", admins(itLib.func.clientAdmin.load.allByClientIdAsync))
            .list("byClientId/all/it", admins(itLib.func.clientAdmin.load.allByClientIdITOnlyAsync))
            .list("all", "load.all")
            .list("byClientId/it/all/firstLine", admins(itLib.func.clientAdmin.load.allITFirstLineByClientIdAsync))
            .list("byClientId/1c/all/firstLine", admins(itLib.func.clientAdmin.load.all1cFirstLineByClientIdAsync))
            .list("byClientId/all/firstLine", admins(itLib.func.clientAdmin.load.allFisrtLine))
            .list("byClientUserId/it", admins(itLib.func.clientAdmin.load.byClientIdItOnlyAsync))
            .list("byClientUserId/multyVPN", admins(itLib.func.clientAdmin.load.byClientIdMultyOnlyAsync))
            .list("byClientUserId", "load.allByClientUserIdAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initAsync");

        t.of<itLib.db.clientNeedToPay>("clientNeedToPay", typeof(itLib.func.clientNeedToPay))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.clientOrgTech>("clientOrgTech", typeof(itLib.func.clientOrgTech))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.clientServer>("clientServer", typeof(itLib.func.clientServer))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.clientService>("clientService", typeof(itLib.func.clientService))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.clientWorkPlace>("clientWorkPlace", typeof(itLib.func.clientWorkPlace))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("byClientUserId", "load.byClientUserId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.selfService>("selfService", typeof(itLib.func.selfService))
            .one("byId", "load.byIdAsync")
            .list("byClientId", "load.byClientId")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.comment>("ticket/comment", typeof(itLib.func.comment))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("all/byTicket", "load.allCommentsAsync")
            .post("new", "add.init")
            .put("modify")
            .delete("delete/byId");

        t.of<itInventWH.db.mainWH>("mainWH", typeof(itLib.func.mainWH))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("all/byParam", "load.allByParam")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itInvent.db.orgTechnic>("orgTechnic", typeof(itLib.func.orgTechnic))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itInvent.db.orgTechnicPart>("orgTechnicPart", typeof(itLib.func.orgTechnicPart))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .post("new", "add.initAsync")
            .put("modify")
            .delete("delete/byId");

        t.of<itLib.db.ticket>("itSystem/ticket", typeof(itLib.func.ticket))
            .list("/ticket", op.find)
            .list("all/notClosed", "load.allNotFinishedAsync")
            .list("all/closed", "load.allFinishedAsync")
            .list("all/byUser/notClosed", "load.allByUserNotFinishedAsync")
            .list("all/byUser/closed", "load.allByUserFinishedAsync")
            .one("", "load.byIdAsync")
            .list("all/byDate/closed", "load.allFinishedByDateAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initAsync");

        t.of<itLib.db.ticketFile>("ticket/file", typeof(itLib.func.ticketFile))
            .list("byTicketId", "load.byTicketIdAsync")
            .one("byId", "load.byIdAsync")
            .post("/itSystem/ticket/file/new", "add.initAsync");

        t.of<itLib.db.ticketToClientAdmin>("itSystem/ticketToClientAdmin", typeof(itLib.func.ticketToClientAdmin))
            .one("byId", "load.byIdAsync")
            .list("all", op.all)
            .list("take100", op.take(100))
            .list("all/byTicketId", "load.allByTicketIdTechAsync")
            .list("all/byClientAdminAndClosed", "load.byClientAdminIdAndClosed")
            .list("all/byClientAdminAndNotClosed", "load.byClientAdminIdAndNotClosed")
            .post("new", "add.initAsync");
    }
}
