/*
 * An attachment row: the raw bytes, a file name, a time stamp and the ticketId key with a ticket
 * navigation. func.ticketFile.add.initAsync clears that navigation before inserting.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;

namespace itLib.db
{
    public class ticketFile
    {
        public ticketFile()
        {
            
        }
        public virtual long Id { get; set; }
        public virtual byte[] data { get; set; }
        public virtual DateTime timeStamp { get; set; }
        public virtual long ticketId { get; set; }
        public virtual string name { get; set; }
        public virtual ticket ticket { get; set; }
    }
}
