using CefSharp;

namespace WebSailing
{
    public class CEFNewWindowEventHandler
    {
        public string targetURL;
        public bool ForeGrand;
        /// <summary>新しいタブのブラウザー(受け取った側が設定する)</summary>
        public IWebBrowser NewBrowser;
    }
}
