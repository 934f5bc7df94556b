/*
 * Serves the built-in pages of the websailing and error schemes as HTML strings. Create strips the
 * scheme prefix from the URL, then either builds an error page from a code and a URL-encoded
 * message or picks a named page, returning null for names it does not know.
 */
using CefSharp;
using System;

namespace WebSailing
{
    /// <summary>
    /// websailing:// と error:// のページ
    /// </summary>
    public class WebSailingSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            string path = request.Url.Substring(schemeName.Length + "://".Length);
            if (schemeName == "error")
            {
                // error://CODE/MESSAGE
                int slash = path.IndexOf('/');
                string code = slash < 0 ? path : path.Substring(0, slash);
                string message = slash < 0 ? "" : URLErrorUtility.UrlDecode(path.Substring(slash + 1));
                // CRLF line breaks in the message become <br>; code and message otherwise go into
                // the HTML unchanged.
                return Page(code, "<h1>" + code + "</h1><p>" + message.Replace("\r\n", "<br>") + "</p>");
            }
            // Trailing slashes are trimmed so "home" and "home/" give the same page; matching is
            // case-sensitive.
            switch (path.TrimEnd('/'))
            {
                case "home":
                    return Page("新しいタブ", "<h1>" + WebSailingManeger.ProductName + "</h1><p>アドレスバーにURLまたは検索する語句を入力してください</p>");
                case "private":
                    return Page("プライベートタブ", "<h1>プライベートモード</h1><p>このウィンドウで閲覧したページは履歴に残りません</p>");
                case "version":
                    return Page("バージョン情報", "<h1>" + WebSailingManeger.ProductName + "</h1><p>バージョン " + WebSailingManeger.Version + "<br>Chromium " + Cef.ChromiumVersion + "<br>" + Environment.OSVersion + "</p>");
            }
            return null;
        }

        static IResourceHandler Page(string title, string body)
        {
            return ResourceHandler.FromString("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body>" + body + "</body></html>");
        }
    }
}
