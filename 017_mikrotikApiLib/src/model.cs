/*
 * Maps six entity types to SQL Server tables through an Entity Framework Core context and exposes
 * each as a DbSet. OnConfiguring adds a fixed SQL Server connection only when the caller has not
 * already supplied a connection or a non-relational provider, so options passed to the constructor
 * take precedence. OnModelCreating runs one mapping method per entity for columns and keys, then
 * RelationshipsMapping wires the foreign keys. device is the hub for bad logs, settings, users and
 * networks, and a network group is an optional second parent of networks. HasChanges reports
 * whether the change tracker holds pending inserts, updates or deletes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.SqlServer;
using Microsoft.SqlServer.Server;
using mikrotikApiLib.db;

namespace mikrotikApiLib
{
    public class model : DbContext
    {
        /// <summary>
        /// Used by DbContextLoader; with no options supplied, OnConfiguring always falls through to
        /// the fixed connection string.
        /// </summary>
        public model()
        {
        }
        /// <summary>
        /// Options that already carry a connection string or an open connection skip the fixed
        /// default in OnConfiguring.
        /// </summary>
        public model(DbContextOptions<model> options)
            : base(options)
        {
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
        // && binds tighter than ||, so the default applies when nothing is configured, or when no
        // relational extension has a connection and no extension other than the relational and
        // core ones exists. Example: options built only with an in-memory provider are configured
        // and have no connection string, but the in-memory extension makes the last test false, so
        // no SQL Server connection is added.
        if (!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<RelationalOptionsExtension>().Any(ext => !String.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) && !optionsBuilder.Options.Extensions.Any(ext => !(ext is RelationalOptionsExtension) && !(ext is CoreOptionsExtension)))
                {
                    // Any change to this string affects every context built through the
                    // parameterless constructor, including the one DbContextLoader returns.
                    cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv.example;Initial Catalog=mikrotik;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=YOUR_PASSWORD;TrustServerCertificate=True");
                }
                base.OnConfiguring(optionsBuilder);
        }

        /// <summary>
        /// The null! initializers only satisfy nullable checks; DbContext assigns a real set to
        /// each of these properties when it is constructed.
        /// </summary>
        public virtual DbSet<deviceNetworkGroup> deviceNetworkGroups { get; set; } = null!;
        public virtual DbSet<badLog> badLogs { get; set; } = null!;
        public virtual DbSet<deviceSetting> deviceSettings { get; set; } = null!;
        public virtual DbSet<deviceNetwork> deviceNetworks { get; set; } = null!;
        public virtual DbSet<device> devices { get; set; } = null!;
        public virtual DbSet<deviceUser> deviceUsers { get; set; } = null!;

    protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Column, store type and key setup for each entity; the links between entities are
            // configured separately afterwards.
            deviceNetworkGroupMapping(modelBuilder);
            badLogMapping(modelBuilder);
            deviceSettingMapping(modelBuilder);
            deviceNetworkMapping(modelBuilder);
            deviceMapping(modelBuilder);
            deviceUserMapping(modelBuilder);

            RelationshipsMapping(modelBuilder);
        }
        private void deviceNetworkGroupMapping(ModelBuilder modelBuilder)
        {
		    // This table and deviceNetworks are placed in a named schema, while badLogs,
		    // deviceSettings, devices and deviceUsers use the default schema.
		    modelBuilder.Entity<deviceNetworkGroup>().ToTable("deviceNetworkGroups", "u1474961_mikrotik");

            // Explicit bigint with precision 19,0, filled by the database on insert; the tables in
            // the default schema leave their long keys to EF's inferred type.
            modelBuilder.Entity<deviceNetworkGroup>().Property(x => x.Id).HasColumnName("Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);

            // A name longer than 4000 characters is rejected by the column when saved, because EF
            // Core does not check the length before sending it.
            modelBuilder.Entity<deviceNetworkGroup>().Property(x => x.name).HasColumnName("name").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            modelBuilder.Entity<deviceNetworkGroup>().Property(x => x.local).HasColumnName("local").HasColumnType("bit").IsRequired().ValueGeneratedNever();

            // No store type is given here, so EF infers it from the long property.
            modelBuilder.Entity<deviceNetworkGroup>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();

            // A single-column key written as an anonymous type; adding a member would make the key
            // composite.
            modelBuilder.Entity<deviceNetworkGroup>().HasKey(x => new { x.Id });
        }
        private void badLogMapping(ModelBuilder modelBuilder)
        {
		    modelBuilder.Entity<badLog>().ToTable("badLogs");

            // The database generates Id on insert, so new entities should keep the default 0 and
            // EF will not send it.
            modelBuilder.Entity<badLog>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();

            modelBuilder.Entity<badLog>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<badLog>().Property(x => x.timeStampAdded).HasColumnName("timeStampAdded").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<badLog>().Property(x => x.deviceId).HasColumnName("deviceId").IsRequired().ValueGeneratedNever();

            // deviceLogId is a required string, separate from the numeric Id used as the key.
            modelBuilder.Entity<badLog>().Property(x => x.deviceLogId).HasColumnName("deviceLogId").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<badLog>().HasKey(x => new { x.Id });
        }
        private void deviceSettingMapping(ModelBuilder modelBuilder)
        {
		    modelBuilder.Entity<deviceSetting>().ToTable("deviceSettings");

            modelBuilder.Entity<deviceSetting>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();

            modelBuilder.Entity<deviceSetting>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceSetting>().Property(x => x.setting).HasColumnName("setting").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceSetting>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();

            // The property is not marked required here, but it is a non-nullable long and
            // RelationshipsMapping makes the link required, so the column is still NOT NULL.
            modelBuilder.Entity<deviceSetting>().Property(x => x.deviceId).HasColumnName("deviceId").ValueGeneratedNever();

            modelBuilder.Entity<deviceSetting>().HasKey(x => new { x.Id });
        }
        private void deviceNetworkMapping(ModelBuilder modelBuilder)
        {
		    modelBuilder.Entity<deviceNetwork>().ToTable("deviceNetworks", "u1474961_mikrotik");

            modelBuilder.Entity<deviceNetwork>().Property(x => x.Id).HasColumnName("Id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().HasPrecision(19, 0);

            // Nullable, matching the optional device link, so a network can exist without a
            // device.
            modelBuilder.Entity<deviceNetwork>().Property(x => x.deviceId).HasColumnName("deviceId").HasColumnType("bigint").ValueGeneratedNever().HasPrecision(19, 0);

            modelBuilder.Entity<deviceNetwork>().Property(x => x.gw).HasColumnName("gw").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            modelBuilder.Entity<deviceNetwork>().Property(x => x.address).HasColumnName("address").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            modelBuilder.Entity<deviceNetwork>().Property(x => x.network).HasColumnName("network").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            modelBuilder.Entity<deviceNetwork>().Property(x => x.netmask).HasColumnName("netmask").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            // Nullable as well; a network with no value here belongs to no group.
            modelBuilder.Entity<deviceNetwork>().Property(x => x.deviceNetworkGroupId).HasColumnName("deviceNetworkGroupId").HasColumnType("bigint").ValueGeneratedNever().HasPrecision(19, 0);

            modelBuilder.Entity<deviceNetwork>().Property(x => x.interfaceN).HasColumnName("interfaceN").HasColumnType("nvarchar(4000)").IsRequired().ValueGeneratedNever().HasMaxLength(4000);

            modelBuilder.Entity<deviceNetwork>().HasKey(x => new { x.Id });
        }
        private void deviceMapping(ModelBuilder modelBuilder)
        {
		    modelBuilder.Entity<device>().ToTable("devices");

            modelBuilder.Entity<device>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();

            // No length is set, so the SQL Server provider maps this string to nvarchar(max).
            modelBuilder.Entity<device>().Property(x => x.ip).HasColumnName("ip").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<device>().Property(x => x.enabled).HasColumnName("enabled").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<device>().Property(x => x.timeStampAdded).HasColumnName("timeStampAdded").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<device>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<device>().HasKey(x => new { x.Id });
        }
        private void deviceUserMapping(ModelBuilder modelBuilder)
        {
		    modelBuilder.Entity<deviceUser>().ToTable("deviceUsers");

            modelBuilder.Entity<deviceUser>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();

            // The property is not marked required here; the required relationship to device makes
            // the column NOT NULL.
            modelBuilder.Entity<deviceUser>().Property(x => x.deviceId).HasColumnName("deviceId").ValueGeneratedNever();

            modelBuilder.Entity<deviceUser>().Property(x => x.username).HasColumnName("username").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceUser>().Property(x => x.password).HasColumnName("password").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceUser>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceUser>().Property(x => x.permissions).HasColumnName("permissions").IsRequired().ValueGeneratedNever();

            modelBuilder.Entity<deviceUser>().HasKey(x => new { x.Id });
        }
        /// <summary>
        /// Several links are declared from both ends, such as badLog to device and device to
        /// badLogs; both calls describe the same foreign key and must be kept in step, or EF sees a
        /// second, conflicting relationship.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
            // Optional: EF's default for an optional link sets the foreign key of tracked networks
            // to null when their group is deleted, instead of deleting those networks.
            modelBuilder.Entity<deviceNetworkGroup>().HasMany(x => x.deviceNetworks).WithOne(op => op.deviceNetworkGroup).HasForeignKey(op => new { op.deviceNetworkGroupId }).IsRequired(false);

            // Required: EF's default delete behavior for a required relationship is cascade, so
            // deleting a device also removes its bad logs.
            modelBuilder.Entity<badLog>().HasOne(x => x.device).WithMany(op => op.badLogs).HasForeignKey(op => new { op.deviceId }).IsRequired();

            modelBuilder.Entity<deviceSetting>().HasOne(x => x.device).WithMany(op => op.deviceSettings).HasForeignKey(op => new { op.deviceId }).IsRequired();

            // Both of a network's parents are optional, so either foreign key may be null.
            modelBuilder.Entity<deviceNetwork>().HasOne(x => x.device).WithMany(op => op.deviceNetworks).HasForeignKey(op => new { op.deviceId }).IsRequired(false);
            modelBuilder.Entity<deviceNetwork>().HasOne(x => x.deviceNetworkGroup).WithMany(op => op.deviceNetworks).HasForeignKey(op => new { op.deviceNetworkGroupId }).IsRequired(false);

            modelBuilder.Entity<device>().HasMany(x => x.badLogs).WithOne(op => op.device).HasForeignKey(op => new { op.deviceId }).IsRequired();

            modelBuilder.Entity<device>().HasMany(x => x.deviceSettings).WithOne(op => op.device).HasForeignKey(op => new { op.deviceId }).IsRequired();

            modelBuilder.Entity<device>().HasMany(x => x.deviceUsers).WithOne(op => op.device).HasForeignKey(op => new { op.deviceId }).IsRequired();

            modelBuilder.Entity<device>().HasMany(x => x.deviceNetworks).WithOne(op => op.device).HasForeignKey(op => new { op.deviceId }).IsRequired(false);

            modelBuilder.Entity<deviceUser>().HasOne(x => x.device).WithMany(op => op.deviceUsers).HasForeignKey(op => new { op.deviceId }).IsRequired();
        }

        /// <summary>
        /// ChangeTracker.Entries() runs change detection first, so plain property edits count.
        /// Example: load a device and set enabled, and this returns true; after SaveChanges it
        /// returns false again. Unchanged and detached entries never count.
        /// </summary>
        public bool HasChanges()
        {
            return ChangeTracker.Entries().Any(e => e.State == EntityState.Modified || e.State == EntityState.Deleted || e.State == EntityState.Added);
        }

    }
}
