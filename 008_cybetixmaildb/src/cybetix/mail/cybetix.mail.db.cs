/*
 * Defines the Entity Framework Core context for the mail database. It maps nine entity types to
 * tables in one fixed schema, with explicit column names and SQL Server types, and links them
 * through foreign keys. The connection comes from the options passed to the constructor, or from a
 * fixed SQL Server connection that OnConfiguring applies when those options carry no usable
 * connection. OnModelCreating runs the per-entity mapping methods first and RelationshipsMapping
 * last, all on the same ModelBuilder. HasChanges reports whether any tracked entity is waiting to
 * be inserted, updated or deleted by SaveChanges.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using cybetix.mail.db;

namespace cybetix.mail {
	/// <summary>
	/// Each instance tracks the entities loaded or attached through its DbSet properties until
	/// SaveChanges; HasChanges reads that tracking state.
	/// </summary>
	public class model: DbContext{
		
		/// <summary>
		/// Leaves the options empty, so IsConfigured is false and OnConfiguring always applies the
		/// fixed SQL Server connection for instances built this way.
		/// </summary>
		public model (){
		}
		
		/// <summary>
		/// Takes options from the caller, for example from dependency injection; OnConfiguring
		/// still runs and replaces the connection only when these options hold none.
		/// </summary>
		public model (DbContextOptions<model> options):
			base(options){
		}
	
		protected override void OnConfiguring (DbContextOptionsBuilder optionsBuilder){
            
            // Because && binds tighter than ||, this reads as "not configured, or (no relational
            // extension has a connection string or connection, and every extension is a relational
            // or core one)". For example, options built with UseSqlServer() but no connection
            // string pass both inner tests, so the fallback is applied; options that carry a
            // connection string fail the middle test and are left alone.
            if (!optionsBuilder.IsConfigured ||
	            !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext=>
			        !string.IsNullOrEmpty(ext.ConnectionString)  ||  ext.Connection != null )&&
		        !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension|| ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension ))   
	        )
            {
	            // Fixed fallback connection used whenever the condition above holds; pointing such
	            // instances at another database means changing this string or supplying configured
	            // options.
	            cybetix.tools.backendDb.use(this, optionsBuilder, @"Data Source=db-srv02.example;Initial Catalog=emailLib;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<db-password>;TrustServerCertificate=False");
			}
			base.OnConfiguring (optionsBuilder);
		}
		public virtual DbSet<mailListToAddressBook> mailListToAddressBooks { get; set; }
		public virtual DbSet<addressBook> addressBooks { get; set; }
		public virtual DbSet<files> files { get; set; }
		public virtual DbSet<mailList> mailLists { get; set; }
		public virtual DbSet<msgQueryFile> msgQueryFiles { get; set; }
		public virtual DbSet<msgQuery> msgQueries { get; set; }
		public virtual DbSet<sample> samples { get; set; }
		public virtual DbSet<sampleFile> sampleFiles { get; set; }
		public virtual DbSet<userProfile> userProfiles { get; set; }

        protected override void OnModelCreating (ModelBuilder modelBuilder)
        {
            base.OnModelCreating (modelBuilder);
			
			// Relationships are mapped last; the string foreign key names used there must match
			// the property names configured in these methods, or EF Core adds shadow properties
			// instead.
			mailListToAddressBookMapping(modelBuilder);
			addressBookMapping(modelBuilder);
			filesMapping(modelBuilder);
			mailListMapping(modelBuilder);
			msgQueryFileMapping(modelBuilder);
			msgQueryMapping(modelBuilder);
			sampleMapping(modelBuilder);
			sampleFileMapping(modelBuilder);
			userProfileMapping(modelBuilder);
			RelationshipsMapping(modelBuilder);
        }
		
		
		private void mailListToAddressBookMapping(ModelBuilder modelBuilder){
		
			// Join table between mail lists and address books, keyed by its own Id rather than by
			// the pair, so nothing in this model stops the same list and address book pair from
			// appearing twice.
			modelBuilder.Entity<mailListToAddressBook>().ToTable("mailListToAddressBooks","u1474961_emaillib");
						
			// ValueGeneratedOnAdd makes the database generate the key, so a new row is inserted
			// with Id left at 0 and EF Core reads the generated value back during SaveChanges.
			modelBuilder.Entity<mailListToAddressBook>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			// Foreign key columns are never generated: the caller sets them, or EF Core copies the
			// key from the related entity when the navigation is assigned.
			modelBuilder.Entity<mailListToAddressBook>()
				.Property(x => x.mailListId)
				.HasColumnName("mailListId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<mailListToAddressBook>()
				.Property(x => x.addressBookId)
				.HasColumnName("addressBookId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<mailListToAddressBook>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			
			modelBuilder.Entity<mailListToAddressBook>()
				.HasKey(c => new { c.Id });
		}
		private void addressBookMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<addressBook>().ToTable("addressBooks","u1474961_emaillib");
						
			modelBuilder.Entity<addressBook>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			// The column holds at most 4000 characters; SQL Server rejects a longer value on save
			// with a truncation error. IsRequired refuses null but accepts an empty string.
			modelBuilder.Entity<addressBook>()
				.Property(x => x.address)
				.HasColumnName("address")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<addressBook>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<addressBook>()
				.Property(x => x.clientUserId)
				.HasColumnName("clientUserId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<addressBook>()
				.Property(x => x.FIO)
				.HasColumnName("FIO")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			
			modelBuilder.Entity<addressBook>()
				.HasKey(c => new { c.Id });
		}
		private void filesMapping(ModelBuilder modelBuilder){
		
			// Stores the file content in the row itself, next to its name and a command text.
			modelBuilder.Entity<files>().ToTable("files","u1474961_emaillib");
						
			modelBuilder.Entity<files>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<files>()
				.Property(x => x.name)
				.HasColumnName("name")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// varbinary(max) keeps the whole content in the column; IsRequired refuses a null
			// array but an empty array is accepted.
			modelBuilder.Entity<files>()
				.Property(x => x.data)
				.HasColumnName("data")
				.HasColumnType("varbinary(max)")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<files>()
				.Property(x => x.command)
				.HasColumnName("command")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<files>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			
			modelBuilder.Entity<files>()
				.HasKey(c => new { c.Id });
		}
		private void mailListMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<mailList>().ToTable("mailLists","u1474961_emaillib");
						
			modelBuilder.Entity<mailList>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<mailList>()
				.Property(x => x.name)
				.HasColumnName("name")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<mailList>()
				.Property(x => x.clientId)
				.HasColumnName("clientId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<mailList>()
				.Property(x => x.clientUserId)
				.HasColumnName("clientUserId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			// Both bit flags are required, so every row stores an explicit true or false for each.
			modelBuilder.Entity<mailList>()
				.Property(x => x.clientAllow)
				.HasColumnName("clientAllow")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<mailList>()
				.Property(x => x.clientUserAllow)
				.HasColumnName("clientUserAllow")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<mailList>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			
			modelBuilder.Entity<mailList>()
				.HasKey(c => new { c.Id });
		}
		private void msgQueryFileMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<msgQueryFile>().ToTable("msgQueryFiles","u1474961_emaillib");
						
			modelBuilder.Entity<msgQueryFile>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<msgQueryFile>()
				.Property(x => x.data)
				.HasColumnName("data")
				.HasColumnType("varbinary(max)")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQueryFile>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQueryFile>()
				.Property(x => x.name)
				.HasColumnName("name")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// Unlike the other columns, this one is not marked required, and RelationshipsMapping
			// also configures the link to msgQuery as optional.
			modelBuilder.Entity<msgQueryFile>()
				.Property(x => x.msgQueryId)
				.HasColumnName("msgQueryId")
				.HasColumnType("bigint")
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			
			modelBuilder.Entity<msgQueryFile>()
				.HasKey(c => new { c.Id });
		}
		private void msgQueryMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<msgQuery>().ToTable("msgQueries","u1474961_emaillib");
						
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.userId)
				.HasColumnName("userId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			// Required flag, so every queued row records whether it was sent.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sended)
				.HasColumnName("sended")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.comment)
				.HasColumnName("comment")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			// Optional, as the property is nullable: an unsent row leaves it empty.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.timeStampSended)
				.HasColumnName("timeStampSended")
				.HasColumnType("datetime2")
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.subject)
				.HasColumnName("subject")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// Not required, so it may be null, while valueUseHTML next to it is always stored.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.valueB)
				.HasColumnName("valueB")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.valueUseHTML)
				.HasColumnName("valueUseHTML")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.address)
				.HasColumnName("address")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.addressName)
				.HasColumnName("addressName")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// When the property holds its CLR default, EF Core leaves this column out of the
			// INSERT so the database default expression supplies the value; the same pattern
			// repeats for the next four flags.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendByITSystem)
				.HasColumnName("sendByITSystem")
				.HasColumnType("bit")
				.ValueGeneratedNever().HasDefaultValueSql("0");
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendByRegisterSystem)
				.HasColumnName("sendByRegisterSystem")
				.HasColumnType("bit")
				.ValueGeneratedNever().HasDefaultValueSql("0");
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendByMailListSystem)
				.HasColumnName("sendByMailListSystem")
				.HasColumnType("bit")
				.ValueGeneratedNever().HasDefaultValueSql("0");
			// No column type is given here, so the SQL Server provider chooses it from the
			// property's CLR type.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendByAutoReportSystem)
				.HasColumnName("sendByAutoReportSystem")
				.IsRequired()
				.ValueGeneratedNever().HasDefaultValueSql("0");
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendByHZAutoReportSystem)
				.HasColumnName("sendByHZAutoReportSystem")
				.IsRequired()
				.ValueGeneratedNever().HasDefaultValueSql("0");
			// Neither type nor requiredness is set, so both follow from the CLR type of
			// sendFromSystem.
			modelBuilder.Entity<msgQuery>()
				.Property(x => x.sendFromSystem)
				.HasColumnName("sendFromSystem")
				.ValueGeneratedNever();
			
			modelBuilder.Entity<msgQuery>()
				.HasKey(c => new { c.Id });
		}
		private void sampleMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<sample>().ToTable("samples","u1474961_emaillib");
						
			modelBuilder.Entity<sample>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<sample>()
				.Property(x => x.name)
				.HasColumnName("name")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<sample>()
				.Property(x => x.subject)
				.HasColumnName("subject")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<sample>()
				.Property(x => x.clientUserId)
				.HasColumnName("clientUserId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<sample>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sample>()
				.Property(x => x.clientId)
				.HasColumnName("clientId")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<sample>()
				.Property(x => x.clientAllow)
				.HasColumnName("clientAllow")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sample>()
				.Property(x => x.clientUserAllow)
				.HasColumnName("clientUserAllow")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			// haveFile and haveStaticFile are stored flags; nothing in this model keeps them in
			// step with the rows in sampleFiles.
			modelBuilder.Entity<sample>()
				.Property(x => x.haveFile)
				.HasColumnName("haveFile")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sample>()
				.Property(x => x.haveStaticFile)
				.HasColumnName("haveStaticFile")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sample>()
				.Property(x => x.valueUseHTML)
				.HasColumnName("valueUseHTML")
				.HasColumnType("bit")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sample>()
				.Property(x => x.valueB)
				.HasColumnName("valueB")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
			
			modelBuilder.Entity<sample>()
				.HasKey(c => new { c.Id });
		}
		private void sampleFileMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<sampleFile>().ToTable("sampleFiles","u1474961_emaillib");
						
			modelBuilder.Entity<sampleFile>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasPrecision(19,0);
			modelBuilder.Entity<sampleFile>()
				.Property(x => x.data)
				.HasColumnName("data")
				.HasColumnType("varbinary(max)")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sampleFile>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<sampleFile>()
				.Property(x => x.name)
				.HasColumnName("name")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<sampleFile>()
				.Property(x => x.sampleId)
				.HasColumnName("sampleId")
				.HasColumnType("bigint")
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			
			modelBuilder.Entity<sampleFile>()
				.HasKey(c => new { c.Id });
		}
		private void userProfileMapping(ModelBuilder modelBuilder){
		
			modelBuilder.Entity<userProfile>().ToTable("userProfiles","u1474961_emaillib");
						
			// The only key that is not generated: the caller must set Id before adding a profile,
			// and two profiles with the same Id fail, either in the change tracker or on save.
			modelBuilder.Entity<userProfile>()
				.Property(x => x.Id)
				.HasColumnName("Id")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			modelBuilder.Entity<userProfile>()
				.Property(x => x.email)
				.HasColumnName("email")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<userProfile>()
				.Property(x => x.password)
				.HasColumnName("password")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			modelBuilder.Entity<userProfile>()
				.Property(x => x.timeStamp)
				.HasColumnName("timeStamp")
				.HasColumnType("datetime2")
				.IsRequired()
				.ValueGeneratedNever();
			modelBuilder.Entity<userProfile>()
				.Property(x => x.mailEnding)
				.HasColumnName("mailEnding")
				.HasColumnType("nvarchar(4000)")
				.IsRequired()
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// Required bigint, so the counter is never null and starts at whatever value the
			// caller stores.
			modelBuilder.Entity<userProfile>()
				.Property(x => x.massMailSendCounter)
				.HasColumnName("massMailSendCounter")
				.HasColumnType("bigint")
				.IsRequired()
				.ValueGeneratedNever()
				.HasPrecision(19,0);
			
			modelBuilder.Entity<userProfile>()
				.HasKey(c => new { c.Id });
		}
		/// <summary>
		/// Most links are configured from both ends with the same navigations and key name, and EF
		/// Core merges each pair into one relationship; a change to one end must be repeated on the
		/// other, or the two calls will conflict.
		/// </summary>
		private void RelationshipsMapping(ModelBuilder modelBuilder){
			
			// Required relationships default to cascade delete in EF Core, so deleting an address
			// book or a mail list also deletes its join rows.
			modelBuilder.Entity<mailListToAddressBook>()
				.HasOne<addressBook>(x => x.addressBook)
				.WithMany(op => op.mailListToAddressBooks)
				.HasForeignKey("addressBookId")
				.IsRequired(true);

			modelBuilder.Entity<mailListToAddressBook>()
				.HasOne<mailList>(x => x.mailList)
				.WithMany(op => op.mailListToAddressBooks)
				.HasForeignKey("mailListId")
				.IsRequired(true);

			modelBuilder.Entity<addressBook>()
				.HasMany<mailListToAddressBook>(x => x.mailListToAddressBooks)
				.WithOne(op => op.addressBook)
				.HasForeignKey("addressBookId")
				.IsRequired(true);

			modelBuilder.Entity<mailList>()
				.HasMany<mailListToAddressBook>(x => x.mailListToAddressBooks)
				.WithOne(op => op.mailList)
				.HasForeignKey("mailListId")
				.IsRequired(true);

			// WithMany() has no inverse navigation, so msgQuery has no collection of its files and
			// they are found by querying on msgQueryId. Optional links default to ClientSetNull,
			// so tracked files have their key cleared when their message is deleted.
			modelBuilder.Entity<msgQueryFile>()
				.HasOne<msgQuery>(x => x.msgQuery)
				.WithMany()
				.HasForeignKey("msgQueryId")
				.IsRequired(false);

			// Optional, so a sample file may have no sample; deleting a sample clears sampleId on
			// its tracked files instead of deleting them.
			modelBuilder.Entity<sample>()
				.HasMany<sampleFile>(x => x.sampleFiles)
				.WithOne(op => op.sample)
				.HasForeignKey("sampleId")
				.IsRequired(false);

			modelBuilder.Entity<sampleFile>()
				.HasOne<sample>(x => x.sample)
				.WithMany(op => op.sampleFiles)
				.HasForeignKey("sampleId")
				.IsRequired(false);
		}
        /// <summary>
        /// Entries() runs change detection first when automatic detection is on, so edits made to
        /// tracked entities are seen. Unchanged and Detached entries are ignored. For example,
        /// after one Add this returns true, and after a successful SaveChanges the entry becomes
        /// Unchanged and it returns false.
        /// </summary>
        public bool HasChanges(){
			return ChangeTracker.Entries().Any(e=> 
				e.State ==EntityState.Added  ||
		        e.State == EntityState.Deleted ||
                e.State == EntityState.Modified  
		     );
        }
	}
}
