/*
 * Maps the pass system's five tables to SQL Server through an Entity Framework Core context. Each
 * private mapping method sets one entity's table name, column names, required flags and key
 * generation. OnModelCreating runs all of them and then wires the foreign keys from passes and
 * whitelist rows to @object and passType rows. OnConfiguring supplies a built-in SQL Server
 * connection only when the caller's options carry none, so both constructors work. HasChanges lets
 * callers ask whether tracked edits are still unsaved before SaveChanges.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using passSystemLib.db;

namespace passSystemLib;

/// <summary>
/// One instance tracks entities for one unit of work, and a DbContext is not thread-safe, so
/// concurrent callers each need their own model.
/// </summary>
public class model : DbContext
{
    /// <summary>
    /// Used with new model(). No options are set here, so OnConfiguring falls back to the built-in
    /// SQL Server connection.
    /// </summary>
    public model()
    {
    }

    /// <summary>
    /// Takes options built elsewhere. If they already hold a connection string or a connection,
    /// OnConfiguring leaves them as they are.
    /// </summary>
    public model(DbContextOptions<model> options)
        : base(options)
    {
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
#warning To protect potentially sensitive information in your connection string, you should move it out of source code. You can avoid scaffolding the connection string by using the Name= syntax to read it from configuration - see https://go.microsoft.com/fwlink/?linkid=2131148. For more guidance on storing connection strings, see https://go.microsoft.com/fwlink/?LinkId=723263.
    {
        // && binds tighter than ||, so the fallback runs in two cases. One is when the builder is
        // not configured at all. The other is when no relational extension carries a connection
        // string or connection and every extension present is the core one or a relational one.
        // Example: options made with UseSqlServer() but no connection string take the fallback,
        // while options with a connection string skip it.
        if (!optionsBuilder.IsConfigured
            || !optionsBuilder.Options.Extensions.OfType<RelationalOptionsExtension>()
                   .Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null)
               && !optionsBuilder.Options.Extensions
                   .Any(ext => ext is not RelationalOptionsExtension && ext is not CoreOptionsExtension))
        {
            cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-srv.example;Initial Catalog=passSystem;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<DB_PASSWORD>;TrustServerCertificate=False");
        }

        base.OnConfiguring(optionsBuilder);
    }

    public virtual DbSet<pass> passes { get; set; }

    /// <summary>
    /// The @ is needed because object is a C# keyword; the type's name is still object.
    /// </summary>
    public virtual DbSet<@object> objects { get; set; }

    public virtual DbSet<passType> passTypes { get; set; }

    public virtual DbSet<secureSetting> secureSettings { get; set; }

    public virtual DbSet<autoWhiteList> autoWhiteLists { get; set; }

    /// <summary>
    /// EF Core builds this model once per context type and caches it, so every instance shares the
    /// result of these mapping calls.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Call base model creating
        base.OnModelCreating(modelBuilder);

        // Model Mappings
        passMapping(modelBuilder);
        objectMapping(modelBuilder);
        passTypeMapping(modelBuilder);
        secureSettingMapping(modelBuilder);
        autoWhiteListMapping(modelBuilder);

        // Table Relationships
        RelationshipsMapping(modelBuilder);
    }

    private void passMapping(ModelBuilder modelBuilder)
    {
        // Table names are given explicitly, so they do not follow the DbSet property names.
        modelBuilder.Entity<pass>()
            .ToTable("passes");

        // The database generates Id on insert. Until SaveChanges, EF Core holds a temporary value,
        // and afterwards the generated key is copied into the entity.
        modelBuilder.Entity<pass>()
            .Property(x => x.Id)
            .HasColumnName("Id")
            .IsRequired()
            .ValueGeneratedOnAdd();

        // With ValueGeneratedNever nothing fills dtAdded in, so it is saved exactly as the caller
        // set it.
        modelBuilder.Entity<pass>()
            .Property(x => x.dtAdded)
            .HasColumnName("dtAdded")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.whoAddPass)
            .HasColumnName("whoAddPass")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.forFIO)
            .HasColumnName("forFIO")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.auto)
            .HasColumnName("auto")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.autoMark)
            .HasColumnName("autoMark")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.document)
            .HasColumnName("document")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.onDate)
            .HasColumnName("onDate")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.contragent)
            .HasColumnName("contragent")
            .IsRequired()
            .ValueGeneratedNever();

        // No IsRequired here, but RelationshipsMapping makes this foreign key required, so every
        // pass must point at an existing @object row.
        modelBuilder.Entity<pass>()
            .Property(x => x.objectId)
            .HasColumnName("objectId")
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.dtActivated)
            .HasColumnName("dtActivated")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.dtFinished)
            .HasColumnName("dtFinished")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.trigActivated)
            .HasColumnName("trigActivated")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<pass>()
            .Property(x => x.trigFinished)
            .HasColumnName("trigFinished")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        // Required through RelationshipsMapping in the same way as objectId.
        modelBuilder.Entity<pass>()
            .Property(x => x.passTypeId)
            .HasColumnName("passTypeId")
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .Property(x => x.comment)
            .HasColumnName("comment")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("1");

        // No IsRequired, so whether forTime may be null follows its CLR type.
        modelBuilder.Entity<pass>()
            .Property(x => x.forTime)
            .HasColumnName("forTime")
            .ValueGeneratedNever();

        modelBuilder.Entity<pass>()
            .HasKey(e => e.Id);
    }

    private void objectMapping(ModelBuilder modelBuilder)
    {
        // Same layout as passes: a database-generated Id, explicitly named columns and a
        // single-column key.
        modelBuilder.Entity<@object>()
            .ToTable("objects");

        modelBuilder.Entity<@object>()
            .Property(x => x.Id)
            .HasColumnName("Id")
            .IsRequired()
            .ValueGeneratedOnAdd();

        modelBuilder.Entity<@object>()
            .Property(x => x.name)
            .HasColumnName("name")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<@object>()
            .Property(x => x.clientId)
            .HasColumnName("clientId")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<@object>()
            .HasKey(e => e.Id);
    }

    private void passTypeMapping(ModelBuilder modelBuilder)
    {
        // Same layout as @object, with one extra required typeSetup column.
        modelBuilder.Entity<passType>()
            .ToTable("passTypes");

        modelBuilder.Entity<passType>()
            .Property(x => x.Id)
            .HasColumnName("Id")
            .IsRequired()
            .ValueGeneratedOnAdd();

        modelBuilder.Entity<passType>()
            .Property(x => x.name)
            .HasColumnName("name")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<passType>()
            .Property(x => x.clientId)
            .HasColumnName("clientId")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<passType>()
            .Property(x => x.typeSetup)
            .HasColumnName("typeSetup")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<passType>()
            .HasKey(e => e.Id);
    }

    private void secureSettingMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<secureSetting>()
            .ToTable("secureSettings");

        // Unlike the other tables, this Id is never generated. Callers must set it before adding,
        // and tracking a second setting with the same Id in one context fails.
        modelBuilder.Entity<secureSetting>()
            .Property(x => x.Id)
            .HasColumnName("Id")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.allowToUse)
            .HasColumnName("allowToUse")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.allowFullControl)
            .HasColumnName("allowFullControl")
            .IsRequired()
            .ValueGeneratedNever();

        // Each permission column is required and independent. The context enforces no link between
        // them, such as allowFullControl implying the others, so combining flags is left to
        // callers.
        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemPassActivateAllow)
            .HasColumnName("passSystemPassActivateAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemPassCloseAllow)
            .HasColumnName("passSystemPassCloseAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemDeleteAllow)
            .HasColumnName("passSystemDeleteAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemPassModifyAllow)
            .HasColumnName("passSystemPassModifyAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemPassModifyOptionalAllow)
            .HasColumnName("passSystemPassModifyOptionalAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemPassModifyOptionalTimeAllow)
            .HasColumnName("passSystemPassModifyOptionalTimeAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("1");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemViewListAllow)
            .HasColumnName("passSystemViewListAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemViewListExportAllAllow)
            .HasColumnName("passSystemViewListExportAllAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemAddNewPassAllow)
            .HasColumnName("passSystemAddNewPassAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemAddNewPassTodayAllow)
            .HasColumnName("passSystemAddNewPassTodayAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemReportAllow)
            .HasColumnName("passSystemReportAllow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        modelBuilder.Entity<secureSetting>()
            .Property(x => x.passSystemReport1Allow)
            .HasColumnName("passSystemReport1Allow")
            .IsRequired()
            .ValueGeneratedNever()
            .HasDefaultValueSql("0");

        // With Id as the key, there is at most one settings row per Id value.
        modelBuilder.Entity<secureSetting>()
            .HasKey(e => e.Id);
    }

    private void autoWhiteListMapping(ModelBuilder modelBuilder)
    {
        // Same layout as passes, with a database-generated Id and a required link to @object
        // through objectId.
        modelBuilder.Entity<autoWhiteList>()
            .ToTable("autoWhiteLists");

        modelBuilder.Entity<autoWhiteList>()
            .Property(x => x.Id)
            .HasColumnName("Id")
            .IsRequired()
            .ValueGeneratedOnAdd();

        modelBuilder.Entity<autoWhiteList>()
            .Property(x => x.dtAdded)
            .HasColumnName("dtAdded")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<autoWhiteList>()
            .Property(x => x.autoNumber)
            .HasColumnName("autoNumber")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<autoWhiteList>()
            .Property(x => x.FIO)
            .HasColumnName("FIO")
            .IsRequired()
            .ValueGeneratedNever();

        modelBuilder.Entity<autoWhiteList>()
            .Property(x => x.objectId)
            .HasColumnName("objectId")
            .ValueGeneratedNever();

        modelBuilder.Entity<autoWhiteList>()
            .HasKey(e => e.Id);
    }

    private void RelationshipsMapping(ModelBuilder modelBuilder)
    {
        // WithMany() with no argument gives @object no collection of passes, so this link can only
        // be followed from pass to @object. Because the relationship is required, EF Core's
        // default delete behaviour is cascade, so deleting a tracked @object also deletes its
        // loaded passes.
        modelBuilder.Entity<pass>()
            .HasOne(x => x.@object)
            .WithMany()
            .HasForeignKey(x => x.objectId)
            .IsRequired();

        // Same shape for pass types: each pass needs an existing passType row.
        modelBuilder.Entity<pass>()
            .HasOne(x => x.passType)
            .WithMany()
            .HasForeignKey(x => x.passTypeId)
            .IsRequired();

        // Whitelist rows point at @object the same way, so under the default for required links,
        // deleting an @object also cascades to its loaded whitelist rows.
        modelBuilder.Entity<autoWhiteList>()
            .HasOne(x => x.@object)
            .WithMany()
            .HasForeignKey(x => x.objectId)
            .IsRequired();
    }

    /// <summary>
    /// Entries() runs DetectChanges first while automatic detection is on, so edits to properties
    /// of tracked entities count even without a call to Update. Unchanged and detached entries are
    /// ignored, so a fresh context returns false.
    /// </summary>
    public bool HasChanges()
    {
        return ChangeTracker.Entries().Any(e => e.State == EntityState.Added || e.State == EntityState.Deleted || e.State == EntityState.Modified);
    }
}
