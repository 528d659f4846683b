/*
 * Address record of a device, linked to it through clientUserDeviceId, which EF Core pairs with
 * the navigation as the foreign key.
 */
using System;

namespace cybetix.client.db
{
    /// <summary>
    /// ip-адреса оборудования пользователя
    /// </summary>
    public class clientUserDeviceIP
    {
        public clientUserDeviceIP()
        {
        }

        public virtual long Id { get; set; }

        public virtual string ip { get; set; } //ip +маска

        public virtual DateTime dtAdded { get; set; } //дата добавления

        public virtual long clientUserDeviceId { get; set; }

        public virtual clientUserDevice clientUserDevice { get; set; }
    }
}
