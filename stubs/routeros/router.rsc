# Seed tables of the RouterOS API stand-in (router.cs): a "/menu/path" line starts a menu, each
# "add k=v ..." line adds a row to it (the stand-in gives it an .id), a "set k=v ..." line makes it
# a menu of one row. Values with spaces go in double quotes.
/user
add name=api password=api-pass group=full
/user/group
add name=full policy=local,ssh,read,write,api
/system/resource
set uptime=1d02:03:04 version=7.14.3 cpu=ARMv7 cpu-count=4 free-memory=180000000 total-memory=268435456 board-name=hAP-ac2 architecture-name=arm
/system/routerboard
set routerboard=yes model=hAP-ac2 serial-number=SN0000TEST01 current-firmware=7.14.3
/system/identity
set name=stand-in
/system/package
add name=routeros version=7.14.3
/system/package/update
set channel=stable installed-version=7.14.3 latest-version=7.14.3 status="System is already up to date"
/ip/address
add address=127.0.0.1/8 network=127.0.0.0 interface=ether1
add address=10.10.0.1/24 network=10.10.0.0 interface=bridge-local
/ip/route
add dst-address=0.0.0.0/0 gateway=127.0.0.254 distance=1
/ip/firewall/address-list
add list=blocked address=10.66.0.1
/ip/firewall/mangle
add chain=prerouting action=mark-routing new-routing-mark=vpn src-address-list=vpn
/log
/file
/certificate
add name=ca common-name=ca key-size=2048 days-valid=3650
/ppp/active
add name=user1 service=ovpn address=10.8.0.2
/ppp/secret
add name=user1 password=pass1 service=ovpn profile=ovpn disabled=no
/interface/ethernet
add name=ether1 mac-address=02:00:00:00:00:01 auto-negotiation=yes advertise=1000M-full full-duplex=yes running=yes disabled=no comment=uplink
add name=ether2 mac-address=02:00:00:00:00:02 auto-negotiation=yes advertise=1000M-full full-duplex=yes running=no disabled=no comment=office
/interface/bridge
add name=bridge-local disabled=no
/interface/bridge/port
add interface=ether2 bridge=bridge-local
/interface/vlan
/interface/wireguard
add name=wg0 listen-port=13231
/interface/wireguard/peers
add interface=wg0 public-key=peer1-public-key allowed-address=10.9.0.2/32 comment=peer1
/queue/simple
add name=office target=10.10.0.0/24 max-limit=10M/10M
/interface/w60g
add name=wlan60-1 connected=yes frequency=58320 rssi=-60 tx-mcs=8
/caps-man/manager
set enabled=no certificate=none upgrade-firmware=no
/caps-man/configuration
/caps-man/provisioning
/caps-man/access-list
/caps-man/datapath
/caps-man/security
/caps-man/interface
add name=cap1 mac-address=02:00:00:00:01:01 disabled=no
/caps-man/registration-table
add interface=cap1 mac-address=02:00:00:00:02:01 rx-rate=144.4Mbps tx-rate=130Mbps uptime=1h
add interface=cap1 mac-address=02:00:00:00:02:02 uptime=1s
add interface=cap1 mac-address=11:22:33:44:55:66 rx-rate=6Mbps tx-rate=6Mbps uptime=5m
/caps-man/remote-capability
add identity=cap-office mac-address=02:00:00:00:01:01 version=7.14.3
