/*
 * Maps the help desk's eight entity types onto SQL Server tables and exposes each as a set on one
 * EF Core context. OnConfiguring supplies a fixed SQL Server connection only when the caller's
 * options give no usable provider setup. That lets the parameterless constructor work on its own,
 * while the options constructor lets a host supply its own connection. OnModelCreating runs every
 * per-entity mapping first, then the foreign keys that tie comments, files and ticket-to-admin
 * links to tickets and admins. HasChanges tells callers whether a SaveChanges call would write
 * anything.
 */
namespace itLib;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.Linq;
using itLib.db;

    /// <summary>
    /// An instance tracks loaded and new entities for one unit of work and, like any DbContext,
    /// must not be used from several threads at once.
    /// </summary>
    public class model : DbContext
    {
        /// <summary>
        /// Options stay empty here, so IsConfigured is false and OnConfiguring always takes the
        /// fixed-connection branch.
        /// </summary>
        public model() { }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Because && binds tighter than ||, the fallback applies in two cases. The first is
            // when nothing is configured. The second is when no relational extension carries a
            // connection string or connection object and there is no extension other than
            // relational and core ones. For example, options with only core settings and an empty
            // connection string take the fallback. Options that add any other extension, or that
            // hold a connection string, are left untouched.
            if (!optionsBuilder.IsConfigured
                || !optionsBuilder.Options.Extensions.OfType<RelationalOptionsExtension>().Any
                    (ext => !string.IsNullOrEmpty(ext.ConnectionString)
                    || ext.Connection is not null)
                && !optionsBuilder.Options.Extensions.Any
                    (ext => ext is not RelationalOptionsExtension and not CoreOptionsExtension))
            {
                // Every context reaching this branch connects to the same fixed database with SQL
                // Server authentication and without validating the server certificate.
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv02.example;Initial Catalog=itTickets;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<DB_PASSWORD>;TrustServerCertificate=True");
            }
            base.OnConfiguring(optionsBuilder);
        }
        /// <summary>
        /// Used when a host builds the options, for example through dependency injection.
        /// OnConfiguring still runs afterwards and adds the fixed connection only under the
        /// condition above.
        /// </summary>
        public model(DbContextOptions<model> options) : base(options) { }

        public virtual DbSet<ticket> tickets { get; set; }
        public virtual DbSet<comment> comments { get; set; }
        public virtual DbSet<clientAdmin> clientAdmins { get; set; }
        public virtual DbSet<ticketToClientAdmin> ticketToClientAdmins { get; set; }
        public virtual DbSet<blockAddressBook> blockAddressBooks { get; set; }
        public virtual DbSet<blockDomain> blockDomains { get; set; }
        public virtual DbSet<ticketFile> ticketFiles { get; set; }
        public virtual DbSet<clientUserAccessList> clientUserAccessLists { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // EF Core builds the model once per context type and caches it, so this method and the
            // mapping helpers run once, not for every new context.
            base.OnModelCreating(modelBuilder);

            ticketMapping( modelBuilder );
            commentMapping( modelBuilder );
            clientAdminMapping( modelBuilder );
            ticketToClientAdminMapping( modelBuilder );
            blockAddressBookMapping( modelBuilder );
            blockDomainMapping( modelBuilder );
            ticketFileMapping( modelBuilder );
            clientUserAccessListMapping( modelBuilder );

            // Relationships are configured after all entity mappings, so every foreign key
            // property named here already has its column mapping.
            RelationshipsMapping( modelBuilder );
        }

        void ticketMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<ticket>().ToTable( "tickets" );
            // The database generates the key on insert, and EF Core writes the new value back into
            // the entity after SaveChanges.
            modelBuilder.Entity<ticket>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<ticket>().Property( x => x.text ).HasColumnName( "text" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticket>().Property( x => x.email ).HasColumnName( "email" ).ValueGeneratedNever();
            modelBuilder.Entity<ticket>().Property( x => x.timeStamp ).HasColumnName( "timeStamp" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticket>().Property( x => x.finished ).HasColumnName( "finished" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticket>().Property( x => x.forIT ).HasColumnName( "forIT" ).ValueGeneratedNever();
            modelBuilder.Entity<ticket>().Property( x => x.for1c ).HasColumnName( "for1c" ).ValueGeneratedNever();
            // When this property still holds its CLR default at insert time, EF Core leaves the
            // column out of the INSERT and the database supplies 1. Any other value is sent as
            // set.
            modelBuilder.Entity<ticket>().Property( x => x.finishedByUserId ).HasColumnName( "finishedByUserId" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "1" );
            modelBuilder.Entity<ticket>().Property( x => x.finishedTimeStamp ).HasColumnName( "finishedTimeStamp" ).ValueGeneratedNever();

            // Single-column key; Find and change tracking identify tickets by Id alone.
            modelBuilder.Entity<ticket>().HasKey( x => new { x.Id } );
        }
        void commentMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<comment>().ToTable( "comments" );
            modelBuilder.Entity<comment>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<comment>().Property( x => x.text ).HasColumnName( "text" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<comment>().Property( x => x.timeStamp ).HasColumnName( "timeStamp" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<comment>().Property( x => x.ticketId ).HasColumnName( "ticketId" ).IsRequired().ValueGeneratedNever();
            // Unlike ticket.email, a comment's email is required, so saving a comment with a null
            // email fails.
            modelBuilder.Entity<comment>().Property( x => x.email ).HasColumnName( "email" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<comment>().HasKey( x => new { x.Id } );
        }
        void clientAdminMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<clientAdmin>().ToTable( "clientAdmins" );
            modelBuilder.Entity<clientAdmin>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<clientAdmin>().Property( x => x.clientId ).HasColumnName( "clientId" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<clientAdmin>().Property( x => x.clientUserId ).HasColumnName( "clientUserId" ).IsRequired().ValueGeneratedNever();
            // Each flag has a database default, which EF Core uses on insert only when the
            // property holds its CLR default. An explicitly set value is written as is.
            modelBuilder.Entity<clientAdmin>().Property( x => x.firstLine ).HasColumnName( "firstLine" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "0" );
            modelBuilder.Entity<clientAdmin>().Property( x => x.forIT ).HasColumnName( "forIT" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "0" );
            modelBuilder.Entity<clientAdmin>().Property( x => x.forIT2 ).HasColumnName( "forIT2" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "0" );
            modelBuilder.Entity<clientAdmin>().Property( x => x.for1c ).HasColumnName( "for1c" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "0" );
            modelBuilder.Entity<clientAdmin>().Property( x => x.forVPNMultyUse ).HasColumnName( "forVPNMultyUse" ).IsRequired().ValueGeneratedNever().HasDefaultValueSql( "0" );

            modelBuilder.Entity<clientAdmin>().HasKey( x => new { x.Id } );
        }
        void ticketToClientAdminMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<ticketToClientAdmin>().ToTable( "ticketToClientAdmins" );
            modelBuilder.Entity<ticketToClientAdmin>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<ticketToClientAdmin>().Property( x => x.ticketId ).HasColumnName( "ticketId" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticketToClientAdmin>().Property( x => x.clientAdminId ).HasColumnName( "clientAdminId" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<ticketToClientAdmin>().HasKey( x => new { x.Id } );
        }
        void blockAddressBookMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<blockAddressBook>().ToTable( "blockAddressBooks" );
            modelBuilder.Entity<blockAddressBook>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            // Table layout matches blockDomains below: an address plus the time it was recorded,
            // each required.
            modelBuilder.Entity<blockAddressBook>().Property( x => x.address ).HasColumnName( "address" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<blockAddressBook>().Property( x => x.timeStamp ).HasColumnName( "timeStamp" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<blockAddressBook>().HasKey( x => new { x.Id } );
        }
        void blockDomainMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<blockDomain>().ToTable( "blockDomains" );
            modelBuilder.Entity<blockDomain>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<blockDomain>().Property( x => x.address ).HasColumnName( "address" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<blockDomain>().Property( x => x.timeStamp ).HasColumnName( "timeStamp" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<blockDomain>().HasKey( x => new { x.Id } );
        }
        void ticketFileMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<ticketFile>().ToTable( "ticketFiles" );
            modelBuilder.Entity<ticketFile>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<ticketFile>().Property( x => x.data ).HasColumnName( "data" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticketFile>().Property( x => x.timeStamp ).HasColumnName( "timeStamp" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ticketFile>().Property( x => x.ticketId ).HasColumnName( "ticketId" ).ValueGeneratedNever();
            modelBuilder.Entity<ticketFile>().Property( x => x.name ).HasColumnName( "name" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<ticketFile>().HasKey( x => new { x.Id } );
        }
        void clientUserAccessListMapping( ModelBuilder modelBuilder )
        {
            modelBuilder.Entity<clientUserAccessList>().ToTable( "clientUserAccessLists" );
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.Id ).HasColumnName( "Id" ).IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.clientUserId ).HasColumnName( "clientUserId" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.type ).HasColumnName( "type" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.login ).HasColumnName( "login" ).IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.password ).HasColumnName( "password" ).IsRequired().ValueGeneratedNever();
            // All five data columns are required, so saving a record with a null comment fails
            // even when there is nothing to note.
            modelBuilder.Entity<clientUserAccessList>().Property( x => x.comment ).HasColumnName( "comment" ).IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<clientUserAccessList>().HasKey( x => new { x.Id } );
        }
        void RelationshipsMapping( ModelBuilder modelBuilder )
        {
            // WithMany() has no argument, so ticket exposes no collection of its comments and
            // callers query comments by ticketId. As a required relationship, it gets EF Core's
            // default of cascade delete, which removes a ticket's comments along with it.
            modelBuilder.Entity<comment>().HasOne( x => x.ticket ).WithMany().HasForeignKey( x => x.ticketId ).IsRequired();
            modelBuilder.Entity<ticketToClientAdmin>().HasOne( x => x.ticket ).WithMany().HasForeignKey( x => x.ticketId ).IsRequired();
            // Deleting a clientAdmin likewise cascades to its ticket links by default, because
            // this relationship is required.
            modelBuilder.Entity<ticketToClientAdmin>().HasOne( x => x.clientAdmin ).WithMany().HasForeignKey( x => x.clientAdminId ).IsRequired();
            modelBuilder.Entity<ticketFile>().HasOne( x => x.ticket ).WithMany().HasForeignKey( x => x.ticketId ).IsRequired();
        }

        /// <summary>
        /// ChangeTracker.Entries() first runs change detection (auto-detect is on by default), so
        /// edits made to tracked entities since the last save are counted too. Unchanged and
        /// detached entries are ignored, so a new context, or one just saved, returns false.
        /// </summary>
        public bool HasChanges() => ChangeTracker.Entries().Any
            ( e => e.State is EntityState.Added or EntityState.Modified or EntityState.Deleted );

    }
