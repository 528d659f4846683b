/*
 * Tests the ticket, comment, admin, access-list, IT-record, backup, block-list and inventory
 * calls. Each test builds its own client, users and admin links in the shared database, then
 * checks both the API reads and the direct loads. Side effects are checked where they are stored.
 * Queued mails are read from the mail model's msgQueries, with their UTF-16 bodies decoded by
 * text. Telegram alarms are read from the telegram model and chat accounts from the prosody model.
 * A call that is not awaited is followed by until, which repeats a condition. Most calls take the
 * auth constant; where a helper takes none, cybetix.auth.currentUserWebApiAuthString is set to it
 * first.
 */
using itLib.func;
using Xunit;

namespace backend.Tests;

/// <summary>
/// Part 004 (itLib, itInvent, itInventWH, cybetix.clientUser): one test per job of its public calls,
/// through the REST stand-in where the call goes through the API.
/// </summary>
public class itLibTests : IClassFixture<apiFixture>
{
    const string auth = "auth";

    /// <summary>
    /// Stores a client user with empty passwords and a settings row that carries the user's
    /// notification choices. Mail defaults to on and telegram to off. telegramId goes into
    /// telegramName, the value the first test matches against a bot user's tgmUserId.
    /// </summary>
    static async Task<cybetix.client.db.clientUser> user(long clientId, string email, string fio, bool mail = true, bool telegram = false, long? telegramId = null)
    {
        var u = new cybetix.client.db.clientUser { clientId = clientId, email = email, fio = fio, password = "", password1 = "", telegramName = telegramId };
        await cybetix.client.func.clientUser.add.initAsync(u);
        // The settings row shares the user's Id, which is why the user is saved first to obtain
        // it.
        await cybetix.client.func.clientUserSetting.add.initAsync(new cybetix.client.db.clientUserSettings { Id = u.Id, notificatonEmail = mail, notificatonTelegramm = telegram, authStr = "" });
        return u;
    }

    /// <summary>
    /// Every link made here is first-line. forIT and for1c decide which kinds of ticket the admin
    /// is linked to, as the first test shows.
    /// </summary>
    static async Task<itLib.db.clientAdmin> admin(long clientId, long clientUserId, bool forIT, bool for1c) =>
        await clientAdmin.add.initAsync(new itLib.db.clientAdmin { clientId = clientId, clientUserId = clientUserId, firstLine = true, forIT = forIT, for1c = for1c });

    /// <summary>
    /// Builds a new mail model on each call and returns every queued message for one address.
    /// </summary>
    static List<cybetix.mail.db.msgQuery> mails(string address) => new cybetix.mail.model().msgQueries.Where(m => m.address == address).ToList();

    /// <summary>
    /// Message bodies are kept as UTF-16 bytes, and this turns them back into a string for the
    /// Contains checks.
    /// </summary>
    static string text(byte[] utf16) => System.Text.Encoding.Unicode.GetString(utf16);

    /// <summary>
    /// Checks done up to 100 times, 100 ms apart, about ten seconds in all. It returns quietly if
    /// done never holds, so the asserts that follow report the failure.
    /// </summary>
    static async Task until(Func<Task<bool>> done)
    {
        for (int i = 0; i < 100 && !await done(); i++)
            await Task.Delay(100);
    }

    [Fact]
    public async Task A_new_ticket_is_linked_to_the_clients_first_line_admins_who_get_mails_and_an_alarm()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Ticket client" });
        await user(client.Id, "requester@ticket.example", "Requester");
        var itAdmin = await user(client.Id, "it@ticket.example", "IT admin", telegram: true, telegramId: 5551);
        var oneCAdmin = await user(client.Id, "1c@ticket.example", "1C admin");
        var itLink = await admin(client.Id, itAdmin.Id, true, true);
        var oneCLink = await admin(client.Id, oneCAdmin.Id, false, true);
        // The bot carries the first name in botNames. Its bot user's tgmUserId, 5551, equals
        // itAdmin's telegramName, which is how the ticket's alarm reaches that bot user.
        var bot = new telegramLib.db.bot { name = telegramLib.globalConst.botNames[0], conId = "", conSecret = "", timeStamp = DateTime.Now };
        telegramLib.func.bot.add.init(bot);
        var botUser = await telegramLib.func.botUser.add.initAsync(new telegramLib.db.botUser { botId = bot.Id, tgmUserId = 5551, userName = "it", firstName = "", lastName = "", bio = "", description = "", title = "", type = "private", timeStamp = DateTime.Now });
        var file = new itLib.db.ticketFile { name = "scan.pdf", data = new byte[64], timeStamp = DateTime.Now };

