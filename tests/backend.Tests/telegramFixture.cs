using Microsoft.AspNetCore.Builder;

namespace backend.Tests;

/// <summary>
/// Starts the Telegram Bot API stand-in (stubs/telegram) once, on TELEGRAM_API.
/// </summary>
public class telegramFixture
{
    static WebApplication app;

    public telegramFixture()
    {
        lock (typeof(telegramFixture))
            app ??= telegramStub.server.start(settings.telegramUrl);
    }
}
