/*
 * cybetix.tools.pswdGen: random strings from the chosen character groups.
 */
using System.Security.Cryptography;

namespace cybetix.tools
{
    public class pswdGen
    {
        public string GeneratePassword(bool digits, bool lowerCase, bool upperCase, bool specialSymbols, int size)
        {
            string chars = (digits ? "0123456789" : "") + (lowerCase ? "abcdefghijklmnopqrstuvwxyz" : "")
                + (upperCase ? "ABCDEFGHIJKLMNOPQRSTUVWXYZ" : "") + (specialSymbols ? "!@#$%^&*()-_=+" : "");
            char[] ret = new char[size];
            for (int i = 0; i < size; i++)
                ret[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
            return new string(ret);
        }
    }
}
