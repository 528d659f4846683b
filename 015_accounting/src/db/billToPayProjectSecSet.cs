/*
 * Grants one user a project. Each row pairs a clientUserId with a billToPayProject, which is
 * reached through billToPayProjectId and may be null unless loaded.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace accounting.db
{
    #pragma warning disable 1591

    public class billToPayProjectSecSet
    {
        public billToPayProjectSecSet()
        {

        }

        virtual public long Id { get; set; }
        public long clientUserId { get; set; }
        virtual public DateTime dtAdded { get; set; }
        virtual public long billToPayProjectId { get; set; }
        virtual public billToPayProject? billToPayProject {get;set;}
      }
}
