/*
 * Checks that the environment set by settings.init is what the libraries use. A record added
 * through the pass-system library must land in an SQLite file under BACKEND_DB. The API-address
 * helpers of pLib and itLib must return BACKEND_API only while a server there answers its health
 * path.
 */
using System.Net;
using Xunit;

namespace backend.Tests;

public class settingsTests
{
    [Fact]
    public async Task BACKEND_DB_keeps_and_finds_a_record_through_SQLite()
    {
        var site = await passSystemLib.func.object_.add.initAsync(new passSystemLib.db.@object { name = "Site A", clientId = 7 });

        var found = await passSystemLib.func.object_.load.byIdAsync(site.Id);

        Assert.Equal("Site A", found.name);
        Assert.True(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("BACKEND_DB"), "passSystemLib.model.db")));
    }

    [Fact]
    public async Task apiSrvCurrent_answers_BACKEND_API_while_its_health_link_answers()
    {
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add(settings.apiUrl + "/");
            listener.Start();
            // Answers 200 for any path ending in healthz and 404 for every other path, until the
            // listener stops.
            var answering = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("healthz") ? 200 : 404;
                    context.Response.Close();
                }
            });

            Assert.Equal(settings.apiUrl, await pLib.globalConst.apiSrvCurrent());
            Assert.Equal(settings.apiUrl, await pLib.globalConst.apiSrvCurrent(true));
            Assert.Equal(settings.apiUrl, itLib.globalConst.apiSrvCurrent());
        }

        // Once the using block has disposed the listener, both helpers are expected to give an
        // empty string.
        Assert.Equal("", await pLib.globalConst.apiSrvCurrent());
        Assert.Equal("", itLib.globalConst.apiSrvCurrent());
    }
}
