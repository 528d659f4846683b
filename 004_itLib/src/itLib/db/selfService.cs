/*
 * The state of one self-service machine: when it was last seen directly and over VPN, its VPN
 * keys, reboot requests, local user and admin accounts, VNC passwords, domain membership and the
 * connected user.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq.Expressions;
using System.Reflection.Metadata.Ecma335;
using System.Security.AccessControl;

namespace itLib.db
{
    public class selfService
    {
        public selfService()
        {
            // The VPN strings start as "1" rather than null, and clientId starts at 1. All the
            // request flags start false, so nothing is pending on a new record.
            disabled = false;
            vpnWGip = "1";
            vpnWGpubKey = "1";
            vpnWGprKey = "1";
            reboot = false;
            clientId = 1;

            userChangePassword = false;
            adminChangePassword = false;

            isInDomain = false;
            connectedUser = 0;
        }

        public long Id { get; set; }
        /// <summary>
        /// lastSeen and lastSeenVPN stay null until first set.
        /// </summary>
        public DateTime? lastSeen { get; set; }
        public DateTime? lastSeenVPN { get; set; }
        public string name { get; set; }
        public bool disabled { get; set; }
        public string vpnWGip { get; set; }
        public string vpnWGpubKey { get; set; }
        public string vpnWGprKey { get; set; }

        public bool reboot { get; set; }
        /// <summary>
        /// rebootTime is nullable and stays unset even when reboot is true, unless a caller fills
        /// it in.
        /// </summary>
        public DateTime? rebootTime { get; set; }
        public long clientId { get; set; }

        public string userName { get; set; }
        public string userPassword { get; set; }
        public bool userChangePassword { get; set; }

        public string adminName { get; set; }
        public string adminPassword { get; set; }
        public bool adminChangePassword { get; set; }

        public string vncConnectPassword { get; set; }
        public string vncAdminPassword { get; set; }

        public bool isInDomain { get; set; }
        /// <summary>
        /// connectedUser starts at 0, and connectedTime stays null until it is set.
        /// </summary>
        public long connectedUser { get; set; }
        public DateTime? connectedTime { get; set; }
    }
}
