/*
 * Maps eight router-management entity types onto SQL Server tables through Entity Framework Core
 * and reports whether tracked entities hold unsaved edits. OnModelCreating runs one mapping method
 * per entity, then a relationship method, and each gives column names, required flags, lengths,
 * database defaults and a single Id key. OnConfiguring runs when the context is built; if the
 * caller supplied no usable connection, it plugs in a fixed SQL Server connection string. Callers
 * load and change entities through the DbSet properties, can check HasChanges to decide whether a
 * save is needed, and then call SaveChanges.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace mikrotikNetworking{
    /// <summary>
    /// One instance holds its own change tracker, so entities loaded through one context are not
    /// seen as tracked by another.
    /// </summary>
    public class model : DbContext{
        /// <summary>
        /// These DbSet properties are virtual so test doubles can override them; each maps to the
        /// table named in its mapping method below.
        /// </summary>
        public virtual DbSet<db.outEndPoint> outEndPoints { get; set; }
        public virtual DbSet<db.localNetwork> localNetworks { get; set; }
        public virtual DbSet<db.localNetworkToDevice> localNetworkToDevices { get; set; }
        public virtual DbSet<db.grayList> grayLists { get; set; }
        public virtual DbSet<db.whiteList> whiteLists { get; set; }
        public virtual DbSet<db.owConnectorUser> owConnectorUsers { get; set; }
        public virtual DbSet<db.ipToRoute> ipToRoutes { get; set; }
        public virtual DbSet<db.welcomeCode> welcomeCodes { get; set; }

        /// <summary>
        /// Builds a context with no options, so the connection always comes from the fallback in
        /// OnConfiguring.
        /// </summary>
        public model() : base() {
        }

        /// <summary>
        /// Takes options from the caller, for example from dependency injection; OnConfiguring
        /// still runs and only adds the fallback when these options carry no connection.
        /// </summary>
        public model(DbContextOptions<model> options) : base(options) {
        }

        /// <summary>
        /// Runs once per context instance, before the first database access, on whatever options
        /// the constructor passed in.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) {

            // The fallback applies when nothing is configured, or when no relational extension
            // holds a connection string or open connection and every extension present is either
            // relational or core. Example: options with only core settings give false then true,
            // so SQL Server is added; options whose SQL Server extension has a connection string
            // skip it; an in-memory provider's extension is neither relational nor core, so it
            // also keeps the fallback off.
            if (!optionsBuilder.IsConfigured || (!optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) && !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))){

                // The fixed connection targets the mikrotikNetworking catalog with SQL login
                // credentials and accepts the server certificate without validation.
                cybetix.tools.backendDb.use(this, optionsBuilder, @"Data Source=db-server.example;Initial Catalog=mikrotikNetworking;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<password>;TrustServerCertificate=True");
            }

            // Called after the fallback so the base class sees the final options.
            base.OnConfiguring(optionsBuilder);
        }

        /// <summary>
        /// Entity Framework Core builds this model once and caches it for every later context of
        /// this type, so changes here take effect only after a restart.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder) {
            
            base.OnModelCreating(modelBuilder);

            outEndPointMapping(modelBuilder);
            localNetworkMapping(modelBuilder);
            localNetworkToDeviceMapping(modelBuilder);
            grayListMapping(modelBuilder);
            whiteListMapping(modelBuilder);
            owConnectorUserMapping(modelBuilder);
            ipToRouteMapping(modelBuilder);
            welcomeCodeMapping(modelBuilder);
            // Runs after every entity mapping, once both sides of the relationship have their keys
            // and columns configured.
            RelationshipsMapping(modelBuilder);
        }


        /// <summary>
        /// Each mapping method follows the same pattern: table name, then one line per property,
        /// then the key.
        /// </summary>
        private void outEndPointMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.outEndPoint>().ToTable("outEndPoints");
        
            // Id is filled by the database on insert, so new entities should leave it at its
            // default value before SaveChanges.
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            // Text columns here are capped at 4000 characters; a longer value makes the database
            // reject the insert or update.
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.gw).HasColumnName("gw").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.address).HasColumnName("address").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.network).HasColumnName("network").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.netmask).HasColumnName("netmask").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            // clientId, deviceId and portId are plain required values with no relationship
            // configured, so the database does not check that they point at existing rows.
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.deviceId).HasColumnName("deviceId").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.outEndPoint>().Property(x => x.portId).HasColumnName("portId").IsRequired().ValueGeneratedNever();
            

            // Every table in this model is keyed on its single Id column.
            modelBuilder.Entity<db.outEndPoint>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Same shape as the outEndPoints table, with vlan and name columns in place of address and
        /// the device and port ids; name has no length limit.
        /// </summary>
        private void localNetworkMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.localNetwork>().ToTable("localNetworks");
        
            modelBuilder.Entity<db.localNetwork>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.localNetwork>().Property(x => x.gw).HasColumnName("gw").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.localNetwork>().Property(x => x.vlan).HasColumnName("vlan").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.localNetwork>().Property(x => x.network).HasColumnName("network").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.localNetwork>().Property(x => x.netmask).HasColumnName("netmask").IsRequired().ValueGeneratedNever().HasMaxLength(4000);
            modelBuilder.Entity<db.localNetwork>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.localNetwork>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
            

            modelBuilder.Entity<db.localNetwork>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Each row links one local network to a device and port; the link to localNetworks is set
        /// up in RelationshipsMapping.
        /// </summary>
        private void localNetworkToDeviceMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.localNetworkToDevice>().ToTable("localNetworkToDevices");
        
            modelBuilder.Entity<db.localNetworkToDevice>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            // localNetworkId is the foreign key for the required relationship defined in
            // RelationshipsMapping.
            modelBuilder.Entity<db.localNetworkToDevice>().Property(x => x.localNetworkId).HasColumnName("localNetworkId").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.localNetworkToDevice>().Property(x => x.deviceId).HasColumnName("deviceId").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.localNetworkToDevice>().Property(x => x.portId).HasColumnName("portId").IsRequired().ValueGeneratedNever();
            

            modelBuilder.Entity<db.localNetworkToDevice>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Gray list rows carry a rating with its last change time plus disabled, disabledCount and
        /// blocked fields.
        /// </summary>
        private void grayListMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.grayList>().ToTable("grayLists");
        
            modelBuilder.Entity<db.grayList>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.grayList>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.grayList>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.grayList>().Property(x => x.raiting).HasColumnName("raiting").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.grayList>().Property(x => x.dtLastRaitingChange).HasColumnName("dtLastRaitingChange").IsRequired().ValueGeneratedNever();
            // HasDefaultValueSql puts the expression into the column's database default, which the
            // database applies only when an insert leaves that column out.
            modelBuilder.Entity<db.grayList>().Property(x => x.disabled).HasColumnName("disabled").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.grayList>().Property(x => x.disabledCount).HasColumnName("disabledCount").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.grayList>().Property(x => x.blocked).HasColumnName("blocked").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            

            modelBuilder.Entity<db.grayList>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Unlike the gray list, white list rows keep only the value, when it was added and when it
        /// was last seen.
        /// </summary>
        private void whiteListMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.whiteList>().ToTable("whiteLists");
        
            modelBuilder.Entity<db.whiteList>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.whiteList>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.whiteList>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();
            // dtLastSeen is the only column in this model not marked required, so it can be stored
            // as NULL when its property type allows null.
            modelBuilder.Entity<db.whiteList>().Property(x => x.dtLastSeen).HasColumnName("dtLastSeen").ValueGeneratedNever();
            

            modelBuilder.Entity<db.whiteList>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Per-user VPN settings and feature flags; every column except Id, dtAdded, GUID and
        /// dtLastOnline gets a database default.
        /// </summary>
        private void owConnectorUserMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.owConnectorUser>().ToTable("owConnectorUsers");
        
            // GUID is a separate required column; the key is still the database-generated Id.
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.GUID).HasColumnName("GUID").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.dtLastOnline).HasColumnName("dtLastOnline").IsRequired().ValueGeneratedNever();
            // The WireGuard key and address columns all share the database default "1".
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.vpnWGprKey).HasColumnName("vpnWGprKey").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.vpnWGpubKey).HasColumnName("vpnWGpubKey").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.vpnWGip).HasColumnName("vpnWGip").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.vpnAllTrafficAllow).HasColumnName("vpnAllTrafficAllow").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.vpnAllTraffic).HasColumnName("vpnAllTraffic").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.discord1).HasColumnName("discord1").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.discord2).HasColumnName("discord2").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.youtube1).HasColumnName("youtube1").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.youtube2).HasColumnName("youtube2").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.youtube3).HasColumnName("youtube3").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.meta).HasColumnName("meta").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.configUpdated).HasColumnName("configUpdated").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.hideRealIP).HasColumnName("hideRealIP").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // serverIn defaults to 3 and serverOut to 1; refConnUserId defaults to 2.
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.serverIn).HasColumnName("serverIn").IsRequired().ValueGeneratedNever().HasDefaultValueSql("3");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.serverOut).HasColumnName("serverOut").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.clientVersion).HasColumnName("clientVersion").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.tgUserId).HasColumnName("tgUserId").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.tgUserAuth).HasColumnName("tgUserAuth").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.allowMobileClient).HasColumnName("allowMobileClient").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.mobile).HasColumnName("mobile").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.allowUserCustomSiteList).HasColumnName("allowUserCustomSiteList").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.welcomeCode).HasColumnName("welcomeCode").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.owConnectorUser>().Property(x => x.refConnUserId).HasColumnName("refConnUserId").IsRequired().ValueGeneratedNever().HasDefaultValueSql("2");

            modelBuilder.Entity<db.owConnectorUser>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Each row stores a value, the list it belongs to and when it was added.
        /// </summary>
        private void ipToRouteMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.ipToRoute>().ToTable("ipToRoutes");
        
            modelBuilder.Entity<db.ipToRoute>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.ipToRoute>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.ipToRoute>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.ipToRoute>().Property(x => x.list).HasColumnName("list").IsRequired().ValueGeneratedNever();
            

            modelBuilder.Entity<db.ipToRoute>().HasKey(x => new { x.Id });
        }

        /// <summary>
        /// Each code row records its value, when it was added and a connUser number.
        /// </summary>
        private void welcomeCodeMapping(ModelBuilder modelBuilder){
            
            modelBuilder.Entity<db.welcomeCode>().ToTable("welcomeCodes");
        
            modelBuilder.Entity<db.welcomeCode>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
            modelBuilder.Entity<db.welcomeCode>().Property(x => x.dtAdded).HasColumnName("dtAdded").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.welcomeCode>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();
            // connUser defaults to 0 when an insert leaves it out.
            modelBuilder.Entity<db.welcomeCode>().Property(x => x.connUser).HasColumnName("connUser").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            

            modelBuilder.Entity<db.welcomeCode>().HasKey(x => new { x.Id });
        }
        /// <summary>
        /// Only the link from localNetworkToDevice to localNetwork is mapped; every other id column
        /// in the model stays a plain value.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder) {
            
            // WithMany() with no argument leaves localNetwork without a collection property for
            // its devices. Because the relationship is required, a link row must reference an
            // existing local network, and by Entity Framework Core's default for required
            // relationships, deleting a local network also deletes its link rows.
            modelBuilder.Entity<db.localNetworkToDevice>()
                .HasOne(x => x.localNetwork)
                .WithMany()
                .HasForeignKey(x => new { x.localNetworkId })
                .IsRequired();

        }
        /// <summary>
        /// Lets callers skip SaveChanges when nothing would be written.
        /// </summary>
        public bool HasChanges() {
            // Entries() first runs change detection while automatic detection is on, so edited
            // properties on tracked entities count. Entities that are Unchanged or Detached are
            // ignored, so a context that has only queried data returns false.
            return this.ChangeTracker.Entries().Any(e => e.State == Microsoft.EntityFrameworkCore.EntityState.Added || e.State == Microsoft.EntityFrameworkCore.EntityState.Modified || e.State == Microsoft.EntityFrameworkCore.EntityState.Deleted);
        }

    }
}
