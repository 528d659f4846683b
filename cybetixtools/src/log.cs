/*
 * cybetix.tools.log: writes one stamped line per event to the console.
 */
namespace cybetix.tools
{
    public class log
    {
        public static Task init(string system, string text)
        {
            return init(system, text, 0, "");
        }

        public static Task init(string system, string text, long userId, string authString)
        {
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {system.Trim()}: {text} ({userId})");
            return Task.CompletedTask;
        }
    }
}
