/*
 * Maps nine entity classes to SQL Server tables with Entity Framework Core and reports whether the
 * context holds pending changes. OnConfiguring supplies a fallback connection only when the caller
 * gave none. OnModelCreating first configures each entity's table, columns and key through one
 * private method per entity. It then calls RelationshipsMapping to wire up the foreign keys. The
 * nine DbSet properties are the query and insert entry points, and HasChanges reads the change
 * tracker before a save.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
namespace cybetix.client
{
    /// <summary>
    /// Acts as both the model definition and the unit of work: the entities you load, add or remove
    /// through one instance are tracked by that instance until SaveChanges. Keep one instance per
    /// logical operation, because tracked state is not shared between instances.
    /// </summary>
    public class clientModel : DbContext
    {
        /// <summary>
        /// With this constructor no options reach the base class, so OnConfiguring finds the
        /// builder unconfigured and always applies the fallback SQL Server connection.
        /// </summary>
        public clientModel(){}

        /// <summary>
        /// Used when the host builds the options, for example through dependency injection.
        /// OnConfiguring then keeps that provider and connection unless the options carry no
        /// connection at all.
        /// </summary>
        public clientModel(DbContextOptions<clientModel> options) : base(options){}

        /// <summary>
        /// Runs once per context instance, before first use, after any options passed to the
        /// constructor are applied. It can only add configuration on top of those options.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Because && binds tighter than ||, this reads as "not configured at all" OR "(no
            // relational extension has a connection string or connection) AND (there is no
            // extension besides the relational and core ones)". With the parameterless
            // constructor, IsConfigured is false and the fallback applies. With options from
            // UseSqlServer(connStr), the first test is false and the relational extension has a
            // connection string, so nothing is overridden.
            if (!optionsBuilder.IsConfigured
                ||
                !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null)
                &&
                !optionsBuilder.Options.Extensions.Any( ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)) )
            {
                // Fallback provider and connection string, used only when the condition above
                // holds. Changing it affects every context created without its own connection.
                cybetix.tools.backendDb.use(this, optionsBuilder, @"Data Source=db-srv02.example;Initial Catalog=client;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<password>;TrustServerCertificate=False");
            }
            // Called last so that base handling sees the builder after any fallback has been
            // added.
            base.OnConfiguring(optionsBuilder);
        }

        ///<summary>Отображение класса DAL.client на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.client> clients { get; set; } // clients
        ///<summary>Отображение класса DAL.clientUser на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientUser> clientUsers { get; set; } // clientUsers
        ///<summary>Отображение класса DAL.clientDocument на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientDocument> clientDocuments { get; set; } // clientDocuments
        ///<summary>Отображение класса DAL.clientUserSettings на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientUserSettings> clientUserSettings { get; set; } // clientUserSettings
        ///<summary>Отображение класса DAL.workGroup на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.workGroup> workGroups { get; set; } // workGroups
        ///<summary>Отображение класса DAL.workGroupTeam на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.workGroupTeam> workGroupTeams { get; set; } // workGroupTeams
        ///<summary>Отображение класса DAL.clientUserDevice на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientUserDevice> clientUserDevices { get; set; } // clientUserDevices
        ///<summary>Отображение класса DAL.clientUserDeviceIP на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientUserDeviceIP> clientUserDeviceIPs { get; set; } // clientUserDeviceIPs
        ///<summary>Отображение класса DAL.clientSetting на базу данных</summary>
        public virtual DbSet<global::cybetix.client.db.clientSetting> clientSettings { get; set; } // clientSettings

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Base is called first, so the explicit calls below take precedence over anything it
            // configures.
            base.OnModelCreating(modelBuilder);
            
            // Entity and props mapping.
            
            clientMapping(modelBuilder);
            // Each call configures one entity in isolation: its table name, column names, required
            // flags, value generation and primary key. The order among these calls carries no
            // meaning.
            clientUserMapping(modelBuilder);
            clientDocumentMapping(modelBuilder);
            clientUserSettingsMapping(modelBuilder);
            workGroupMapping(modelBuilder);
            workGroupTeamMapping(modelBuilder);
            clientUserDeviceMapping(modelBuilder);
            clientUserDeviceIPMapping(modelBuilder);
            // All entity mappings run before RelationshipsMapping, so the keys and foreign-key
            // columns it refers to are already configured when the relationships are declared.
            clientSettingMapping(modelBuilder);

            // Relationship mapping

            RelationshipsMapping(modelBuilder);
        }
    
        /// <summary>
        /// Maps client to the clients table. The Id is generated by the database on insert, so new
        /// rows should leave it unset and read it back after SaveChanges.
        /// </summary>
        private void clientMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.client>().ToTable("clients");
            // ValueGeneratedOnAdd makes EF omit Id from the INSERT and fill it from the value the
            // database returns.
            modelBuilder.Entity<global::cybetix.client.db.client>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            // Because name is a concurrency token, every UPDATE or DELETE of a client includes the
            // originally loaded name in its WHERE clause. If another writer changed the name in
            // between, no row matches and SaveChanges throws DbUpdateConcurrencyException.
            modelBuilder.Entity<global::cybetix.client.db.client>().Property(x => x.name).IsRequired(true).IsConcurrencyToken(true).ValueGeneratedNever().HasColumnName("name");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.client>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientUser to clientUsers. The link back to client is declared in
        /// RelationshipsMapping through clientId, with no navigation from the user side.
        /// </summary>
        private void clientUserMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().ToTable("clientUsers");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            // email is a concurrency token like client.name: an update or delete fails with a
            // concurrency exception if the stored email no longer equals the loaded one.
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.email).IsRequired(true).IsConcurrencyToken(true).ValueGeneratedNever().HasColumnName("email");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.fio).IsRequired(true).ValueGeneratedNever().HasColumnName("fio");
            // fio1, fio2 and fio3 are optional, while fio is required, so an insert with fio left
            // null is rejected.
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.fio1).ValueGeneratedNever().HasColumnName("fio1");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.fio2).ValueGeneratedNever().HasColumnName("fio2");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.fio3).ValueGeneratedNever().HasColumnName("fio3");
            // clientId is the required foreign key to clients configured in RelationshipsMapping.
            // It must name an existing client when the row is saved.
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.clientId).IsRequired(true).ValueGeneratedNever().HasColumnName("clientId");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.privileged).IsRequired(true).ValueGeneratedNever().HasColumnName("privileged");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.password).IsRequired(true).ValueGeneratedNever().HasColumnName("password");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.password1).ValueGeneratedNever().HasColumnName("password1");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.disabled).IsRequired(true).ValueGeneratedNever().HasColumnName("disabled");
            // reliase, preReliase, beta, alpha and dev are all optional columns with no default,
            // so they stay null unless set.
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.reliase).ValueGeneratedNever().HasColumnName("reliase");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.preReliase).ValueGeneratedNever().HasColumnName("preReliase");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.beta).ValueGeneratedNever().HasColumnName("beta");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.alpha).ValueGeneratedNever().HasColumnName("alpha");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.dev).ValueGeneratedNever().HasColumnName("dev");
            // mobPhone is required but also has a database default given as SQL text. When the
            // column is left out of an INSERT, the server fills it with that literal.
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.mobPhone).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("89000000000").HasColumnName("mobPhone");
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().Property(x => x.telegramName).ValueGeneratedNever().HasColumnName("telegramName");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientUser>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientDocument to clientDocuments, with a database-generated Id. Its client
        /// navigation is wired in RelationshipsMapping.
        /// </summary>
        private void clientDocumentMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().ToTable("clientDocuments");
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().Property(x => x.type).IsRequired(true).ValueGeneratedNever().HasColumnName("type");
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().Property(x => x.number).IsRequired(true).ValueGeneratedNever().HasColumnName("number");
            // Required foreign key to clients, configured in RelationshipsMapping. Every document
            // must belong to an existing client.
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().Property(x => x.clientId).IsRequired(true).ValueGeneratedNever().HasColumnName("clientId");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientUserSettings to its own table. No relationship is declared for it in
        /// RelationshipsMapping, so nothing at the model level ties its rows to other tables.
        /// </summary>
        private void clientUserSettingsMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().ToTable("clientUserSettings");
            // Unlike most entities here, Id is ValueGeneratedNever. The caller must set it before
            // adding the row, and two new rows with the same Id in one context cannot both be
            // tracked.
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.Id).IsRequired(true).ValueGeneratedNever().HasColumnName("Id");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.notificatonEmail).IsRequired(true).ValueGeneratedNever().HasColumnName("notificatonEmail");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.notificatonTelegramm).IsRequired(true).ValueGeneratedNever().HasColumnName("notificatonTelegramm");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.domainUserName).ValueGeneratedNever().HasColumnName("domainUserName");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.domainPassword).ValueGeneratedNever().HasColumnName("domainPassword");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.telephonyExtNumber).ValueGeneratedNever().HasColumnName("telephonyExtNumber");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.itWorkPlaceIP).ValueGeneratedNever().HasColumnName("itWorkPlaceIP");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.paymentCheckAllowed).ValueGeneratedNever().HasColumnName("paymentCheckAllowed");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.authStr).ValueGeneratedNever().HasColumnName("authStr");
            // telegramAuthCode and allowVPN are required yet carry database defaults passed as SQL
            // text. The server applies that text only when the column is omitted from the INSERT.
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.telegramAuthCode).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("1").HasColumnName("telegramAuthCode");
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().Property(x => x.allowVPN).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("0").HasColumnName("allowVPN");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientUserSettings>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps workGroup to workGroups with a database-generated Id. Each group belongs to a
        /// client and owns workGroupTeam rows, per RelationshipsMapping.
        /// </summary>
        private void workGroupMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().ToTable("workGroups");
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().Property(x => x.name).IsRequired(true).ValueGeneratedNever().HasColumnName("name");
            // clientId is not marked required here, but the relationship in RelationshipsMapping
            // is declared required, which makes EF treat the foreign key as required.
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().Property(x => x.clientId).ValueGeneratedNever().HasColumnName("clientId");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps workGroupTeam, the membership row joining a workGroup to a clientUser, each row
        /// carrying a moderator flag.
        /// </summary>
        private void workGroupTeamMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().ToTable("workGroupTeams");
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            // Both foreign keys are left unmarked here but become required through
            // RelationshipsMapping. A membership row cannot be saved without a group and a user.
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().Property(x => x.workGroupId).ValueGeneratedNever().HasColumnName("workGroupId");
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().Property(x => x.clientUserId).ValueGeneratedNever().HasColumnName("clientUserId");
            // Required flag, so each membership explicitly records whether the user is a moderator
            // of that group.
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().Property(x => x.moderator).IsRequired(true).ValueGeneratedNever().HasColumnName("moderator");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientUserDevice to clientUserDevices with a database-generated Id. Each device
        /// belongs to a clientUser and owns a list of clientUserDeviceIP rows.
        /// </summary>
        private void clientUserDeviceMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().ToTable("clientUserDevices");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            // vncPort, dtAdded, GUID and dtLastOnline are required and have no database default,
            // so the code that creates a device must set all of them.
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.vncPort).IsRequired(true).ValueGeneratedNever().HasColumnName("vncPort");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.dtAdded).IsRequired(true).ValueGeneratedNever().HasColumnName("dtAdded");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.GUID).IsRequired(true).ValueGeneratedNever().HasColumnName("GUID");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.clientUserId).ValueGeneratedNever().HasColumnName("clientUserId");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.dtLastOnline).IsRequired(true).ValueGeneratedNever().HasColumnName("dtLastOnline");
            // vncRunning has a database default given as SQL text, applied only when the INSERT
            // leaves the column out.
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.vncRunning).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("0").HasColumnName("vncRunning");
            // The three vpnWG columns are required and share the same default SQL text. A device
            // inserted without them gets that placeholder value from the server rather than real
            // key or address data.
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.vpnWGprKey).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("1").HasColumnName("vpnWGprKey");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.vpnWGpubKey).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("1").HasColumnName("vpnWGpubKey");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().Property(x => x.vpnWGip).IsRequired(true).ValueGeneratedNever().HasDefaultValueSql("1").HasColumnName("vpnWGip");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientUserDeviceIP, one row per recorded address of a device, with a
        /// database-generated Id and a required dtAdded.
        /// </summary>
        private void clientUserDeviceIPMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().ToTable("clientUserDeviceIPs");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().Property(x => x.Id).IsRequired(true).ValueGeneratedOnAdd().HasColumnName("Id");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().Property(x => x.ip).IsRequired(true).ValueGeneratedNever().HasColumnName("ip");
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().Property(x => x.dtAdded).IsRequired(true).ValueGeneratedNever().HasColumnName("dtAdded");
            // Foreign key to clientUserDevices, made required by RelationshipsMapping. Address
            // rows cannot exist without their device.
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().Property(x => x.clientUserDeviceId).ValueGeneratedNever().HasColumnName("clientUserDeviceId");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Maps clientSetting, the per-organisation settings table holding the ad*, vpnWG* and ur*
        /// columns. No relationship is declared for it below.
        /// </summary>
        private void clientSettingMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().ToTable("clientSettings");
            // As with clientUserSettings, Id is never generated, so the caller assigns it before
            // inserting.
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.Id).IsRequired(true).ValueGeneratedNever().HasColumnName("Id");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDomainName).IsRequired(true).ValueGeneratedNever().HasColumnName("adDomainName");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDomainNameShort).IsRequired(false).ValueGeneratedNever().HasColumnName("adDomainNameShort");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDomainSrv).IsRequired(true).ValueGeneratedNever().HasColumnName("adDomainSrv");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDomainAdminName).IsRequired(true).ValueGeneratedNever().HasColumnName("adDomainAdminName");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDomainAdminPassword).IsRequired(true).ValueGeneratedNever().HasColumnName("adDomainAdminPassword");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.adDefaultContainer).ValueGeneratedNever().HasColumnName("adDefaultContainer");
            // From here on every column is optional, so a settings row can be saved with only the
            // five required ad* fields filled.
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGapiPort).ValueGeneratedNever().HasColumnName("vpnWGapiPort");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGport).ValueGeneratedNever().HasColumnName("vpnWGport");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGdefaultAllowedIP).ValueGeneratedNever().HasColumnName("vpnWGdefaultAllowedIP");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGInstanceName).ValueGeneratedNever().HasColumnName("vpnWGInstanceName");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGpubKey).ValueGeneratedNever().HasColumnName("vpnWGpubKey");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGServerip).ValueGeneratedNever().HasColumnName("vpnWGServerip");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGusername).ValueGeneratedNever().HasColumnName("vpnWGusername");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGpswd).ValueGeneratedNever().HasColumnName("vpnWGpswd");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.vpnWGSubNet).ValueGeneratedNever().HasColumnName("vpnWGSubNet");
            // The ur* columns are plain optional strings or values mapped one-to-one to same-named
            // columns. No defaults or constraints are configured for them here.
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urAdress).ValueGeneratedNever().HasColumnName("urAdress");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urINN).ValueGeneratedNever().HasColumnName("urINN");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urKPP).ValueGeneratedNever().HasColumnName("urKPP");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urOGRN).ValueGeneratedNever().HasColumnName("urOGRN");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urRS).ValueGeneratedNever().HasColumnName("urRS");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urKS).ValueGeneratedNever().HasColumnName("urKS");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urBank).ValueGeneratedNever().HasColumnName("urBank");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urBIK).ValueGeneratedNever().HasColumnName("urBIK");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urMobPhone).ValueGeneratedNever().HasColumnName("urMobPhone");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urEMail).ValueGeneratedNever().HasColumnName("urEMail");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urGenDir).ValueGeneratedNever().HasColumnName("urGenDir");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urGenDir1).ValueGeneratedNever().HasColumnName("urGenDir1");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urGenDir2).ValueGeneratedNever().HasColumnName("urGenDir2");
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().Property(x => x.urGenDirFull).ValueGeneratedNever().HasColumnName("urGenDirFull");
            
            // Primary keys
            modelBuilder.Entity<global::cybetix.client.db.clientSetting>().HasKey(new string[] { "Id" });            
        }

        /// <summary>
        /// Declares every foreign key between the mapped entities. Each IsRequired(true) makes the
        /// dependent's key non-nullable and, under EF's default conventions for required
        /// relationships, deleting a principal cascades to its dependents.
        /// </summary>
        private void RelationshipsMapping(ModelBuilder modelBuilder)
        { 
            // Navigation properties mappings 
            modelBuilder.Entity<global::cybetix.client.db.client>().HasMany<global::cybetix.client.db.clientUser>(x => x.clientUsers).WithOne().HasForeignKey(new string[] { "clientId" }).IsRequired(true);
            // The client to clientDocuments link is declared here from the client side and again
            // below from the document side. Both must name the same navigations and key, or EF
            // rejects the model as conflicting.
            modelBuilder.Entity<global::cybetix.client.db.client>().HasMany<global::cybetix.client.db.clientDocument>(x => x.clientDocuments).WithOne(op => op.client).HasForeignKey(new string[] { "clientId" }).IsRequired(true);
            modelBuilder.Entity<global::cybetix.client.db.client>().HasMany<global::cybetix.client.db.workGroup>(x => x.workGroups).WithOne(op => op.client).HasForeignKey(new string[] { "clientId" }).IsRequired(true);
            // Same relationship as the clientDocuments line above, seen from the document end. The
            // following line repeats the pattern for workGroup.client.
            modelBuilder.Entity<global::cybetix.client.db.clientDocument>().HasOne<global::cybetix.client.db.client>(x => x.client).WithMany(op => op.clientDocuments).HasForeignKey(new string[] { "clientId" }).IsRequired(true);
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().HasOne<global::cybetix.client.db.client>(x => x.client).WithMany(op => op.workGroups).HasForeignKey(new string[] { "clientId" }).IsRequired(true);
            // A workGroup owns its workGroupTeams through workGroupId. The inverse declaration on
            // the next line must stay consistent with this one.
            modelBuilder.Entity<global::cybetix.client.db.workGroup>().HasMany<global::cybetix.client.db.workGroupTeam>(x => x.workGroupTeams).WithOne(op => op.workGroup).HasForeignKey(new string[] { "workGroupId" }).IsRequired(true);
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().HasOne<global::cybetix.client.db.workGroup>(x => x.workGroup).WithMany(op => op.workGroupTeams).HasForeignKey(new string[] { "workGroupId" }).IsRequired(true);
            // Membership rows point to a clientUser without an inverse collection on clientUser,
            // so users cannot be navigated to their memberships; query workGroupTeams by
            // clientUserId instead.
            modelBuilder.Entity<global::cybetix.client.db.workGroupTeam>().HasOne<global::cybetix.client.db.clientUser>(x => x.clientUser).WithMany().HasForeignKey(new string[] { "clientUserId" }).IsRequired(true);
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().HasMany<global::cybetix.client.db.clientUserDeviceIP>(x => x.clientUserDeviceIPs).WithOne(op => op.clientUserDevice).HasForeignKey(new string[] { "clientUserDeviceId" }).IsRequired(true);
            // A device points to its clientUser with no inverse collection. The next line restates
            // the device to address link from the address side.
            modelBuilder.Entity<global::cybetix.client.db.clientUserDevice>().HasOne<global::cybetix.client.db.clientUser>(x => x.clientUser).WithMany().HasForeignKey(new string[] { "clientUserId" }).IsRequired(true);
            modelBuilder.Entity<global::cybetix.client.db.clientUserDeviceIP>().HasOne<global::cybetix.client.db.clientUserDevice>(x => x.clientUserDevice).WithMany(op => op.clientUserDeviceIPs).HasForeignKey(new string[] { "clientUserDeviceId" }).IsRequired(true);
        }
    
        /// <summary>Проверяет, есть ли в базе данных созданные или измененные объекты.</summary>
        public bool HasChanges()
        {
            // Entries() runs change detection first (with auto-detect on), so edits made to
            // tracked entities since loading are counted. Unchanged and Detached entries are
            // excluded. For example, after loading a client and changing its name, the entry is
            // Modified and this returns true. Right after SaveChanges, every entry is Unchanged,
            // so it returns false.
            return ChangeTracker.Entries().Any(e => e.State == EntityState.Modified || e.State == EntityState.Deleted || e.State == EntityState.Added);
        }

    }
}
