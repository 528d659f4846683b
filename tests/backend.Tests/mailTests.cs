/*
 * Exercises the mail library: queued messages (msgQuery), their attachments (msgQueryFile) and
 * user profiles. Each is driven through its direct database helpers and through its api wrappers,
 * called with the "auth" key. The _new tests send a queued row through the stub SMTP server and
 * read the stored .eml back with MimeKit, and the IMAP test logs in to the same stub. The
 * BACKEND_MAIL environment variable picks which stub port mainInit uses, so each test that needs
 * the stub sets it right before the call.
 */
using cybetix.mail.func;
using MimeKit;
using Xunit;

namespace backend.Tests;

/// <summary>
/// xUnit builds one mailServer and one apiFixture for the whole class; only the mail server is
/// taken by the constructor, while the API fixture just has to exist while the tests run.
/// </summary>
public class mailTests : IClassFixture<mailServer>, IClassFixture<apiFixture>
{
    private readonly mailServer server;

    public mailTests(mailServer server)
    {
        this.server = server;
    }

    [Fact]
    public async Task msgQuery_initNew_queues_an_unsent_mail_with_its_files_then_modify_and_del()
    {
        var files = new List<msgQueryFile.fileToLoad> { new msgQueryFile.fileToLoad { filename = "a.txt", data = new byte[] { 1, 2 } } };
        // Queues a row with one attached file; its unique subject is how the row is found again
        // below.
        msgQuery.func.initNew(cybetix.tools.transformation.GetBytes("Body"), "queued", "initNew subject", 5, "to@client.example", "To", files, false, true);

        // A fresh model reads the row straight from the database rather than through the api
        // wrappers.
        var row = new cybetix.mail.model().msgQueries.Single(m => m.subject == "initNew subject");
        // A null send time marks the row as still waiting to be sent.
        Assert.Null(row.timeStampSended);
        Assert.Equal("a.txt", (await msgQueryFile.load.byQueryIdAsync(row.Id)).Single().name);
        row.comment = "changed";
        msgQuery.modify.init(row);
        Assert.Equal("changed", new cybetix.mail.model().msgQueries.Single(m => m.Id == row.Id).comment);

        // add.init returns the stored row with its Id filled in, which exists and del then use.
        var other = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "s", comment = "c", address = "a@client.example", addressName = "A", valueB = new byte[0] }, null);
        Assert.True(msgQuery.exists.byId(other.Id));
        msgQuery.del.init(other);
        Assert.False(msgQuery.exists.byId(other.Id));
    }

    [Fact]
    public async Task msgQueryFile_initNew_load_modify_del()
    {
        var queued = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "files", comment = "c", address = "a@client.example", addressName = "A" }, null);
        // The new file row comes back through the out parameter, tied to the queued row by its Id.
        msgQueryFile.func.initNew(new byte[] { 7 }, queued.Id, "report.pdf", out var file);

        Assert.Equal("report.pdf", msgQueryFile.load.byId(file.Id).name);
        Assert.Contains(msgQueryFile.load.all(), f => f.Id == file.Id);
        file.name = "renamed.pdf";
        msgQueryFile.modify.init(file);
        Assert.Equal("renamed.pdf", (await msgQueryFile.load.byQueryIdAsync(queued.Id)).Single().name);
        await msgQueryFile.del.initAsync(file);
        // After the delete, byId gives null for the removed file.
        Assert.Null(msgQueryFile.load.byId(file.Id));
    }

    [Fact]
    public async Task userProfile_initNew_exists_load_modify_del()
    {
        userProfile.func.initNew("sales@company.example", "pw", 41, "-- Sales");
        // Both profiles are given Id 41; the check below, that Id 41 still has the sales address,
        // shows the second call leaves the first profile in place.
        userProfile.func.initNew("other@company.example", "pw2", 41, "-- Other");

        var profile = await userProfile.load.byIdAsync(41);
        Assert.Equal("sales@company.example", profile.email);
        Assert.True(userProfile.exists.byId(41));
        profile.mailEnding = "-- Team";
        userProfile.modify.init(profile);
        Assert.Equal("-- Team", (await userProfile.load.allAsync()).Single(p => p.Id == 41).mailEnding);
        userProfile.del.init(profile);
        Assert.False(userProfile.exists.byId(41));
    }

    [Fact]
    public async Task msgQuery_api_queues_finds_lists_and_modifies()
    {
        var queued = await msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery { subject = "api subject", comment = "c", address = "a@client.example", addressName = "A", valueB = cybetix.tools.transformation.GetBytes("api body") }, "auth");

        Assert.Equal("api subject", (await msgQuery.api.getData.byId(queued.Id, "auth")).subject);
        // byValue finds a row by its body text, here "api body".
        Assert.Equal(queued.Id, (await msgQuery.api.getData.byValue("api body", "auth")).Id);
        // A second body containing spaces and a question mark is looked up the same way.
        var asked = await msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery { subject = "question", comment = "c", address = "a@client.example", addressName = "A", valueB = cybetix.tools.transformation.GetBytes("Are you there?") }, "auth");
        Assert.Equal(asked.Id, (await msgQuery.api.getData.byValue("Are you there?", "auth")).Id);
        Assert.Contains(await msgQuery.api.getData.all("auth"), m => m.Id == queued.Id);
        queued.sended = true;
        await msgQuery.api.putData.putModifyAsync(queued, "auth");
        // Setting sended and saving through the API is enough to drop the row from allNotSended.
        Assert.DoesNotContain(await msgQuery.api.getData.allNotSended("auth"), m => m.Id == queued.Id);

        // addNew is not awaited, so the test polls allNotSended up to 50 times with 100 ms pauses,
        // about five seconds, before the final assertion.
        msgQuery.func.addNew("body", "addNew subject", 3, "b@client.example", "B", "tests", "auth");
        for (int i = 0; i < 50 && !(await msgQuery.api.getData.allNotSended("auth")).Any(m => m.subject == "addNew subject"); i++)
            await Task.Delay(100);
        Assert.Contains(await msgQuery.api.getData.allNotSended("auth"), m => m.subject == "addNew subject");
    }

    [Fact]
    public async Task msgQueryFile_api_adds_finds_lists_and_modifies()
    {
        var queued = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "api files", comment = "c", address = "a@client.example", addressName = "A" }, null);
        var file = await msgQueryFile.api.putData.putNewAsync(new cybetix.mail.db.msgQueryFile { msgQueryId = queued.Id, name = "a.pdf", data = new byte[] { 9 } }, "auth");

        Assert.Equal("a.pdf", (await msgQueryFile.api.getData.byId(file.Id, "auth")).name);
        Assert.Contains(await msgQueryFile.api.getData.all("auth"), f => f.Id == file.Id);
        file.name = "b.pdf";
        await msgQueryFile.api.putData.putModifyAsync(file, "auth");
        Assert.Equal(new byte[] { 9 }, (await msgQueryFile.api.getData.byQueryId(queued.Id, "auth")).Single(f => f.name == "b.pdf").data);
    }

    [Fact]
    public async Task userProfile_api_adds_finds_lists_modifies_and_deletes()
    {
        var profile = await userProfile.api.putData.putNewAsync(new cybetix.mail.db.userProfile { Id = 77, email = "desk@company.example", password = "pw", mailEnding = "-- Desk" }, "auth");

        Assert.Equal("desk@company.example", (await userProfile.api.getData.byId(77, "auth")).email);
        Assert.Contains(await userProfile.api.getData.all("auth"), p => p.Id == 77);
        Assert.Contains(await userProfile.api.getData.take100("auth"), p => p.Id == 77);
        Assert.Equal("desk@company.example", (await userProfile.api.getData.byManOrderId(77, "auth")).Single().email);
        profile.mailEnding = "-- Help desk";
        await userProfile.api.putData.putModifyAsync(profile, "auth");
        Assert.Equal("-- Help desk", (await userProfile.load.byIdAsync(77)).mailEnding);
        await userProfile.api.delete.init(77, "auth");
        Assert.False(userProfile.exists.byId(77));
    }

    [Fact]
    public async Task _new_sends_the_queued_mail_with_its_attachment_and_marks_the_row_sent()
    {
        Environment.SetEnvironmentVariable("BACKEND_MAIL", server.smtp);
        // The Cyrillic body checks that non-ASCII text comes through queueing, sending and MIME
        // encoding unchanged.
        var queued = await msgQuery.api.putData.putNewAsync(new cybetix.mail.db.msgQuery { subject = "Invoice 12", comment = "queued", address = "client@client.example", addressName = "Client", valueB = cybetix.tools.transformation.GetBytes("Счёт во вложении") }, "auth");
        await msgQueryFile.api.putData.putNewAsync(new cybetix.mail.db.msgQueryFile { msgQueryId = queued.Id, name = "invoice.pdf", data = new byte[] { 1, 2, 3 } }, "auth");

        // _new returns true on success; the sender login and password are the single login the
        // stub was started with.
        Assert.True(await mainInit._new(queued, mailServer.user, "Sales", mailServer.password, "auth"));

        // Single() requires that exactly one mail is in the stub's folder.
        var mail = MimeMessage.Load(server.mails().Single());
        Assert.Equal("Invoice 12", mail.Subject);
        Assert.Equal("Счёт во вложении", mail.TextBody);
        var attachment = (MimePart)mail.Attachments.Single();
        Assert.Equal("invoice.pdf", attachment.FileName);
        var data = new MemoryStream();
        // DecodeTo removes the transfer encoding, so the attachment bytes can be compared with the
        // stored 1, 2, 3.
        attachment.Content.DecodeTo(data);
        Assert.Equal(new byte[] { 1, 2, 3 }, data.ToArray());
        var row = await msgQuery.api.getData.byId(queued.Id, "auth");
        Assert.True(row.sended);
        // A successful send marks the row as sent and stamps its send time.
        Assert.NotNull(row.timeStampSended);
    }

    [Fact]
    public async Task _new_writes_a_missing_sender_or_an_unknown_domain_into_the_comment()
    {
        var queued = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "s", comment = "queued", address = "a@client.example", addressName = "A", valueB = new byte[0] }, null);

        // With no sender address, _new returns false and writes the reason into the row's comment.
        Assert.False(await mainInit._new(queued, null, "Sales", "pw", "auth"));
        Assert.Equal("Error User mail Profile not set", (await msgQuery.api.getData.byId(queued.Id, "auth")).comment);
        // A sender domain with no configured server also returns false, with a different comment.
        Assert.False(await mainInit._new(queued, "sales@unknown.example", "Sales", "pw", "auth"));
        Assert.Equal("Error No server to send Set", (await msgQuery.api.getData.byId(queued.Id, "auth")).comment);
    }

    [Fact]
    public void initImapConnect_logs_in_over_TLS()
    {
        Environment.SetEnvironmentVariable("BACKEND_MAIL", server.imap);

        // The client is disposed once the check in the using block is done.
        using (var client = mainInit.initImapConnect(mailServer.user, mailServer.password))
            Assert.True(client.IsAuthenticated);
    }

    [Fact]
    public void footers_end_the_mails_with_the_robot_notice_and_the_program_link()
    {
        // Every footer, the auto report one included, carries the same robot notice.
        foreach (string footer in new[] { mailListStr.globalSign, itTicket.globalSign, clientUser.globalSignVPN, globalSign.autoReportsystem })
            Assert.Contains("Это письмо пришло к вам от нашего почтового робота.", footer);
        // The updater download link is checked in three footers; the auto report footer is left
        // out of this check.
        foreach (string footer in new[] { mailListStr.globalSign, itTicket.globalSign, clientUser.globalSignVPN })
            Assert.Contains(cybetix.programs.func.globalConst.currentUpdaterDownloadLink, footer);
    }
}
