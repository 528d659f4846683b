/*
 * cybetix.tools.transformation: string helpers shared by the parts.
 */
using System.Text;

namespace cybetix.tools
{
    public class transformation
    {
        /// <summary>
        /// The string's UTF-16 code units as raw bytes in memory order ("Hi" gives 4 bytes).
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Makes a Base64 string safe for a URL path segment: '+' to '-', '/' to '_', '=' to '.'.
        /// Letters and digits stay as they are.
        /// </summary>
        public static string modifySTR(string str)
        {
            return str?.Replace('+', '-').Replace('/', '_').Replace('=', '.');
        }

        /// <summary>
        /// Undoes modifySTR.
        /// </summary>
        public static string modifySTRReverse(string str)
        {
            return str?.Replace('-', '+').Replace('_', '/').Replace('.', '=');
        }

        private static readonly string[] cyrillic = { "а", "б", "в", "г", "д", "е", "ё", "ж", "з", "и", "й", "к", "л", "м", "н", "о", "п", "р", "с", "т", "у", "ф", "х", "ц", "ч", "ш", "щ", "ъ", "ы", "ь", "э", "ю", "я" };
        private static readonly string[] latin = { "a", "b", "v", "g", "d", "e", "e", "zh", "z", "i", "y", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "kh", "ts", "ch", "sh", "shch", "", "y", "", "e", "yu", "ya" };

        /// <summary>
        /// Cyrillic to Latin letters ("Иванов" gives "Ivanov"); other characters stay.
        /// </summary>
        public static string Translit(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                int i = Array.IndexOf(cyrillic, char.ToLower(c).ToString());
                if (i < 0)
                    sb.Append(c);
                else if (char.IsUpper(c) && latin[i].Length > 0)
                    sb.Append(char.ToUpper(latin[i][0]) + latin[i].Substring(1));
                else
                    sb.Append(latin[i]);
            }
            return sb.ToString();
        }
    }
}
