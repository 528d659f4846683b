using Microsoft.AspNetCore.Builder;

namespace backend.Tests;

/// <summary>
/// Runs the REST back-end stand-in (stubs/api) in this process on settings.apiUrl for the tests
/// of one class: IClassFixture&lt;apiFixture&gt;.
/// </summary>
public class apiFixture : IDisposable
{
    private readonly WebApplication app;

    public apiFixture()
    {
        app = stubApi.backendApi.build(settings.apiUrl);
        app.StartAsync().GetAwaiter().GetResult();
    }

    public void Dispose()
    {
        app.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)app).Dispose();
    }
}
