/*
 * Stored record for a named alert list; alarmListUser links bot users to it.
 */
using cybetix.client.func;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using pLib.func.pring;

namespace telegramLib.db
{
    public class alarmList
    {
        public alarmList() {}

        //Primary key
        public virtual long Id { get; set; }
        //описание
        public string name { get; set; }
    }
}
