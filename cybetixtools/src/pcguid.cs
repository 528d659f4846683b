/*
 * cybetix.tools.pcguid: one id per machine, the same on every run, made of hex digits.
 */
using System.Security.Cryptography;
using System.Text;

namespace cybetix.tools.pcguid
{
    public class init
    {
        public static string SimpleUid
        {
            get
            {
                string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + machineId));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
    }
}
