/*
 * Stand-in for System.DirectoryServices.AccountManagement (Windows-only): the members that
 * cybetix.client.func.clientSetting.func.createDomainUser calls. It keeps each saved user in
 * PrincipalContext.savedUsers instead of a Windows domain.
 */
namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public class PrincipalContext : IDisposable
    {
        public static List<UserPrincipal> savedUsers = new List<UserPrincipal>();

        /// <summary>
        /// Here the password is dropped and nothing is contacted, while the real class binds to the
        /// store with these credentials.
        /// </summary>
        public PrincipalContext(ContextType contextType, string name, string container, string userName, string password)
        {
            ContextType = contextType;
            Name = name;
            Container = container;
            UserName = userName;
        }

        public ContextType ContextType { get; }
        public string Name { get; }
        public string Container { get; }
        public string UserName { get; }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : IDisposable
    {
        public UserPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        public PrincipalContext Context { get; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string SamAccountName { get; set; }
        public string EmailAddress { get; set; }
        public bool? Enabled { get; set; }
        public bool PasswordNeverExpires { get; set; }
        /// <summary>
        /// Unlike the real UserPrincipal, this stub exposes the value that SetPassword stored.
        /// </summary>
        public string Password { get; private set; }

        public void SetPassword(string newPassword)
        {
            Password = newPassword;
        }

        public void Save()
        {
            lock (PrincipalContext.savedUsers)
            {
                PrincipalContext.savedUsers.RemoveAll(u => u.SamAccountName == SamAccountName && u.Context.Name == Context.Name);
                PrincipalContext.savedUsers.Add(this);
            }
        }

        public void Dispose()
        {
        }
    }
}
