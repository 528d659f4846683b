/*
 * Pairs a nullable value string with a nullable list name and records when the row was added.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace mikrotikNetworking.db
{
    public class ipToRoute
    {
        public ipToRoute()
        {

        }
        public virtual long Id { get; set; }
        public virtual DateTime dtAdded { get; set; }
        public string? value { get; set; }
        public string? list { get; set; }
    }
}
