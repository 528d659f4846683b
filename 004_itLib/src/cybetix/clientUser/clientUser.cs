/*
 * Creates a client user for an email address unless one already exists, then sets up the records
 * that go with it. The user is looked up by email, and a returned Id of 0 is the only case that
 * creates anything. In that case the user is stored, default settings are initialised, a messaging
 * user is optionally added, and an access-list entry is written. Every remote call passes the same
 * API key constant. Whichever record ends up in hand, found or newly stored, is returned.
 */
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System;
using pLib;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;
using cybetix.prosody.func;

namespace cybetix.clientUser
{
    public class func
    {
        public class clientUser
        {
            public static async Task<cybetix.client.db.clientUser> init(string email, string password, long incClientId, string fio1, string fio2, string fio3, string mobPhone, bool newMessUser)
            {
                // The three name parts are joined with single spaces, so an empty part leaves a
                // double space: "A", "", "C" gives "A  C".
                string fio = fio1 + " " + fio2 + " " + fio3;
                var tClientUser = await cybetix.client.func.clientUser.api.getData.byEmail(email, pLib.globalConst.apiKeyForDockerBot);
                // An existing user is returned as fetched, and none of the passed-in fields are
                // applied to it.
                if (tClientUser.Id == 0)
                {
                    // The hash is computed from both the password and the email, so changing the
                    // email changes the stored hash value.
                    var passwordHash = cybetix.auth.pswdGet(password, email);
                    var tCU = new cybetix.client.db.clientUser
                    {
                        clientId = incClientId,
                        email = email,
                        password = "",
                        password1 = passwordHash,
                        privileged = false,
                        fio = fio,
                        fio1 = fio1,
                        fio2 = fio2,
                        fio3 = fio3,
                        disabled = false,
                        telegramName = 1,
                        mobPhone = mobPhone,
                    };

                    // The variable is reassigned to the stored result so that later steps use the
                    // Id assigned on storage rather than the 0 of the local object.
                    tClientUser = await cybetix.client.func.clientUser.api.putData.putNewAsync(tCU, pLib.globalConst.apiKeyForDockerBot);

                    var tClientSetting = await client.func.clientSetting.api.getData.byId(incClientId, pLib.globalConst.apiKeyForDockerBot);

                    // This name, built from the first two name parts, becomes the login for both
                    // the messaging user and the access-list entry.
                    var domainName = cybetix.client.func.clientUserSetting.func.getDomainName(fio1, fio2);

                    client.func.clientUserSetting.func.defaultInit(tClientUser.Id, "", "", pLib.globalConst.apiKeyForDockerBot);

                    if (newMessUser == true)
                    {
                        // When requested, the messaging account is created unregistered and given
                        // the plain password supplied to this method.
                        await cybetix.prosody.func.messUser.api.putData.putNewAsync(new prosody.db.messUser
                        {
                            dtAdded = DateTime.Now,
                            registered = false,
                            disabled = false,
                            login = domainName,
                            name = fio,
                            sWord = password
                        }, pLib.globalConst.apiKeyForDockerBot);
                    }

                    await itLib.func.clientUserAccessList.api.putData.putNewAsync(new itLib.db.clientUserAccessList
                    {
                        clientUserId = tClientUser.Id,
                        comment = "",
                        login = domainName,
                        password = password,
                        type = "Универсальный пароль"
                    }, pLib.globalConst.apiKeyForDockerBot);
                }

                return tClientUser;
            }

        }
    }
}
