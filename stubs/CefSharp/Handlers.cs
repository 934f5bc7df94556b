// Stand-in for CefSharp (the Chromium engine): it renders nothing. The interfaces and event
// arguments below keep CefSharp's names and signatures, trimmed to what WebSailing calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
        IFrame GetMainFrame();
    }

    public interface IBrowser
    {
        void StopLoad();
    }

    public interface IFrame
    {
        void LoadUrl(string url);
        void ExecuteJavaScriptAsync(string code);
        IRequest CreateRequest(bool initializePostData);
        void LoadRequest(IRequest request);
    }

    public interface IBrowserHost
    {
        IRequestContext RequestContext { get; }
        bool IsAudioMuted { get; }
        void SetAudioMuted(bool mute);
        void StartDownload(string url);
    }

    public interface IRequestContext
    {
        void LoadExtensionsFromDirectory(string rootDirectory, IExtensionHandler handler);
    }

    public interface IBrowserSettings
    {
        string AcceptLanguageList { get; set; }
    }

    /// <summary>Kept as given; the stand-in reads AcceptLanguageList for its requests.</summary>
    public class BrowserSettings : IBrowserSettings
    {
        public BrowserSettings(bool autoDispose = false) { }
        public string AcceptLanguageList { get; set; }
        public uint BackgroundColor { get; set; }
        public string CursiveFontFamily { get; set; }
        public CefState Databases { get; set; }
        public string DefaultEncoding { get; set; }
        public int DefaultFixedFontSize { get; set; }
        public int DefaultFontSize { get; set; }
        public string FantasyFontFamily { get; set; }
        public string FixedFontFamily { get; set; }
        public CefState ImageLoading { get; set; }
        public CefState ImageShrinkStandaloneToFit { get; set; }
        public CefState Javascript { get; set; }
        public CefState JavascriptAccessClipboard { get; set; }
        public CefState JavascriptCloseWindows { get; set; }
        public CefState JavascriptDomPaste { get; set; }
        public CefState LocalStorage { get; set; }
        public int MinimumFontSize { get; set; }
        public int MinimumLogicalFontSize { get; set; }
        public CefState RemoteFonts { get; set; }
        public string SansSerifFontFamily { get; set; }
        public string SerifFontFamily { get; set; }
        public string StandardFontFamily { get; set; }
        public CefState TabToLinks { get; set; }
        public CefState TextAreaResize { get; set; }
        public CefState WebGl { get; set; }
        public int WindowlessFrameRate { get; set; }
    }

    public interface IRequest
    {
        string Url { get; set; }
        string Method { get; set; }
        string ReferrerUrl { get; }
        TransitionType TransitionType { get; }
        ResourceType ResourceType { get; }
        NameValueCollection Headers { get; set; }
        IPostData PostData { get; }
        void InitializePostData();
    }

    public interface IPostData
    {
        IList<IPostDataElement> Elements { get; }
        IPostDataElement CreatePostDataElement();
        bool AddElement(IPostDataElement element);
    }

    public interface IPostDataElement
    {
        byte[] Bytes { get; set; }
    }

    internal class Request : IRequest, IPostData, IPostDataElement
    {
        public string Url { get; set; }
        public string Method { get; set; } = "GET";
        public string ReferrerUrl { get; set; }
        public TransitionType TransitionType { get; set; }
        public ResourceType ResourceType { get; set; }
        public NameValueCollection Headers { get; set; } = new NameValueCollection();
        public IPostData PostData { get; private set; }
        public IList<IPostDataElement> Elements { get; } = new List<IPostDataElement>();
        public byte[] Bytes { get; set; }
        /// <summary>
        /// The request serves as its own post data, so PostData and the request share one Elements
        /// list; in CefSharp they are separate objects.
        /// </summary>
        public void InitializePostData() { PostData = this; }
        public IPostDataElement CreatePostDataElement() { return new Request(); }
        public bool AddElement(IPostDataElement element) { Elements.Add(element); return true; }
    }

    public interface IResponse
    {
        int StatusCode { get; }
        string MimeType { get; }
    }

    public interface IWindowInfo
    {
        int Width { get; set; }
        int Height { get; set; }
    }

    public interface IPopupFeatures { }
    public interface IRequestCallback { }
    public interface IDownloadItemCallback { void Cancel(); }
    public interface IBeforeDownloadCallback { void Continue(string downloadPath, bool showDialog); }
    public interface IJsDialogCallback { void Continue(bool success, string userInput); }
    public struct Rect { public int X, Y, Width, Height; }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
    }

    public interface IResourceRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);
        IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response);
        void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength);
    }

    public interface IResponseFilter : IDisposable
    {
        bool InitFilter();
        FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public class DownloadItem
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public string MimeType { get; set; }
        public long TotalBytes { get; set; }
        public long ReceivedBytes { get; set; }
        public int PercentComplete { get; set; }
        public bool IsInProgress { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
    }

    public interface IContextMenuParams
    {
        string LinkUrl { get; }
        string SelectionText { get; }
        string PageUrl { get; }
    }

    public interface IMenuModel
    {
        int Count { get; }
        bool Clear();
        bool AddItem(CefMenuCommand commandId, string label);
        bool AddSeparator();
    }

    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IFindHandler
    {
        void OnFindResult(IWebBrowser chromiumWebBrowser, IBrowser browser, int identifier, int count, Rect selectionRect, int activeMatchOrdinal, bool finalUpdate);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
    }

    public interface ILoadHandler
    {
        void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs);
    }

    public interface IDisplayHandler
    {
        void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls);
        void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen);
    }

    public interface IRenderProcessMessageHandler
    {
        void OnContextCreated(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
    }

    public interface IFocusHandler
    {
        void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    public interface IExtensionHandler
    {
        void OnExtensionLoaded(IExtension extension);
    }

    public interface IExtension
    {
        string Identifier { get; }
        string Path { get; }
        IDictionary<string, IValue> Manifest { get; }
    }

    public interface IValue
    {
        IDictionary<string, IValue> GetDictionary();
        string GetString();
    }

    /// <summary>A manifest value read from manifest.json.</summary>
    internal class JsonValue : IValue, IExtension
    {
        readonly JToken token;
        public JsonValue(JToken token, string path = null) { this.token = token; Path = path; }
        /// <summary>
        /// The extension's folder name serves as its identifier here, whereas Chromium gives each
        /// extension a generated ID.
        /// </summary>
        public string Identifier { get { return System.IO.Path.GetFileName(Path); } }
        public string Path { get; }
        public IDictionary<string, IValue> Manifest { get { return GetDictionary(); } }
        public IDictionary<string, IValue> GetDictionary()
        {
            return ((JObject)token).Properties().ToDictionary(p => p.Name, p => (IValue)new JsonValue(p.Value));
        }
        public string GetString() { return (string)token; }
    }

    /// <summary>Hands each extension's browser_action popup to LoadExtensionPopup.</summary>
    public class ExtensionHandler : IExtensionHandler
    {
        public Action<string, IExtension> LoadExtensionPopup { get; set; }
        public Func<IExtension, bool, IBrowser> GetActiveBrowser { get; set; }

        public void OnExtensionLoaded(IExtension extension)
        {
            IValue action, popup;
            if (extension.Manifest.TryGetValue("browser_action", out action) && action.GetDictionary().TryGetValue("default_popup", out popup))
            {
                LoadExtensionPopup?.Invoke("file://" + System.IO.Path.Combine(extension.Path, popup.GetString()), extension);
            }
        }
    }

    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    /// <summary>Records the objects bound for scripts; the stand-in runs no script that could call them.</summary>
    public class JavascriptObjectRepository
    {
        readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            objects[name] = objectToBind;
        }
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public class PdfPrintSettings { }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(IBrowser browser, string address) { Browser = browser; Address = address; }
        public IBrowser Browser { get; }
        public string Address { get; }
    }

    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title) { Title = title; }
        public string Title { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool canGoBack, bool canGoForward, bool isLoading)
        {
            Browser = browser; CanGoBack = canGoBack; CanGoForward = canGoForward; IsLoading = isLoading;
        }
        public IBrowser Browser { get; }
        public bool CanGoBack { get; }
        public bool CanGoForward { get; }
        public bool IsLoading { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IBrowser browser, IFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Browser = browser; Frame = frame; ErrorCode = errorCode; ErrorText = errorText; FailedUrl = failedUrl;
        }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public CefErrorCode ErrorCode { get; }
        public string ErrorText { get; }
        public string FailedUrl { get; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public StatusMessageEventArgs(IBrowser browser, string value) { Browser = browser; Value = value; }
        public IBrowser Browser { get; }
        public string Value { get; }
    }

    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IBrowser browser, IFrame frame, TransitionType transitionType, string url)
        {
            Browser = browser; Frame = frame; TransitionType = transitionType; Url = url;
        }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public TransitionType TransitionType { get; }
        public string Url { get; }
    }
}
