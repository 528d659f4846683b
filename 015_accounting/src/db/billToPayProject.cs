/*
 * Names a project for one client. billToPay does not point here by Id and keeps its project only
 * as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace accounting.db
{
    #pragma warning disable 1591

    public class billToPayProject
    {
        public billToPayProject()
        {

        }

        virtual public long Id { get; set; }
        public string? name { get; set; }
        public long clientId { get; set; }
      }
}
