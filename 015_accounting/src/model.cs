/*
 * Maps the accounting entities onto SQL Server tables and gives callers one unit of work over
 * them. OnConfiguring adds a built-in SQL Server connection only when the options passed in carry
 * no usable one. OnModelCreating then runs one mapping method per entity, each setting the table
 * name, column names, nullability, value generation, database defaults and key. It finishes with
 * RelationshipsMapping, which links the foreign-key columns those methods mapped. Column names
 * come from nameof, so renaming a property also renames the column the model expects. HasChanges
 * tells callers whether tracked entities hold unsaved edits.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace accounting
{
    /// <summary>
    /// The DbSet properties are virtual, so a subclass or a mocking library can replace them. Every
    /// other member works through the ModelBuilder or ChangeTracker of this one instance, which,
    /// like any DbContext, is not meant to be shared across threads.
    /// </summary>
    public class model : DbContext
    {
        /// <summary>
        /// Builds the context with no options, so IsConfigured is false in OnConfiguring and the
        /// built-in connection string is always used.
        /// </summary>
        public model()
        {
        }

        /// <summary>
        /// Takes options the caller prepared, for example through dependency injection. If they
        /// already name a provider with a connection, OnConfiguring leaves them as they are.
        /// </summary>
        public model(DbContextOptions<model> options)
            : base(options)
        {

        }

        /// <summary>
        /// Runs after the constructor, before the model is built. Its only job is to decide whether
        /// to add the fallback SQL Server connection.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // && binds tighter than ||, so the test reads: not configured, or else (no relational
            // extension has a connection string or connection object, and every extension present
            // is relational or the core one). An options set whose relational provider lacks a
            // connection still gets the fallback. An in-memory provider skips it, because its
            // extension is neither relational nor core, which makes the second half false.
            if (!optionsBuilder.IsConfigured ||
              !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) &&
              !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))
            {
                // Adds the SQL Server provider with a fixed connection string for the accounting
                // catalog. If a SQL Server extension without a connection was already present,
                // UseSqlServer reuses that extension and fills in its connection rather than
                // adding a second provider.
                cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-server.example;Initial Catalog=accounting;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<DB_PASSWORD>;TrustServerCertificate=True");
            }
            // Keeps the base class hook in the chain after the fallback decision has been made.
            base.OnConfiguring(optionsBuilder);
        }

        //тут описываем набор таблиц 
        public virtual DbSet<db.clientUserSecuretySetting> clientUserSecuretySettings { get; set; }


        /// <summary>
        /// Bank bills. Each row owns a collection of bankBillDocuments, linked through bankBillId
        /// in RelationshipsMapping.
        /// </summary>
        public virtual DbSet<db.bankBill> bankBills { get; set; }
        /// <summary>
        /// Documents belonging to a bank bill. The link is navigable only from the bill side,
        /// because WithOne() gives the document no reference back.
        /// </summary>
        public virtual DbSet<db.bankBillDocument> bankBillDocuments { get; set; }

        /// <summary>
        /// Contracts keep their payload in a varbinary(max) column. clientId and contragendId are
        /// plain columns, with no foreign key configured in this model.
        /// </summary>
        public virtual DbSet<db.contract> contracts { get; set; }

        /// <summary>
        /// Bills to pay. Every stage flag, time and user sits in the same row. Files and comments
        /// point at a bill, but the bill has no collection of them.
        /// </summary>
        public virtual DbSet<db.billToPay> billToPays { get; set; }
        /// <summary>
        /// Files attached to a bill to pay. Each row must reference a billToPays row through
        /// billToPayId.
        /// </summary>
        public virtual DbSet<db.billToPayFile> billToPayFiles { get; set; }
        /// <summary>
        /// Pairs of clientUserId and clientId with no relationship, unique index or composite key
        /// configured. The same pair can therefore be stored more than once unless callers check
        /// before inserting.
        /// </summary>
        public virtual DbSet<db.clientUserAllowedClientBillToPay> clientUserAllowedClientBillToPays { get; set; }
        /// <summary>
        /// Comments on a bill to pay, each holding the writer's user id and a required link to its
        /// bill.
        /// </summary>
        public virtual DbSet<db.billToPayComment> billToPayComments { get; set; }
        /// <summary>
        /// Projects belonging to a client. billToPays.project is not linked to this table by any
        /// relationship in this model.
        /// </summary>
        public virtual DbSet<db.billToPayProject> billToPayProjects { get; set; }
        /// <summary>
        /// Links a user id to a project. The project link is required, while the user id is only a
        /// plain column.
        /// </summary>
        public virtual DbSet<db.billToPayProjectSecSet> billToPayProjectSecSets { get; set; }

        /// <summary>
        /// Each entity method touches only its own entity. RelationshipsMapping runs last, after
        /// every foreign-key property it names has been given its column name.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base call comes first, so the explicit mappings below are applied on top of
            // whatever DbContext configures by default.
            base.OnModelCreating(modelBuilder);

            clientUserSecuretySettingMapping(modelBuilder);
            bankBillMapping(modelBuilder);
            bankBillDocumentMapping(modelBuilder);
            contractMapping(modelBuilder);
            billToPayMapping(modelBuilder);
            billToPayFileMapping(modelBuilder);
            clientUserAllowedClientBillToPayMapping(modelBuilder);
            billToPayCommentMapping(modelBuilder);
            billToPayProjectMapping(modelBuilder);
            billToPayProjectSecSetMapping(modelBuilder);
            RelationshipsMapping(modelBuilder);

        }

        /// <summary>
        /// Maps one settings row, made almost entirely of NOT NULL permission flags covering
        /// servers, admin menus, contracts and bill-to-pay views and actions. Nothing in the model
        /// ties flags together, so each is read and stored on its own.
        /// </summary>
        private void clientUserSecuretySettingMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<db.clientUserSecuretySetting>().ToTable("clientUserSecuretySettings");
            // This Id uses ValueGeneratedNever, unlike every other table's Id, which is generated
            // on add. Code creating a settings row must choose the key itself, and a second row
            // with the same Id fails on the primary key.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.Id).HasColumnName($"{nameof(db.clientUserSecuretySetting.Id)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            
            // This flag and the SMZ, Zink, SelvaNia, SLP and SVH groups get no database default.
            // Since they are NOT NULL, any row inserted outside this model must supply them
            // explicitly.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllow)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowFullControl).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowFullControl)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSMZ).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSMZ)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSMZConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSMZConnect)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSMZReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSMZReboot)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSMZNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSMZNotWorking)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowZink).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowZink)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowZinkConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowZinkConnect)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowZinkReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowZinkReboot)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowZinkNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowZinkNotWorking)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSelvaNia).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSelvaNia)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSelvaNiaConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSelvaNiaConnect)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSelvaNiaReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSelvaNiaReboot)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSelvaNiaNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSelvaNiaNotWorking)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSLP).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSLP)}").IsRequired().ValueGeneratedNever();
            // These servers each have a single access flag with no Connect, Reboot or NotWorking
            // companions, unlike the grouped servers around them.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSolbetix).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSolbetix)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSolrivio).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSolrivio)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowMiveTo).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowMiveTo)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowQuaravia).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowQuaravia)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowProject8).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowProject8)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowNorvimex).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowNorvimex)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowAntares).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowAntares)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSVH_MAIN).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSVH_MAIN)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowIPBrivivanKV).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowIPBrivivanKV)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSLPConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSLPConnect)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSLPReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSLPReboot)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSLPNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSLPNotWorking)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSVH).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSVH)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSVHConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSVHConnect)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSVHReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSVHReboot)}").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowSVHNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowSVHNotWorking)}").IsRequired().ValueGeneratedNever();
            // The EGO and Report groups share the four-flag shape of SMZ or SVH, but every one of
            // their flags carries a database default.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowEGO).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowEGO)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowEGOConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowEGOConnect)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowEGOReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowEGOReboot)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowEGONotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowEGONotWorking)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowReport).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowReport)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // taxServersAllowReportName is the only settings column left without IsRequired. It
            // can hold NULL when its property type allows it, so readers must cope with a missing
            // name.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowReportName).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowReportName)}").ValueGeneratedNever();
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowReportConnect).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowReportConnect)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowReportReboot).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowReportReboot)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.taxServersAllowReportNotWorking).HasColumnName($"{nameof(db.clientUserSecuretySetting.taxServersAllowReportNotWorking)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

            // The only contract-related permission in this row. It is kept apart from the contract
            // table and is not linked to contract.signed by the model.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.contractAllowToChangeSigned).HasColumnName($"{nameof(db.clientUserSecuretySetting.contractAllowToChangeSigned)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

            // accessAdminMenuAllow and the four narrower admin flags (main edit, bills to pay, tax
            // servers, SMS) are stored independently. Nothing in the model forces the narrower
            // ones off when the main flag is off.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAdminMenuAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAdminMenuAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAdminMenuMainEditAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAdminMenuMainEditAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAdminMenuBillToPayAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAdminMenuBillToPayAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAdminMenuTaxServersAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAdminMenuTaxServersAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.accessAdminMenuSMS).HasColumnName($"{nameof(db.clientUserSecuretySetting.accessAdminMenuSMS)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

            // The bill-to-pay permissions split into view flags per stage (Prepare, Stage1,
            // Stage2, Payed) and action flags that move a bill one step. The database enforces no
            // combination of them.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayAllarmInForm).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayAllarmInForm)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayReportAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayReportAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayPrintAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayPrintAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayViewPayedAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayViewPayedAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayViewStage2Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayViewStage2Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayViewStage1Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayViewStage1Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayViewPrepareAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayViewPrepareAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            // The up actions lead to Stage1, Stage2, Pay and Payed. The Dowm flags below lead back
            // to Stage2, Stage1 and Prepare.
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionUpToStage1Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionUpToStage1Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionUpToStage2Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionUpToStage2Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionUpToPayAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionUpToPayAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionUpToPayedAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionUpToPayedAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionDowmToStage2Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionDowmToStage2Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionDowmToStage1Allow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionDowmToStage1Allow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayActionDowmPrepareAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayActionDowmPrepareAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<db.clientUserSecuretySetting>().Property(x => x.billToPayCardNeedToPayAllow).HasColumnName($"{nameof(db.clientUserSecuretySetting.billToPayCardNeedToPayAllow)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

            // A single-column key on Id. Together with ValueGeneratedNever, this is the only table
            // whose key EF never expects the database to produce.
            modelBuilder.Entity<db.clientUserSecuretySetting>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Bank bill rows keyed by a database-generated Id. The number, value and the added and
        /// last-update timestamps are all NOT NULL. The documents collection is attached in
        /// RelationshipsMapping.
        /// </summary>
        private void bankBillMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.bankBill>().ToTable("bankBills");
             // ValueGeneratedOnAdd lets SQL Server assign Id on insert. EF reads it back during
             // SaveChanges, so a new bill's Id appears on the entity only after saving.
             modelBuilder.Entity<db.bankBill>().Property(x => x.Id).HasColumnName($"{nameof(db.bankBill.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.bankBill>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.bankBill.dtAdded)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBill>().Property(x => x.number).HasColumnName($"{nameof(db.bankBill.number)}").IsRequired().ValueGeneratedNever();
             // dtLastUpdate has no default and no generation. Code that edits a bill has to set
             // it, because the database does not refresh it on update.
             modelBuilder.Entity<db.bankBill>().Property(x => x.dtLastUpdate).HasColumnName($"{nameof(db.bankBill.dtLastUpdate)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBill>().Property(x => x.value).HasColumnName($"{nameof(db.bankBill.value)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBill>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Document rows for a bank bill: type, number, document date, value, title and INN are all
        /// required. placedToOrder is a flag.
        /// </summary>
        private void bankBillDocumentMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.bankBillDocument>().ToTable("bankBillDocuments");
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.Id).HasColumnName($"{nameof(db.bankBillDocument.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.bankBillDocument.dtAdded)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.type).HasColumnName($"{nameof(db.bankBillDocument.type)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.number).HasColumnName($"{nameof(db.bankBillDocument.number)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.dtDoc).HasColumnName($"{nameof(db.bankBillDocument.dtDoc)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.value).HasColumnName($"{nameof(db.bankBillDocument.value)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.title).HasColumnName($"{nameof(db.bankBillDocument.title)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.INN).HasColumnName($"{nameof(db.bankBillDocument.INN)}").IsRequired().ValueGeneratedNever();
             // No IsRequired here. The required relationship in RelationshipsMapping makes this
             // foreign key NOT NULL, so a document cannot be saved without a bank bill.
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.bankBillId).HasColumnName($"{nameof(db.bankBillDocument.bankBillId)}").ValueGeneratedNever();
             // placedToOrder is the only document column with a database default.
             modelBuilder.Entity<db.bankBillDocument>().Property(x => x.placedToOrder).HasColumnName($"{nameof(db.bankBillDocument.placedToOrder)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
             modelBuilder.Entity<db.bankBillDocument>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Contract rows with number, date, comment, type, signed flag and binary payload, all
        /// required. The client and counterparty are stored as bare ids.
        /// </summary>
        private void contractMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.contract>().ToTable("contracts");
             modelBuilder.Entity<db.contract>().Property(x => x.Id).HasColumnName($"{nameof(db.contract.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.contract>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.contract.dtAdded)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().Property(x => x.number).HasColumnName($"{nameof(db.contract.number)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().Property(x => x.onDate).HasColumnName($"{nameof(db.contract.onDate)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().Property(x => x.comment).HasColumnName($"{nameof(db.contract.comment)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().Property(x => x.clientId).HasColumnName($"{nameof(db.contract.clientId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().Property(x => x.type).HasColumnName($"{nameof(db.contract.type)}").IsRequired().ValueGeneratedNever();
             // signed is an ordinary required column. Nothing in this model blocks edits to a row
             // once it is signed.
             modelBuilder.Entity<db.contract>().Property(x => x.signed).HasColumnName($"{nameof(db.contract.signed)}").IsRequired().ValueGeneratedNever();
             // varbinary(max) keeps the payload in the row, up to the SQL Server limit of 2 GB.
             // Loading a contract entity loads the whole payload unless the query projects other
             // columns.
             modelBuilder.Entity<db.contract>().Property(x => x.data).HasColumnName($"{nameof(db.contract.data)}").IsRequired().ValueGeneratedNever().HasColumnType("varbinary(max)");
             modelBuilder.Entity<db.contract>().Property(x => x.contragendId).HasColumnName($"{nameof(db.contract.contragendId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.contract>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// One row per bill. It holds header data, then a flag, time and user triple for each of
        /// stage 1 acceptance, stage 2 acceptance, payment and disabling.
        /// </summary>
        private void billToPayMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.billToPay>().ToTable("billToPays");
             modelBuilder.Entity<db.billToPay>().Property(x => x.Id).HasColumnName($"{nameof(db.billToPay.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.billToPay>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.billToPay.dtAdded)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPay>().Property(x => x.billDate).HasColumnName($"{nameof(db.billToPay.billDate)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPay>().Property(x => x.billContragent).HasColumnName($"{nameof(db.billToPay.billContragent)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPay>().Property(x => x.billNumber).HasColumnName($"{nameof(db.billToPay.billNumber)}").IsRequired().ValueGeneratedNever();
             // No column type is set for billTotalCost, so its SQL type and precision follow the
             // property's CLR type and the SQL Server provider's defaults.
             modelBuilder.Entity<db.billToPay>().Property(x => x.billTotalCost).HasColumnName($"{nameof(db.billToPay.billTotalCost)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPay>().Property(x => x.customComment).HasColumnName($"{nameof(db.billToPay.customComment)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPay>().Property(x => x.clientId).HasColumnName($"{nameof(db.billToPay.clientId)}").IsRequired().ValueGeneratedNever();
 
             // The column gets a database default given as SQL text. A row inserted outside EF
             // without this column takes that default instead of failing the NOT NULL rule.
             modelBuilder.Entity<db.billToPay>().Property(x => x.customWhoAdded).HasColumnName($"{nameof(db.billToPay.customWhoAdded)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("1");
 
             // Every column in the triple is NOT NULL with a default, so a stage not yet reached
             // still holds a time and a user value. Only the flag says whether the stage happened.
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage1).HasColumnName($"{nameof(db.billToPay.acceptStage1)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
             // SQL Server evaluates getdate() at insert, in the server's local time. Unless code
             // sets the value, the stage time records when the row was inserted, not when the
             // stage was reached.
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage1Time).HasColumnName($"{nameof(db.billToPay.acceptStage1Time)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("getdate()");
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage1Who).HasColumnName($"{nameof(db.billToPay.acceptStage1Who)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
 
             // Stage 2 repeats the stage 1 triple. The model stores it independently, so it does
             // not check that stage 1 was accepted first.
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage2).HasColumnName($"{nameof(db.billToPay.acceptStage2)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage2Time).HasColumnName($"{nameof(db.billToPay.acceptStage2Time)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("getdate()");
             modelBuilder.Entity<db.billToPay>().Property(x => x.acceptStage2Who).HasColumnName($"{nameof(db.billToPay.acceptStage2Who)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
 
             // Payment uses the same triple. payedTime defaults to the insert moment in the same
             // way as the stage times.
             modelBuilder.Entity<db.billToPay>().Property(x => x.payed).HasColumnName($"{nameof(db.billToPay.payed)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
             modelBuilder.Entity<db.billToPay>().Property(x => x.payedTime).HasColumnName($"{nameof(db.billToPay.payedTime)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("getdate()");
             modelBuilder.Entity<db.billToPay>().Property(x => x.payedWho).HasColumnName($"{nameof(db.billToPay.payedWho)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
 
             // Disabling uses the same triple and sits apart from the stage flags, so a disabled
             // bill keeps whatever stage values it already had.
             modelBuilder.Entity<db.billToPay>().Property(x => x.disabled).HasColumnName($"{nameof(db.billToPay.disabled)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
             modelBuilder.Entity<db.billToPay>().Property(x => x.disabledTime).HasColumnName($"{nameof(db.billToPay.disabledTime)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("getdate()");
             modelBuilder.Entity<db.billToPay>().Property(x => x.disabledWho).HasColumnName($"{nameof(db.billToPay.disabledWho)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

             // project is a plain required column. No relationship to billToPayProjects is
             // configured, so the database does not check that the project exists.
             modelBuilder.Entity<db.billToPay>().Property(x => x.project).HasColumnName($"{nameof(db.billToPay.project)}").IsRequired().ValueGeneratedNever();
             // serviceNeedToPay has a database default, so rows inserted outside EF may omit it.
             modelBuilder.Entity<db.billToPay>().Property(x => x.serviceNeedToPay).HasColumnName($"{nameof(db.billToPay.serviceNeedToPay)}").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");

             modelBuilder.Entity<db.billToPay>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// File rows hold a name, a binary payload, an added time and a link to their bill.
        /// </summary>
        private void billToPayFileMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.billToPayFile>().ToTable("billToPayFiles");
             modelBuilder.Entity<db.billToPayFile>().Property(x => x.Id).HasColumnName($"{nameof(db.billToPayFile.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.billToPayFile>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.billToPayFile.dtAdded)}").IsRequired().ValueGeneratedNever();
             // As with bankBillId, the required relationship in RelationshipsMapping makes this
             // column NOT NULL.
             modelBuilder.Entity<db.billToPayFile>().Property(x => x.billToPayId).HasColumnName($"{nameof(db.billToPayFile.billToPayId)}").ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayFile>().Property(x => x.name).HasColumnName($"{nameof(db.billToPayFile.name)}").IsRequired().ValueGeneratedNever();
             // Unlike contract.data, no column type is set here, so the provider picks one from
             // the property's CLR type.
             modelBuilder.Entity<db.billToPayFile>().Property(x => x.data).HasColumnName($"{nameof(db.billToPayFile.data)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayFile>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Each row pairs a user id with a client id. Neither column is linked to another table in
        /// this model.
        /// </summary>
        private void clientUserAllowedClientBillToPayMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.clientUserAllowedClientBillToPay>().ToTable("clientUserAllowedClientBillToPays");
             modelBuilder.Entity<db.clientUserAllowedClientBillToPay>().Property(x => x.Id).HasColumnName($"{nameof(db.clientUserAllowedClientBillToPay.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.clientUserAllowedClientBillToPay>().Property(x => x.clientUserId).HasColumnName($"{nameof(db.clientUserAllowedClientBillToPay.clientUserId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.clientUserAllowedClientBillToPay>().Property(x => x.clientId).HasColumnName($"{nameof(db.clientUserAllowedClientBillToPay.clientId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.clientUserAllowedClientBillToPay>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Comment rows hold the text, an added time, the writer's user id and a link to their
        /// bill.
        /// </summary>
        private void billToPayCommentMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.billToPayComment>().ToTable("billToPayComments");
             modelBuilder.Entity<db.billToPayComment>().Property(x => x.Id).HasColumnName($"{nameof(db.billToPayComment.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.billToPayComment>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.billToPayComment.dtAdded)}").IsRequired().ValueGeneratedNever();
             // clientUserId is a plain column. It has no link to the settings table or to any user
             // table here.
             modelBuilder.Entity<db.billToPayComment>().Property(x => x.clientUserId).HasColumnName($"{nameof(db.billToPayComment.clientUserId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayComment>().Property(x => x.value).HasColumnName($"{nameof(db.billToPayComment.value)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayComment>().Property(x => x.billToPayId).HasColumnName($"{nameof(db.billToPayComment.billToPayId)}").ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayComment>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Project rows are a name plus a client id, keyed by a generated Id.
        /// </summary>
        private void billToPayProjectMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.billToPayProject>().ToTable("billToPayProjects");
             modelBuilder.Entity<db.billToPayProject>().Property(x => x.Id).HasColumnName($"{nameof(db.billToPayProject.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.billToPayProject>().Property(x => x.name).HasColumnName($"{nameof(db.billToPayProject.name)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayProject>().Property(x => x.clientId).HasColumnName($"{nameof(db.billToPayProject.clientId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayProject>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Each row grants one user id a link to one project, with an added time.
        /// </summary>
        private void billToPayProjectSecSetMapping(ModelBuilder modelBuilder)
        {
             modelBuilder.Entity<db.billToPayProjectSecSet>().ToTable("billToPayProjectSecSets");
             modelBuilder.Entity<db.billToPayProjectSecSet>().Property(x => x.Id).HasColumnName($"{nameof(db.billToPayProjectSecSet.Id)}").IsRequired().ValueGeneratedOnAdd();
             modelBuilder.Entity<db.billToPayProjectSecSet>().Property(x => x.clientUserId).HasColumnName($"{nameof(db.billToPayProjectSecSet.clientUserId)}").IsRequired().ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayProjectSecSet>().Property(x => x.dtAdded).HasColumnName($"{nameof(db.billToPayProjectSecSet.dtAdded)}").IsRequired().ValueGeneratedNever();
             // The required relationship in RelationshipsMapping makes this column NOT NULL.
             modelBuilder.Entity<db.billToPayProjectSecSet>().Property(x => x.billToPayProjectId).HasColumnName($"{nameof(db.billToPayProjectSecSet.billToPayProjectId)}").ValueGeneratedNever();
             modelBuilder.Entity<db.billToPayProjectSecSet>().HasKey(x => new { x.Id });
        }
        
        /// <summary>
        /// Each link names its foreign key by string, matching a property already mapped above, so
        /// EF uses that property. A string matching no property would make EF add a shadow column
        /// instead.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        {
            // The bill holds a collection, and the document has no reference back. The
            // relationship is required, so EF's default delete behaviour is cascade and deleting a
            // bank bill deletes its documents.
            modelBuilder.Entity<db.bankBill>().HasMany(x => x.bankBillDocuments).WithOne().HasForeignKey( "bankBillId" ).IsRequired();
            // Files point to their bill, and billToPay has no collection of them. To list a bill's
            // files, query billToPayFiles by billToPayId. Because the link is required, deleting a
            // bill cascades to its files.
            modelBuilder.Entity<db.billToPayFile>().HasOne(x => x.billToPay).WithMany().HasForeignKey( "billToPayId" ).IsRequired();
            // Same shape for comments. Deleting a bill also removes its comments.
            modelBuilder.Entity<db.billToPayComment>().HasOne(x => x.billToPay).WithMany().HasForeignKey( "billToPayId" ).IsRequired();
            // Required project link. Deleting a project removes the user-to-project rows that
            // reference it.
            modelBuilder.Entity<db.billToPayProjectSecSet>().HasOne(x => x.billToPayProject).WithMany().HasForeignKey( "billToPayProjectId" ).IsRequired();
            }
        
        
        /// <summary>
        /// Entries() runs change detection first while automatic detection is enabled, so edited
        /// property values on tracked entities count. Unchanged and Detached entries are ignored,
        /// which makes a fresh context with nothing tracked return false.
        /// </summary>
        public bool HasChanges() => ChangeTracker.Entries().Any(e => e.State == EntityState.Deleted || e.State == EntityState.Modified || e.State == EntityState.Added);

    }
}
