/*
 * cybetix.tools.backendDb: the fallback connection of every EF context. With the BACKEND_DB setting
 * (a folder) the context uses SQLite, one file per context in that folder, and its tables are made
 * from the context's own model on first use. Unset, the context's own SQL Server string stays.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace cybetix.tools
{
    public class backendDb
    {
        private static readonly HashSet<Type> created = new HashSet<Type>();

        public static void use(DbContext context, DbContextOptionsBuilder optionsBuilder, string sqlServerConnection)
        {
            string folder = Environment.GetEnvironmentVariable("BACKEND_DB");
            if (string.IsNullOrEmpty(folder))
            {
                optionsBuilder.UseSqlServer(sqlServerConnection);
                return;
            }
            Directory.CreateDirectory(folder);
            Type type = context.GetType();
            optionsBuilder.UseSqlite($"Data Source={Path.Combine(folder, type.FullName + ".db")}");
            optionsBuilder.ReplaceService<IModelCustomizer, sqliteModel>();
            lock (created)
            {
                if (!created.Add(type))
                    return;
                using (DbContext first = (DbContext)Activator.CreateInstance(type))
                    first.Database.EnsureCreated();
            }
        }

        /// <summary>
        /// SQLite has its own column types (a key must be INTEGER to count up) and no getdate().
        /// </summary>
        private class sqliteModel : RelationalModelCustomizer
        {
            public sqliteModel(ModelCustomizerDependencies dependencies) : base(dependencies) { }

            public override void Customize(ModelBuilder modelBuilder, DbContext context)
            {
                base.Customize(modelBuilder, context);
                foreach (var property in modelBuilder.Model.GetEntityTypes().SelectMany(e => e.GetProperties()))
                {
                    property.SetColumnType(null);
                    if (property.GetDefaultValueSql()?.Contains("getdate()") == true)
                        property.SetDefaultValueSql("CURRENT_TIMESTAMP");
                }
            }
        }
    }
}
