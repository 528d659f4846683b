/*
 * Covers the stores behind the networking features: connector users, route entries, gray and white
 * list entries, welcome codes, local networks with their device links, outbound end points,
 * interface lists and WireGuard records. Each test writes rows through the api wrappers (with the
 * "auth" key) or through the direct helpers, then reads them back the other way, so both paths are
 * checked against the same data. The ndb and mdb aliases keep the db types of the two libraries
 * apart.
 */
using mikrotikNetworking.func;
using cybetix.mikrotik.func;
using Xunit;
using ndb = mikrotikNetworking.db;
using mdb = cybetix.mikrotik.db;

namespace backend.Tests;

public class networkingTests : IClassFixture<apiFixture>
{
    [Fact]
    public async Task A_connector_user_put_through_the_API_is_found_by_GUID_Telegram_id_and_Id_changed_and_deleted()
    {
        string guid = Guid.NewGuid().ToString();
        var put = await owConnectorUser.api.putData.putNewAsync(new ndb.owConnectorUser { GUID = guid, tgUserId = 9101, dtAdded = DateTime.Now, dtLastOnline = DateTime.Now }, "auth");

        // The API returns the stored row with its newly assigned Id.
        Assert.NotEqual(0, put.Id);
        Assert.Equal(put.Id, (await owConnectorUser.api.getData.byValue(guid, "auth")).Id);
        Assert.Equal(put.Id, Assert.Single(await owConnectorUser.api.getData.byTGUserId(9101, "auth")).Id);
        Assert.Contains(await owConnectorUser.api.getData.all("auth"), u => u.Id == put.Id);
        put.vpnWGip = "10.8.0.2";
        await owConnectorUser.api.putData.putModifyAsync(put, "auth");
        // The direct load sees the change made through the API.
        Assert.Equal("10.8.0.2", owConnectorUser.load.byValue(guid).vpnWGip);

        // Stored with discord1 false and then changed through modify.init, so the API read below
        // shows both the changed flag and the one left alone.
        var stored = await owConnectorUser.add.initAsync(new ndb.owConnectorUser { GUID = Guid.NewGuid().ToString(), discord1 = false });
        stored.hideRealIP = true;
        owConnectorUser.modify.init(stored);
        var read = await owConnectorUser.api.getData.byId(stored.Id, "auth");
        Assert.True(read.hideRealIP);
        Assert.False(read.discord1);

        // The API delete returns the row it removed.
        Assert.Equal(put.Id, (await owConnectorUser.api.delete.init(put.Id, "auth")).Id);
        Assert.Null(await owConnectorUser.load.byIdAsync(put.Id));
    }

    [Fact]
    public async Task Route_entries_gray_and_white_list_entries_are_kept_found_and_removed()
    {
        // A list name unique to this run keeps byList from seeing entries stored by other tests,
        // such as those in owConnectorUserTests.
        string list = "l" + Guid.NewGuid().ToString("N");
        var route = await ipToRoute.api.putData.putNewAsync(new ndb.ipToRoute { value = "203.0.113.0/24", list = list, dtAdded = DateTime.Now }, "auth");
        Assert.Equal(route.Id, (await ipToRoute.api.getData.byValueAndList("203.0.113.0/24", list, "auth")).Id);
        route.value = "198.51.100.0/24";
        // The change is saved directly, then read back through the API.
        ipToRoute.modify.init(route);
        Assert.Equal("198.51.100.0/24", Assert.Single(await ipToRoute.api.getData.byList(list, "auth")).value);
        Assert.Equal(route.Id, (await ipToRoute.api.delete.init(route.Id, "auth")).Id);
        Assert.Empty(await ipToRoute.load.byList(list));

        var active = await grayList.add.initAsync(new ndb.grayList { value = "192.0.2.10", dtAdded = DateTime.Now, raiting = 3 });
        var disabled = await grayList.api.putData.putNewAsync(new ndb.grayList { value = "192.0.2.11", dtAdded = DateTime.Now, disabled = true }, "auth");
        // Putting the same, already stored entry a second time returns null instead of a row.
        Assert.Null(await grayList.api.putData.putNewAsync(disabled, "auth"));
        var actives = await grayList.api.getData.allActive("auth");
        Assert.Contains(actives, g => g.Id == active.Id);
        // allActive leaves out entries flagged disabled.
        Assert.DoesNotContain(actives, g => g.Id == disabled.Id);
        Assert.Equal(3, (await grayList.api.getData.byValue("192.0.2.10", "auth")).raiting);

        var white = await whiteList.api.putData.putNewAsync(new ndb.whiteList { value = "192.0.2.20", dtAdded = DateTime.Now }, "auth");
        Assert.Equal(white.Id, (await whiteList.load.byValueAsync("192.0.2.20")).Id);
        await whiteList.api.delete.init(white.Id, "auth");
        // After the API delete, the direct byId gives null.
        Assert.Null(whiteList.load.byId(white.Id));
    }

