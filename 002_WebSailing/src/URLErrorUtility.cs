using System;

namespace WebSailing
{
    /// <summary>
    /// error:// のURLにメッセージを載せるための変換
    /// </summary>
    public static class URLErrorUtility
    {
        /// <summary>
        /// Escapes reserved characters such as '/', '?' and '#', so the text survives as one URL
        /// part.
        /// </summary>
        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text);
        }

        public static string UrlDecode(string text)
        {
            return Uri.UnescapeDataString(text);
        }
    }
}
