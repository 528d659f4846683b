/*
 * Maps the four entity classes onto tables of one SQL Server schema through Entity Framework Core.
 * When a context has no options, or its options carry no connection and nothing beyond the
 * relational and core extensions, OnConfiguring falls back to a built-in SQL Server connection.
 * OnModelCreating runs one mapping method per entity to set table, column names, SQL types and
 * keys. RelationshipsMapping then wires the foreign keys by property name, so it runs last.
 * HasChanges lets callers ask whether a save would write anything.
 */
using Microsoft.EntityFrameworkCore;
using pLib.db;
using System;
using System.Linq;

namespace pLib
{
    public class model : DbContext
    {
        /// <summary>
        /// No options are passed here, so the provider and connection always come from the fallback
        /// in OnConfiguring.
        /// </summary>
        public model() : base() { }
        /// <summary>
        /// Options that already hold a connection string or a connection are left as they are by
        /// OnConfiguring.
        /// </summary>
        public model(DbContextOptions<model> options) : base(options) { }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The fallback applies when the builder is unconfigured, or when no relational
            // extension has a connection string or connection and every other extension is a core
            // one. Example: options built with UseSqlServer and a connection string hold a
            // relational extension with a non-empty string, so the test is false and the default
            // is skipped. Options that carry some extension of another kind also skip the
            // fallback, even without any connection.
            if (!optionsBuilder.IsConfigured ||
                (!optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(x =>
                       !String.IsNullOrEmpty(x.ConnectionString) ||
                       x.Connection != null) &&
                 !optionsBuilder.Options.Extensions.Any(x =>
                        !(x is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) &&
                        !(x is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension))))
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv02.example;Initial Catalog=programm;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<db-password>;TrustServerCertificate=False");

