/*
 * Runs the router API client against a local server that speaks the router's API protocol. Each
 * test gets a new routeros.router seeded from router.rsc and a connect already logged in, and
 * Dispose closes both. Most tests write through api.write and then read with api.read or
 * api.capsman.read. The has helper looks for one reply line holding every given fragment, so
 * checks do not depend on line order or on extra fields.
 */
using cybetix.mikrotik;
using cybetix.mikrotik.func;
using Xunit;

namespace backend.Tests;

/// <summary>
/// The router jobs of 003 against the RouterOS API stand-in (stubs/routeros), a fresh one per test
/// with its seed tables (router.rsc), and a session logged in as its "api" user; the REST back-end
/// stand-in keeps the device records.
/// </summary>
public class routerTests : IClassFixture<apiFixture>, IDisposable
{
    /// <summary>
    /// Built per test, because xUnit creates a new class instance for each test.
    /// </summary>
    readonly routeros.router router = start();
    readonly connect con;

    public routerTests()
    {
        // The login result is not checked here; the first test checks logins explicitly.
        con = new connect("127.0.0.1", router.port);
        con.Login("api", "api-pass");
    }

    public void Dispose()
    {
        con.Close();
        router.Dispose();
    }

    /// <summary>device.apiPort is a short, so the stand-in takes a free port below 32768.</summary>
    static routeros.router start()
    {
        // A port already in use throws SocketException, and another random port from 20000 to
        // 31999 is tried (Next's upper bound is exclusive).
        while (true)
            try { return new routeros.router(Path.Combine(AppContext.BaseDirectory, "router.rsc"), Random.Shared.Next(20000, 32000)); }
            catch (System.Net.Sockets.SocketException) { }
    }

    static void has(List<string> reply, params string[] parts) =>
        Assert.Contains(reply, line => parts.All(line.Contains));

    [Fact]
    public async Task sessions_log_in_by_the_challenge_and_a_wrong_password_is_refused()
    {
        Assert.True(new connect("127.0.0.1", router.port).Login("api", "api-pass"));
        Assert.False(new connect("127.0.0.1", router.port).Login("api", "wrong"));
        // The device overload gets no password argument, so this global is set to the right one
        // just before the call.
        globalConst.ow_mikrotik_api_password = "api-pass";
        Assert.NotNull(await connect.connectToMikrotik(new cybetix.mikrotik.db.device { ip = "127.0.0.1", apiPort = (short)router.port }, ""));
        // The overload with explicit credentials must return null for a wrong password.
        Assert.Null(await connect.connectToMikrotik("127.0.0.1", router.port, "api", "wrong", ""));
    }

    [Fact]
    public void a_failed_socket_drops_the_devices_session()
    {
        // Registers a session for device 42 in the global list, then stops the server so the next
        // write fails on its socket.
        var session = new globalConst.mikrotikConn { device = new cybetix.mikrotik.db.device { Id = 42 }, connect = con };
        globalConst.mikrotikConns.Add(session);
        router.Dispose();
        // The overload that takes device Id 42 and an out flag is expected to remove that device's
        // entry from mikrotikConns when the socket fails.
        api.write.ip_firewall_addressList_add(con, "10.1.1.1", "vpn", 42, out bool done);
        Assert.DoesNotContain(session, globalConst.mikrotikConns);
    }

    [Fact]
    public async Task baseParamsFromDevice_fills_the_device_from_the_router_and_saves_it()
    {
        var device = new cybetix.mikrotik.db.device { ip = "127.0.0.1", apiPort = (short)router.port, note = "", serialNumber = "", boardName = "" };
        // The device is saved first, so it has an Id that baseParamsFromDevice can update.
        using (var m = new cybetix.mikrotik.model()) { m.devices.Add(device); m.SaveChanges(); }

        await api.func.firstInit.baseParamsFromDevice(con, device);

        using (var m = new cybetix.mikrotik.model())
        {
            var saved = m.devices.Find(device.Id);
            // The four fields are compared at once as a tuple.
            Assert.Equal(("7.14.3", "ARMv7", "hAP-ac2", "SN0000TEST01"), (saved.version, saved.cpu, saved.boardName, saved.serialNumber));
        }
    }

    [Fact]
    public void reads_give_the_routers_reply_lines()
    {
        // Some fragments span several attributes, such as list and address, which pins their order
        // within the reply line.
        has(api.read.ip_firewall_addressList_print(con), "=list=blocked=address=10.66.0.1");
        // getConfig lines hold export text with real newlines, unlike the =key=value reply lines.
        has(api.read.getConfig(con), "/interface/bridge/port\nadd interface=ether2 bridge=bridge-local\n");
        has(api.read.getLog(con), "=message=user api logged in via api");
        has(api.read.getCRTs(con), "=name=ca");
        has(api.read.getActiveVPNConnections(con), "=name=user1", "=address=10.8.0.2");
        has(api.read.getPPPSecrets(con), "=name=user1", "=profile=ovpn");
        has(api.read.getEtherPorts(con), "=name=ether2");
        has(api.read.getBridges(con), "=name=bridge-local");
        has(api.read.wireguard.server.get(con), "=name=wg0");
        has(api.read.getWireGuardPeersList(con), "=comment=peer1");
        has(api.read.getQueueList(con), "=name=office", "=max-limit=10M/10M");
        has(api.read.interfaces.w60g.monitorOnce(con), "=name=wlan60-1", "=connected=yes");
        has(api.read.getMainInfo(con), "=version=7.14.3");
        has(api.read.getIdentity(con), "=name=stand-in");
        has(api.read.getRoutes(con), "=dst-address=0.0.0.0/0=gateway=127.0.0.254");
    }

