using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace forms.Tests;

/// <summary>
/// One thread with a message loop for every window the tests open; run() does the work on it.
/// Without a DISPLAY the windows go to an Xvfb server started here.
/// </summary>
public static class ui
{
    private static readonly Lazy<Form> host = new Lazy<Form>(start);

    private static Form start()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            startXvfb();
        Form form = null;
        var ready = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            form = new Form { ShowInTaskbar = false };
            _ = form.Handle;
            ready.Set();
            Application.Run();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        ready.Wait();
        return form;
    }

    private static void startXvfb()
    {
        int display = 90;
        while (File.Exists($"/tmp/.X{display}-lock"))
            display++;
        // The server ends with this test process.
        int self = Process.GetCurrentProcess().Id;
        Process.Start(new ProcessStartInfo("sh", $"-c \"Xvfb :{display} -screen 0 1024x768x24 -nolisten tcp & x=$!; while kill -0 {self}; do sleep 1; done; kill $x\"") { UseShellExecute = false });
        for (int i = 0; i < 100 && !File.Exists($"/tmp/.X11-unix/X{display}"); i++)
            Thread.Sleep(100);
        Environment.SetEnvironmentVariable("DISPLAY", $":{display}");
    }

    public static T run<T>(Func<T> work) => (T)host.Value.Invoke(work);

    public static void run(Action work) => host.Value.Invoke(work);
}
