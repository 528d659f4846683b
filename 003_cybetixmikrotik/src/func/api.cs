/*
 * Wraps the router's text command API as static calls that each send one command and then read its
 * reply lines. The calls are grouped by area: device discovery, reads, writes, wireless controller
 * (caps-man) setup, and worked examples. Every call uses the same order on the caller's connect
 * object: a command path word, then "=key=value" attribute words, with the last word passed with
 * true, and finally Read to collect the reply. Reads return the raw reply strings for callers to
 * parse, while most writes print the reply to the console or discard it and return nothing.
 * baseParamsFromDevice chains four reads, takes version, board name, CPU and serial number from
 * the replies, and saves them to the device record.
 */
using cybetix.mikrotik.db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace cybetix.mikrotik.func
{
    /// <summary>
    /// Holds no fields of its own apart from read.main; the nested classes get everything they need
    /// through the connect parameter, so the order of commands on a connection is the order in
    /// which the caller makes the calls.
    /// </summary>
    public class api
    {
        public class func
        {
            public class firstInit
            {
                /// <summary>
                /// Reads addresses, routes, system resources and routerboard info in that order,
                /// then copies the found version, board name, CPU and serial number onto device and
                /// saves it. A field whose key never appears in any reply stays an empty string and
                /// is saved as empty, replacing whatever the record held before.
                /// </summary>
                public static async Task baseParamsFromDevice(connect mikrotik, cybetix.mikrotik.db.device device)
                {
                    // With no connection the method returns before any read, so device is neither
                    // changed nor saved.
                    if (mikrotik == null) return ;

                    // These four locals are the only values that reach the device record, and each
                    // is overwritten only when its key is found in a reply.
                    string deviceSerialNumber = "";
                    string routerOSversion = "";
                    string boardName = "";
                    string cpu = "";

                    // Each reply line is split on '=' into keys and values at fixed positions. For
                    // a device.ip of "a.b.c.d", the line searched for has the key "address" at
                    // index 3 and a value like "a.b.c.d/24" at index 4.
                    foreach (string item in read.getAdresses(mikrotik))
                    {
                        string[] _item = item.Split('=');

                        // The "!done" line carries no fields and is skipped, as is any line with
                        // three or fewer parts; the Count check runs before _item[3] is read, so
                        // short lines never reach that index.
                        if (_item[0] == $"!done") continue;
                        else if (!(_item.Count() > 3 && _item[3].Contains("address") && (_item[4].Contains(device.ip)))) continue;
                        else
                        {
                            // Splitting "a.b.c.d/24" on "/" puts the prefix length in ipMask[1],
                            // "24" in this example.
                            string[] ipMask = _item[4].Split("/");
                            if (ipMask[1] == "30")
                            {

                            }
                            else if (ipMask[1] == "24")
                            {

                            }

                            // Network and interface are taken only when the expected key sits at
                            // its fixed position, index 5 or 7 respectively; otherwise the value
                            // falls back to an empty string.
                            string network = (_item[5] == "network" ? _item[6] : "");

                            string interfaceName = (_item[7] == "interface" ? _item[8] : "");
                        }
                    }



                    // Blocks the calling thread for one second before the next command. Counting
                    // all the pauses in this method, that adds at least four seconds on top of the
                    // four round trips.
                    Thread.Sleep(1000);

                    // The gateway is looked for at two fixed positions, to allow for two field
                    // layouts: the value at 14 after the key at 13, or the value at 6 after the
                    // key at 5.
                    foreach (string item in read.getRoutes(mikrotik))
                    {
                        // Lines shorter than the fixed indexes, and gateways with fewer than three
                        // dots, throw inside the try; the empty catch skips those lines instead of
                        // ending the loop.
                        try
                        {
                            string[] _item = item.Split('=');

                            if (_item[0] == $"!done") continue;

                            // A route matches when the gateway's first three dotted parts, joined
                            // back as "a.b.c", contain the same three parts of device.ip. For a
                            // device.ip of "a.b.c.d", any gateway "a.b.c.x" matches.
                            if (_item[13] == "gateway" && (_item[14].Split(".")[0] + "." + _item[14].Split(".")[1] + "." + _item[14].Split(".")[2]).Contains(device.ip.Split(".")[0] + "." + device.ip.Split(".")[1] + "." + device.ip.Split(".")[2])) { string gateway = _item[14]; }
                            
                            if (_item[5] == "gateway" && (_item[6].Split(".")[0] + "." + _item[6].Split(".")[1] + "." + _item[6].Split(".")[2]).Contains(device.ip.Split(".")[0] + "." + device.ip.Split(".")[1] + "." + device.ip.Split(".")[2])) { string gateway = _item[6]; }
                            
                        }
                        catch
                        {

                        }
                    }

                    // These two one-second pauses back to back leave a two-second gap before the
                    // system resource read.
                    Thread.Sleep(1000);
                    Thread.Sleep(1000);

                    // Unlike the address pass, this one does not rely on fixed positions: every
                    // part of every line is compared with the wanted keys, and the part right
                    // after a match is taken as that key's value.
                    foreach (string item in read.getMainInfo(mikrotik))
                    {


                        string[] _item = item.Split('=');

                        // If several lines carry the same key, the later line wins, because each
                        // match overwrites the variable.
                        for (int i = 0; i < _item.Length; i++)
                        {
                            if (_item[i] != "!done")
                            {
                                // Keys are compared as whole strings, so "version" matches only a
                                // part that is exactly "version"; any other key falls through the
                                // switch with no effect.
                                switch (_item[i])
                                {
                                    case "version":
                                        {
                                            routerOSversion = _item[i + 1];
                                            break;
                                        }
                                    case "board-name":
                                        {
                                            boardName = _item[i + 1];
                                            break;
                                        }
                                    case "cpu":
                                        {
                                            cpu = _item[i + 1];
                                            break;
                                        }
                                }
                            }
                        }
                    }

                    Thread.Sleep(1000);

                    // The routerboard reply supplies only the serial number, found the same way as
                    // above: by its key, taking the part that follows.
                    foreach (string item in read.getRouterBoardInfo(mikrotik))
                    {


                        string[] _item = item.Split('=');

                        for (int i = 0; i < _item.Length; i++)
                        {
                            if (_item[i] != "!done")
                                if (_item[i] == "serial-number") deviceSerialNumber = _item[i + 1];
                        }
                    }

                    // Copies the four gathered strings onto device and stamps the local time as
                    // its modification time before saving.
                    device.version = routerOSversion;
                    device.cpu = cpu;
                    device.boardName = boardName;
                    device.serialNumber = deviceSerialNumber;
                    device.dtLastModify = DateTime.Now;
                    // The save is awaited, so the method completes only after putModifyAsync
                    // returns. The call carries the current user's web API auth string from
                    // cybetix.auth.
                    await cybetix.mikrotik.func.device.api.putData.putModifyAsync(device, cybetix.auth.currentUserWebApiAuthString);

                }
            }
        }
        /// <summary>
        /// Each method issues one print or fetch command and hands back the raw reply lines
        /// unparsed; callers split them on '=' themselves, as baseParamsFromDevice does.
        /// </summary>
        public class read
        {
            /// <summary>
            /// General form of the readers below. command is sent as a single word already marked
            /// final with true, so it carries no attribute words; commands that need attributes are
            /// built from separate Send calls, as the write methods do.
            /// </summary>
            static public List<string> SendCommandAndRead(connect incConnection, string command)
            {
                incConnection.Send(command, true);
                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Sends the same command as the overload below. The only difference is that deviceId
            /// is handed on to Read, while the other overload calls Read with no argument.
            /// </summary>
            static public List<string> ip_firewall_addressList_print(connect incConnection, long deviceId)
            {
                incConnection.Send("/ip/firewall/address-list/print", true);

                List<string> retVal = incConnection.Read(deviceId);

                return retVal;
            }
            static public List<string> ip_firewall_addressList_print(connect incConnection)
            {
                incConnection.Send("/ip/firewall/address-list/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Sends "/export" and then "compact" as a second word; only the second is marked
            /// final, so one reply is read for the two words together.
            /// </summary>
            static public List<string> getConfig(connect incConnection)
            {
                incConnection.Send("/export");
                incConnection.Send("compact", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            static public List<string> getLog(connect incConnection)
            {
                incConnection.Send("/log/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Lists certificates from the same menu that newCRT, signCRT and exportCRT work on;
            /// the last two select an entry by a numeric crtId.
            /// </summary>
            static public List<string> getCRTs(connect incConnection)
            {
                incConnection.Send("/certificate/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Reads the /ppp/active menu, the same menu that closeActiveVPNConnection removes
            /// entries from by a numbers value.
            /// </summary>
            static public List<string> getActiveVPNConnections(connect incConnection)
            {
                incConnection.Send("/ppp/active/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Reads the PPP secrets that newOVPNUser adds to and that disableOVPNUser and
            /// enableOVPNUser switch off and on.
            /// </summary>
            static public List<string> getPPPSecrets(connect incConnection)
            {
                incConnection.Send("/ppp/secret/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            static public List<string> getEtherPorts(connect incConnection)
            {
                incConnection.Send("/interface/ethernet/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Reads the same bridge menu that interface_bridge_add, bridgeEnable and bridgeDisable
            /// act on.
            /// </summary>
            static public List<string> getBridges(connect incConnection)
            {
                incConnection.Send("/interface/bridge/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Lists the peers that newWireGuardPeer adds and removeWireGuardPeer removes, not the
            /// WireGuard interfaces themselves; wireguard.server.get lists those.
            /// </summary>
            static public List<string> getWireGuardPeersList(connect incConnection)
            {
                incConnection.Send("/interface/wireguard/peers/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            static public List<string> getQueueList(connect incConnection)
            {
                incConnection.Send("/queue/simple/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Source of the "version", "board-name" and "cpu" keys that baseParamsFromDevice
            /// reads.
            /// </summary>
            static public List<string> getMainInfo(connect incConnection)
            {
                incConnection.Send("/system/resource/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Source of the "serial-number" key that baseParamsFromDevice reads.
            /// </summary>
            static public List<string> getRouterBoardInfo(connect incConnection)
            {
                incConnection.Send("/system/routerboard/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Holds the same two command words, download before install, that update and
            /// updateInstall send. Those methods use their own string literals, so editing this
            /// array does not change what they send.
            /// </summary>
            public static string[] main = new string[] { "/system/package/update/download", "/system/package/update/install" };
            /// <summary>
            /// Returns the installed package list as raw reply lines, one record per package, for
            /// the caller to parse.
            /// </summary>
            static public List<string> getCurrentVersion(connect incConnection)
            {
                incConnection.Send("/system/package/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Sends only the download step. updateInstall sends the second word listed in main;
            /// the order in main puts download before install.
            /// </summary>
            static public List<string> update(connect incConnection)
            {
                incConnection.Send("/system/package/update/download", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            static public List<string> updateInstall(connect incConnection)
            {
                incConnection.Send("/system/package/update/install", true);

                List<string> retVal = incConnection.Read();


                return retVal;
            }
            static public List<string> getIdentity(connect incConnection)
            {
                incConnection.Send("/system/identity/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Used by baseParamsFromDevice to find the address entry that holds device.ip.
            /// </summary>
            static public List<string> getAdresses(connect incConnection)
            {
                incConnection.Send("/ip/address/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            static public List<string> getFireWallMangleRules(connect incConnection)
            {
                incConnection.Send("/ip/firewall/mangle/print", true);

                List<string> retVal = incConnection.Read();

                return retVal;
            }
            /// <summary>
            /// Tries the "/routing/route/print" path first and falls back to "/ip/route/print" when
            /// the device rejects the first prefix.
            /// </summary>
            static public List<string> getRoutes(connect incConnection)
            {
                incConnection.Send("/routing/route/print", true);

                List<string> retVal = incConnection.Read();

                // List.Contains compares whole strings, so only a reply element exactly equal to
                // this trap text triggers the fallback; any other error reply is returned as it
                // is. When the fallback runs, the first reply is discarded and only the second
                // reply is returned.
                if (retVal.Contains("!trap=message=no such command prefix"))
                {
                    incConnection.Send("/ip/route/print", true);
                    retVal = incConnection.Read();
                }


                return retVal;
            }
        
            public class interfaces
            {
                public class w60g
                {
                    /// <summary>
                    /// Monitors the fixed interface "wlan60-1" once, so only that interface can be
                    /// monitored through this method.
                    /// </summary>
                    static public List<string> monitorOnce(connect incConnection)
                    {
                        incConnection.Send("/interface/w60g/monitor");
                        incConnection.Send("=numbers=wlan60-1");
                        incConnection.Send("=once=", true);
                        List<string> retVal = incConnection.Read();

                        return retVal;
                    }
                }


            }
            public class wireguard
            {
                public class server
                {
                    /// <summary>
                    /// Lists the WireGuard interfaces themselves, unlike getWireGuardPeersList,
                    /// which lists their peers.
                    /// </summary>
                    static public List<string> get(connect incConnection)
                    {
                        incConnection.Send("/interface/wireguard/print", true);

                        List<string> retVal = incConnection.Read();

                        return retVal;
                    }

                }
            }


        }
        /// <summary>
        /// Each method builds one add, set, remove, enable or disable command from attribute words
        /// and reads the reply before returning. None returns a result; most only echo the reply
        /// lines to standard output, and a few read the reply and drop it.
        /// </summary>
        public class write
        {
            /// <summary>
            /// Reads the reply and throws it away, while capsManEnable prints its reply;
            /// capsman.write.DisableManager and EnableManager send these same two words.
            /// </summary>
            static public void capsManDisable(connect incConnection)
            {

                incConnection.Send("/caps-man/manager/set");
                incConnection.Send("=enabled=no", true);



                incConnection.Read();
            }
            static public void capsManEnable(connect incConnection)
            {

                incConnection.Send("/caps-man/manager/set");
                incConnection.Send("=enabled=yes", true);



                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }

            /// <summary>
            /// name is used as the new bridge's name.
            /// </summary>
            static public void interface_bridge_add(connect incConnection, string name)
            {

                incConnection.Send("/interface/bridge/add");
                incConnection.Send("=name=" + name, true);



                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Creates a VLAN interface called name on incInterface, with vlanid as its tag; all
            /// three values are sent as text exactly as given.
            /// </summary>
            static public void interface_vlan_add(connect incConnection, string name, string incInterface, string vlanid)
            {

                incConnection.Send("/interface/vlan/add");
                incConnection.Send("=interface=" + incInterface);
                incConnection.Send("=name=" + name);
                incConnection.Send("=vlan-id=" + vlanid, true);

                foreach (string str in incConnection.Read())

                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Adds incInterface as a port of bridge, which names an existing bridge such as one
            /// created by interface_bridge_add.
            /// </summary>
            static public void interface_bridge_port_add(connect incConnection, string incInterface, string bridge)
            {
                incConnection.Send("/interface/bridge/port/add");
                incConnection.Send("=interface=" + incInterface);
                incConnection.Send("=bridge=" + bridge, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Four overloads share this command, with or without a timeout word and with or
            /// without deviceId. The ones without deviceId call the plain Send and Read and discard
            /// the reply.
            /// </summary>
            static public void ip_firewall_addressList_add(connect incConnection, string address, string list, string timeout)
            {
                incConnection.Send("/ip/firewall/address-list/add");
                incConnection.Send("=address=" + address);
                incConnection.Send("=timeout=" + timeout);
                incConnection.Send("=list=" + list, true);
                incConnection.Read();
            }
            /// <summary>
            /// done is an out argument on every Send, so each call overwrites it. Only the value
            /// from the last Send, the one carrying the list word and the final flag, reaches the
            /// caller; deviceId is also passed to Read.
            /// </summary>
            static public void ip_firewall_addressList_add(connect incConnection, string address, string list, string timeout, long deviceId, out bool done)
            {
                incConnection.Send("/ip/firewall/address-list/add", deviceId, out done);
                incConnection.Send("=address=" + address, deviceId, out done);
                incConnection.Send("=timeout=" + timeout, deviceId, out done);
                incConnection.Send("=list=" + list, true, deviceId, out done);
                incConnection.Read(deviceId);
            }

            /// <summary>
            /// Same as the overload above but without a timeout word, so only address and list are
            /// sent.
            /// </summary>
            static public void ip_firewall_addressList_add(connect incConnection, string address, string list)
            {
                incConnection.Send("/ip/firewall/address-list/add");
                incConnection.Send("=address=" + address);
                incConnection.Send("=list=" + list, true);
                incConnection.Read();
            }
            /// <summary>
            /// As in the timeout overload, done ends up holding only the result of the third and
            /// final Send.
            /// </summary>
            static public void ip_firewall_addressList_add(connect incConnection, string address, string list, long deviceId, out bool done)
            {
                incConnection.Send("/ip/firewall/address-list/add", deviceId, out done);
                incConnection.Send("=address=" + address, deviceId, out done);
                incConnection.Send("=list=" + list, true, deviceId, out done);
                incConnection.Read(deviceId);
            }
            /// <summary>
            /// number is passed through unchanged as the numbers word, and the reply lines are
            /// printed.
            /// </summary>
            static public void ip_firewall_addressList_remove(connect incConnection, string number)
            {
                incConnection.Send("/ip/firewall/address-list/remove");
                incConnection.Send("=numbers=" + number, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Removes an active PPP connection chosen by connId, sent unchanged as the numbers
            /// word.
            /// </summary>
            static public void closeActiveVPNConnection(connect incConnection, string connId)
            {
                incConnection.Send("/ppp/active/remove");
                incConnection.Send("=numbers=" + connId, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Adds a PPP secret whose service and profile are both fixed to "ovpn"; only name,
            /// password and comment vary. The words go out in the order password, name, comment,
            /// service, profile, and profile carries the final flag.
            /// </summary>
            static public void newOVPNUser(connect incConnection, string username, string password, string comment)
            {
                incConnection.Send("/ppp/secret/add");
                incConnection.Send("=password=" + password);
                incConnection.Send("=name=" + username);
                incConnection.Send("=comment=" + comment);
                incConnection.Send("=service=ovpn");
                incConnection.Send("=profile=ovpn", true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// secretId is a long turned into text by string concatenation; for example, 3 gives
            /// "=numbers=3".
            /// </summary>
            static public void disableOVPNUser(connect incConnection, long secretId)
            {
                incConnection.Send("/ppp/secret/disable");
                incConnection.Send("=numbers=" + secretId, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            static public void enableOVPNUser(connect incConnection, long secretId)
            {
                incConnection.Send("/ppp/secret/enable");
                incConnection.Send("=numbers=" + secretId, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Unlike bridgeEnable, this reads the reply without printing it.
            /// </summary>
            static public void bridgeDisable(connect incConnection, string bridgeId)
            {
                incConnection.Send("/interface/bridge/disable");
                incConnection.Send("=numbers=" + bridgeId, true);

                incConnection.Read();
            }
            static public void bridgeEnable(connect incConnection, string bridgeId)
            {
                incConnection.Send("/interface/bridge/enable");
                incConnection.Send("=numbers=" + bridgeId, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Sends the same command as wireguard.server.add but with listen-port before name; the
            /// values are passed as text, so port is not checked to be a number.
            /// </summary>
            static public void newWGInstance(connect incConnection, string port, string name)
            {
                incConnection.Send("/interface/wireguard/add");
                incConnection.Send("=listen-port=" + port);
                incConnection.Send("=name=" + name, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Adds a certificate valid for 365 days with a 2048-bit key for TLS client use.
            /// Country, locality, organization and unit are fixed constants; only crtName varies,
            /// and it is used as both common-name and name. The certificate is only created here;
            /// signCRT and exportCRT act on it afterwards by crtId.
            /// </summary>
            static public void newCRT(connect incConnection, string crtName)
            {
                incConnection.Send("/certificate/add");
                incConnection.Send("=days-valid=365");
                incConnection.Send("=common-name=" + crtName);
                incConnection.Send("=name=" + crtName);
                incConnection.Send("=country=RU");
                incConnection.Send("=locality=Moscow");
                incConnection.Send("=organization=Northwind Telecom");
                incConnection.Send("=unit=Users");
                incConnection.Send("=key-usage=tls-client");
                incConnection.Send("=key-size=2048", true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Sends the same words as the two-argument ip_firewall_addressList_add but prints the
            /// reply instead of discarding it; addresses goes out as a single address word.
            /// </summary>
            static public void newFireWallAddressList(connect incConnection, string addresses, string list)
            {
                incConnection.Send("/ip/firewall/address-list/add");
                incConnection.Send("=address=" + addresses);
                incConnection.Send("=list=" + list, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Signs the certificate selected by crtId, with the certificate named "ca" as issuer;
            /// crtName is sent as the name word.
            /// </summary>
            static public void signCRT(connect incConnection, string crtName, long crtId)
            {
                incConnection.Send("/certificate/sign");
                incConnection.Send("=number=" + crtId);
                incConnection.Send("=name=" + crtName);
                incConnection.Send("=ca=ca", true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Exports the certificate chosen by crtId as PEM into a file named crtName, with
            /// exportPassphrase sent as the export passphrase.
            /// </summary>
            static public void exportCRT(connect incConnection, string crtName, long crtId, string exportPassphrase)
            {
                incConnection.Send("/certificate/export-certificate");
                incConnection.Send("=numbers=" + crtId);
                incConnection.Send("=file-name=" + crtName);
                incConnection.Send("=type=pem");
                incConnection.Send("=export-passphrase=" + exportPassphrase, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Attaches a peer with public key incPeerPubKey to the WireGuard interface
            /// incWGInstance; incAllowedIPs is passed unchanged as the single allowed-address word.
            /// </summary>
            static public void newWireGuardPeer(connect incConnection, string incWGInstance, string incPeerPubKey, string incAllowedIPs, string comment)
            {
                incConnection.Send("/interface/wireguard/peers/add");
                incConnection.Send("=interface=" + incWGInstance);
                incConnection.Send("=public-key=" + incPeerPubKey);
                incConnection.Send("=allowed-address=" + incAllowedIPs);
                incConnection.Send("=comment=" + comment, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Finds the peer by its public key and sets the same four attribute words as
            /// newWireGuardPeer on it.
            /// </summary>
            static public void editWireGuardPeer(connect incConnection, string incWGInstance, string incPeerPubKey, string incAllowedIPs, string comment)
            {
                incConnection.Send("/interface/wireguard/peers/print");
                incConnection.Send("?public-key=" + incPeerPubKey, true);
                string id = incConnection.Read().FirstOrDefault(line => line.StartsWith("!re"))?.Split("=.id=")[1].Split('=')[0];

                incConnection.Send("/interface/wireguard/peers/set");
                incConnection.Send("=.id=" + id);
                incConnection.Send("=interface=" + incWGInstance);
                incConnection.Send("=public-key=" + incPeerPubKey);
                incConnection.Send("=allowed-address=" + incAllowedIPs);
                incConnection.Send("=comment=" + comment, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }
            /// <summary>
            /// Removes the peer selected by number, sent unchanged as the numbers word.
            /// </summary>
            static public void removeWireGuardPeer(connect incConnection, string number)
            {
                incConnection.Send("/interface/wireguard/peers/remove");
                incConnection.Send("=numbers=" + number, true);

                foreach (string str in incConnection.Read())
                    System.Console.WriteLine(str);
            }


            public class user
            {

                public class group
                {
                    /// <summary>
                    /// Creates a user group named "readOW" limited to the winbox and read policies;
                    /// AddUser can then place a user in it by passing "readOW" as group.
                    /// </summary>
                    static public void readOW(connect incConnection)
                    {
                        incConnection.Send("/user/group/add");
                        incConnection.Send("=policy=winbox,read");
                        incConnection.Send("=name=readOW", true);

                        foreach (string str in incConnection.Read())
                            System.Console.WriteLine(str);
                    }
                }

                /// <summary>
                /// Adds a user with the given password and group; group names an existing group,
                /// such as "readOW" from readOW.
                /// </summary>
                static public void AddUser(connect incConnection, string username, string password, string group)
                {
                    incConnection.Send("/user/add");
                    incConnection.Send("=password=" + password);
                    incConnection.Send("=name=" + username);
                    incConnection.Send("=group=" + group, true);

                    foreach (string str in incConnection.Read())
                        System.Console.WriteLine(str);
                }
            }
            public class wireguard
            {
                public class server
                {
                    /// <summary>
                    /// Adds a WireGuard interface named incName listening on incPort, both sent as
                    /// text.
                    /// </summary>
                    static public void add(connect incConnection, string incName, string incPort)
                    {
                        incConnection.Send("/interface/wireguard/add");
                        incConnection.Send("=name=" + incName);
                        incConnection.Send("=listen-port=" + incPort, true);

                        foreach (string str in incConnection.Read())
                            System.Console.WriteLine(str);
                    }
                }
            }
            public class ip
            {
                public class address
                {
                    /// <summary>
                    /// incAddress, incNetwork and incInterface are sent unchanged as the three
                    /// attribute words, with interface last carrying the final flag.
                    /// </summary>
                    static public void add(connect incConnection, string incAddress, string incNetwork, string incInterface)
                    {
                        incConnection.Send("/ip/address/add");
                        incConnection.Send("=address=" + incAddress);
                        incConnection.Send("=network=" + incNetwork);
                        incConnection.Send("=interface=" + incInterface, true);

                        foreach (string str in incConnection.Read())
                            System.Console.WriteLine(str);
                    }
                }
            }
        }
        /// <summary>
        /// Wireless controller helpers. The three methods directly below are shortcuts that fill in
        /// band and extra channel settings and forward to channels.custom. The nested classes group
        /// channel settings, reads, writes, monitoring and provisioning, all on the /caps-man
        /// menus.
        /// </summary>
        public class capsman
        {
            /// <summary>
            /// Forwards with band "2ghz-b/g/n" and control-channel width "20mhz" fixed; only
            /// channel and width come from the caller, and channel becomes a frequency through the
            /// 2.4 GHz table.
            /// </summary>
            public static void Set24GHzChannel(connect connection, string configurationName, string channel, string width = "20mhz")
            {
                api.capsman.channels.custom.Set24GHzChannel(connection, configurationName, channel, width, "2ghz-b/g/n", "20mhz");
            }

            /// <summary>
            /// Forwards with band "5ghz-a/n/ac" and skip-dfs-channels "false"; channel becomes a
            /// frequency through the 5 GHz table.
            /// </summary>
            public static void Set5GHzChannel(connect connection, string configurationName, string channel, string width = "20mhz")
            {
                api.capsman.channels.custom.Set5GHzChannel(connection, configurationName, channel, width, "5ghz-a/n/ac", "false");
            }

            /// <summary>
            /// Sets frequency-mode "regulatory-domain" at "20mhz" width for the given band instead
            /// of pinning a single frequency.
            /// </summary>
            public static void EnableAutoChannelSelection(connect connection, string configurationName, string band)
            {
                api.capsman.channels.custom.SetAutoChannelSelection(connection, configurationName, band, "regulatory-domain", "20mhz");
            }

            // CAPsMAN universal functions
            public class channels
            {
                // Private helper functions
                private static string Get24GHzFrequency(string channel)
                {
                    // Maps a 2.4 GHz channel number to its centre frequency in MHz. Channels 1 to
                    // 13 are 2407 plus 5 times the channel, so "6" gives 2407 + 30 = "2437";
                    // channel 14 is the separate value "2484". The table is rebuilt on every call.
                    var frequencies = new Dictionary<string, string>
            {
                { "1", "2412" }, { "2", "2417" }, { "3", "2422" }, { "4", "2427" },
                { "5", "2432" }, { "6", "2437" }, { "7", "2442" }, { "8", "2447" },
                { "9", "2452" }, { "10", "2457" }, { "11", "2462" }, { "12", "2467" },
                { "13", "2472" }, { "14", "2484" }
            };

                    // Keys are exact strings, so "06", " 6" or "15" all miss the table and fall
                    // back to "2412", the channel 1 frequency, with no error raised.
                    if (!frequencies.ContainsKey(channel))
                        return "2412";

                    return frequencies[channel];
                }

                private static string Get5GHzFrequency(string channel)
                {
                    // 5 GHz channels map to 5000 plus 5 times the channel, so "100" gives 5000 +
                    // 500 = "5500". The table holds 36 to 64, 100 to 140 and 149 to 165, in steps
                    // of four.
                    var frequencies = new Dictionary<string, string>
            {
                { "36", "5180" }, { "40", "5200" }, { "44", "5220" }, { "48", "5240" },
                { "52", "5260" }, { "56", "5280" }, { "60", "5300" }, { "64", "5320" },
                { "100", "5500" }, { "104", "5520" }, { "108", "5540" }, { "112", "5560" },
                { "116", "5580" }, { "120", "5600" }, { "124", "5620" }, { "128", "5640" },
                { "132", "5660" }, { "136", "5680" }, { "140", "5700" }, { "149", "5745" },
                { "153", "5765" }, { "157", "5785" }, { "161", "5805" }, { "165", "5825" }
            };

                    // A channel not in the table, for example "144", falls back to "5180", the
                    // channel 36 frequency, with no error raised.
                    if (!frequencies.ContainsKey(channel))
                        return "5180";

                    return frequencies[channel];
                }

                // Predefined CAPsMAN channel configurations
                public static class predefined
                {
                    /// <summary>
                    /// Sends five separate set commands on the same configuration: channels 1, 6
                    /// and 11 at 20 MHz, then 3 and 8 at 20/40mhz-ce. Each is its own round trip,
                    /// and channel 8 is the last one sent.
                    /// </summary>
                    public static void Add24GHzStandardChannels(connect connection, string configurationName)
                    {
                        api.capsman.Set24GHzChannel(connection, configurationName, "1", "20mhz");
                        api.capsman.Set24GHzChannel(connection, configurationName, "6", "20mhz");
                        api.capsman.Set24GHzChannel(connection, configurationName, "11", "20mhz");
                        api.capsman.Set24GHzChannel(connection, configurationName, "3", "20/40mhz-ce");
                        api.capsman.Set24GHzChannel(connection, configurationName, "8", "20/40mhz-ce");
                    }

                    /// <summary>
                    /// Sends thirteen set commands, channels 1 to 13 at 20 MHz; channel 14 from the
                    /// frequency table is not included.
                    /// </summary>
                    public static void Add24GHzAllChannels(connect connection, string configurationName)
                    {
                        for (int i = 1; i <= 13; i++)
                        {
                            api.capsman.Set24GHzChannel(connection, configurationName, i.ToString(), "20mhz");
                        }
                    }

                    /// <summary>
                    /// Each of the four channels is sent three times, at 20, 40 and 80 MHz, for 4 x
                    /// 3 = 12 set commands, ending with channel 48 at 80 MHz.
                    /// </summary>
                    public static void Add5GHzLowChannels(connect connection, string configurationName)
                    {
                        string[] channels = { "36", "40", "44", "48" };
                        foreach (string channel in channels)
                        {
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "20mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "40mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "80mhz");
                        }
                    }

                    /// <summary>
                    /// Four channels at two widths, 20 and 40 MHz, make 8 set commands; no 80 MHz
                    /// width is sent here.
                    /// </summary>
                    public static void Add5GHzMiddleChannels(connect connection, string configurationName)
                    {
                        string[] channels = { "52", "56", "60", "64" };
                        foreach (string channel in channels)
                        {
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "20mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "40mhz");
                        }
                    }

                    /// <summary>
                    /// Seventeen channels at three widths make 51 set commands. "144" is in this
                    /// list but not in the 5 GHz table, so its three commands carry the fallback
                    /// frequency "5180".
                    /// </summary>
                    public static void Add5GHzHighChannels(connect connection, string configurationName)
                    {
                        string[] channels = { "100", "104", "108", "112", "116", "120", "124", "128", "132", "136", "140", "144", "149", "153", "157", "161", "165" };
                        foreach (string channel in channels)
                        {
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "20mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "40mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "80mhz");
                        }
                    }

                    /// <summary>
                    /// Fifteen channels from 52 to 140 at three widths make 45 set commands; each
                    /// goes through the shortcut Set5GHzChannel, which sends skip-dfs-channels
                    /// "false".
                    /// </summary>
                    public static void Add5GHzDFSChannels(connect connection, string configurationName)
                    {
                        string[] dfsChannels = { "52", "56", "60", "64", "100", "104", "108", "112", "116", "120", "124", "128", "132", "136", "140" };
                        foreach (string channel in dfsChannels)
                        {
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "20mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "40mhz");
                            api.capsman.Set5GHzChannel(connection, configurationName, channel, "80mhz");
                        }
                    }
                }

                // Custom channel configuration
                public static class custom
                {
                    /// <summary>
                    /// Sends band, frequency, width and control-channel width in one set command on
                    /// the configuration named by configurationName. channel goes through the 2.4
                    /// GHz table, so an unknown channel still sends "2412". The reply is read and
                    /// dropped.
                    /// </summary>
                    public static void Set24GHzChannel(connect connection, string configurationName, string channel, string width = "20mhz", string band = "2ghz-b/g/n", string controlChannelWidth = "20mhz")
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=channel.frequency=" + api.capsman.channels.Get24GHzFrequency(channel));
                        connection.Send("=channel.width=" + width);
                        connection.Send("=channel.control-channel-width=" + controlChannelWidth, true);
                        connection.Read();
                    }

                    /// <summary>
                    /// Same shape as the 2.4 GHz setter, but with the 5 GHz table and a
                    /// skip-dfs-channels word in place of control-channel width; an unknown channel
                    /// sends "5180".
                    /// </summary>
                    public static void Set5GHzChannel(connect connection, string configurationName, string channel, string width = "20mhz", string band = "5ghz-a/n/ac", string skipDfsChannels = "false")
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=channel.frequency=" + api.capsman.channels.Get5GHzFrequency(channel));
                        connection.Send("=channel.width=" + width);
                        connection.Send("=channel.skip-dfs-channels=" + skipDfsChannels, true);
                        connection.Read();
                    }

                    /// <summary>
                    /// Sends frequency-mode instead of a frequency word, so no channel table lookup
                    /// happens here.
                    /// </summary>
                    public static void SetAutoChannelSelection(connect connection, string configurationName, string band, string mode = "regulatory-domain", string width = "20mhz")
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=channel.frequency-mode=" + mode);
                        connection.Send("=channel.width=" + width, true);
                        connection.Read();
                    }
                    /// <summary>
                    /// txPower is sent as given, so "18" becomes "=tx-power=18"; band is sent
                    /// alongside it as channel.band in the same set.
                    /// </summary>
                    public static void SetChannelTxPower(connect connection, string configurationName, string txPower, string band)
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=tx-power=" + txPower, true);
                        connection.Read();
                    }
                }

                // Advanced channel settings
                public static class advanced
                {
                    /// <summary>
                    /// Sets installation, mode and country on the configuration together with the
                    /// band, defaulting to "any", "ap" and "russia".
                    /// </summary>
                    public static void SetChannelAdvanced(connect connection, string configurationName, string band, string installation = "any", string mode = "ap", string country = "russia")
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=installation=" + installation);
                        connection.Send("=mode=" + mode);
                        connection.Send("=country=" + country, true);
                        connection.Read();
                    }

                    /// <summary>
                    /// Sets mode, chain and frequency-offset together with the band, defaulting to
                    /// "station-bridge", "0" and "0".
                    /// </summary>
                    public static void SetWirelessMode(connect connection, string configurationName, string band, string mode = "station-bridge", string chain = "0", string frequencyOffset = "0")
                    {
                        connection.Send("/caps-man/configuration/set");
                        connection.Send("=numbers=" + configurationName);
                        connection.Send("=channel.band=" + band);
                        connection.Send("=mode=" + mode);
                        connection.Send("=chain=" + chain);
                        connection.Send("=frequency-offset=" + frequencyOffset, true);
                        connection.Read();
                    }
                }
            }

            // CAPsMAN read functions
            public class read
            {
                public static List<string> GetManager(connect connection)
                {
                    connection.Send("/caps-man/manager/print", true);
                    return connection.Read();
                }

                public static List<string> GetConfigurations(connect connection)
                {
                    connection.Send("/caps-man/configuration/print", true);
                    return connection.Read();
                }

                public static List<string> GetProvisioningRules(connect connection)
                {
                    connection.Send("/caps-man/provisioning/print", true);
                    return connection.Read();
                }

                public static List<string> GetAccessList(connect connection)
                {
                    connection.Send("/caps-man/access-list/print", true);
                    return connection.Read();
                }

                public static List<string> GetDatapaths(connect connection)
                {
                    connection.Send("/caps-man/datapath/print", true);
                    return connection.Read();
                }

                public static List<string> GetSecurityConfigs(connect connection)
                {
                    connection.Send("/caps-man/security/print", true);
                    return connection.Read();
                }

                public static List<string> GetInterfaces(connect connection)
                {
                    connection.Send("/caps-man/interface/print", true);
                    return connection.Read();
                }

                public static List<string> GetRegistrationTable(connect connection)
                {
                    connection.Send("/caps-man/registration-table/print", true);
                    return connection.Read();
                }

                /// <summary>
                /// Reads the same table as GetRegistrationTable but keeps only lines that hold an
                /// "=rx-rate=" word and do not hold "=registration=no". The '=' on both sides makes
                /// the match hit the key itself. A line without rx-rate, such as a bare "!done", is
                /// dropped, so a table with no matches gives an empty list.
                /// </summary>
                public static List<string> GetConnectedStations(connect connection)
                {
                    connection.Send("/caps-man/registration-table/print", true);
                    var result = connection.Read();

                    // Filter for actually connected stations (not just registered)
                    return result.Where(line => line.Contains("=rx-rate=") && !line.Contains("=registration=no")).ToList();
                }

                /// <summary>
                /// Adds the MAC as a mac-address word on the print; monitor.GetRemoteCapabilities
                /// sends the same two words.
                /// </summary>
                public static List<string> GetRemoteCapabilities(connect connection, string macAddress)
                {
                    connection.Send("/caps-man/remote-capability/print");
                    connection.Send("=mac-address=" + macAddress, true);
                    return connection.Read();
                }
            }

            // CAPsMAN write functions
            public class write
            {
                public static void EnableManager(connect connection)
                {
                    connection.Send("/caps-man/manager/set");
                    connection.Send("=enabled=yes", true);
                    connection.Read();
                }

                public static void DisableManager(connect connection)
                {
                    connection.Send("/caps-man/manager/set");
                    connection.Send("=enabled=no", true);
                    connection.Read();
                }

                /// <summary>
                /// certificate defaults to "none", which is not empty and so is sent; only null or
                /// an empty string leaves the certificate word out. upgradeFirmware becomes "yes"
                /// or "no", so false sends "=upgrade-firmware=no".
                /// </summary>
                public static void SetManagerConfiguration(connect connection, string certificate = "none", bool upgradeFirmware = false)
                {
                    connection.Send("/caps-man/manager/set");
                    if (!string.IsNullOrEmpty(certificate))
                    {
                        connection.Send("=certificate=" + certificate);
                    }
                    connection.Send("=upgrade-firmware=" + (upgradeFirmware ? "yes" : "no"), true);
                    connection.Read();
                }

                /// <summary>
                /// securityProfile names a profile for the configuration to point at;
                /// InitializeCapsManController creates one with AddSecurityProfile before adding
                /// its configuration.
                /// </summary>
                public static void AddConfiguration(connect connection, string name, string ssid, string securityProfile = "default")
                {
                    connection.Send("/caps-man/configuration/add");
                    connection.Send("=name=" + name);
                    connection.Send("=ssid=" + ssid);
                    connection.Send("=security-profile=" + securityProfile, true);
                    connection.Read();
                }

                /// <summary>
                /// masterConfiguration names a configuration, such as one made by AddConfiguration.
                /// action defaults to "create-disabled", supported bands to "2ghz-5ghz" and
                /// hardware modes to "gn".
                /// </summary>
                public static void AddProvisioningRule(connect connection, string name, string masterConfiguration, string action = "create-disabled", string supportedBands = "2ghz-5ghz", string hwSupportedModes = "gn")
                {
                    connection.Send("/caps-man/provisioning/add");
                    connection.Send("=name=" + name);
                    connection.Send("=master-configuration=" + masterConfiguration);
                    connection.Send("=action=" + action);
                    connection.Send("=supported-bands=" + supportedBands);
                    connection.Send("=hw-supported-modes=" + hwSupportedModes, true);
                    connection.Read();
                }

                /// <summary>
                /// Adds a datapath attached to bridge, defaulting to "bridge-local", with local
                /// forwarding "yes" unless told otherwise.
                /// </summary>
                public static void AddDatapath(connect connection, string name, string bridge = "bridge-local", string localForwarding = "yes")
                {
                    connection.Send("/caps-man/datapath/add");
                    connection.Send("=name=" + name);
                    connection.Send("=bridge=" + bridge);
                    connection.Send("=local-forwarding=" + localForwarding, true);
                    connection.Read();
                }

                /// <summary>
                /// With the default empty passphrase, no passphrase word is sent at all. Encryption
                /// is always "aes-ccm", and that word carries the final flag.
                /// </summary>
                public static void AddSecurityProfile(connect connection, string name, string authenticationTypes = "wpa2-psk", string passphrase = "")
                {
                    connection.Send("/caps-man/security/add");
                    connection.Send("=name=" + name);
                    connection.Send("=authentication-types=" + authenticationTypes);
                    if (!string.IsNullOrEmpty(passphrase))
                    {
                        connection.Send("=passphrase=" + passphrase);
                    }
                    connection.Send("=encryption=aes-ccm", true);
                    connection.Read();
                }

                /// <summary>
                /// comment is optional and left out when empty; signal-range is fixed at -120..120
                /// and always closes the command.
                /// </summary>
                public static void AddAccessList(connect connection, string macAddress, string action = "accept", string comment = "")
                {
                    connection.Send("/caps-man/access-list/add");
                    connection.Send("=mac-address=" + macAddress);
                    connection.Send("=action=" + action);
                    if (!string.IsNullOrEmpty(comment))
                    {
                        connection.Send("=comment=" + comment);
                    }
                    connection.Send("=signal-range=-120..120", true);
                    connection.Read();
                }

                public static void EnableInterface(connect connection, string interfaceName)
                {
                    connection.Send("/caps-man/interface/enable");
                    connection.Send("=numbers=" + interfaceName, true);
                    connection.Read();
                }

                public static void DisableInterface(connect connection, string interfaceName)
                {
                    connection.Send("/caps-man/interface/disable");
                    connection.Send("=numbers=" + interfaceName, true);
                    connection.Read();
                }

                /// <summary>
                /// Finds the registration-table entry of the MAC and removes it by its .id.
                /// </summary>
                public static void KickStation(connect connection, string macAddress)
                {
                    connection.Send("/caps-man/registration-table/print");
                    connection.Send("?mac-address=" + macAddress, true);
                    string id = connection.Read().FirstOrDefault(line => line.StartsWith("!re"))?.Split("=.id=")[1].Split('=')[0];

                    connection.Send("/caps-man/registration-table/remove");
                    connection.Send("=.id=" + id, true);
                    connection.Read();
                }

                /// <summary>
                /// Adds a reject entry for the MAC with a timeout in minutes. The int is written
                /// with an "m" suffix, so the default 5 sends "=timeout=5m".
                /// </summary>
                public static void BanStation(connect connection, string macAddress, int timeout = 5)
                {
                    connection.Send("/caps-man/access-list/add");
                    connection.Send("=mac-address=" + macAddress);
                    connection.Send("=action=reject");
                    connection.Send($"=timeout={timeout}m", true);
                    connection.Read();
                }

                /// <summary>
                /// Takes a frequency directly, with no table lookup, and an int width written with
                /// "mhz", so width 40 sends "=channel.width=40mhz". The default band is "5ghz", not
                /// the "5ghz-a/n/ac" used by the channel helpers.
                /// </summary>
                public static void SetChannel(connect connection, string configurationName, string frequency, string band = "5ghz", int width = 20)
                {
                    connection.Send("/caps-man/configuration/set");
                    connection.Send("=numbers=" + configurationName);
                    connection.Send("=channel.band=" + band);
                    connection.Send("=channel.frequency=" + frequency);
                    connection.Send($"=channel.width={width}mhz", true);
                    connection.Read();
                }

                /// <summary>
                /// Unlike channels.custom.SetChannelTxPower, no band word is sent, only tx-power;
                /// the default level is "20".
                /// </summary>
                public static void SetTxPower(connect connection, string configurationName, string powerLevel = "20")
                {
                    connection.Send("/caps-man/configuration/set");
                    connection.Send("=numbers=" + configurationName);
                    connection.Send("=tx-power=" + powerLevel, true);
                    connection.Read();
                }
            }

            // CAPsMAN monitor functions
            public class monitor
            {
                /// <summary>
                /// interfaceName is optional, and when it is empty no numbers word is sent.
                /// "=once=" is always added and carries the final flag, and the method returns a
                /// single Read of the reply.
                /// </summary>
                public static List<string> GetInterfaceStatistics(connect connection, string interfaceName = "")
                {
                    connection.Send("/caps-man/interface/monitor");
                    if (!string.IsNullOrEmpty(interfaceName))
                    {
                        connection.Send("=numbers=" + interfaceName);
                    }
                    connection.Send("=once=", true);
                    return connection.Read();
                }

                public static List<string> GetRemoteCapabilities(connect connection, string macAddress)
                {
                    connection.Send("/caps-man/remote-capability/print");
                    connection.Send("=mac-address=" + macAddress, true);
                    return connection.Read();
                }

                /// <summary>
                /// Prints the same registration table as the read class, with an extra "=stats="
                /// word.
                /// </summary>
                public static List<string> GetRegistrationStatistics(connect connection)
                {
                    connection.Send("/caps-man/registration-table/print");
                    connection.Send("=stats=", true);
                    return connection.Read();
                }
            }

            // CAPsMAN provisioning functions
            public class provisioning
            {
                /// <summary>
                /// Targets the remote access point by its MAC address, sent as the mac-address
                /// word.
                /// </summary>
                public static void ResetConfiguration(connect connection, string macAddress)
                {
                    connection.Send("/caps-man/provisioning/reset");
                    connection.Send("=mac-address=" + macAddress, true);
                    connection.Read();
                }

                /// <summary>
                /// Also selects the remote access point by mac-address; the reply is read and
                /// dropped.
                /// </summary>
                public static void UpdateFirmware(connect connection, string macAddress)
                {
                    connection.Send("/caps-man/provisioning/update");
                    connection.Send("=mac-address=" + macAddress, true);
                    connection.Read();
                }
            }
        }




        // CAPsMAN Example Usage Class
        public class CapsManExamples
        {
            // Example 1: Set up dual-band access point with channels
            public static void ConfigureDualBandAccessPoint(connect connection)
            {
                // Issues 22 commands in order: 1 configuration add, 5 standard 2.4 GHz sets, 1
                // extra set for channel 1, 12 low 5 GHz sets, 1 extra set for channel 36 and 2
                // power sets. The configuration is added first because every later set names it
                // through configName.
                string configName = "office-dual-band";

                // Add configuration
                api.capsman.write.AddConfiguration(connection, configName, "Office-WiFi", "default-security");

                // Configure 2.4GHz channels
                api.capsman.channels.predefined.Add24GHzStandardChannels(connection, configName);
                // Sent after the five standard channels, so this channel 1 at 20/40mhz-ce is the
                // last 2.4 GHz channel set for the configuration.
                api.capsman.Set24GHzChannel(connection, configName, "1", "20/40mhz-ce"); // Additional high-width channel

                // Configure 5GHz channels
                api.capsman.channels.predefined.Add5GHzLowChannels(connection, configName);
                // Follows the twelve low-channel sets, making channel 36 at 80 MHz the last 5 GHz
                // channel command sent.
                api.capsman.Set5GHzChannel(connection, configName, "36", "80mhz"); // High-capacity channel

                // Set transmit power
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "18", "2ghz-b/g/n");
                // Power is set per band, each in its own set: "18" goes with the 2.4 GHz band word
                // and "20" with the 5 GHz one.
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "20", "5ghz-a/n/ac");
            }

            // Example 2: Configure for high-density environment
            public static void ConfigureHighDensityNetwork(connect connection)
            {
                // Seven commands in all: configuration add, three 2.4 GHz channel sets, one 5 GHz
                // auto-selection set and two power sets.
                string configName = "high-density";

                // Add configuration
                api.capsman.write.AddConfiguration(connection, configName, "High-Density-WiFi", "wpa2-security");

                // Use only non-overlapping 20MHz channels
                api.capsman.Set24GHzChannel(connection, configName, "1", "20mhz");
                api.capsman.Set24GHzChannel(connection, configName, "6", "20mhz");
                api.capsman.Set24GHzChannel(connection, configName, "11", "20mhz");

                // Prefer 5GHz for better performance
                api.capsman.EnableAutoChannelSelection(connection, configName, "5ghz-a/n/ac");

                // Lower power to reduce interference
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "14", "2ghz-b/g/n");
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "16", "5ghz-a/n/ac");
            }

            // Example 3: Configure for public hotspot
            public static void ConfigurePublicHotspot(connect connection)
            {
                // Both bands get auto channel selection instead of fixed channels, so no frequency
                // table lookup happens in this example; it sends five commands in all.
                string configName = "public-hotspot";

                // Add open configuration
                api.capsman.write.AddConfiguration(connection, configName, "Public-Free-WiFi", "open-security");

                // Enable auto channel selection for best performance
                api.capsman.EnableAutoChannelSelection(connection, configName, "2ghz-b/g/n");
                api.capsman.EnableAutoChannelSelection(connection, configName, "5ghz-a/n/ac");

                // Use consistent power levels
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "24", "2ghz-b/g/n");
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "26", "5ghz-a/n/ac");
            }

            // Example 4: Configure for wireless backhaul
            public static void ConfigureBackhaulNetwork(connect connection)
            {
                // Sends 1 add, 51 high-channel sets, 2 extra 80 MHz sets and 1 power set, 55
                // commands in all; channels 149 and 157 at 80 MHz are sent again after the
                // predefined list.
                string configName = "backhaul-links";

                // Add configuration
                api.capsman.write.AddConfiguration(connection, configName, "Backhaul", "wpa2-enterprise");

                // Use high-power channels on 5GHz only
                api.capsman.channels.predefined.Add5GHzHighChannels(connection, configName);
                api.capsman.Set5GHzChannel(connection, configName, "149", "80mhz");
                api.capsman.Set5GHzChannel(connection, configName, "157", "80mhz");

                // Maximum power for backhaul
                api.capsman.channels.custom.SetChannelTxPower(connection, configName, "28", "5ghz-a/n/ac");
            }

            // Example 5: Initialize CAPsMAN controller
            public static void InitializeCapsManController(connect connection)
            {
                // Enable CAPsMAN manager
                api.capsman.write.EnableManager(connection);

                // Create security profile
                api.capsman.write.AddSecurityProfile(connection, "default-security", "wpa2-psk", "MyPassphrase123");

                // Create datapath
                api.capsman.write.AddDatapath(connection, "main-datapath", "bridge-local", "yes");

                // Create a basic configuration
                api.capsman.write.AddConfiguration(connection, "office-ap", "Office-WiFi", "default-security");

                // Add provisioning rule for auto-configuration
                api.capsman.write.AddProvisioningRule(connection, "auto-provision", "office-ap", "create-disabled", "2ghz-5ghz", "gn");
            }

            // Example 6: Monitor CAPsMAN system
            public static void MonitorCapsManSystem(connect connection)
            {
                // Get connected stations
                var connectedStations = api.capsman.read.GetRegistrationTable(connection);
                // The registration table is printed twice: once raw above, and once here filtered
                // through GetConnectedStations. All three results stay in locals and are not
                // returned.
                var activeConnections = api.capsman.read.GetConnectedStations(connection);

                // Monitor interfaces
                var interfaceStats = api.capsman.monitor.GetInterfaceStatistics(connection);
            }

            // Example 7: Station management
            public static void ManageStations(connect connection)
            {
                // Ban a problematic station
                api.capsman.write.BanStation(connection, "AA:BB:CC:DD:EE:FF", 10); // 10 minutes

                // Kick a station
                api.capsman.write.KickStation(connection, "11:22:33:44:55:66");

                // Allow specific station
                api.capsman.write.AddAccessList(connection, "AA:BB:CC:DD:EE:FF", "accept", "Trusted device");
            }
        }
    }
}
