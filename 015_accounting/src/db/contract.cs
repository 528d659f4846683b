/*
 * Stores one contract for a client: number, date, type, comment, a signed flag and the document
 * bytes kept in the row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;

namespace accounting.db
{
    #pragma warning disable 1591

    public class contract
    {
        public contract() {}

        virtual public long Id { get; set; }
        virtual public DateTime dtAdded { get; set; }
        public string? number { get; set; }
        virtual public DateTime onDate { get; set; }
        public string? comment { get; set; }
        public long clientId { get; set; }
        public string? type { get; set; }
        public bool signed { get; set; }
        virtual public byte[]? data { get; set; }
        /// <summary>
        /// Holds a long id, while billToPay keeps billContragent as text, so the two are not joined
        /// by a key here.
        /// </summary>
        public long contragendId { get; set; }
    }
}
