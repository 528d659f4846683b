/*
 * Maps eight entity types from itLib.db onto SQL Server tables for Entity Framework Core, and
 * reports whether any tracked entity holds unsaved edits. A context built with options uses those
 * options. A context built without options, or with options that name no connection and no other
 * provider, gets the fixed SQL Server connection in OnConfiguring. When the model is built,
 * OnModelCreating runs one mapping method per entity; each sets the table, every column name,
 * nullability, value generation and the key. Callers query and save through the DbSet properties,
 * and can call HasChanges first to see whether saving would write anything.
 */
using System.Linq;
using itLib.db;
using Microsoft.EntityFrameworkCore;

namespace itLib;

/// <summary>
/// Each DbSet below has a matching mapping method called from OnModelCreating, so adding an entity
/// means adding all three pieces and keeping them in step.
/// </summary>
public class model2: DbContext
{
    /// <summary>
    /// The parameterless form passes no options, so OnConfiguring finds no connection and applies
    /// the built-in SQL Server one; every context created with new model2() reaches that same
    /// database.
    /// </summary>
    public model2()
    {
        
    }
    /// <summary>
    /// Used when options are built elsewhere, for example by dependency injection or a test setup.
    /// The base constructor keeps them, and OnConfiguring leaves them alone unless they carry no
    /// connection and no other provider.
    /// </summary>
    public model2(DbContextOptions<model2> options)
        : base(options)
    {
             
    }
    /// <summary>
    /// Runs for each context instance after the constructor's options are applied, so it sees
    /// exactly what the caller supplied before deciding whether to add a connection.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    #warning To protect potentially sensitive information in your connection string, you should move it out of source code. You can avoid scaffolding the connection string by using the Name= syntax to read it from configuration - see https://go.microsoft.com/fwlink/?linkid=2131148. For more guidance on storing connection strings, see https://go.microsoft.com/fwlink/?LinkId=723263.
    {
        // The && binds tighter than ||, so the fallback applies in two cases. Either the builder
        // is unconfigured, or no relational extension holds a connection string or connection
        // object and every extension present is relational or core. Example: options made by
        // UseSqlServer with no string hold only those two kinds, so the fallback is added. Options
        // from a non-relational provider add an extension of another type, so it is skipped.
        if (!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) && !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))
        {
                // The connection string is a constant, so every context that reaches this branch
                // talks to the same server and catalog in every environment; to target another
                // database, pass options that carry a connection string, which skips this branch.
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv02.example;Initial Catalog=itBD2;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<password>;TrustServerCertificate=True");
        }

        base.OnConfiguring(optionsBuilder);
    }       

    /// <summary>
    /// DbContext assigns every public DbSet property when an instance is created, so the null!
    /// initializer only quiets nullable warnings and is not seen as null in use; being virtual,
    /// each set can be overridden by a subclass.
    /// </summary>
    public virtual DbSet<itLib.db.clientServer> clientServers {get;set;} = null!;

    public virtual DbSet<itLib.db.clientService> clientServices {get;set;} = null!;

    public virtual DbSet<itLib.db.clientOrgTech> clientOrgTeches {get;set;} = null!;

    public virtual DbSet<itLib.db.backUpTask> backUpTasks {get;set;} = null!;

    public virtual DbSet<itLib.db.clientWorkPlace> clientWorkPlaces {get;set;} = null!;

    public virtual DbSet<itLib.db.selfService> selfServices {get;set;} = null!;

    public virtual DbSet<itLib.db.backUpSrv> backUpSrvs {get;set;} = null!;

    public virtual DbSet<itLib.db.clientNeedToPay> clientNeedToPays {get;set;} = null!;


    /// <summary>
    /// EF builds the model once per context type and caches it for later instances, so nothing that
    /// varies per instance can change the mapping done here.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        
        // The base call comes first so the explicit mappings below take precedence over anything
        // it sets; RelationshipsMapping runs last, after every entity has been configured.
        base.OnModelCreating(modelBuilder);
        clientServerMapping(modelBuilder); 
        clientServiceMapping(modelBuilder); 
        clientOrgTechMapping(modelBuilder); 
        backUpTaskMapping(modelBuilder); 
        clientWorkPlaceMapping(modelBuilder); 
        selfServiceMapping(modelBuilder); 
        backUpSrvMapping(modelBuilder); 
        clientNeedToPayMapping(modelBuilder); 
        RelationshipsMapping(modelBuilder);
    }

    /// <summary>
    /// Every column name is spelled out and equals its property name, so renaming a property while
    /// leaving the string unchanged keeps the existing column.
    /// </summary>
    private void clientServerMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.clientServer>().ToTable("clientServers");
      
              // Id is generated on insert, so new entities leave it at its default and EF fills in
              // the stored value after SaveChanges from the generator it picks for the property's
              // type.
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              // ValueGeneratedNever makes EF always write the entity's own clientId, so it must be
              // set before saving; IsRequired maps the column as non-nullable, so a null reference
              // value is rejected on save.
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.ip).HasColumnName("ip").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientServer>().Property(x => x.comment).HasColumnName("comment").IsRequired().ValueGeneratedNever();

          // Primary key 
          modelBuilder.Entity<itLib.db.clientServer>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Same rules as clientServer, with url, username and password columns in place of ip; all of
    /// them are required.
    /// </summary>
    private void clientServiceMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.clientService>().ToTable("clientServices");
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.url).HasColumnName("url").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.comment).HasColumnName("comment").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.username).HasColumnName("username").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientService>().Property(x => x.password).HasColumnName("password").IsRequired().ValueGeneratedNever();

          // Primary key 
          modelBuilder.Entity<itLib.db.clientService>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Same column set and rules as clientServer, stored in its own clientOrgTeches table.
    /// </summary>
    private void clientOrgTechMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.clientOrgTech>().ToTable("clientOrgTeches");
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.ip).HasColumnName("ip").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientOrgTech>().Property(x => x.comment).HasColumnName("comment").IsRequired().ValueGeneratedNever();

          // Primary key 
          modelBuilder.Entity<itLib.db.clientOrgTech>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Only lastStart, lastFinish and status are left optional here; every other column is
    /// required, and several also carry SQL defaults.
    /// </summary>
    private void backUpTaskMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.backUpTask>().ToTable("backUpTasks");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.GUID).HasColumnName("GUID").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.source).HasColumnName("source").IsRequired().ValueGeneratedNever();
      
              // ValueGeneratedNever is set explicitly, and explicit configuration outranks the
              // generation EF would otherwise infer from a SQL default. EF therefore inserts the
              // property's own value, and the default only shapes the column definition for
              // inserts that omit the column.
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.copyToTempFolder).HasColumnName("copyToTempFolder").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.copyToFTPServer).HasColumnName("copyToFTPServer").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.settingRunFromStart).HasColumnName("settingRunFromStart").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.tempCopyFolder).HasColumnName("tempCopyFolder").IsRequired().ValueGeneratedNever();
      
              // Not marked required, so nullability follows the property's type: a nullable type
              // maps to a nullable column, while a non-nullable value type is still required.
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.lastStart).HasColumnName("lastStart").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.lastFinish).HasColumnName("lastFinish").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.status).HasColumnName("status").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.settingTimeToBackUp).HasColumnName("settingTimeToBackUp").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.lastBUServiceVersion).HasColumnName("lastBUServiceVersion").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.totalSpaceUsed).HasColumnName("totalSpaceUsed").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              // Like the other defaults in this method, this one is used only when an insert omits
              // backUpSrvId; entities saved through EF always send their own value.
              modelBuilder.Entity<itLib.db.backUpTask>().Property(x => x.backUpSrvId).HasColumnName("backUpSrvId").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");

          // Primary key 
          modelBuilder.Entity<itLib.db.backUpTask>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Every column here is required; IDToConnect is the only one with a SQL default, and it takes
    /// effect only for inserts that leave the column out.
    /// </summary>
    private void clientWorkPlaceMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.clientWorkPlace>().ToTable("clientWorkPlaces");
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.comment).HasColumnName("comment").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.GUID).HasColumnName("GUID").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientWorkPlace>().Property(x => x.IDToConnect).HasColumnName("IDToConnect").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

          // Primary key 
          modelBuilder.Entity<itLib.db.clientWorkPlace>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Timestamps, reboot time and the name and password fields are optional. name is required with
    /// no default. The flags, VPN fields, clientId and connectedUser are required and carry SQL
    /// defaults.
    /// </summary>
    private void selfServiceMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.selfService>().ToTable("selfServices");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              // Optional like every column here without IsRequired; a non-nullable value type
              // would still map as required.
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.lastSeen).HasColumnName("lastSeen").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.lastSeenVPN).HasColumnName("lastSeenVPN").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              // Because ValueGeneratedNever is explicit, EF writes the CLR value of this flag on
              // every insert, including its type default, rather than leaving the column to the
              // SQL default.
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.disabled).HasColumnName("disabled").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.vpnWGip).HasColumnName("vpnWGip").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.vpnWGpubKey).HasColumnName("vpnWGpubKey").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.vpnWGprKey).HasColumnName("vpnWGprKey").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.reboot).HasColumnName("reboot").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.rebootTime).HasColumnName("rebootTime").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.userName).HasColumnName("userName").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.userPassword).HasColumnName("userPassword").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.userChangePassword).HasColumnName("userChangePassword").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.adminName).HasColumnName("adminName").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.adminPassword).HasColumnName("adminPassword").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.adminChangePassword).HasColumnName("adminChangePassword").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.vncConnectPassword).HasColumnName("vncConnectPassword").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.vncAdminPassword).HasColumnName("vncAdminPassword").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.isInDomain).HasColumnName("isInDomain").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.connectedUser).HasColumnName("connectedUser").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
      
              modelBuilder.Entity<itLib.db.selfService>().Property(x => x.connectedTime).HasColumnName("connectedTime").ValueGeneratedNever();

          // Primary key 
          modelBuilder.Entity<itLib.db.selfService>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// Every column of backUpSrvs is required; enabled alone has a SQL default.
    /// </summary>
    private void backUpSrvMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.backUpSrv>().ToTable("backUpSrvs");
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.ip).HasColumnName("ip").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.username).HasColumnName("username").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.password).HasColumnName("password").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              // The default reaches only rows inserted without this column; entities added through
              // EF send the value held by the property.
              modelBuilder.Entity<itLib.db.backUpSrv>().Property(x => x.enabled).HasColumnName("enabled").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");

          // Primary key 
          modelBuilder.Entity<itLib.db.backUpSrv>().HasKey(new []{"Id"});

        }

    /// <summary>
    /// start and value are required with no default, current and finish are optional, and balance
    /// is required with a SQL default.
    /// </summary>
    private void clientNeedToPayMapping(ModelBuilder modelBuilder)
        {
                     modelBuilder.Entity<itLib.db.clientNeedToPay>().ToTable("clientNeedToPays");
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.Id).HasColumnName("Id").IsRequired().ValueGeneratedOnAdd();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.clientId).HasColumnName("clientId").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.type).HasColumnName("type").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.name).HasColumnName("name").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.start).HasColumnName("start").IsRequired().ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.current).HasColumnName("current").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.finish).HasColumnName("finish").ValueGeneratedNever();
      
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.value).HasColumnName("value").IsRequired().ValueGeneratedNever();
      
              // As elsewhere, the explicit ValueGeneratedNever means EF inserts the entity's
              // balance and does not read back a database default.
              modelBuilder.Entity<itLib.db.clientNeedToPay>().Property(x => x.balance).HasColumnName("balance").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

          // Primary key 
          modelBuilder.Entity<itLib.db.clientNeedToPay>().HasKey(new []{"Id"});

        }

    private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
                   }

    /// <summary>
    /// ChangeTracker.Entries runs change detection first when automatic detection is on, so edits
    /// made directly to tracked entities count. Added, Modified and Deleted entries return true,
    /// while Unchanged and Detached entries are ignored. An empty tracker returns false.
    /// </summary>
    public bool HasChanges() => ChangeTracker.Entries().Any(e => e.State == EntityState.Deleted || e.State == EntityState.Modified || e.State == EntityState.Added);
}
