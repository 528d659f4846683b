/*
 * Maps six router-management entity classes to SQL Server tables through Entity Framework Core.
 * OnModelCreating calls one mapping method per entity to set its table, columns, required flags,
 * database defaults and key, then wires the foreign keys in a separate pass. OnConfiguring
 * supplies a built-in connection only when the caller has not given one, so the context works both
 * with injected options and with the parameterless constructor. HasChanges asks the change tracker
 * whether a SaveChanges call would write anything.
 */
using Microsoft.EntityFrameworkCore;
using cybetix.mikrotik.db;

namespace cybetix.mikrotik
{
    public class model : DbContext
    {
        /// <summary>
        /// With no options given, OnConfiguring falls back to its built-in connection.
        /// </summary>
        public model() { }
        /// <summary>
        /// Takes options built elsewhere, such as by dependency injection; if they already carry a
        /// connection, OnConfiguring leaves them alone.
        /// </summary>
        public model(DbContextOptions<model> options) : base(options) { }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Because && binds tighter than ||, the fallback runs when no options were set at all,
            // or when no relational extension holds a connection string or connection object and
            // only relational or core extensions are present. Example: options with just a
            // connection string keep it; options holding only a core extension get the fallback;
            // options that added any other provider extension skip it.
            if (!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) && !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))
            {
                // Hard-wired fallback connection; Integrated Security is off, so the server checks
                // the SQL login in the string rather than a Windows identity.
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-server.example;Initial Catalog=cybetix.mikrotik.db.1;Integrated Security=False;Persist Security Info=True;User ID=<user>;Password=<password>;TrustServerCertificate=False");
            }
            base.OnConfiguring(optionsBuilder);
        }

        /// <summary>
        /// Each set exposes one table for queries and for Add and Remove; the table names come from
        /// the ToTable calls below, not from these property names.
        /// </summary>
        public virtual DbSet<capsmanController> capsmanControllers { get; set; }
        public virtual DbSet<capsmanNetwork> capsmanNetworks { get; set; }
        public virtual DbSet<device> devices { get; set; }
        public virtual DbSet<localNetwork> localNetworks { get; set; }
        public virtual DbSet<interfaceList> interfaceLists { get; set; }
        public virtual DbSet<wireguard> wireguards { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            capsmanControllerMapping(modelBuilder);
            capsmanNetworkMapping(modelBuilder);
            deviceMapping(modelBuilder);
            localNetworkMapping(modelBuilder);
            interfaceListMapping(modelBuilder);
            wireguardMapping(modelBuilder);

            // Foreign keys are wired after every entity mapping, so the deviceId and
            // capsmanControllerId properties they name already have their columns configured.
            RelationshipsMapping(modelBuilder);
        }

        void capsmanControllerMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<capsmanController>().ToTable("capsmanControllers");
            // The database assigns Id on insert (an identity column for a long key on SQL Server),
            // and EF copies the new value back after SaveChanges, so callers leave it unset.
            modelBuilder.Entity<capsmanController>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();
            // The database never generates dtAdded, so the application must set it before insert;
            // otherwise the default DateTime value is written as is.
            modelBuilder.Entity<capsmanController>().Property(x => x.dtAdded).HasColumnName(@"dtAdded").IsRequired(true).ValueGeneratedNever();

            // There is no IsRequired here; the non-nullable long type and the required
            // relationship below already make the column NOT NULL.
            modelBuilder.Entity<capsmanController>().Property(x => x.deviceId).HasColumnName(@"deviceId").ValueGeneratedNever();

            // The key is named by string and must match the property name exactly; every entity
            // below follows the same pattern.
            modelBuilder.Entity<capsmanController>().HasKey(new string[] { "Id" });
        }

        void capsmanNetworkMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<capsmanNetwork>().ToTable("capsmanNetworks");
            modelBuilder.Entity<capsmanNetwork>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();
            modelBuilder.Entity<capsmanNetwork>().Property(x => x.dtAdded).HasColumnName(@"dtAdded").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<capsmanNetwork>().Property(x => x.securityProfile).HasColumnName(@"securityProfile").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<capsmanNetwork>().Property(x => x.datapath).HasColumnName(@"datapath").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<capsmanNetwork>().Property(x => x.ssid).HasColumnName(@"ssid").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<capsmanNetwork>().Property(x => x.capsmanControllerId).HasColumnName(@"capsmanControllerId").ValueGeneratedNever();

            modelBuilder.Entity<capsmanNetwork>().HasKey(new string[] { "Id" });
        }

        void deviceMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<device>().ToTable("devices");
            modelBuilder.Entity<device>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();
            modelBuilder.Entity<device>().Property(x => x.ip).HasColumnName(@"ip").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.clientId).HasColumnName(@"clientId").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.apiPort).HasColumnName(@"apiPort").IsRequired(true).ValueGeneratedNever();
            // HasDefaultValueSql text goes into the column definition as written, and the device
            // constructor sets the same values in C#.
            modelBuilder.Entity<device>().Property(x => x.enabled).HasColumnName(@"enabled").HasDefaultValueSql(@"1").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.dtAdded).HasColumnName(@"dtAdded").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.dtLastModify).HasColumnName(@"dtLastModify").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.note).HasColumnName(@"note").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.serialNumber).HasColumnName(@"serialNumber").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.boardName).HasColumnName(@"boardName").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.cpu).HasColumnName(@"cpu").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.version).HasColumnName(@"version").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<device>().Property(x => x.router).HasColumnName(@"router").HasDefaultValueSql(@"0").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<device>().HasKey(new string[] { "Id" });
        }

        void localNetworkMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<localNetwork>().ToTable("localNetworks");
            modelBuilder.Entity<localNetwork>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();
            modelBuilder.Entity<localNetwork>().Property(x => x.address).HasColumnName(@"address").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<localNetwork>().Property(x => x.network).HasColumnName(@"network").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<localNetwork>().HasKey(new string[] { "Id" });
        }

        void interfaceListMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<interfaceList>().ToTable("interfaceLists");
            modelBuilder.Entity<interfaceList>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();
            modelBuilder.Entity<interfaceList>().Property(x => x.name).HasColumnName(@"name").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<interfaceList>().Property(x => x.deviceId).HasColumnName(@"deviceId").ValueGeneratedNever();
            // Watching is on by default, both here and in the interfaceList constructor.
            modelBuilder.Entity<interfaceList>().Property(x => x.linkDownWatch).HasColumnName(@"linkDownWatch").HasDefaultValueSql(@"1").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<interfaceList>().HasKey(new string[] { "Id" });
        }

        void wireguardMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<wireguard>().ToTable("wireguards");
            modelBuilder.Entity<wireguard>().Property(x => x.Id).HasColumnName(@"Id").IsRequired(true).ValueGeneratedOnAdd();

            modelBuilder.Entity<wireguard>().Property(x => x.deviceId).HasColumnName(@"deviceId").ValueGeneratedNever();
            // All six wireguard text columns are required yet default to an empty string, so a row
            // can be saved before its peer settings are known.
            modelBuilder.Entity<wireguard>().Property(x => x.instance).HasColumnName(@"instance").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<wireguard>().Property(x => x.allowedIP).HasColumnName(@"allowedIP").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<wireguard>().Property(x => x.subnetToSearchIP).HasColumnName(@"subnetToSearchIP").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<wireguard>().Property(x => x.port).HasColumnName(@"port").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<wireguard>().Property(x => x.pubKey).HasColumnName(@"pubKey").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();
            modelBuilder.Entity<wireguard>().Property(x => x.dns).HasColumnName(@"dns").HasDefaultValueSql(@"''").IsRequired(true).ValueGeneratedNever();

            modelBuilder.Entity<wireguard>().HasKey(new string[] { "Id" });
        }

        /// <summary>
        /// Each relationship has a navigation only on the dependent side and WithMany() has no
        /// collection, so children are found by querying their own set on deviceId or
        /// capsmanControllerId.
        /// </summary>
        void RelationshipsMapping(ModelBuilder modelBuilder)
        {
            // EF Core gives required relationships cascade delete by convention, so deleting a
            // device removes its controllers, interface lists and wireguard rows, and the next
            // mapping carries that on to those controllers' networks. A string key name that did
            // not match an existing property would make EF add a shadow column instead.
            modelBuilder.Entity<capsmanController>().HasOne(x => x.device).WithMany().HasForeignKey(@"deviceId").IsRequired(true);
            modelBuilder.Entity<capsmanNetwork>().HasOne(x => x.capsmanController).WithMany().HasForeignKey(@"capsmanControllerId").IsRequired(true);
            modelBuilder.Entity<interfaceList>().HasOne(x => x.device).WithMany().HasForeignKey(@"deviceId").IsRequired(true);
            modelBuilder.Entity<wireguard>().HasOne(x => x.device).WithMany().HasForeignKey(@"deviceId").IsRequired(true);
        }

        /// <summary>
        /// Returns true when any tracked entity is Added, Modified or Deleted, meaning SaveChanges
        /// would write; Unchanged and Detached entries do not count.
        /// </summary>
        public bool HasChanges()
        {
            // Entries() runs DetectChanges first while automatic detection is on, so direct
            // property edits on tracked entities are seen; an empty tracker gives false.
            return ChangeTracker.Entries()
                .Any(e => e.State == EntityState.Modified || e.State == EntityState.Deleted || e.State == EntityState.Added);
        }
    }
}
