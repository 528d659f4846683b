/*
 * Stores one file attached to a bill, with its name and its whole content kept in the row itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;

namespace accounting.db
{
    #pragma warning disable 1591

    public class billToPayFile
    {
        public billToPayFile()
        {

        }

        virtual public long Id { get; set; }
        virtual public DateTime dtAdded { get; set; }
        virtual public long billToPayId { get; set; }
        virtual public string? name { get; set; }
        /// <summary>
        /// The full content is part of the entity, so reading a file record also reads all of its
        /// bytes.
        /// </summary>
        virtual public byte[]? data { get; set; }
        virtual public billToPay? billToPay {get;set;}
    }
}
