/*
 * Starts the RouterOS API stand-in (router.cs) on 127.0.0.1 until the process is stopped:
 * dotnet run --project stubs/routeros -- [port, default 8728] [seed file, default router.rsc]
 */
int port = args.Length > 0 ? int.Parse(args[0]) : 8728;
string seed = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "router.rsc");
using var router = new routeros.router(seed, port);
Console.WriteLine($"RouterOS API stand-in on 127.0.0.1:{router.port}");
Thread.Sleep(Timeout.Infinite);
