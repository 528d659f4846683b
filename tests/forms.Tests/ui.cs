using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace forms.Tests;

/// <summary>
/// One thread with a message loop for every window the tests open; run() does the work on it.
/// Without a DISPLAY the windows go to an Xvfb server started here. type(), key() and click()
/// send real keyboard and mouse input to a window (xdotool).
/// </summary>
public static class ui
{
    private static readonly Lazy<Form> host = new Lazy<Form>(start);

    private static Form start()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
        {
            int display = 90;
            while (File.Exists($"/tmp/.X{display}-lock"))
                display++;
            withThisProcess($"Xvfb :{display} -screen 0 1024x768x24 -nolisten tcp");
            for (int i = 0; i < 100 && !File.Exists($"/tmp/.X11-unix/X{display}"); i++)
                Thread.Sleep(100);
            Environment.SetEnvironmentVariable("DISPLAY", $":{display}");
        }
        // Mono's file dialog opens on the desktop folder and stops at a message box when it is missing.
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.GetTempPath());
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

    /// <summary>
    /// Starts a command (through sh) that is ended when this test process ends.
    /// </summary>
    public static void withThisProcess(string command)
    {
        int self = Process.GetCurrentProcess().Id;
        Process.Start(new ProcessStartInfo("sh", $"-c \"{command} & x=$!; while kill -0 {self} && kill -0 $x; do sleep 1; done; kill $x\"") { UseShellExecute = false });
    }

    public static T run<T>(Func<T> work) => (T)host.Value.Invoke(work);

    public static void run(Action work) => host.Value.Invoke(work);

    /// <summary>
    /// Waits (up to 20 s) until the test holds on the window thread; fails naming the caller's line.
    /// </summary>
    public static void waitFor(Func<bool> test, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
    {
        for (int i = 0; i < 200 && !run(test); i++)
            Thread.Sleep(100);
        Assert.True(run(test), "waited at line " + line);
    }

    public static Form openForm(Func<Form, bool> test)
    {
        Form found = null;
        waitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(test)) != null);
        return found;
    }

    public static T control<T>(Form form, string name) where T : Control => run(() => (T)form.Controls[name]);

    private static void xdotool(string args)
    {
        var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false });
        p.WaitForExit();
        Assert.Equal(0, p.ExitCode);
    }

    public static void type(Control box, string text)
    {
        long window = run(() => { box.FindForm().Activate(); box.Focus(); return box.FindForm().Handle.ToInt64(); });
        xdotool($"windowfocus --sync {window} type --delay 10 \"{text.Replace("\"", "\\\"")}\"");
        waitFor(() => box.Text.EndsWith(text));
    }

    public static void key(Control box, string key)
    {
        long window = run(() => { box.Focus(); return box.FindForm().Handle.ToInt64(); });
        xdotool($"windowfocus --sync {window} key {key}");
    }

    public static void click(Control button)
    {
        var (window, x, y) = run(() => (button.Handle.ToInt64(), button.Width / 2, button.Height / 2));
        xdotool($"mousemove --sync --window {window} {x} {y} click 1");
    }

    /// <summary>
    /// The text of the message box that is open, after pressing its OK button.
    /// </summary>
    public static string closeMessageBox()
    {
        Form box = openForm(f => f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm");
        // Mono's message box draws its text itself and keeps it in this field.
        string text = run(() => (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
        click(run(() => box.Controls.OfType<Button>().Single()));
        waitFor(() => !box.Visible);
        return text;
    }
}
