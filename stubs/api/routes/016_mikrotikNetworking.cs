/*
 * Routes of the REST back-end stand-in for part 016 (mikrotikNetworking.func.*.api: VPN connector
 * users, route and address lists, welcome codes, local networks, end points).
 */
using mikrotikNetworking.db;
using networkingFunc = mikrotikNetworking.func;

namespace stubApi;

public partial class routes
{
    static void part016(routes t)
    {
        t.of<grayList>("mikrotik/networking/grayList", typeof(networkingFunc.grayList))
            .one("byId", "load.byIdAsync")
            .one("byValue", "load.byValueAsync")
            .list("allActive", "load.allActive")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<ipToRoute>("mikrotik/networking/ipToRoute", typeof(networkingFunc.ipToRoute))
            .one("byId", "load.byIdAsync")
            .one("byValueAndList", "load.byValueAndList")
            .list("byList", "load.byList")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<localNetwork>("mikrotik/device/localNetwork", typeof(networkingFunc.localNetwork))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("byClientId", "load.all")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<outEndPoint>("mikrotik/device/outEndPoint", typeof(networkingFunc.outEndPoint))
            .list("all", "load.allAsync")
            .list("byDeviceId", "load.allByDevAsync")
            .list("byClientId", "load.allByClientAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<localNetworkToDevice>("mikrotik/device/localNetworkToDevice", typeof(networkingFunc.localNetworkToDevice))
            .one("byId", "load.byIdAsync")
            .list("all", "load.allAsync")
            .list("byLocalNetworkId", "load.allLocalNetworkAsync")
            .one("byParams", "load.pyParamsAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init");

        t.of<owConnectorUser>("mikrotik/networking/owConnectorUser", typeof(networkingFunc.owConnectorUser))
            .one("byId", "load.byIdAsync")
            .list("byTGUserId", "load.byTGUserIdAsync")
            .one("byValue", "load.byValueAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<welcomeCode>("mikrotik/networking/welcomeCode", typeof(networkingFunc.welcomeCode))
            .one("byId", "load.byIdAsync")
            .list("byConnUser", "load.byConnUser")
            .one("byValue", "load.byValue")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");

        t.of<whiteList>("mikrotik/networking/whiteList", typeof(networkingFunc.whiteList))
            .one("byId", "load.byIdAsync")
            .one("byValue", "load.byValueAsync")
            .list("all", "load.allAsync")
            .post("new", "add.initAsync")
            .put("modify", "modify.init")
            .delete("delete/byId");
    }
}
