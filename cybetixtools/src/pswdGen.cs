/*
 * cybetix.tools.pswdGen: random strings from the chosen character groups.
 */
using System.Security.Cryptography;

namespace cybetix.tools
{
    /// <summary>
    /// Builds a random string of the requested length from the enabled character groups, using the
    /// cryptographic random generator.
    /// </summary>
    public class pswdGen
    {
        public string GeneratePassword(bool digits, bool lowerCase, bool upperCase, bool specialSymbols, int size)
        {
            string chars = (digits ? "0123456789" : "") + (lowerCase ? "abcdefghijklmnopqrstuvwxyz" : "")
                + (upperCase ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "") + (specialSymbols ? "!@#$%^&*()-_=+" : "");
            char[] ret = new char[size];
            byte[] random = new byte[4 * size];
            RandomNumberGenerator.Create().GetBytes(random);
            for (int i = 0; i < size; i++)
                ret[i] = chars[(int)(BitConverter.ToUInt32(random, 4 * i) % (uint)chars.Length)];
            return new string(ret);
        }
    }
}
