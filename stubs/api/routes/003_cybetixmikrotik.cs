/*
 * Routes of the REST back-end stand-in for part 003 (cybetix.mikrotik.func.*.api). These classes
 * have no load/modify twins, so the routes work on the sets of cybetix.mikrotik.model.
 */
namespace stubApi;

public partial class routes
{
    static void part003(routes t)
    {
        t.of<cybetix.mikrotik.db.device>("mikrotik/device", typeof(cybetix.mikrotik.func.device))
            .put("modify");

        t.of<cybetix.mikrotik.db.interfaceList>("mikrotik/interfaceList", typeof(cybetix.mikrotik.func.interfaceList))
            .list("all", op.all)
            .list("all/byClientId", op.by(1, c =>
            {
                using (var m = new cybetix.mikrotik.model())
                    return m.interfaceLists.Where(i => m.devices.Any(d => d.Id == i.deviceId && d.clientId == c.id())).ToList();
            }))
            .one("byId", op.find)
            .one("byEtherNameAndDeviceId", op.where("deviceId", "name"))
            .list("/interfaceList/byDeviceId", op.where("deviceId"))
            .post("new", "add.initAsync")
            .put("modify");

        t.of<cybetix.mikrotik.db.wireguard>("mikrotik/wireguard", typeof(cybetix.mikrotik.func.wireguard))
            .list("all", op.all)
            .list("/wireguard/byDeviceId", op.where("deviceId"))
            .one("byId", op.find)
            .one("byEtherNameAndDeviceId", op.where("deviceId", "instance"))
            .post("new")
            .put("modify");
    }
}
