/*
 * Holds one organisation's system settings as flat nullable columns: directory domain access, VPN
 * server parameters and company legal details. It carries no foreign key or navigation, so nothing
 * here ties a row to a client.
 */
using System;

namespace cybetix.client.db
{
    //системные настроек клиента (наследуемые от конфига)
    public class clientSetting
    {
        public clientSetting()
        {
        }

        public virtual long Id { get; set; }

        public virtual string adDomainName { get; set; }

        public virtual string adDomainNameShort { get; set; }

        public virtual string adDomainSrv { get; set; }

        public virtual string adDomainAdminName { get; set; }

        public virtual string adDomainAdminPassword { get; set; }

        public virtual string adDefaultContainer { get; set; }

        /// <summary>
        /// These two ports are nullable ints, so an unset port stays null in the database instead
        /// of becoming zero.
        /// </summary>
        public virtual Nullable<Int32> vpnWGapiPort { get; set; }

        public virtual Nullable<Int32> vpnWGport { get; set; }

        public virtual string vpnWGdefaultAllowedIP { get; set; }


        public virtual string vpnWGInstanceName { get; set; }


        public virtual string vpnWGpubKey { get; set; }


        public virtual string vpnWGServerip { get; set; }

        public virtual string vpnWGusername { get; set; }

        public virtual string vpnWGpswd { get; set; }

        /// <summary>
        /// Unlike the properties above, this one and the company fields below are not virtual, so a
        /// proxy cannot override them.
        /// </summary>
        public string vpnWGSubNet { get; set; }

        public string urAdress { get; set; }

        public string urINN { get; set; }

        public string urKPP { get; set; }

        public string urOGRN { get; set; }

        public string urRS { get; set; }

        public string urKS { get; set; }

        public string urBank { get; set; }

        public string urBIK { get; set; }

        public string urMobPhone { get; set; }

        public string urEMail { get; set; }

        public string urGenDir { get; set; }

        public string urGenDir1 { get; set; }

        public string urGenDir2 { get; set; }

        public string urGenDirFull { get; set; }

    }
}
