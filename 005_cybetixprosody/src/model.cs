/*
 * Maps chat account records to one SQL Server table with Entity Framework Core and reports unsaved
 * edits. Options come from the caller or, when they name no database connection, from a built-in
 * SQL Server connection set in OnConfiguring. OnModelCreating maps each account property to a
 * same-named column, with Id as the store-generated key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.Linq;

namespace cybetix.prosody
{
    public class model : DbContext
    {
        /// <summary>
        /// Leaves the options unconfigured, so OnConfiguring always supplies the built-in
        /// connection.
        /// </summary>
        public model() { }

        public model(DbContextOptions<model> options) : base(options) { }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Because && binds tighter than ||, the fallback applies in two cases: nothing is
            // configured, or no relational extension carries a connection string or connection and
            // no extension besides relational and core ones is present. Options that name another
            // provider therefore keep their own setup.
            if (!optionsBuilder.IsConfigured
                || !optionsBuilder.Options.Extensions.OfType<RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null)
                && !optionsBuilder.Options.Extensions.Any(ext => !(ext is RelationalOptionsExtension) && !(ext is CoreOptionsExtension)))
            {
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=sqlserver.example;Initial Catalog=cybetix.prosody.1;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<password>;TrustServerCertificate=True");
            }

            base.OnConfiguring(optionsBuilder);
        }

        public virtual DbSet<cybetix.prosody.db.messUser> messUsers { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            messUserMapping(modelBuilder);
            RelationshipsMapping(modelBuilder);
        }
        private void messUserMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<cybetix.prosody.db.messUser>().ToTable("messUsers");
            // The database assigns Id on insert, so new accounts are added with Id left at zero.
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.Id).HasColumnName(@"Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.name).HasColumnName(@"name").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.login).HasColumnName(@"login").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.sWord).HasColumnName(@"sWord").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.registered).HasColumnName(@"registered").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.dtAdded).HasColumnName(@"dtAdded").IsRequired().ValueGeneratedNever();
            // Only dtRegistered is optional, matching its nullable DateTime type.
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.dtRegistered).HasColumnName(@"dtRegistered").ValueGeneratedNever();
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.disabled).HasColumnName(@"disabled").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<cybetix.prosody.db.messUser>().Property(x => x.gal).HasColumnName(@"gal").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<cybetix.prosody.db.messUser>().HasKey(@"Id");
        }
        private void RelationshipsMapping(ModelBuilder modelBuilder) { }
        /// <summary>
        /// Returns true when any tracked account is Added, Modified or Deleted. An account loaded
        /// and left untouched counts as Unchanged and gives false.
        /// </summary>
        public bool HasChanges()
        {
            return ChangeTracker.Entries().Any(e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted);
        }
    }
}
