/*
 * Stores one comment on a bill: the id of the user who wrote it, the text and when it was added.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;

namespace accounting.db
{
    #pragma warning disable 1591

    public class billToPayComment
    {
        public billToPayComment()
        {

        }

        virtual public long Id { get; set; }
        virtual public DateTime dtAdded { get; set; }
        public long clientUserId { get; set; }
        public string? value { get; set; }
        /// <summary>
        /// Holds the parent bill's Id, and billToPay is the same link as an object that stays null
        /// unless it is loaded.
        /// </summary>
        virtual public long billToPayId { get; set; }
        virtual public billToPay? billToPay {get;set;}
    }
}
