// The forms example: with BACKEND_API pointing at the REST stand-in, makes a client with two users
// through the library's own calls and prints the Telegram code that the bot would send the first
// one (clientUserSetting.func.sendTGAuthCode). It then opens the sign-in dialog (tgmAuth); once a
// user has signed in with a code, the mail dialog (mailSender) for the users of that user's client.
using System.Windows.Forms;
using cybetix.client.func;

namespace formsExample;

public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        string email = args.Length > 0 ? args[0] : "user@company.example";
        string key = pLib.globalConst.apiKeyForDockerBot;
        var settings = Task.Run(async () =>
        {
            var user = await clientUser.api.getData.byEmail(email, key);
            if (user.Id == 0)
            {
                cybetix.client.func.client.api.putData.putNew(new cybetix.client.db.client { name = "Client of " + email }, key);
                cybetix.client.db.client client;
                while ((client = await cybetix.client.func.client.api.getData.byName("Client of " + email, key)).Id == 0)
                    await Task.Delay(100);
                user = await clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser { email = email, fio = "Иванов Пётр", clientId = client.Id, password = "", password1 = "" }, key);
                await clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser { email = "colleague@company.example", fio = "Петров Иван", clientId = client.Id, password = "", password1 = "" }, key);
                clientUserSetting.func.defaultInit(user.Id, "", "", key);
            }
            cybetix.client.db.clientUserSettings found;
            while ((found = await clientUserSetting.api.getData.byId(user.Id, key))?.Id is null or 0)
                await Task.Delay(100);
            return await clientUserSetting.func.sendTGAuthCode(found);
        }).GetAwaiter().GetResult();
        Console.WriteLine($"Telegram code for {email}: {settings.telegramAuthCode}");

        Application.Run(new cybetix.client.forms.tgmAuth());
        if (cybetix.auth.clientUser == null)
            return;
        var users = Task.Run(() => clientUser.api.getData.byClientId(cybetix.auth.client.Id, cybetix.auth.currentUserWebApiAuthString)).GetAwaiter().GetResult();
        Application.Run(new cybetix.client.forms.mailSender(users));
    }
}
