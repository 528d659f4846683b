/*
 * Entity Framework Core context holding a single table, mainWHs, mapped from the mainWH class.
 * When the caller's options carry no usable connection, configuration falls back to backendDb.use
 * with a built-in connection string. The model is built from explicit column mappings, and
 * HasChanges reports whether any tracked entity still awaits saving.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace itInventWH
{
    public class model : DbContext
    {
        public model()
        {
        }
        public model(DbContextOptions<model> options)   : base(options)
        {
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Because && binds tighter than ||, the fallback runs when the options are
            // unconfigured, or when no relational extension has a connection string or connection
            // and no extension other than the relational and core ones is present.
            if (!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !String.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null)
                                             && !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))
            {
             cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv.example;Initial Catalog=itInventWH;Integrated Security=False;Persist Security Info=True;User ID=<db-user>;Password=<db-password>;TrustServerCertificate=True");
            }
            base.OnConfiguring(optionsBuilder);
        }

        public virtual DbSet<db.mainWH> mainWHs { get; set; }




        /// <summary>
        /// The base model is built first, then the column mappings, then relationships, which are
        /// currently empty.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            mainWHMapping(modelBuilder);
            RelationshipsMapping(modelBuilder);
        }
        private void mainWHMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<db.mainWH>().ToTable("mainWHs");
            // Only Id is generated by the database on insert; every other column is marked never
            // generated, so callers must set dtAdded, userAdded and the rest themselves.
            modelBuilder.Entity<db.mainWH>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.userAdded).HasColumnName("userAdded").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.itemType).HasColumnName("itemType").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.itemId).HasColumnName("itemId").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.itemCount).HasColumnName("itemCount").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().Property(x => x.comment).HasColumnName("comment").IsRequired().ValueGeneratedNever(); ;
            modelBuilder.Entity<db.mainWH>().HasKey(table => new { table.Id });

        }
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
        }
        /// <summary>
        /// Returns true if any tracked entry is Added, Modified or Deleted; Unchanged and Detached
        /// entries do not count, so an empty tracker yields false.
        /// </summary>
        public bool HasChanges()
        {
            return ChangeTracker.Entries().Any(e => e.State == EntityState.Added || e.State == EntityState.Modified || e.State == EntityState.Deleted);
        }

    }

}


namespace itInventWH.db
{
    /// <summary>
    /// One row of mainWHs: a count of items of a given type and id, with the time it was added and
    /// the id of the user who added it.
    /// </summary>
    public class mainWH
    {
        public long Id { get; set; }
        public DateTime dtAdded { get; set; }
        public long userAdded { get; set; }
        public string itemType { get; set; }
        public long itemId { get; set; }
        public int itemCount { get; set; }
        public string comment { get; set; }
    }


}
