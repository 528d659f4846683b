/*
 * Authenticates a user by email and password and keeps the outcome in static fields that other
 * code reads, such as currentUserWebApiAuthString. The password is either hashed with the login
 * and salt or, when secure is set, passed through transformation.modifySTRReverse. The user is
 * then looked up over the API (startMain) or in the database (startMainAPI), and the authStr
 * stored in the user's settings becomes the auth string. start drives the GUI flow: authenticate,
 * check the account is enabled, load the user, settings and client, then confirm a program licence
 * and log the use. authForApi maps an incoming auth string back to a user.
 */
using pLib;
using pLibData;
using cybetix.client.db;
using static cybetix.client.func.clientUser;
using cybetix.tools;
using cybetix.client.func;
using cybetix.programs.func;
using cybetix.programs.db;

namespace cybetix {
    public class auth
    {
        #region variavle
        /// <summary>
        /// Верифицирован ли пользователь
        /// </summary>
        public static bool verified = false;
        /// <summary>
        /// Причина по которой не верефицирован
        /// </summary>
        public static string verifiedReason = "";
        /// <summary>
        /// Внутренние данные о клиенте
        /// </summary>
        public static client.db.client client = null;
        /// <summary>
        /// Внутренние данные о пользователе
        /// </summary>
        public static client.db.clientUser clientUser = null;
        /// <summary>
        /// Внутренние данные о настройках пользователя
        /// </summary>
        public static clientUserSettings clientUserSettings = null;
        /// <summary>
        /// Ключ авторизации пользователя в web api
        /// </summary>
        public static string currentUserWebApiAuthString = "";
        /// <summary>
        /// Соль 
        /// </summary>
        static private string salt = "YOUR_SALT_HERE";
        #endregion

        #region public
        /// <summary>
        /// Преобразует пароль в зашифрованный вариант
        /// </summary>
        public static string pswdGet(string incPassword, string incLogin) {
            // The login is part of the hash input, so the same password gives different results
            // for different emails.
            return GetMD5_2(incPassword, incLogin, salt);
        }
        #endregion

        #region private
        /// <summary>
        /// Функция получения зашифрованой строки из пароля
        /// </summary>
        private static string GetMD5_2(string incPassword, string incLogin, string incSalt) {
            // Password, login and salt are concatenated in that order and encoded as ASCII, where
            // characters outside ASCII become '?'. The 16-byte MD5 digest is then Base64-encoded,
            // giving a 24-character string that ends in "==".
            string source = (incPassword + incLogin + incSalt);
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashedBytes = System.Text.Encoding.ASCII.GetBytes(source);
            hashedBytes = md5Hasher.ComputeHash(hashedBytes);
            return Convert.ToBase64String(hashedBytes);
        }
        /// <summary>
        /// Функция авторизации пользователя для консольных приложений
        /// </summary>
        public static async Task<string> startMain(string email, string password, bool secure) {
            string authString = "";
            string currentPswd = "";
            // With secure set, the password goes through modifySTRReverse instead of being hashed;
            // either result is the value the user lookup compares.
            if (secure == true) {
                currentPswd = transformation.modifySTRReverse(password);
            } else if (secure == false) {
                currentPswd = pswdGet(password, email);
            }

            // The user lookup goes through the API, authorized by apiKeyForDockerBot. A user Id of
            // 0 counts as no match, and the method then returns an empty string.
            var tCU = await cybetix.client.func.clientUser.api.getData.byEncryptedPasswordAndEmail(email, currentPswd, pLib.globalConst.apiKeyForDockerBot);

            if (tCU.Id != 0) {
                // Settings are keyed by the user's Id.
                var settings = await clientUserSetting.api.getData.byId(tCU.Id, pLib.globalConst.apiKeyForDockerBot);
                // If settings are missing or have Id 0, defaults are created and the whole method
                // runs again with the same arguments, repeating the user lookup, until a settings
                // record is found.
                if (settings == null) {
                    await clientUserSetting.func.defaultInit(tCU.Id, "", "", pLib.globalConst.apiKeyForDockerBot);

                    return await startMain(email, password, secure);
                } else {
                    if (settings.Id == 0) {
                        await clientUserSetting.func.defaultInit(tCU.Id, "", "", pLib.globalConst.apiKeyForDockerBot);

                        return await startMain(email, password, secure);
                    } else if (settings.Id != 0) {
                        // An empty or null authStr leaves the result empty, which start treats as
                        // a failed login.
                        if (settings.authStr != "" && settings.authStr != null) {
                            authString = settings.authStr;
                        }
                    }
                }
            }
            return authString;
        }

