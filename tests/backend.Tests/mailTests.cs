using cybetix.mail.func;
using Xunit;

namespace backend.Tests;

public class mailTests : IClassFixture<mailServer>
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
        msgQuery.func.initNew(cybetix.tools.transformation.GetBytes("Body"), "queued", "initNew subject", 5, "to@client.example", "To", files, false, true);

        var row = new cybetix.mail.model().msgQueries.Single(m => m.subject == "initNew subject");
        Assert.Null(row.timeStampSended);
        Assert.Equal("a.txt", (await msgQueryFile.load.byQueryIdAsync(row.Id)).Single().name);
        row.comment = "changed";
        msgQuery.modify.init(row);
        Assert.Equal("changed", new cybetix.mail.model().msgQueries.Single(m => m.Id == row.Id).comment);

        var other = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "s", comment = "c", address = "a@client.example", addressName = "A", valueB = new byte[0] }, null);
        Assert.True(msgQuery.exists.byId(other.Id));
        msgQuery.del.init(other);
        Assert.False(msgQuery.exists.byId(other.Id));
    }

    [Fact]
    public async Task msgQueryFile_initNew_load_modify_del()
    {
        var queued = msgQuery.add.init(new cybetix.mail.db.msgQuery { subject = "files", comment = "c", address = "a@client.example", addressName = "A" }, null);
        msgQueryFile.func.initNew(new byte[] { 7 }, queued.Id, "report.pdf", out var file);

        Assert.Equal("report.pdf", msgQueryFile.load.byId(file.Id).name);
        Assert.Contains(msgQueryFile.load.all(), f => f.Id == file.Id);
        file.name = "renamed.pdf";
        msgQueryFile.modify.init(file);
        Assert.Equal("renamed.pdf", (await msgQueryFile.load.byQueryIdAsync(queued.Id)).Single().name);
        await msgQueryFile.del.initAsync(file);
        Assert.Null(msgQueryFile.load.byId(file.Id));
    }

    [Fact]
    public async Task userProfile_initNew_exists_load_modify_del()
    {
        userProfile.func.initNew("sales@company.example", "pw", 41, "-- Sales");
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
    public void initImapConnect_logs_in_over_TLS()
    {
        Environment.SetEnvironmentVariable("BACKEND_MAIL", server.imap);

        using (var client = mainInit.initImapConnect(mailServer.user, mailServer.password))
            Assert.True(client.IsAuthenticated);
    }

    [Fact]
    public void footers_end_the_mails_with_the_robot_notice_and_the_program_link()
    {
        foreach (string footer in new[] { mailListStr.globalSign, itTicket.globalSign, clientUser.globalSignVPN, globalSign.autoReportsystem })
            Assert.Contains("Это письмо пришло к вам от нашего почтового робота.", footer);
        foreach (string footer in new[] { mailListStr.globalSign, itTicket.globalSign, clientUser.globalSignVPN })
            Assert.Contains(cybetix.programs.func.globalConst.currentUpdaterDownloadLink, footer);
    }
}
