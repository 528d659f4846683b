/*
 * Drives the mailSender form with real mouse and keyboard input through ui, against the REST
 * server from the api fixture. Files are picked in the open-file dialog, the picked list is
 * cleared, files are picked again, and a subject and body are typed before the send button is
 * pressed. The test then reads the queued mails and their files back through msgQuery and
 * msgQueryFile with the same auth string.
 */
using System.Windows.Forms;
using cybetix;
using cybetix.client.forms;
using cybetix.mail.func;
using Xunit;

namespace forms.Tests;

public class mailSenderTests : IClassFixture<api>
{
    /// <summary>
    /// Picks the files in the open-file dialog that the add button opens: their paths typed into
    /// its file name box, then Open.
    /// </summary>
    private static void addFiles(Form form, params string[] paths)
    {
        // button37 opens the open-file dialog.
        ui.click(ui.control<Button>(form, "button37"));
        Form dialog = ui.openForm(f => f.Text == "Open File");
        // The file name box is the dialog's only drop-down-style ComboBox. Wrapping each path in
        // quotes lets several files go in one typed line, separated by spaces.
        var name = ui.run(() => dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown));
        ui.type(name, string.Join(" ", paths.Select(p => "\"" + p + "\"")));
        ui.click(ui.run(() => dialog.Controls.OfType<Button>().Single(b => b.Text == "Open")));
        // Waits until the dialog has closed so the form has taken the picked files before the next
        // step.
        ui.waitFor(() => !dialog.Visible);
    }

    [Fact]
    public async Task sendQueuesOneMailPerUserWithEveryFileThenClears()
    {
        string folder = Path.Combine(Path.GetTempPath(), "mailSender-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "a.txt"), new byte[] { 1, 2, 3 });
        File.WriteAllBytes(Path.Combine(folder, "b.pdf"), new byte[] { 4 });
        // The queued mails are expected to carry this user's Id 31, and the reads below use the
        // same "signed-in" string.
        auth.clientUser = new cybetix.client.db.clientUser { Id = 31 };
        auth.currentUserWebApiAuthString = "signed-in";
        var users = new List<cybetix.client.db.clientUser>
        {
            new cybetix.client.db.clientUser { email = "one@client.example", fio = "One" },
            new cybetix.client.db.clientUser { email = "two@client.example", fio = "Two" }
        };
        var form = ui.run(() => { var f = new mailSender(users); f.Show(); return f; });
        var label = ui.control<Label>(form, "label12");

        addFiles(form, Path.Combine(folder, "a.txt"));
        // button38 empties the picked files, which label12 shows as one name per line.
        ui.click(ui.control<Button>(form, "button38"));
        ui.waitFor(() => label.Text == "");
        addFiles(form, Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.pdf"));
        // After the clear, a.txt picked again appears once, followed by b.pdf, each name ending
        // with NewLine.
        Assert.Equal("a.txt" + Environment.NewLine + "b.pdf" + Environment.NewLine, ui.run(() => label.Text));
        ui.type(ui.control<TextBox>(form, "textBox10"), "Mail subject");
        ui.type(ui.control<RichTextBox>(form, "richTextBox5"), "Mail body");
        ui.click(ui.control<Button>(form, "button32"));

        // Sending is treated as finished once subject, body and file list are all emptied.
        ui.waitFor(() => form.Controls["textBox10"].Text == "" && form.Controls["richTextBox5"].Text == "" && label.Text == "");
        // Filtered by subject so mails from other tests are ignored. Ordered by Id to match the
        // order of the users list.
        var queued = (await msgQuery.api.getData.all("signed-in")).Where(m => m.subject == "Mail subject").OrderBy(m => m.Id).ToList();
        Assert.Equal(new[] { "one@client.example", "two@client.example" }, queued.Select(m => m.address));
        Assert.Equal(new[] { "One", "Two" }, queued.Select(m => m.addressName));
        foreach (var mail in queued)
        {
            Assert.Equal(31, mail.userId);
            // The body is stored as the bytes that transformation.GetBytes gives for the typed
            // text.
            Assert.Equal(cybetix.tools.transformation.GetBytes("Mail body"), mail.valueB);
            var files = (await msgQueryFile.api.getData.byQueryId(mail.Id, "signed-in")).OrderBy(f => f.name).ToList();
            Assert.Equal(new[] { "a.txt", "b.pdf" }, files.Select(f => f.name));
            Assert.Equal(new byte[] { 1, 2, 3 }, files[0].data);
        }
        ui.run(() => form.Close());
    }
}