        /// <summary>
        /// Функция авторизации пользователя для API
        /// </summary>
        public static async Task<string> startMainAPI(string email, string password, bool secure) {
            string authString = "";
            string currentPswd = "";
            if (secure == true) {
                currentPswd = transformation.modifySTRReverse(password);
            } else if (secure == false) {
                currentPswd = pswdGet(password, email);
            }

            // Same flow as startMain, but the user and settings are read straight from the
            // database without an API key, and a null user is also accepted.
            var tCU = await cybetix.client.func.clientUser.load.clientUserByEncryptedPasswordAndEmailAsync(email, currentPswd);

            if (tCU != null && tCU.Id != 0) {

                var settings = await clientUserSetting.load.byIdAsync(tCU.Id);
                if (settings == null) {
                    await clientUserSetting.func.defaultInitAPI(tCU.Id, "", "");

                    return await startMainAPI(email, password, secure);
                } else {
                    if (settings.Id == 0) {
                        await clientUserSetting.func.defaultInitAPI(tCU.Id, "", "");

                        return await startMainAPI(email, password, secure);
                    } else if (settings.Id != 0) {
                        if (settings.authStr != "" && settings.authStr != null) {
                            authString = settings.authStr;
                        }
                    }
                }
            }

            return authString;
        }

        /// <summary>
        /// Основной метод авторизации для GUI
        /// </summary>
        public static async Task start(string email, string password, long progId, long version, bool secure, bool autoClose) {
            string currentPswd = "";
            if (!secure) {
                currentPswd = pswdGet(password, email);
            }

            currentUserWebApiAuthString = await startMain(email, password, secure);

            // An empty auth string covers both wrong credentials and users whose settings hold no
            // authStr.
            if (currentUserWebApiAuthString == "") {
                verifiedReason = "Введён недействительный логин или пароль.";
                verified = false;
                return;
            }

            // From here on every call uses the user's own auth string instead of the bot key.
            var tCU = await cybetix.client.func.clientUser.api.getData.forAuth(currentUserWebApiAuthString);

            if (tCU.disabled) {
                verifiedReason = "Ваша учётная запись заблокированна.";
                verified = false;
                return;
            }

            await Task.Delay(100);
            // verified becomes true before the settings, client and licence are loaded, and is set
            // back to false if no licence is found; clientUser, clientUserSettings and client stay
            // filled in that case.
            verifiedReason = "Ok";
            verified = true;
            clientUser = tCU;
            clientUserSettings = await clientUserSetting.api.getData.byId(tCU.Id, currentUserWebApiAuthString);
            client = await cybetix.client.func.client.api.getData.getClient(tCU.clientId, currentUserWebApiAuthString);

            programs.db.programmToClient ptc = new programs.db.programmToClient();
            // Looks up the licence that links this program to the user's client.
            ptc = await programs.func.programmToClient.api.getData.byProgIdAndClientId(progId, client.Id, currentUserWebApiAuthString);

            if (ptc == null) {
                // Only program Id 2 is granted a permanent licence automatically when none exists.
                // The record is then read back so that ptc holds the stored row with its Id.
                if (progId == 2) {
                    await programs.func.programmToClient.api.putData.putNewAsync(new programs.db.programmToClient {
                        clientId = client.Id,
                        permament = true,
                        programmId = progId,
                        onlyAdmin = false,
                        ifVPNAllow = false
                    }, currentUserWebApiAuthString);
                    ptc = await programs.func.programmToClient.api.getData.byProgIdAndClientId(progId, client.Id, currentUserWebApiAuthString);
                }
            }

            if (ptc == null) {
                verifiedReason = "Лицензия на данную программу не выдана для вашей организации.";
                verified = false;
                return;
            }

            if (ptc != null) {
                // Each successful start records one use row with the current local time and the
                // caller's version.
                await programs.func.clientUserProgrammUse.api.putData.putNewAsync(new programs.db.clientUserProgrammUse() {
                    clientUserId = clientUser.Id,
                    programmToClientId = ptc.Id,
                    timeStamp = DateTime.Now,
                    version = version
                }, currentUserWebApiAuthString);
            }
        }

        public static async Task<client.db.clientUser> authForApi(string authString) {
            // Null or empty strings never resolve to a user.
            if (authString == null || authString == "") {
                return null;
            }

            // The bot key maps to the user with Id 1.
            if (authString == pLib.globalConst.apiKeyForDockerBot) {
                return await cybetix.client.func.clientUser.load.byIdAsync(1);
            } else {
                // Any other string is transformed with modifySTR before it is matched against the
                // authStr in settings. The Id of the matching settings record is used as the user
                // Id, as in startMain.
                authString = transformation.modifySTR(authString);
                var incData = await clientUserSetting.load.byAuthStrAsync(authString);
                if (incData != null) {
                    return await cybetix.client.func.clientUser.load.byIdAsync(incData.Id);
                } else {
                    return null;
                }
            }
        }
        #endregion
    }
}
