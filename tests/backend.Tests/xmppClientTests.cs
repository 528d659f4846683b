/*
 * Signs XmppClient in to the prosody server from prosodyFixture over a plain connection, direct
 * TLS and legacy iq auth. It also checks message delivery between two online accounts and reading
 * and writing the server roster. xUnit makes a new class instance per test, so the errors and
 * status queues hold only the current test's events. connect attaches both handlers before
 * connecting and fails unless sign-in succeeds within wait. The accounts alice, bob and dave must
 * exist on the server with the passwords used here.
 */
using System.Collections.Concurrent;
using cybetix.prosody.func;
using Xunit;

namespace backend.Tests;

public class xmppClientTests : IClassFixture<prosodyFixture>
{
    /// <summary>
    /// Every network await is bounded by WaitAsync(wait), so a hung connection fails its test after
    /// 15 s instead of stalling the run.
    /// </summary>
    static readonly TimeSpan wait = TimeSpan.FromSeconds(15);
    readonly prosodyFixture prosody;
    /// <summary>
    /// Filled by the OnError and OnStatusChanged handlers and read by the assertions.
    /// </summary>
    readonly ConcurrentQueue<string> errors = new(), status = new();

    public xmppClientTests(prosodyFixture prosody) => this.prosody = prosody;

    async Task<XmppClient> connect(string user, string password)
    {
        var client = new XmppClient();
        client.OnError += errors.Enqueue;
        client.OnStatusChanged += status.Enqueue;
        // useTls: false signs in over the plain port.
        Assert.True(await client.ConnectAsync("localhost", prosody.port, user, password, useTls: false).WaitAsync(wait));
        return client;
    }

    [Fact]
    public async Task ConnectAsync_signs_in_over_plain_and_Disconnect_ends_it()
    {
        var client = await connect("alice", "alice-pw");
        Assert.True(client.IsConnected);
        Assert.Contains("Connected successfully!", status);
        client.Disconnect();
        Assert.False(client.IsConnected);
    }

    [Fact]
    public async Task ConnectAsync_refuses_a_wrong_password()
    {
        var client = new XmppClient();
        client.OnError += errors.Enqueue;
        Assert.False(await client.ConnectAsync("localhost", prosody.port, "alice", "wrong", useTls: false).WaitAsync(wait));
        // A rejected password must surface as an OnError message starting with "Authentication
        // failed", and ConnectAsync must return false.
        Assert.Contains(errors, e => e.StartsWith("Authentication failed"));
    }

    [Fact]
    public async Task ConnectAsync_signs_in_over_direct_tls()
    {
        var client = new XmppClient();
        client.OnStatusChanged += status.Enqueue;
        client.OnError += errors.Enqueue;
        // Uses the TLS port with useTls left at its default. The collected errors become the
        // failure message.
        Assert.True(await client.ConnectAsync("localhost", prosody.tlsPort, "alice", "alice-pw").WaitAsync(wait), string.Join("; ", errors));
        Assert.Contains("TLS established.", status);
        client.Disconnect();
    }

    [Fact]
    public async Task ConnectLegacyAsync_signs_in_with_iq_auth()
    {
        var client = new XmppClient();
        client.OnError += errors.Enqueue;
        Assert.True(await client.ConnectLegacyAsync("localhost", prosody.port, "bob", "bob-pw").WaitAsync(wait), string.Join("; ", errors));
        Assert.True(client.IsConnected);
        client.Disconnect();
    }

    [Fact]
    public async Task SendMessageAsync_reaches_the_other_online_account()
    {
        var alice = await connect("alice", "alice-pw");
        var bob = await connect("bob", "bob-pw");
        var received = new ConcurrentQueue<string>();
        var both = new TaskCompletionSource();
        // The completion source is set when the second message arrives. TrySetResult keeps any
        // later message from throwing. Each message arrives as "sender: body".
        bob.OnMessageReceived += m => { received.Enqueue(m); if (received.Count == 2) both.TrySetResult(); };

        Assert.True(await alice.SendMessageAsync("bob@localhost", "hello bob").WaitAsync(wait));
        Assert.True(await alice.SendMessageAsync("bob@localhost", "hello again").WaitAsync(wait));
        await both.Task.WaitAsync(wait);
        Assert.Equal(new[] { "alice@localhost: hello bob", "alice@localhost: hello again" }, received);
        Assert.Empty(errors);
        alice.Disconnect();
        bob.Disconnect();
    }

    [Fact]
    public async Task EnsureContactAsync_puts_the_contact_on_the_server_roster()
    {
        var alice = await connect("alice", "alice-pw");
        var added = new List<string>();
        alice.OnContactAdded += added.Add;

        // A full JID with the resource /phone is passed. Both the added notice and the roster use
        // the bare carol@localhost.
        Assert.True(await alice.EnsureContactAsync("carol@localhost/phone", "Carol").WaitAsync(wait));
        Assert.Equal(new[] { "Contact carol@localhost added successfully" }, added);
        string roster = Path.Combine(prosody.dir, "localhost", "roster", "alice.dat");
        // Polls every 100 ms until prosody's roster file for alice, under the fixture's data
        // folder, names carol@localhost, and fails once wait has passed.
        for (var end = DateTime.Now + wait; !(File.Exists(roster) && File.ReadAllText(roster).Contains("carol@localhost")); await Task.Delay(100))
            Assert.True(DateTime.Now < end, "carol@localhost not on alice's roster");

        Assert.Contains("carol@localhost", await alice.RequestRoster().WaitAsync(wait));
        // A second call for a contact that is already there still succeeds but must not raise
        // OnContactAdded again, so added keeps one entry.
        Assert.True(await alice.EnsureContactAsync("carol@localhost").WaitAsync(wait));
        Assert.Single(added);
        Assert.Empty(errors);
        alice.Disconnect();
    }

    [Fact]
    public async Task RequestRoster_reads_a_roster_longer_than_the_receive_buffer()
    {
        var dave = await connect("dave", "dave-pw");
        // 400 contacts make the roster reply longer than the receive buffer. The count of 400
        // expects dave to start with no contacts.
        for (int i = 0; i < 400; i++)
            Assert.True(await dave.AddContactAsync($"contact{i}@localhost"));
        Assert.Equal(400, (await dave.RequestRoster().WaitAsync(wait)).Count);
        dave.Disconnect();
    }

    [Fact]
    public async Task RequestRoster_on_a_connected_client_raises_no_error()
    {
        var alice = await connect("alice", "alice-pw");
        await alice.RequestRoster().WaitAsync(wait);
        Assert.Empty(errors);
        alice.Disconnect();
    }
}
