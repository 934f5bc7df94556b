using CefSharp;
using System.IO;
using WSPlugin;

namespace WebSailing
{
    /// <summary>
    /// 読み込みの前にタブのイベントを呼ぶ。Dumpのときは再読み込みしたページをSavePathに保存する
    /// </summary>
    public class RequestHandler : IRequestHandler, IResourceRequestHandler, IResponseFilter
    {
        public BrowserTab Tab;
        public bool Dump;
        public string SavePath;
        MemoryStream dumped;

        public RequestHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            string url;
            if (Tab.OnNavigating(request.Url, request.ReferrerUrl, (NavigateType)request.TransitionType, request.Method, ContentType.MainFrame, out url))
            {
                return true;
            }
            if (url != request.Url)
            {
                frame.LoadUrl(url);
                return true;
            }
            return false;
        }

        public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return this;
        }

        public CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            string url = request.Url;
            if (Tab.OnBeforeContentLoad(ref url, request.ReferrerUrl, (NavigateType)request.TransitionType, request.Method, (ContentType)request.ResourceType))
            {
                return CefReturnValue.Cancel;
            }
            request.Url = url;
            return CefReturnValue.Continue;
        }

        public IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            if (!Dump) return null;
            dumped = new MemoryStream();
            return this;
        }

        public bool InitFilter()
        {
            return true;
        }

        /// <summary>受け取った内容をそのまま渡しながら控えておく</summary>
        public FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten)
        {
            long start = dataIn.Position;
            dataIn.CopyTo(dumped);
            dataIn.Position = start;
            dataIn.CopyTo(dataOut);
            dataInRead = dataOutWritten = dataIn.Position - start;
            return FilterStatus.Done;
        }

        public void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
            if (dumped != null)
            {
                File.WriteAllBytes(SavePath, dumped.ToArray());
                dumped = null;
                Dump = false;
            }
        }

        public void Dispose()
        {
        }
    }
}
