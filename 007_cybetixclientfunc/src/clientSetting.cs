/*
 * Manages client settings that hold Active Directory connection data. The code can create an
 * enabled domain user, send settings to the API server, and add, update and load settings directly
 * through clientModel. Settings share their Id with other records: init stores the Id it is given,
 * load.all matches settings to client users by Id, and comboBoxs matches them to clients by Id.
 * Each API call creates its own HttpClient and logs exceptions to the console. comboBoxs.allData
 * reads auth.currentUserWebApiAuthString, so it depends on auth.start having stored that string
 * first.
 */
using cybetix.client.db;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using cybetix.tools.dataGridView;
using System.ComponentModel;
using pLib;
using System.Net.Http.Json;
using cybetix.tools;
using cybetix.tools.cB;
using System.DirectoryServices.AccountManagement;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.VisualBasic;

namespace cybetix.client.func {
    public class clientSetting
    {
        #region Classes
        #region Class func
        public class func
        {
            #region method
            /// <summary>
            /// Binds to the domain and the container ou with the given administrator credentials,
            /// then builds a user: fio2 becomes the principal's Name, fio1 its Surname and
            /// adUsername the logon name. The password is set before Save, which writes the account
            /// as enabled with a non-expiring password. Nothing is caught, so directory errors such
            /// as an existing account reach the caller.
            /// </summary>
            public static void createDomainUser(string username, string password, string domain, string adEmail, string ou, string adUsername, string adPSWD, string fio1, string fio2) {
                using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain, ou, username, password))
                using (UserPrincipal userPrincipal = new UserPrincipal(context)) {
                    userPrincipal.Name = fio2;
                    userPrincipal.Surname = fio1;
                    userPrincipal.SamAccountName = adUsername;
                    userPrincipal.EmailAddress = adEmail;
                    userPrincipal.SetPassword(adPSWD);
                    userPrincipal.Enabled = true;
                    userPrincipal.PasswordNeverExpires = true;
                    userPrincipal.Save();
                }
            }
            /// <summary>
            /// Builds a settings record holding the domain name, server and admin credentials under
            /// Id incId, and returns the Task from putNew so the caller can await the POST. putNew
            /// logs failures itself, so this Task does not fault on them.
            /// </summary>
            public static Task init(long incId, string adDomainName, string adDomainSrv, string adDomainAdminName, string adDomainAdminPassword, string authString) {
                return clientSetting.api.putData.putNew(new db.clientSetting() {
                    adDomainName = adDomainName, 
                    adDomainSrv = adDomainSrv, 
                    adDomainAdminName = adDomainAdminName, 
                    adDomainAdminPassword = adDomainAdminPassword, 
                    Id = incId }, authString);
            }
            #endregion
        }
        #endregion
        #region Class api
        public class api
        {
            #region Class getData
            public class getData
            {
                #region method
                /// <summary>
                /// Выдача настроек клиента по ID из API сервера
                /// </summary>
                public static async Task<db.clientSetting> byId(long Id, string authString) {
                    string url;
                    // The URL ends in "<Id>,<auth>", like the client API reads, but no delay is
                    // added before the body is read.
                    url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientSettings/" + Id.ToString() + "," + authString;
                    try {
                        using HttpClient httpClient = new();
                        using HttpResponseMessage res = await httpClient.GetAsync(url);
                        // A non-success status returns null before the body is read, so callers
                        // get the same null for missing settings, refused requests and exceptions.
                        if (!res.IsSuccessStatusCode) return null;
                        using HttpContent content = res.Content;
                        var data = await content.ReadAsStringAsync();
                        if (data != null) {
                            var post = Newtonsoft.Json.JsonConvert.DeserializeObject<db.clientSetting>(data);
                            return post;
                        }

                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                    return null;
                }
                #endregion
            }
            #endregion
            #region Class putData
            public class putData
            {
                #region method
                /// <summary>
                /// Добавление настроек о новом пользователе API
                /// </summary>
                public static async Task putNew(db.clientSetting inc, string authString) {
                    try {
                        using HttpClient client = new();
                        string url;
                        // The ToString() text of inc forms the path segment, and the object is
                        // also posted as JSON; the response is disposed without its status being
                        // checked, so only exceptions are logged.
                        url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientSettings/" + inc?.ToString() + "," + authString;
                        using HttpResponseMessage res = await client.PostAsJsonAsync(url, inc);
                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                public static async Task putModify(db.clientSetting inc, string authString) {
                    try {
                        using HttpClient client = new();
                        string url;
                        // Same shape as putNew, but sends a PUT to the modify path.
                        url = await pLib.globalConst.apiSrvCurrent(true) + "/api/clientSettings/modify/" + inc?.ToString() + "," + authString;
                        using HttpResponseMessage res = await client.PutAsJsonAsync(url, inc);
                    } catch (Exception ex) {
                        Console.WriteLine("Exception Hit------------");
                        Console.WriteLine(ex);
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region Class @add
        /// <summary>
        /// Новые настройки клиента 
        /// </summary>
        public class @add
        {
            #region method
            /// <summary>
            /// Сохранить данные
            /// </summary>
            public static void init(db.clientSetting inc) {
                using clientModel db = new clientModel();
                // Adds and saves synchronously on a context that is disposed when init returns;
                // save errors propagate to the caller.
                db.clientSettings.Add(inc);
                db.SaveChanges();
            }
            /// <summary>
            /// Сохранить данные
            /// </summary>
            public static async Task<db.clientSetting> initAsync(db.clientSetting inc) {
                using var db = new clientModel();
                // Async variant that returns the same instance after saving.
                db.clientSettings.Add(inc);
                await db.SaveChangesAsync();
                return inc;
            }
            #endregion
        }
        #endregion
        #region Class modify
        public class modify
        {
            #region method
            /// <summary>
            /// Модификация данных о настройках клиента
            /// </summary>
            /// <param name="Inc"> Data </param>
            /// <returns></returns>
            public static void init(db.clientSetting Inc) {
                using clientModel db = new clientModel();
                // Setting the state to Modified attaches the untracked Inc and makes SaveChanges
                // write all its columns as an update keyed by its Id. If no row has that Id, EF
                // Core throws DbUpdateConcurrencyException.
                db.Entry(Inc).State = EntityState.Modified;
                db.SaveChanges();
                return;
            }
            #endregion
        }
        #endregion
        #region Class load
        /// <summary>
        /// Загрузка данных о настройках клиента
        /// </summary>
        public class load
        {
            #region method

            /// <summary>
            /// Загрузка всех настроек клиента 
            /// </summary>
            public static List<db.clientSetting> all(long incClinetId) {
                // Two contexts are opened: one for the user list and one for the settings lookups.
                using var context = new clientModel();
                if (context == null) return null;

                using var usersDb = new clientModel();
                if (usersDb == null) return null;

                // Loads every client user of the given client first; the result follows this
                // order.
                List<db.clientUser> clientUsers = usersDb.clientUsers.Where(w => w.clientId == incClinetId).ToList();

                List<db.clientSetting> inc = new List<db.clientSetting>();

                foreach (var c in clientUsers) {
                    // Each user's settings are looked up by the user's own Id, with one query per
                    // user, and users without settings are skipped. For users 4 and 9, where only
                    // 9 has settings, the result holds a single entry.
                    var n = context.clientSettings.Where(w => w.Id == c.Id).FirstOrDefault();
                    if (n != null) inc.Add(n);
                }

                return inc;
            }

            /// <summary>
            /// Загрузка настроек клиента по ID
            /// </summary>
            /// <param name="incId"> ID </param>
            public static db.clientSetting byId(long incId) {
                using var context = new clientModel();
                if (context == null) return null;

                // Returns null when no settings row has that Id.
                var d = from w in context.clientSettings where w.Id == incId select w;
                return d.FirstOrDefault();
            }
            public static async Task<db.clientSetting> byIdAsync(long inc) {
                // Runs the synchronous byId on the thread pool.
                return await Task.Run(() => {
                    return byId(inc);
                });

            }

            #endregion
        }
        #endregion
        #region Class dataGridView
        /// <summary>
        /// Класс представления данных в dataGridView
        /// </summary>
        public class dataGridView
        {
            #region Class
            /// <summary>
            /// Класс представления данных настроек клиента
            /// </summary>
            public class telephoneBook
            {
                /// <summary>
                /// ID записи
                /// </summary>
                [DisplayName("№")]
                public long Id { get; set; }
                /// <summary>
                /// ФИО
                /// </summary>
                [DisplayName("ФИО")]
                public string fio { get; set; }
                /// <summary>
                /// Номер телефона
                /// </summary>
                [DisplayName("Номер телефона")]
                public string number { get; set; }
                /// <summary>
                /// Электронная почта
                /// </summary>
                [DisplayName("Электронная почта")]
                public string email { get; set; }
            }
            #endregion
        }
        #endregion
        #region Class comboBoxs
        public class comboBoxs
        {
            /// <summary>
            /// Заполнить список
            /// </summary>
            public static async Task<List<ComboboxItem>> allData(List<db.clientSetting> incData) {
                // Maps each settings record to the client with the same Id and labels the item
                // with that client's name, keeping the settings Id as the item ID.
                try {
                    List<ComboboxItem> inc = new List<ComboboxItem>();

                    // Fetches the full client list through the API with the stored auth string. If
                    // that returns null, the Where below throws and the catch returns null.
                    var clients = await client.api.getData.all(auth.currentUserWebApiAuthString);
                    foreach (var c in incData) {
                        ComboboxItem a = new ComboboxItem();
                        a.ID = c.Id;
                        var matchedClient = clients.Where(w => w.Id == c.Id).FirstOrDefault();
                        // Settings with no client of the same Id are dropped.
                        if (matchedClient == null) continue;
                        a.Value = matchedClient.name;
                        // Only the first item per client name is kept, so a later setting that
                        // maps to an already listed name adds nothing.
                        if (inc.Where(w => w.Value == matchedClient.name).FirstOrDefault() == null) {
                            inc.Add(a);
                        }
                    }

                    // Items are sorted by name, then a blank item with ID "0" goes first; an empty
                    // incData gives a list holding only that blank item.
                    var sortedlist = inc.OrderBy(O => O.Value);
                    inc = sortedlist.Select(s => s).ToList();

                    ComboboxItem n = new ComboboxItem();
                    n.ID = "0";
                    n.Value = "";
                    inc.Insert(0, n);

                    return inc;
                } catch (Exception) {

                    return null;
                }
            }
        }
        #endregion
        #endregion
    }
}
