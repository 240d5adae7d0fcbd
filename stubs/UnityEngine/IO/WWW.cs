// Stand-in for the Unity engine: WWW (its URL escaping).
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>Form-style escaping of the UTF-8 bytes: letters, digits and -_.* stay, a space becomes +, other bytes become %xx.</summary>
        public static string EscapeURL(string s) => s == null ? null : Escape(Encoding.UTF8.GetBytes(s));

        internal static string Escape(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                char c = (char)b;
                if (char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