    [Fact]
    public void writes_change_what_a_later_read_shows()
    {
        api.write.ip_firewall_addressList_add(con, "10.1.1.1", "vpn", "1d");
        api.write.ip_firewall_addressList_remove(con, "0");
        var lists = api.read.ip_firewall_addressList_print(con);
        has(lists, "=address=10.1.1.1=timeout=1d=list=vpn");
        Assert.DoesNotContain(lists, line => line.Contains("10.66.0.1"));

        api.write.newOVPNUser(con, "user2", "pass2", "new");
        // disableOVPNUser takes a numeric index; 1 must hit user2, made just above, since the
        // check wants user2 disabled.
        api.write.disableOVPNUser(con, 1);
        has(api.read.getPPPSecrets(con), "=name=user2", "=disabled=yes");

        // A bridge, then a VLAN on it, then an address on the VLAN: each step names what the step
        // before made.
        api.write.interface_bridge_add(con, "br-guest");
        api.write.interface_vlan_add(con, "vlan20", "br-guest", "20");
        api.write.ip.address.add(con, "10.20.0.1/24", "10.20.0.0", "vlan20");
        has(api.read.getBridges(con), "=name=br-guest");
        has(api.read.getConfig(con), "/interface/vlan\nadd interface=br-guest name=vlan20 vlan-id=20\n");
        has(api.read.getAdresses(con), "=address=10.20.0.1/24=network=10.20.0.0=interface=vlan20");

        api.write.wireguard.server.add(con, "wg1", "13232");
        api.write.newWireGuardPeer(con, "wg1", "peer2-key", "10.9.0.3/32", "peer2");
        // The edit moves peer2's allowed-address from .3/32 to .4/32, and removing "0" must drop
        // peer1.
        api.write.editWireGuardPeer(con, "wg1", "peer2-key", "10.9.0.4/32", "peer2");
        api.write.removeWireGuardPeer(con, "0");
        has(api.read.wireguard.server.get(con), "=name=wg1=listen-port=13232");
        var peers = api.read.getWireGuardPeersList(con);
        has(peers, "=interface=wg1=public-key=peer2-key=allowed-address=10.9.0.4/32=comment=peer2");
        Assert.DoesNotContain(peers, line => line.Contains("peer1"));

        api.write.newCRT(con, "client1");
        // Signs client1 with argument 1; the check expects key-size 2048 and ca as the signer.
        api.write.signCRT(con, "client1", 1);
        has(api.read.getCRTs(con), "=name=client1", "=key-size=2048", "=ca=ca");

        api.write.user.AddUser(con, "viewer", "view-pass", "full");
        // A new session logging in as viewer shows the added user reached the server.
        Assert.True(new connect("127.0.0.1", router.port).Login("viewer", "view-pass"));
    }

    [Fact]
    public void wireless_controller_calls_set_up_the_controller()
    {
        // Runs the example setup routines in order, then disables cap1; each read below checks one
        // part they set.
        api.CapsManExamples.InitializeCapsManController(con);
        api.CapsManExamples.ConfigureDualBandAccessPoint(con);
        api.CapsManExamples.ManageStations(con);
        api.capsman.write.DisableInterface(con, "cap1");

        has(api.capsman.read.GetManager(con), "=enabled=yes");
        has(api.capsman.read.GetSecurityConfigs(con), "=name=default-security", "=passphrase=MyPassphrase123");
        has(api.capsman.read.GetDatapaths(con), "=name=main-datapath", "=bridge=bridge-local");
        has(api.capsman.read.GetProvisioningRules(con), "=master-configuration=office-ap");
        has(api.capsman.read.GetConfigurations(con), "=name=office-dual-band", "=channel.band=5ghz-a/n/ac=channel.frequency=5180=channel.width=80mhz", "=tx-power=20");
        has(api.capsman.read.GetAccessList(con), "=mac-address=AA:BB:CC:DD:EE:FF=action=accept=comment=Trusted device");
        has(api.capsman.read.GetInterfaces(con), "=name=cap1", "=disabled=yes");
        // Exactly one station is expected; the 17 characters after =mac-address= are the MAC
        // address.
        Assert.Equal("02:00:00:00:02:01", Assert.Single(api.capsman.read.GetConnectedStations(con)).Split("=mac-address=")[1][..17]);
    }

    [Fact]
    public void portFill_takes_the_port_fields_from_an_ethernet_line()
    {
        // Splitting the first ether line on '=' makes field names and values alternate, and
        // portFill takes the value after each keyword.
        interfaceList.portFill(api.read.getEtherPorts(con)[0].Split('='), out string name, out string mac, out string autoNegotiation,
            out string advertise, out string fullDuplex, out string running, out string disabled, out string comment);
        Assert.Equal(("ether1", "02:00:00:00:00:01", "yes", "1000M-full", "yes", "yes", "no", "uplink"),
            (name, mac, autoNegotiation, advertise, fullDuplex, running, disabled, comment));
    }

    [Fact]
    public void portFill_leaves_a_field_empty_when_its_keyword_ends_the_line()
    {
        // A keyword at the end of the array has no value after it, so comment must come back ""
        // rather than throwing; wireguard.portFill must follow the same rule.
        string[] line = { "name", "ether2", "comment" };
        interfaceList.portFill(line, out string name, out _, out _, out _, out _, out _, out _, out string comment);
        Assert.Equal(("ether2", ""), (name, comment));
        wireguard.portFill(line, out name, out _, out _, out _, out _, out _, out _, out comment);
        Assert.Equal(("ether2", ""), (name, comment));
    }
}
