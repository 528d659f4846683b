/*
 * Checks the tgmAuth form, which signs a client user in with a Telegram code. newUser builds a
 * client, a user and the user's settings through the library's API calls, then asks for a code. A
 * correctly typed code must fill auth with the user, client and auth string, store "1" as the code
 * and close the form. An empty or unknown code must show a message and leave the form open.
 */
using System.Windows.Forms;
using cybetix;
using cybetix.client.forms;
using cybetix.client.func;
using Xunit;

namespace forms.Tests;

public class tgmAuthTests : IClassFixture<api>
{
    private static string key => pLib.globalConst.apiKeyForDockerBot;

    /// <summary>
    /// A client with one user and the user's settings, made through the library's API calls, and
    /// the Telegram code that the bot gives out (clientUserSetting.func.sendTGAuthCode).
    /// </summary>
    public static async Task<(cybetix.client.db.clientUser user, cybetix.client.db.clientUserSettings settings)> newUser(string email)
    {
        string name = "Client of " + email;
        // putNew is not awaited, so the client is polled by name, up to 50 times at 100 ms, until
        // it has a nonzero Id.
        client.api.putData.putNew(new cybetix.client.db.client { name = name }, key);
        cybetix.client.db.client found = null;
        for (int i = 0; i < 50 && (found = await client.api.getData.byName(name, key))?.Id is null or 0; i++)
            await Task.Delay(100);
        var user = await clientUser.api.putData.putNewAsync(new cybetix.client.db.clientUser { email = email, fio = "Петров Иван", clientId = found.Id, password = "", password1 = "" }, key);
        // defaultInit is not awaited either, and the settings are polled by the user's Id in the
        // same way.
        clientUserSetting.func.defaultInit(user.Id, "", "", key);
        cybetix.client.db.clientUserSettings settings = null;
        for (int i = 0; i < 50 && (settings = await clientUserSetting.api.getData.byId(user.Id, key))?.Id is null or 0; i++)
            await Task.Delay(100);
        // sendTGAuthCode returns the settings with telegramAuthCode filled. That code is the one
        // typed into the form below.
        return (user, await clientUserSetting.func.sendTGAuthCode(settings));
    }

    [Fact]
    public async Task typedCodeSignsInResetsTheCodeAndCloses()
    {
        var (user, settings) = await newUser("tgm@company.example");
        var form = ui.run(() => { var f = new tgmAuth(); f.Show(); return f; });

        ui.type(ui.control<TextBox>(form, "textBox1"), settings.telegramAuthCode);
        ui.click(ui.control<Button>(form, "button1"));

        ui.waitFor(() => form.IsDisposed);
        Assert.Equal(user.Id, auth.clientUser.Id);
        Assert.Equal(user.clientId, auth.client.Id);
        Assert.Equal(settings.authStr, auth.currentUserWebApiAuthString);
        // After a successful sign-in the stored code reads "1", so the same code cannot sign in a
        // second time.
        Assert.Equal("1", (await clientUserSetting.api.getData.byId(user.Id, key)).telegramAuthCode);
    }

    [Fact]
    public void emptyOrUnknownCodeSaysSoAndStaysOpen()
    {
        var form = ui.run(() => { var f = new tgmAuth(); f.Show(); return f; });
        var box = ui.control<TextBox>(form, "textBox1");

        ui.click(ui.control<Button>(form, "button1"));
        Assert.Equal("Вы не ввели код.", ui.closeMessageBox());
        // Pressing Return in the box acts like button1 and shows the same empty-code message.
        ui.key(box, "Return");
        Assert.Equal("Вы не ввели код.", ui.closeMessageBox());
        ui.type(box, "NOSUCH");
        ui.key(box, "Return");
        Assert.Equal("Введёный код не распознан.", ui.closeMessageBox());

        // After all three refusals the form must still be open.
        Assert.True(ui.run(() => form.Visible));
        ui.run(() => form.Close());
    }
}
