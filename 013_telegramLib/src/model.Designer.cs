using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using telegramLib.db;

namespace telegramLib;

public partial class model : DbContext
{
    /// <summary>
    /// конструктор
    /// </summary>
    public model()
    {

    }


    /// <summary>
    /// конструктор
    /// </summary>
    /// <param name="options"></param>
    public model(DbContextOptions<model> options): base(options)
    {

    }


    /// <summary>
    /// переопределяем подключение к базе данных
    /// </summary>
    /// <param name="optionsBuilder"></param>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        if(!optionsBuilder.IsConfigured || !optionsBuilder.Options.Extensions.OfType<Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) &&
            !optionsBuilder.Options.Extensions.Any(ext => !(ext is Microsoft.EntityFrameworkCore.Infrastructure.RelationalOptionsExtension) && !(ext is Microsoft.EntityFrameworkCore.Infrastructure.CoreOptionsExtension)))
        {
            cybetix.tools.backendDb.use(this, optionsBuilder, "Data Source=db-server.example;Initial Catalog=telegram;Integrated Security=False;Persist Security Info=True;User ID=sa;Password=<password>;TrustServerCertificate=True");
        }
        base.OnConfiguring(optionsBuilder);
    }


    #region таблицы для работы

    /// <summary>
    /// перечень сообщений
    /// </summary>
    public virtual DbSet<chatMessage> chatMessages { get; set; }


    /// <summary>
    /// перечень оповещений
    /// </summary>
    public virtual DbSet<allarm> allarms { get; set; }


    /// <summary>
    /// перечень ботов
    /// </summary>
    public virtual DbSet<bot> bots { get; set; }


    /// <summary>
    /// перечень пользователей бота
    /// </summary>
    public virtual DbSet<botUser> botUsers { get; set; }


    /// <summary>
    /// перечень файлов в оповещениях
    /// </summary>
    public virtual DbSet<allarmFile> allarmFiles { get; set; }


    /// <summary>
    /// перечень файлов в сообщениях
    /// </summary>
    public virtual DbSet<chatMessageFile> chatMessageFiles { get; set; }


    /// <summary>
    /// перечень списков оповещений
    /// </summary>
    public virtual DbSet<alarmList> alarmLists { get; set; }


    /// <summary>
    /// перечень пользователей оповещений
    /// </summary>
    public virtual DbSet<alarmListUser> alarmListUsers { get; set; }


    /// <summary>
    /// перечень смс телефонов
    /// </summary>
    public virtual DbSet<smsPhone> smsPhones { get; set; }


    /// <summary>
    /// пользователи смс телефонов
    /// </summary>
    public virtual DbSet<smsPhoneUserList> smsPhoneUserLists { get; set; }
    #endregion




    /// <summary>
    /// переопределяем моделирование данных
    /// </summary>
    /// <param name="modelBuilder"></param>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        #region маппинги таблиц
        chatMessageMapping(modelBuilder);
        allarmMapping(modelBuilder);
        botMapping(modelBuilder);
        botUserMapping(modelBuilder);
        allarmFileMapping(modelBuilder);
        chatMessageFileMapping(modelBuilder);
        alarmListMapping(modelBuilder);
        alarmListUserMapping(modelBuilder);
        smsPhoneMapping(modelBuilder);
        smsPhoneUserListMapping(modelBuilder);
        #endregion


        #region маппинги отношений таблиц
        RelationshipsMapping(modelBuilder);
        #endregion
    }



    #region методы для маппинга таблиц
    /// <summary>
    /// маппинг таблицы
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void chatMessageMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<chatMessage>().ToTable(nameof(chatMessages));

        modelBuilder.Entity<chatMessage>().Property(x => x.Id).HasColumnName(nameof(chatMessage.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<chatMessage>().Property(x => x.messageText).HasColumnName(nameof(chatMessage.messageText)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessage>().Property(x => x.addedToItTicket).HasColumnName(nameof(chatMessage.addedToItTicket)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessage>().Property(x => x.timeStamp).HasColumnName(nameof(chatMessage.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessage>().Property(x => x.userId).HasColumnName(nameof(chatMessage.userId)).IsRequired().ValueGeneratedNever();

        modelBuilder.Entity<chatMessage>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы с оповещениями
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void allarmMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<allarm>().ToTable(nameof(allarms));

        modelBuilder.Entity<allarm>().Property(x => x.Id).HasColumnName(nameof(allarm.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<allarm>().Property(x => x.messageText).HasColumnName(nameof(allarm.messageText)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarm>().Property(x => x.sended).HasColumnName(nameof(allarm.sended)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarm>().Property(x => x.timeStamp).HasColumnName(nameof(allarm.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarm>().Property(x => x.userId).HasColumnName(nameof(allarm.userId)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarm>().Property(x => x.kbTriger).HasColumnName(nameof(allarm.kbTriger)).IsRequired().ValueGeneratedNever();

        modelBuilder.Entity<allarm>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void botMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<bot>().ToTable(nameof(bots));

        modelBuilder.Entity<bot>().Property(x => x.Id).HasColumnName(nameof(bot.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<bot>().Property(x => x.name).HasColumnName(nameof(bot.name)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<bot>().Property(x => x.timeStamp).HasColumnName(nameof(bot.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<bot>().Property(x => x.conId).HasColumnName(nameof(bot.conId)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<bot>().Property(x => x.conSecret).HasColumnName(nameof(bot.conSecret)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<bot>().Property(x => x.prod).HasColumnName(nameof(bot.prod)).IsRequired().ValueGeneratedNever();

        modelBuilder.Entity<bot>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы с пользователями бота
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void botUserMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<botUser>().ToTable(nameof(botUsers));

        modelBuilder.Entity<botUser>().Property(x => x.Id).HasColumnName(nameof(botUser.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<botUser>().Property(x => x.userName).HasColumnName(nameof(botUser.userName)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.firstName).HasColumnName(nameof(botUser.firstName)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.lastName).HasColumnName(nameof(botUser.lastName)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.bio).HasColumnName(nameof(botUser.bio)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.description).HasColumnName(nameof(botUser.description)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.title).HasColumnName(nameof(botUser.title)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.type).HasColumnName(nameof(botUser.type)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.botId).HasColumnName(nameof(botUser.botId)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.timeStamp).HasColumnName(nameof(botUser.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.tgmUserId).HasColumnName(nameof(botUser.tgmUserId)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.isAdmin).HasColumnName(nameof(botUser.isAdmin)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<botUser>().Property(x => x.lastOnline).HasColumnName(nameof(botUser.lastOnline)).ValueGeneratedNever();

        modelBuilder.Entity<botUser>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы файлов
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void allarmFileMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<allarmFile>().ToTable(nameof(allarmFiles));

        modelBuilder.Entity<allarmFile>().Property(x => x.Id).HasColumnName(nameof(allarmFile.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<allarmFile>().Property(x => x.data).HasColumnName(nameof(allarmFile.data)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarmFile>().Property(x => x.timeStamp).HasColumnName(nameof(allarmFile.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<allarmFile>().Property(x => x.allarmId).HasColumnName(nameof(allarmFile.allarmId)).ValueGeneratedNever();
        modelBuilder.Entity<allarmFile>().Property(x => x.name).HasColumnName(nameof(allarmFile.name)).IsRequired().ValueGeneratedNever();
        
        modelBuilder.Entity<allarmFile>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы файлов
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void chatMessageFileMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<chatMessageFile>().ToTable(nameof(chatMessageFiles));

        modelBuilder.Entity<chatMessageFile>().Property(x => x.Id).HasColumnName(nameof(chatMessageFile.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<chatMessageFile>().Property(x => x.data).HasColumnName(nameof(chatMessageFile.data)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessageFile>().Property(x => x.timeStamp).HasColumnName(nameof(chatMessageFile.timeStamp)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessageFile>().Property(x => x.name).HasColumnName(nameof(chatMessageFile.name)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<chatMessageFile>().Property(x => x.chatMessageId).HasColumnName(nameof(chatMessageFile.chatMessageId)).ValueGeneratedNever();

        modelBuilder.Entity<chatMessageFile>().HasKey(x => x.Id);
    }





    /// <summary>
    /// маппинг таблицы
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void alarmListMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<alarmList>().ToTable(nameof(alarmLists));

        modelBuilder.Entity<alarmList>().Property(x => x.Id).HasColumnName(nameof(alarmList.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<alarmList>().Property(x => x.name).HasColumnName(nameof(alarmList.name)).IsRequired().ValueGeneratedNever();

        modelBuilder.Entity<alarmList>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг таблицы
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void alarmListUserMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<alarmListUser>().ToTable(nameof(alarmListUsers));

        modelBuilder.Entity<alarmListUser>().Property(x => x.Id).HasColumnName(nameof(alarmListUser.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<alarmListUser>().Property(x => x.alarmListId).HasColumnName(nameof(alarmListUser.alarmListId)).ValueGeneratedNever();
        modelBuilder.Entity<alarmListUser>().Property(x => x.botUserId).HasColumnName(nameof(alarmListUser.botUserId)).ValueGeneratedNever();

        modelBuilder.Entity<alarmListUser>().HasKey(x => x.Id);
    }





    /// <summary>
    /// маппинг таблицы смс телефонов
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void smsPhoneMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<smsPhone>().ToTable(nameof(smsPhones));

        modelBuilder.Entity<smsPhone>().Property(x => x.Id).HasColumnName(nameof(smsPhone.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<smsPhone>().Property(x => x.guid).HasColumnName(nameof(smsPhone.guid)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<smsPhone>().Property(x => x.lastOnline).HasColumnName(nameof(smsPhone.lastOnline)).IsRequired().ValueGeneratedNever();
        modelBuilder.Entity<smsPhone>().Property(x => x.chargeLVL).HasColumnName(nameof(smsPhone.chargeLVL)).IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
        modelBuilder.Entity<smsPhone>().Property(x => x.client).HasColumnName(nameof(smsPhone.client)).ValueGeneratedNever();

        modelBuilder.Entity<smsPhone>().HasKey(x => x.Id);
    }



    /// <summary>
    /// маппинг пользователей смс телефонов
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void smsPhoneUserListMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<smsPhoneUserList>().ToTable(nameof(smsPhoneUserLists));

        modelBuilder.Entity<smsPhoneUserList>().Property(x => x.Id).HasColumnName(nameof(smsPhoneUserList.Id)).IsRequired().ValueGeneratedOnAdd();
        modelBuilder.Entity<smsPhoneUserList>().Property(x => x.botUserId).HasColumnName(nameof(smsPhoneUserList.botUserId)).ValueGeneratedNever();
        modelBuilder.Entity<smsPhoneUserList>().Property(x => x.smsPhoneId).HasColumnName(nameof(smsPhoneUserList.smsPhoneId)).ValueGeneratedNever();

        modelBuilder.Entity<smsPhoneUserList>().HasKey(x => x.Id);
    }
    #endregion





    #region методы для маппинга отношений таблиц
    /// <summary>
    /// маппинг взаимосвязей 
    /// </summary>
    /// <param name="modelBuilder"></param>
    private void RelationshipsMapping(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<chatMessage>().HasOne(x => x.user).WithMany().HasForeignKey(nameof(chatMessage.userId)).IsRequired();
        modelBuilder.Entity<chatMessage>().HasMany(x => x.chatMessageFiles).WithOne(op => op.chatMessage).HasForeignKey(nameof(chatMessageFile.chatMessageId)).IsRequired();


        modelBuilder.Entity<allarm>().HasOne(x => x.user).WithMany().HasForeignKey(nameof(allarm.userId)).IsRequired();

        modelBuilder.Entity<botUser>().HasOne(x => x.bot).WithMany().HasForeignKey(nameof(botUser.botId)).IsRequired();

        modelBuilder.Entity<allarmFile>().HasOne(x => x.allarm).WithMany().HasForeignKey(nameof(allarmFile.allarmId)).IsRequired();

        modelBuilder.Entity<chatMessageFile>().HasOne(x => x.chatMessage).WithMany(op => op.chatMessageFiles).HasForeignKey(nameof(chatMessageFile.chatMessageId)).IsRequired();

        modelBuilder.Entity<alarmListUser>().HasOne(x => x.alarmList).WithMany().HasForeignKey(nameof(alarmListUser.alarmListId)).IsRequired();
        modelBuilder.Entity<alarmListUser>().HasOne(x => x.botUser).WithMany().HasForeignKey(nameof(alarmListUser.botUserId)).IsRequired();
    

        modelBuilder.Entity<smsPhoneUserList>().HasOne(x => x.smsPhone).WithMany().HasForeignKey(nameof(smsPhoneUserList.smsPhoneId)).IsRequired();
    }
    #endregion
}