            // The base call comes after the provider may have been added, so it sees the final
            // builder.
            base.OnConfiguring(optionsBuilder);
        }
        public virtual DbSet<clientUserProgrammUse> clientUserProgrammUses { get; set; }
        public virtual DbSet<programm> programms { get; set; }
        public virtual DbSet<programmToClient> programmToClients { get; set; }
        public virtual DbSet<version> versions { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The per-entity mappings come before RelationshipsMapping because the relationships
            // name foreign key properties that these mappings have already typed.
            base.OnModelCreating(modelBuilder);
            clientUserProgrammUseMapping(modelBuilder);
            programmMapping(modelBuilder);
            programmToClientMapping(modelBuilder);
            versionMapping(modelBuilder);
            RelationshipsMapping(modelBuilder);
        }
        private void clientUserProgrammUseMapping(ModelBuilder modelBuilder)
        {
              // Every entity in this context is placed in the same named schema, not the default
              // one.
              modelBuilder.Entity<clientUserProgrammUse>().ToTable("clientUserProgrammUses", schema: "u1474961_programm");
              // ValueGeneratedOnAdd makes EF leave Id to the database on insert and read back the
              // generated key. A precision of 19 matches the full range of bigint and long.
              modelBuilder.Entity<clientUserProgrammUse>().Property(x => x.Id).HasColumnName(@"Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);
              // ValueGeneratedNever means EF always sends the property value. An unset timestamp
              // is therefore stored as default(DateTime) rather than filled by the database.
              modelBuilder.Entity<clientUserProgrammUse>().Property(x => x.timeStamp).HasColumnName(@"timeStamp").HasColumnType("datetime2").IsRequired().ValueGeneratedNever();
              // This is a plain bigint value; RelationshipsMapping declares no link from it to the
              // versions table.
              modelBuilder.Entity<clientUserProgrammUse>().Property(x => x.version).HasColumnName(@"version").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              // clientUserId has no navigation or foreign key configured in this model.
              modelBuilder.Entity<clientUserProgrammUse>().Property(x => x.clientUserId).HasColumnName(@"clientUserId").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              modelBuilder.Entity<clientUserProgrammUse>().Property(x => x.programmToClientId).HasColumnName(@"programmToClientId").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              modelBuilder.Entity<clientUserProgrammUse>().HasKey(@"Id");
        }
        private void programmMapping(ModelBuilder modelBuilder)
        {
              modelBuilder.Entity<programm>().ToTable("programms", schema: "u1474961_programm");
              modelBuilder.Entity<programm>().Property(x => x.Id).HasColumnName(@"Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);
              // IsRequired makes a null name fail on save. HasMaxLength 4000 matches the
              // nvarchar(4000) column type.
              modelBuilder.Entity<programm>().Property(x => x.name).HasColumnName(@"name").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
              modelBuilder.Entity<programm>().Property(x => x.folder).HasColumnName(@"folder").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
              modelBuilder.Entity<programm>().Property(x => x.process).HasColumnName(@"process").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
              modelBuilder.Entity<programm>().HasKey(@"Id");
        }
        private void programmToClientMapping(ModelBuilder modelBuilder)
        {
              modelBuilder.Entity<programmToClient>().ToTable("programmToClients", schema: "u1474961_programm");
              modelBuilder.Entity<programmToClient>().Property(x => x.Id).HasColumnName(@"Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);
              // validThru is required even for rows flagged permament, so those rows still need a
              // date.
              modelBuilder.Entity<programmToClient>().Property(x => x.validThru).HasColumnName(@"validThru").HasColumnType("datetime2").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<programmToClient>().Property(x => x.permament).HasColumnName(@"permament").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<programmToClient>().Property(x => x.programmId).HasColumnName(@"programmId").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              modelBuilder.Entity<programmToClient>().Property(x => x.clientId).HasColumnName(@"clientId").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              modelBuilder.Entity<programmToClient>().Property(x => x.userCount).HasColumnName(@"userCount").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              // No IsRequired here, and the property is bool?, so the column accepts null as a
              // third state.
              modelBuilder.Entity<programmToClient>().Property(x => x.onlyAdmin).HasColumnName(@"onlyAdmin").HasColumnType("bit").ValueGeneratedNever();
              // No column type is given, so the provider picks the one for bool. EF uses the store
              // default for inserts where the property still holds its CLR default of false.
              modelBuilder.Entity<programmToClient>().Property(x => x.ifVPNAllow).HasColumnName(@"ifVPNAllow").IsRequired().ValueGeneratedNever().HasDefaultValueSql(@"0");
              modelBuilder.Entity<programmToClient>().HasKey(@"Id");
        }
        private void versionMapping(ModelBuilder modelBuilder)
        {
              modelBuilder.Entity<version>().ToTable("versions", schema: "u1474961_programm");
              modelBuilder.Entity<version>().Property(x => x.Id).HasColumnName(@"Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);
              // number is a bigint stored alongside the flags. Ordering or uniqueness of versions
              // per programm is not enforced by this mapping.
              modelBuilder.Entity<version>().Property(x => x.number).HasColumnName(@"number").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              // The five maturity flags are independent required bits, so nothing here prevents
              // several being true at once.
              modelBuilder.Entity<version>().Property(x => x.reliase).HasColumnName(@"reliase").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<version>().Property(x => x.preReliase).HasColumnName(@"preReliase").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<version>().Property(x => x.beta).HasColumnName(@"beta").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<version>().Property(x => x.alpha).HasColumnName(@"alpha").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<version>().Property(x => x.dev).HasColumnName(@"dev").HasColumnType("bit").IsRequired().ValueGeneratedNever();
              modelBuilder.Entity<version>().Property(x => x.programmId).HasColumnName(@"programmId").HasColumnType("bigint").IsRequired().ValueGeneratedNever().HasPrecision(19, 0);
              modelBuilder.Entity<version>().Property(x => x.filePath).HasColumnName(@"filePath").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
              // changesNew and changesModify omit IsRequired, so their columns accept null, unlike
              // filePath.
              modelBuilder.Entity<version>().Property(x => x.changesNew).HasColumnName(@"changesNew").HasColumnType("nvarchar(4000)").ValueGeneratedNever().HasMaxLength(4000);
              modelBuilder.Entity<version>().Property(x => x.changesModify).HasColumnName(@"changesModify").HasColumnType("nvarchar(4000)").ValueGeneratedNever().HasMaxLength(4000);
              // dtAdded has no column type and maps a DateTime?, so the column is nullable with
              // the provider's default date type.
              modelBuilder.Entity<version>().Property(x => x.dtAdded).HasColumnName(@"dtAdded").ValueGeneratedNever();
              modelBuilder.Entity<version>().HasKey(@"Id");
        }
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
            // One programmToClient owns many use rows through programmToClientId, with no back
            // navigation on the use entity. Because the link is required, EF's convention deletes
            // the use rows when their programmToClient row is deleted.
            modelBuilder.Entity<programmToClient>().HasMany(x => x.clientUserProgrammUses).WithOne().HasForeignKey(@"programmToClientId").IsRequired();
            // Many licence rows may point at one programm; programm has no collection back to
            // them.
            modelBuilder.Entity<programmToClient>().HasOne(x => x.programm).WithMany().HasForeignKey(@"programmId").IsRequired();
            // Versions reference programm through their own programmId column, independently of
            // the licence relationship above.
            modelBuilder.Entity<version>().HasOne(x => x.programm).WithMany().HasForeignKey(@"programmId").IsRequired();
        }
        /// <summary>
        /// Entries() runs DetectChanges first by default, so edits made to tracked objects without
        /// notification are counted. Unchanged and Detached entries never count, so a context that
        /// only ran queries returns false.
        /// </summary>
        public bool HasChanges()
        {
            return ChangeTracker.Entries().Any(e => e.State == EntityState.Added ||
                                                   e.State == EntityState.Modified ||
                                                   e.State == EntityState.Deleted);
        }

    }
}