        // The first ticket, with a file, is expected to link both admins. The second, with the
        // flags true, false, false and no files, links only the admin that has forIT.
        var t = await ticket.add.initNew("requester@ticket.example", "Printer is down", new List<itLib.db.ticketFile> { file }, true, true, true, auth);
        var t2 = await ticket.add.initNew("requester@ticket.example", "No files", true, false, false);

        Assert.Equal("Printer is down", (await ticket.load.byIdAsync(t.Id)).text);
        Assert.Equal("scan.pdf", Assert.Single(await ticketFile.load.byTicketIdAsync(t.Id)).name);
        Assert.Equal(new[] { itLink.Id, oneCLink.Id }, (await ticketToClientAdmin.load.allByTicketIdTechAsync(t.Id)).Select(l => l.clientAdminId).OrderBy(i => i));
        Assert.Equal(itLink.Id, Assert.Single(await ticketToClientAdmin.load.allByTicketIdTechAsync(t2.Id)).clientAdminId);
        // The IT admin's mail for the first ticket is picked by a subject ending in a space, the
        // ticket number and a full stop.
        var toIt = mails("it@ticket.example").Single(m => m.subject.EndsWith(" " + t.Id + "."));
        Assert.Contains("Printer is down", text(toIt.valueB));
        // The ticket's file is queued with the mail as a msgQueryFiles row tied to that message.
        Assert.Equal("scan.pdf", new cybetix.mail.model().msgQueryFiles.Single(f => f.msgQueryId == toIt.Id).name);
        // The 1C admin is linked only to the first ticket, so exactly one mail is queued for them.
        Assert.Single(mails("1c@ticket.example"));
        // Single means the second ticket, made with its last two flags false, queued no
        // confirmation to the requester.
        Assert.Equal("Вы оформили заявку. Её номер: " + t.Id + ".", Assert.Single(mails("requester@ticket.example")).subject);
        // The alarm text begins with the ticket number followed by "_-_", and the alarm is still
        // marked unsent when the test reads it.
        var alarm = new telegramLib.model().allarms.Single(a => a.userId == botUser.Id && a.messageText.StartsWith(t.Id + "_-_"));
        Assert.False(alarm.sended);
    }

    [Fact]
    public async Task Closing_a_ticket_queues_the_closing_mail_marks_it_finished_and_moves_it_between_the_lists()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Closing client" });
        var requester = await user(client.Id, "closer@ticket.example", "Closer");
        var t = await ticket.add.initAsync(new itLib.db.ticket { email = "closer@ticket.example", text = "Close me", timeStamp = DateTime.Now });
        Assert.Contains(await ticket.api.getData.allNotClosed(auth), x => x.Id == t.Id);
        // Before closing, the ticket appears in the open list and in the requester's grid view,
        // which is called with finished false.
        Assert.Contains(await ticket.dataGridView.func.allTicket(false, client.Id, "closer@ticket.example", requester.Id, auth), x => x.Id == t.Id);

        // closeTicketAsync is not awaited, so the test waits until the stored ticket shows
        // finished.
        ticket.func.closeTicketAsync(t, auth);
        await until(async () => (await ticket.load.byIdAsync(t.Id)).finished);

        var closed = await ticket.api.getData.byId(t.Id, auth);
        Assert.True(closed.finished);
        // Only the ticket and the key are passed, yet the closer recorded is the user whose email
        // the ticket carries.
        Assert.Equal(requester.Id, closed.finishedByUserId);
        Assert.Equal("Ваша заявка номер: " + t.Id + ". Закрыта.", Assert.Single(mails("closer@ticket.example")).subject);
        Assert.Contains(await ticket.api.getData.allClosed(auth), x => x.Id == t.Id);
        Assert.Contains(await ticket.api.getData.allByUserClosed("closer@ticket.example", auth), x => x.Id == t.Id);
        Assert.Contains(await ticket.api.getData.allClosedByDate(DateTime.Now, auth), x => x.Id == t.Id);
        // With finished true, the grid call for client 1, an empty email and user 0 still includes
        // this ticket.
        Assert.Contains(await ticket.dataGridView.func.allTicket(true, 1, "", 0, auth), x => x.Id == t.Id);
        Assert.DoesNotContain(await ticket.api.getData.allByUserNotClosed("closer@ticket.example", auth), x => x.Id == t.Id);
        // all, given the ticket's id, returns exactly that one ticket.
        Assert.Equal(t.Id, Assert.Single(await ticket.api.getData.all(t.Id, auth)).Id);
    }

    [Fact]
    public async Task A_comment_is_stored_and_mailed_to_the_first_line_admins_and_the_ticket_author_signed_by_its_writer()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Comment client" });
        await user(client.Id, "author@comment.example", "Ticket Author");
        var writer = await user(client.Id, "writer@comment.example", "Comment Writer");
        var itAdmin = await user(client.Id, "admin@comment.example", "Admin");
        await admin(client.Id, itAdmin.Id, true, true);
        var t = await ticket.add.initAsync(new itLib.db.ticket { email = "author@comment.example", text = "VPN is slow", forIT = true, for1c = true, timeStamp = DateTime.Now });

        // Stores the comment and queues one mail to the client's first-line admin and one to the
        // ticket's author.
        var c = await comment.add.initNewAsync(new itLib.db.comment { ticketId = t.Id, text = "Rebooted the router", email = "writer@comment.example", timeStamp = DateTime.Now }, auth);

        Assert.Equal("Rebooted the router", Assert.Single(await comment.api.getData.byTickedId(t.Id, auth)).text);
        Assert.Equal(c.Id, (await comment.load.byIdAsync(c.Id)).Id);
        var toAdmin = Assert.Single(mails("admin@comment.example"));
        Assert.Equal("Новый комментарий в назначенной вам заявке номер: " + t.Id + ".", toAdmin.subject);
        // The admin's mail carries the writer's user id, matched from the comment's email.
        Assert.Equal(writer.Id, toAdmin.userId);
        var toAuthor = Assert.Single(mails("author@comment.example"));
        Assert.Equal("Новый комментарий к заявке номер: " + t.Id + ".", toAuthor.subject);
        // Both mail bodies name the writer by fio after "Написал:".
        Assert.Contains("Написал: Comment Writer", text(toAuthor.valueB));
        Assert.Contains("Написал: Comment Writer", text(toAdmin.valueB));
    }

    [Fact]
    public async Task A_ticket_file_put_through_the_API_is_read_back_changed_and_deleted()
    {
        var t = await ticket.add.initAsync(new itLib.db.ticket { email = "", text = "With a file", timeStamp = DateTime.Now });

        // Stores the bytes under the ticket through the API and returns the new row, which is
        // changed below.
        var f = await ticketFile.func.initNew(new byte[] { 1, 2, 3 }, t.Id, "log.txt", auth);

        Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(await ticketFile.api.getData.all(t.Id, auth)).data);
        Assert.Equal("log.txt", (await ticketFile.api.getData.byId(f.Id, auth)).name);
        f.name = "log2.txt";
        // modify.init and del.init are not awaited, yet the loads that follow already see their
        // effect.
        ticketFile.modify.init(f);
        Assert.Equal("log2.txt", (await ticketFile.load.byIdAsync(f.Id)).name);
        ticketFile.del.init(f);
        Assert.Empty(await ticketFile.load.byTicketIdAsync(t.Id));

        // A file that still carries its ticket is stored without inserting the ticket again.
        ticketFile.add.init(new itLib.db.ticketFile { ticketId = t.Id, ticket = t, name = "a.txt", data = new byte[] { 4 }, timeStamp = DateTime.Now });
        // The overload with an out value stores the same way, so both files end up under the one
        // ticket.
        ticketFile.add.init(new itLib.db.ticketFile { ticketId = t.Id, ticket = t, name = "b.txt", data = new byte[] { 5 }, timeStamp = DateTime.Now }, out _);
        Assert.Equal(new[] { "a.txt", "b.txt" }, (await ticketFile.load.byTicketIdAsync(t.Id)).Select(x => x.name).OrderBy(x => x));
    }

    [Fact]
    public async Task An_admins_ticket_links_are_listed_by_ticket_and_by_open_or_closed_ticket()
    {
        // The admin links use bare ids with no client or user rows behind them, which is enough
        // for these lookups.
        var a = await admin(31, 32, true, false);
        var open = await ticket.add.initAsync(new itLib.db.ticket { email = "", text = "Open", timeStamp = DateTime.Now });
        var done = await ticket.add.initAsync(new itLib.db.ticket { email = "", text = "Done", finished = true, finishedTimeStamp = DateTime.Now, timeStamp = DateTime.Now });

        // One link goes through the API to an open ticket and one goes straight to the database
        // for a finished ticket, so each closed-state lookup finds exactly one.
        var openLink = await ticketToClientAdmin.api.putData.putNew(new itLib.db.ticketToClientAdmin { ticketId = open.Id, clientAdminId = a.Id }, auth);
        var doneLink = ticketToClientAdmin.add.init(new itLib.db.ticketToClientAdmin { ticketId = done.Id, clientAdminId = a.Id });

        Assert.Equal(openLink.Id, Assert.Single(await ticketToClientAdmin.api.getData.byTickedId(open.Id, auth)).Id);
        Assert.Equal(openLink.Id, Assert.Single(await ticketToClientAdmin.load.byClientAdminIdAndNotClosed(a.Id, auth)).Id);
        Assert.Equal(doneLink.Id, Assert.Single(await ticketToClientAdmin.load.byClientAdminIdAndClosed(a.Id, auth)).Id);
        Assert.Equal(doneLink.Id, Assert.Single(await ticketToClientAdmin.api.getData.byClientAdminAndClosed(a.Id, auth)).Id);
        var other = await admin(31, 33, true, false);
        doneLink.clientAdminId = other.Id;
        // modify.init returns true after the link is moved to another admin.
        Assert.True(ticketToClientAdmin.modify.init(doneLink));
        Assert.Equal(other.Id, (await ticketToClientAdmin.api.getData.byId(doneLink.Id, auth)).clientAdminId);
        ticketToClientAdmin.del.init(doneLink);
        // After the finished ticket's link is moved away and deleted, admin a keeps only the open
        // ticket's link.
        Assert.Single(ticketToClientAdmin.load.objectAllByClientAdminIdTech(a.Id));
    }

    [Fact]
    public async Task Client_admin_records_decide_the_rights_checks_and_the_client_picker()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Admin client" });
        var it2 = await user(client.Id, "it2@admin.example", "IT2");
        // The record has forIT but neither firstLine nor forIT2. So ITAdminCheck and
        // universalAdminCheckIT2 fail while universalAdminCheckIT1 passes.
        var first = await clientAdmin.api.putData.putNewAsync(new itLib.db.clientAdmin { clientId = client.Id, clientUserId = it2.Id, forIT = true }, auth);
        // Checks that take no key read it from cybetix.auth.
        cybetix.auth.currentUserWebApiAuthString = auth;

        Assert.False(await clientAdmin.func.ITAdminCheck(it2.Id, client.Id));
        Assert.True(await clientAdmin.func.universalAdminCheckIT1(it2));
        Assert.False(await clientAdmin.func.universalAdminCheckIT2(it2));
        first.firstLine = true;
        first.forIT2 = true;
        // Once firstLine and forIT2 are stored, every check passes for this client, and the client
        // shows in both all and the picker.
        await clientAdmin.api.putData.putModifyAsync(first, auth);
        Assert.True(await clientAdmin.func.ITAdminCheck(it2.Id, client.Id));
        Assert.True(await clientAdmin.func.ITAdmin2Check(it2.Id, client.Id));
        Assert.True(await clientAdmin.func.universalAdminCheckIT2(it2.Id, client.Id, auth));
        Assert.Equal(new[] { client.Id }, (await clientAdmin.func.all(it2.Id, auth)).Select(c => c.Id));
        Assert.Equal(new[] { "", "Admin client" }, (await clientAdmin.comboBoxs.all(it2.Id, auth)).Select(i => i.Value));
        Assert.Equal(first.Id, Assert.Single(await clientAdmin.api.getData.allByClientId(client.Id, auth)).Id);

        await clientAdmin.api.delete.init(first.Id, auth);
        Assert.Null(await clientAdmin.load.byIdAsync(first.Id));
        // Deleting the record through the API removes the rights again, so the IT1 check fails.
        Assert.False(await clientAdmin.func.universalAdminCheckIT1(it2.Id, client.Id, auth));
    }

    [Fact]
    public async Task Access_list_entries_are_kept_per_user_and_their_checks_follow_the_clients_admins()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "Access client" });
        var u = await user(client.Id, "access@admin.example", "Access");
        cybetix.auth.currentUserWebApiAuthString = auth;

        var e = await clientUserAccessList.api.putData.putNewAsync(new itLib.db.clientUserAccessList { clientUserId = u.Id, type = "RDP", login = "a.user", password = "p", comment = "" }, auth);
        e.login = "b.user";
        await clientUserAccessList.api.putData.putModifyAsync(e, auth);

        Assert.Equal("b.user", Assert.Single(await clientUserAccessList.api.getData.byClientUserId(u.Id, auth)).login);
        Assert.Equal("b.user", (await clientUserAccessList.api.getData.byId(e.Id, auth)).login);
        Assert.Contains((await clientUserAccessList.comboBoxs.all(auth)).Select(i => i.Value), v => v == "RDP");
        // Before any admin link exists the check fails. After a forIT link is added below, both
        // checks pass and the client is listed.
        Assert.False(await clientUserAccessList.func.universalAdminCheck(u));
        await admin(client.Id, u.Id, true, false);
        Assert.True(await clientUserAccessList.func.universalAdminCheck(u));
        Assert.True(await clientUserAccessList.func.ITAdminCheck(u.Id, client.Id));
        Assert.Equal(new[] { client.Id }, (await clientUserAccessList.func.all(u.Id, auth)).Select(c => c.Id));
        // After this delete, the direct load finds no entry for the user.
        await clientUserAccessList.del.initAsync(e);
        Assert.Empty(await clientUserAccessList.load.allByClientUserIdAsync(u.Id));
    }

    [Fact]
    public async Task A_new_client_user_gets_settings_a_chat_account_and_an_access_entry()
    {
        var client = await cybetix.client.func.client.add(new cybetix.client.db.client { name = "New user client" });

        // Joins surname, given name and patronymic into fio. From the same names it makes an
        // access entry and a chat account with the login "p.ivanov", the given name's first
        // letter, a dot and the surname in lower case.
        var u = await cybetix.clientUser.func.clientUser.init("new@user.example", "Secret1", client.Id, "Ivanov", "Petr", "Sergeevich", "+70000000000", true);

        Assert.NotEqual(0, u.Id);
        Assert.Equal("Ivanov Petr Sergeevich", (await cybetix.client.func.clientUser.load.byIdAsync(u.Id)).fio);
        // The settings row may appear after init returns, so the test waits for it before reading
        // notificatonEmail.
        await until(async () => await cybetix.client.func.clientUserSetting.load.byIdAsync(u.Id) != null);
        Assert.True((await cybetix.client.func.clientUserSetting.load.byIdAsync(u.Id)).notificatonEmail);
        var entry = Assert.Single(await clientUserAccessList.load.allByClientUserIdAsync(u.Id));
        Assert.Equal("p.ivanov", entry.login);
        var chat = new cybetix.prosody.model().messUsers.Single(m => m.login == "p.ivanov");
        Assert.Equal("Ivanov Petr Sergeevich", chat.name);
        // messUserTests counts every chat account in the shared database.
        await cybetix.prosody.func.messUser.api.delete.init(chat.Id, auth);
        // Calling init again with the same email and client returns the first user's Id rather
        // than making a new one.
        Assert.Equal(u.Id, (await cybetix.clientUser.func.clientUser.init("new@user.example", "x", client.Id, "", "", "", "", false)).Id);
    }

    [Fact]
    public async Task A_clients_IT_records_go_through_the_API_and_the_database_and_fill_the_type_pickers()
    {
        // Every record in this test uses this one client id, which keeps the by-client counts
        // apart from other tests.
        const long c = 9001;
        var server = await clientServer.api.putData.putNewAsync(new itLib.db.clientServer { clientId = c, type = "NAS", name = "nas1", ip = "127.0.0.1", comment = "" }, auth);
        await clientServer.add.initAsync(new itLib.db.clientServer { clientId = c, type = "DC", name = "dc1", ip = "127.0.0.1", comment = "" });
        server.name = "nas2";
        await clientServer.api.putData.putModifyAsync(server, auth);
        Assert.Equal("nas2", (await clientServer.api.getData.byId(server.Id, auth)).name);
        Assert.Equal(2, (await clientServer.api.getData.byClientId(c, auth)).Count);
        // The type picker starts with an empty item and lists each stored type once, in order; the
        // filter keeps only the types this test added.
        Assert.Equal(new[] { "", "DC", "NAS" }, (await clientServer.comboBoxs.allTypes(auth)).Select(i => i.Value).Where(v => v is "" or "DC" or "NAS"));
        await clientServer.api.delete.init(server.Id, auth);
        Assert.Single(await clientServer.load.byClientId(c));

        var service = await clientService.api.putData.putNewAsync(new itLib.db.clientService { clientId = c, type = "Mail", name = "m", url = "u", comment = "", username = "", password = "" }, auth);
        Assert.Equal(service.Id, Assert.Single(await clientService.api.getData.byClientId(c, auth)).Id);
        Assert.Contains((await clientService.comboBoxs.allTypes(auth)).Select(i => i.Value), v => v == "Mail");

        var tech = await clientOrgTech.api.putData.putNewAsync(new itLib.db.clientOrgTech { clientId = c, type = "Printer", name = "p", ip = "", comment = "" }, auth);
        Assert.Equal(tech.Id, Assert.Single(await clientOrgTech.api.getData.take100(auth), x => x.clientId == c).Id);
        Assert.Contains((await clientOrgTech.comboBoxs.allTypes(auth)).Select(i => i.Value), v => v == "Printer");

        var pay = await clientNeedToPay.api.putData.putNewAsync(new itLib.db.clientNeedToPay { clientId = c, type = "Rent", name = "r", start = DateTime.Today, value = 10 }, auth);
        Assert.Equal(10, (await clientNeedToPay.load.byIdAsync(pay.Id)).value);
        await clientNeedToPay.api.delete.init(pay.Id, auth);
        Assert.Empty(await clientNeedToPay.api.getData.byClientId(c, auth));

        var place = await clientWorkPlace.api.putData.putNewAsync(new itLib.db.clientWorkPlace { clientId = c, type = "Desk", comment = "", GUID = "g-1", IDToConnect = 44 }, auth);
        // The work place is found by IDToConnect, the value passed to byClientUserId.
        Assert.Equal(place.Id, Assert.Single(await clientWorkPlace.api.getData.byClientUserId(44, auth)).Id);
        Assert.Contains((await clientWorkPlace.comboBoxs.allTypes(auth)).Select(i => i.Value), v => v == "Desk");

        var self = await selfService.add.initAsync(new itLib.db.selfService { name = "kiosk", clientId = c });
        self.reboot = true;
        // The reboot flag, set on a row stored directly, is read back through the API after
        // putModifyAsync.
        await selfService.api.putData.putModifyAsync(self, auth);
        Assert.True(Assert.Single(await selfService.api.getData.byClientId(c, auth)).reboot);
        Assert.Contains(await selfService.api.getData.all(auth), x => x.Id == self.Id);
    }

    [Fact]
    public async Task Backup_servers_and_their_tasks_are_kept_and_found_by_server_and_GUID()
    {
        var srv = await backUpSrv.api.putData.putNewAsync(new itLib.db.backUpSrv { ip = "127.0.0.1", type = 1, username = "u", password = "p", name = "Backup NAS" }, auth);
        // The task names its server by backUpSrvId and its machine by GUID, which lets byGUID find
        // both the task and its server.
        var task = await backUpTask.api.putData.putNewAsync(new itLib.db.backUpTask { GUID = "pc-guid-1", source = @"C:\data", name = "Data", tempCopyFolder = "", backUpSrvId = srv.Id }, auth);
        task.status = "done";
        await backUpTask.api.putData.putModifyAsync(task, auth);
        srv.enabled = false;
        // backUpSrv.modify.init writes directly and is not awaited, yet the API read below already
        // sees enabled false.
        backUpSrv.modify.init(srv);

        Assert.Equal("done", Assert.Single(await backUpTask.api.getData.byServer(srv.Id, auth)).status);
        Assert.Equal(task.Id, Assert.Single(await backUpTask.api.getData.byGUID("pc-guid-1", auth)).Id);
        Assert.Equal(srv.Id, Assert.Single(await backUpSrv.api.getData.byGUID("pc-guid-1", auth)).Id);
        Assert.False((await backUpSrv.api.getData.byId(srv.Id, auth)).enabled);
        Assert.Contains((await backUpSrv.comboBoxs.all(auth)).Select(i => i.Value), v => v == "Backup NAS");
        // byValue is synchronous and finds the task by the same GUID.
        Assert.Equal("Data", backUpTask.load.byValue("pc-guid-1").name);
    }

    [Fact]
    public void Block_lists_add_a_stamped_row_once_per_host_then_modify_and_delete_it()
    {
        // Adding the same host twice leaves one row, as the count of 1 below shows; the domain
        // list behaves the same.
        blockAddressBook.func.initNew("127.0.0.9");
        blockAddressBook.func.initNew("127.0.0.9");
        blockDomain.func.initNew("blocked.example");
        blockDomain.func.initNew("blocked.example");

        Assert.Equal(1, blockAddressBook.load.all("127.0.0.9"));
        Assert.Equal(1, blockDomain.load.all("blocked.example"));

        var row = new itLib.model().blockDomains.Single(b => b.address == "blocked.example");
        // initNew stamps the row with the current time, so the stamp falls within the last minute.
        Assert.True(row.timeStamp > DateTime.Now.AddMinutes(-1));
        row.address = "other.example";
        Assert.True(blockDomain.modify.init(row));
        Assert.True(blockDomain.exists.byHost("other.example"));
        // del.init takes the row loaded by id; exists.byId then reports it gone.
        blockDomain.del.init(blockDomain.load.byId(row.Id));
        Assert.False(blockDomain.exists.byId(row.Id));
    }

    [Fact]
    public async Task Inventory_and_warehouse_records_go_through_the_API_and_fill_the_pickers()
    {
        var pc = await orgTechnic.api.putData.putNewAsync(new itInvent.db.orgTechnic { name = "PC-1", type = "PC", manufacturer = "Acme", comment = "", dtAdded = DateTime.Now }, auth);
        var part = await orgTechnicPart.api.putData.putNewAsync(new itInvent.db.orgTechnicPart { name = "SSD", type = "Disk", manufacturer = "Acme", comment = "", dtAdded = DateTime.Now, orgTechnicId = pc.Id }, auth);
        // The warehouse row points at the part through itemType and itemId, the pair that
        // allByParam filters on.
        var stock = await mainWH.api.putData.putNewAsync(new itInventWH.db.mainWH { itemType = "orgTechnicPart", itemId = part.Id, itemCount = 3, comment = "", dtAdded = DateTime.Now }, auth);

        Assert.Equal("PC-1", (await orgTechnic.api.getData.byId(pc.Id, auth)).name);
        Assert.Equal(pc.Id, (await orgTechnicPart.load.byIdAsync(part.Id)).orgTechnicId);
        Assert.Contains(await orgTechnicPart.api.getData.all(auth), x => x.Id == part.Id);
        // The type and manufacturer pickers are filled from the values stored on orgTechnic rows.
        Assert.Contains((await orgTechnic.comboBox.allTypes(auth)).Select(i => i.Value), v => v == "PC");
        Assert.Contains((await orgTechnic.comboBox.allManufacturer(auth)).Select(i => i.Value), v => v == "Acme");
        Assert.Equal(3, Assert.Single(await mainWH.api.getData.allByParam(part.Id, "orgTechnicPart", auth)).itemCount);
        Assert.Contains(await mainWH.api.getData.all(auth), x => x.Id == stock.Id);
    }
}
