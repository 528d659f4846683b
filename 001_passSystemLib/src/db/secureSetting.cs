/*
 * Holds one user's permission settings; it is stored in the database and also sent to and from the
 * web API as JSON. Id, allowToUse and allowFullControl are virtual, while the passSystem flags are
 * plain properties.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection.Emit;

namespace passSystemLib.db
{
    public class secureSetting
    {
        /// <summary>
        /// Every passSystem permission starts denied, so a new record grants nothing until flags
        /// are set. allowToUse and allowFullControl are not assigned here and also default to
        /// false.
        /// </summary>
        public secureSetting()
        {
            passSystemPassActivateAllow = false;
            passSystemPassCloseAllow = false;
            passSystemDeleteAllow = false;
            passSystemPassModifyAllow = false;
            passSystemPassModifyOptionalAllow = false;
            // This is the only non-boolean setting, and the only one whose default is not the
            // type's zero value: it starts at 1.
            passSystemPassModifyOptionalTimeAllow = 1;
            passSystemViewListAllow = false;
            passSystemViewListExportAllAllow = false;
            passSystemAddNewPassAllow = false;
            passSystemAddNewPassTodayAllow = false;
            passSystemReportAllow = false;
            passSystemReport1Allow = false;

        }

        public virtual Int64 Id { get; set; }
        public virtual bool allowToUse { get; set; }
        public virtual bool allowFullControl { get; set; }

        public bool passSystemPassActivateAllow {  get; set; }
        public bool passSystemPassCloseAllow { get; set; }
        public bool passSystemDeleteAllow { get; set; }
        public bool passSystemPassModifyAllow { get; set; }
        public bool passSystemPassModifyOptionalAllow {  get; set; }
        public int passSystemPassModifyOptionalTimeAllow {  get; set; }
        public bool passSystemViewListAllow {  get; set; }
        public bool passSystemViewListExportAllAllow { get; set; }
        public bool passSystemAddNewPassAllow {  get; set; }
        public bool passSystemAddNewPassTodayAllow {  get; set; }
        public bool passSystemReportAllow {  get; set; }
        public bool passSystemReport1Allow { get; set; }
    }
}