    [Fact]
    public async Task A_new_welcome_code_is_one_the_API_does_not_know()
    {
        var code = await welcomeCode.api.putData.putNewAsync(new ndb.welcomeCode { value = "QWERTY", connUser = 9401, dtAdded = DateTime.Now }, "auth");
        Assert.Equal(code.Id, (await welcomeCode.load.byValue("QWERTY")).Id);
        code.connUser = 9402;
        welcomeCode.modify.init(code);
        // The code was moved to connUser 9402 directly and is found there through the API.
        Assert.Equal(code.Id, Assert.Single(await welcomeCode.api.getData.byConnUser(9402, "auth")).Id);

        // getWelcomeCode makes a new code of six capital letters.
        string fresh = await welcomeCode.func.getWelcomeCode();

        Assert.Matches("^[A-Z]{6}$", fresh);
        // Looking up a code that no row holds returns an entity whose Id is 0, not null, so the
        // assertion reads the Id.
        Assert.Equal(0, (await welcomeCode.api.getData.byValue(fresh, "auth")).Id);
    }

    [Fact]
    public async Task A_local_network_its_device_link_and_an_outbound_end_point_are_kept_and_found()
    {
        var net = await localNetwork.api.putData.putNewAsync(new ndb.localNetwork { gw = "192.168.50.1", vlan = "50", network = "192.168.50.0", netmask = "255.255.255.0", clientId = 9501, name = "Office" }, "auth");
        Assert.Equal("Office", Assert.Single(await localNetwork.api.getData.byClientId(9501, "auth")).name);
        net.name = "Store";
        await localNetwork.api.putData.putModifyAsync(net, "auth");
        Assert.Equal("Store", (await localNetwork.load.byIdAsync(net.Id)).name);

        var link = await localNetworkToDevice.add.initAsync(new ndb.localNetworkToDevice { localNetworkId = net.Id, deviceId = 9502, portId = 4 });
        // byParams finds the link from the network Id and the port number, here port 4.
        Assert.Equal(link.Id, (await localNetworkToDevice.api.getData.byParams(net.Id, 4, "auth")).Id);
        Assert.Equal(link.Id, Assert.Single(await localNetworkToDevice.api.getData.byLocalNetworkId(net.Id, "auth")).Id);
        // The second link is tied through the localNetwork navigation property instead of the Id;
        // the count of 2 shows it lands on the same network.
        localNetworkToDevice.add.init(new ndb.localNetworkToDevice { localNetwork = net, deviceId = 9503, portId = 6 });
        Assert.Equal(2, (await localNetworkToDevice.api.getData.byLocalNetworkId(net.Id, "auth")).Count);

        // Unlike the local network above, this end point stores its netmask as a prefix length,
        // "30".
        var end = await outEndPoint.add.initAsync(new ndb.outEndPoint { gw = "198.51.100.1", address = "198.51.100.2/30", network = "198.51.100.0", netmask = "30", clientId = 9501, deviceId = 9502, portId = 5 });
        end.gw = "198.51.100.3";
        await outEndPoint.api.putData.putModifyAsync(end, "auth");
        Assert.Equal("198.51.100.3", Assert.Single(await outEndPoint.api.getData.byDeviceId(9502, "auth")).gw);
    }

    [Fact]
    public async Task Interface_lists_and_WireGuard_records_of_a_device_are_kept_found_and_offered_in_the_drop_down()
    {
        // The device row is saved straight through the mikrotik model, after which dev.Id holds
        // its stored key for the interface and WireGuard rows.
        var dev = new mdb.device { ip = "127.0.0.1", apiPort = 8728, clientId = 9601, note = "", serialNumber = "SN9601", boardName = "RB", dtAdded = DateTime.Now, dtLastModify = DateTime.Now };
        using (var m = new cybetix.mikrotik.model())
        {
            m.devices.Add(dev);
            m.SaveChanges();
        }

        await interfaceList.add.initAsync(new mdb.interfaceList { name = "ether9602", deviceId = dev.Id });
        var put = await interfaceList.api.putData.putNewAsync(new mdb.interfaceList { name = "ether9601", deviceId = dev.Id }, "auth");
        Assert.Equal(put.Id, (await interfaceList.api.getData.byEtherNameAndDeviceId(dev.Id, "ether9601", "auth")).Id);
        Assert.Equal(2, (await interfaceList.api.getData.byDeviceId(dev.Id, "auth")).Count);
        // The drop-down values start with one empty entry, followed by distinct names in sorted
        // order, such as "", "ether9601", "ether9602".
        var names = (await interfaceList.comboBoxs.all("auth")).Select(c => c.Value).ToList();
        Assert.Equal("", names[0]);
        Assert.Equal(names.Skip(1).Distinct().OrderBy(n => n), names.Skip(1));
        Assert.Contains("ether9602", names);

        var wg = await wireguard.api.putData.putNewAsync(new mdb.wireguard { deviceId = dev.Id, instance = "wg9601", port = "13231" }, "auth");
        wg.allowedIP = "10.9.0.0/24";
        await wireguard.api.putData.putModifyAsync(wg, "auth");
        // WireGuard records are looked up by their instance name through byEtherNameAndDeviceId.
        Assert.Equal("10.9.0.0/24", (await wireguard.api.getData.byEtherNameAndDeviceId(dev.Id, "wg9601", "auth")).allowedIP);
        Assert.Equal(wg.Id, Assert.Single(await wireguard.api.getData.byDeviceId(dev.Id, "auth")).Id);
    }
}
