/*
 * Routes of the REST back-end stand-in for part 007 (cybetix.client.func.*.api and the sign-in
 * route /api/auth/{token}, answered through cybetix.auth.authForApi).
 */
using cybetix.client.db;
using clientFunc = cybetix.client.func;

namespace stubApi;

public partial class routes
{
    static void part007(routes t)
    {
        // An unknown token answers null, as authForApi does (clientUserSetting.func.tempFillAuthStr
        // tests for null).
        t.of<clientUser>("auth", typeof(cybetix.auth))
            .oneOrNull("", op.of(1, async c => await cybetix.auth.authForApi(c.segment)));

        t.of<client>("client", typeof(clientFunc.client))
            .list("all", "load.allAsync")
            .one("byName", "load.byNameAsync")
            .one("", "load.byIdAsync")
            .post("");

        t.of<clientSetting>("clientSettings", typeof(clientFunc.clientSetting))
            .one("", "load.byIdAsync")
            .post("", "add.initAsync")
            .put("modify", "modify.init");

        t.of<clientUserSettings>("clientUserSettings", typeof(clientFunc.clientUserSetting))
            .oneOrNull("", "load.byIdAsync")
            .one("byTGCode", "load.bytgCode")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify");

        t.of<clientUser>("clientUser", typeof(clientFunc.clientUser))
            .list("", op.all)
            .list("all/enabled", u => !u.disabled)
            .one("", "load.byIdAsync")
            .list("byClientId", op.where("clientId"))
            .list("byClientId/enabled", (u, id) => u.clientId == long.Parse(id) && !u.disabled)
            .one("byTelegramChatId", op.where("telegramName"))
            .one("byEmail", op.where("email"))
            .one("byEncryptedPasswordAndEmail", op.of(0, async c => await clientFunc.clientUser.load.clientUserByEncryptedPasswordAndEmailAsync(c.query("email"), c.query("password"))))
            .post("new", "add.initAsync")
            .put("modify")
            .delete("byId");

        t.of<clientUserDevice>("clientUserDevice", typeof(clientFunc.clientUserDevice))
            .one("byId", "load.byIdAsync")
            .one("byCUIdandGUID", "load.byGUIDAsync")
            .one("byCUIdandGUIDIP", "load.byGUIDAsync")
            .list("all", "load.allAsync")
            .list("take100", "load.take100Async")
            .list("all/byClientUser", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initD")
            .delete("delete/byId", "del.initAsync");

        t.of<clientUserDeviceIP>("clientUserDeviceIP", typeof(clientFunc.clientUserDeviceIP))
            .one("byId", "load.byId")
            .one("byCUDIdandIP", op.of(2, async c => await clientFunc.clientUserDeviceIP.load.byGUIDAsync(c.args[1], c.id(0))))
            .list("all", "load.all")
            .list("take100", op.take(100))
            .list("all/byClientUser", op.by(1, c =>
            {
                using (var m = new cybetix.client.clientModel())
                    return m.clientUserDeviceIPs.Where(ip => m.clientUserDevices.Any(d => d.Id == ip.clientUserDeviceId && d.clientUserId == c.id(0))).ToList();
            }))
            .list("all/byDevice", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initD")
            .delete("delete/byId", "del.initAsync");

        t.of<workGroup>("client/workGroup", typeof(clientFunc.workGroup))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("all/byClientUserId", "load.allByClientUserIdAsync")
            .list("all/byClientId", "load.all")
            .delete("byId", "del.initAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initD");

        t.of<workGroupTeam>("client/workGroupTeam", typeof(clientFunc.workGroupTeam))
            .one("byId", "load.byIdAsync")
            .list("byUserId", "load.byUserAsync")
            .list("byWGId", "load.byWGIDAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.initD")
            .delete("delete", "del.initAsync");
    }
}
