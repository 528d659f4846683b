/*
 * Signs a user in from a typed code. The button and the Enter key run the same steps: look up the
 * client-user setting by the text, then load the user and their client with that setting's authStr
 * and store both in auth. The setting's code is then set to "1" and saved with the bot API key,
 * and the window closes. A lookup whose Id is 0 counts as not found and leaves the window open.
 */
using System;
using System.Windows.Forms;
using cybetix.client.func;
using pLib;

namespace cybetix.client.forms;

public partial class tgmAuth : Form
{
    public tgmAuth()
    {
        InitializeComponent();
        // Lets Enter in the text box sign in without pressing the button.
        textBox1.KeyPress += CheckEnterKeyPress;
    }

    private async void button1_Click(object sender, EventArgs e)
    {
        // Blank or whitespace-only input is rejected before any call is made.
        if (textBox1.Text.Trim() == "")
        {
            MessageBox.Show("Вы не ввели код.");
            return;
        }

        var data = await clientUserSetting.api.getData.byTGMode(textBox1.Text);
        if (data.Id != 0)
        {
            auth.currentUserWebApiAuthString = data.authStr;
            auth.clientUser = await cybetix.client.func.clientUser.api.getData.getClientUser(data.Id, data.authStr);
            // The client has to load after the user, because it needs the user's clientId.
            auth.client = await cybetix.client.func.client.api.getData.getClient(auth.clientUser.clientId, data.authStr);
            data.telegramAuthCode = "1";
            await clientUserSetting.api.putData.putModifyAsync(data, pLib.globalConst.apiKeyForDockerBot);
            Close();
        }
        else
        {
            MessageBox.Show("Введёный код не распознан.");
        }
    }

    private async void CheckEnterKeyPress(object sender, KeyPressEventArgs e)
    {
        // '\r' is the character KeyPress delivers for Enter.
        if (e.KeyChar == '\r')
        {
            if (textBox1.Text.Trim() == "")
            {
                MessageBox.Show("Вы не ввели код.");
                return;
            }

            var csData = await clientUserSetting.api.getData.byTGMode(textBox1.Text);
            if (csData.Id != 0)
            {
                auth.currentUserWebApiAuthString = csData.authStr;
                auth.clientUser = await cybetix.client.func.clientUser.api.getData.getClientUser(csData.Id, csData.authStr);
                auth.client = await cybetix.client.func.client.api.getData.getClient(auth.clientUser.clientId, csData.authStr);
                csData.telegramAuthCode = "1";
                await clientUserSetting.api.putData.putModifyAsync(csData, pLib.globalConst.apiKeyForDockerBot);
                Close();
            }
            else
            {
                MessageBox.Show("Введёный код не распознан.");
            }
        }
    }
}
