// Stand-in for CefSharp's WinForms control (the Chromium engine): it renders nothing and runs no
// JavaScript. It really navigates (registered schemes, http(s), file), keeps a history, saves
// downloads and shows the loaded page's text in a read-only text box.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IBrowser, IFrame, IBrowserHost, IRequestContext
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static int downloadIds;
        readonly TextBox view = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        readonly List<string> history = new List<string>();
        int historyIndex = -1;
        int navigation;
        string source = "", text = "";
        bool muted;
        double zoom;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            Controls.Add(view);
            view.KeyDown += (s, e) => e.Handled = OnKey(KeyType.RawKeyDown, e);
            view.KeyUp += (s, e) => e.Handled = OnKey(KeyType.KeyUp, e);
            view.GotFocus += (s, e) => FocusHandler?.OnGotFocus(this, this);
            view.ContextMenu = null;
            view.ContextMenuStrip = new ContextMenuStrip();
            view.ContextMenuStrip.Opening += MenuOpening;
        }

        protected override System.Drawing.Size DefaultSize { get { return new System.Drawing.Size(300, 150); } }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IFindHandler FindHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public ILoadHandler LoadHandler { get; set; }
        public IDisplayHandler DisplayHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        public IFocusHandler FocusHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IBrowserSettings BrowserSettings { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<TitleChangedEventArgs> TitleChanged;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler IsBrowserInitializedChanged;

        public string Address { get; private set; }
        public bool IsLoading { get; private set; }
        public bool IsBrowserInitialized { get; private set; }
        public bool CanGoBack { get { return historyIndex > 0; } }
        public bool CanGoForward { get { return historyIndex < history.Count - 1; } }
        /// <summary>Always false: the stand-in has no JavaScript engine.</summary>
        public bool CanExecuteJavascriptInMainFrame { get { return false; } }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitialized) return;
            IsBrowserInitialized = true;
            IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            LifeSpanHandler?.OnAfterCreated(this, this);
            if (!string.IsNullOrEmpty(Address)) Load(Address);
        }

        /// <summary>Mono sizes a docked multi-line text box made before its window only once it has one.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PerformLayout();
        }

        /// <summary>Before the control has a window the address is kept and loaded once it has one.</summary>
        public void Load(string url)
        {
            if (!IsBrowserInitialized) { Address = url; return; }
            Start(new Request { Url = url, TransitionType = TransitionType.Explicit }, true);
        }

        public void LoadUrl(string url) { Load(url); }
        public void LoadHtml(string html) { Load("data:text/html;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html))); }
        public void Reload() { Reload(false); }
        /// <summary>
        /// ignoreCache is ignored and the page is fetched again like any other load, while CefSharp
        /// bypasses its cache when it is true.
        /// </summary>
        public void Reload(bool ignoreCache) { Start(new Request { Url = Address, TransitionType = TransitionType.Reload }, false); }
        public void Back() { if (CanGoBack) Start(new Request { Url = history[--historyIndex] }, false); }
        public void Forward() { if (CanGoForward) Start(new Request { Url = history[++historyIndex] }, false); }

        public void Stop()
        {
            Interlocked.Increment(ref navigation);
            if (IsLoading) SetLoading(false);
        }

        void Start(Request request, bool addToHistory)
        {
            int number = Interlocked.Increment(ref navigation);
            request.ReferrerUrl = Address;
            request.ResourceType = ResourceType.MainFrame;
            Task.Run(() => Navigate(number, request, addToHistory));
        }

        bool Current(int number) { return number == navigation; }

        void SetLoading(bool loading)
        {
            IsLoading = loading;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, CanGoBack, CanGoForward, loading));
        }

        void Navigate(int number, Request request, bool addToHistory)
        {
            if (!request.Url.Contains(":/") && !request.Url.StartsWith("about:") && !request.Url.StartsWith("data:")) request.Url = "http://" + request.Url;
            // userGesture is always passed as true and isRedirect always as false, whereas
            // CefSharp passes what actually happened.
            if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, this, this, request, true, false)) return;
            if (!Current(number)) return;
            string previous = Address;
            SetLoading(true);
            Address = request.Url;
            AddressChanged?.Invoke(this, new AddressChangedEventArgs(this, Address));
            if (!Current(number)) return;
            LoadHandler?.OnFrameLoadStart(this, new FrameLoadStartEventArgs(this, this, request.TransitionType, request.Url));
            bool disableDefaultHandling = false;
            var resourceHandler = RequestHandler?.GetResourceRequestHandler(this, this, this, request, true, false, null, ref disableDefaultHandling);
            Response response;
            try
            {
                // The callback passed is null, so a handler answering ContinueAsync goes on at
                // once here, instead of the load waiting for that callback as in CefSharp.
                if (resourceHandler != null && resourceHandler.OnBeforeResourceLoad(this, this, this, request, null) == CefReturnValue.Cancel)
                {
                    throw new LoadException(CefErrorCode.Aborted, "net::ERR_ABORTED");
                }
                response = Fetch(request);
            }
            catch (LoadException ex)
            {
                if (!Current(number)) return;
                LoadError?.Invoke(this, new LoadErrorEventArgs(this, this, ex.Code, ex.Message, request.Url));
                SetLoading(false);
                return;
            }
            if (!Current(number)) return;
            if (response.Attachment != null)
            {
                Address = previous;
                AddressChanged?.Invoke(this, new AddressChangedEventArgs(this, Address));
                SetLoading(false);
                Download(request.Url, response);
                return;
            }
            var filter = resourceHandler?.GetResourceResponseFilter(this, this, this, request, response);
            // The filter runs once and its output goes to a stream that is then dropped, so the
            // page shows the unfiltered body; CefSharp shows what the filter writes.
            if (filter != null && filter.InitFilter())
            {
                using (filter)
                using (var input = new MemoryStream(response.Body))
                {
                    filter.Filter(input, out long read, new MemoryStream(), out long written);
                }
            }
            resourceHandler?.OnResourceLoadComplete(this, this, this, request, response, UrlRequestStatus.Success, response.Body.Length);
            if (addToHistory)
            {
                history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
                history.Add(request.Url);
                historyIndex++;
            }
            Show(request.Url, response);
            SetLoading(false);
        }

        void Show(string url, Response response)
        {
            // The body is always decoded as UTF-8 whatever charset the response names, unlike
            // Chromium, which honours the charset.
            source = Encoding.UTF8.GetString(response.Body);
            bool html = response.MimeType == "text/html";
            text = html ? ToText(source) : source;
            string shown = text;
            if (IsHandleCreated) BeginInvoke(new Action(() => view.Text = shown));
            var title = html ? Regex.Match(source, "<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase) : Match.Empty;
            TitleChanged?.Invoke(this, new TitleChangedEventArgs(title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : url));
            if (html)
            {
                var icons = Regex.Matches(source, "<link[^>]*rel=[\"']?(?:shortcut )?icon[\"']?[^>]*href=[\"']([^\"']+)", RegexOptions.IgnoreCase)
                    .Cast<Match>().Select(m => Uri.TryCreate(new Uri(url), m.Groups[1].Value, out Uri icon) ? icon.AbsoluteUri : m.Groups[1].Value).ToList();
                if (icons.Count > 0) DisplayHandler?.OnFaviconUrlChange(this, this, icons);
            }
            RenderProcessMessageHandler?.OnContextCreated(this, this, this);
        }

        static string ToText(string html)
        {
            var s = Regex.Replace(html, "<(script|style|title|head)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<br\\s*/?>|</p>|</div>|</h\\d>|</li>|</tr>", "\n", RegexOptions.IgnoreCase);
            s = WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]+>", ""));
            return Regex.Replace(s.Trim(), "\r?\n", "\r\n");
        }

        class Response : IResponse
        {
            public int StatusCode { get; set; } = 200;
            public string MimeType { get; set; }
            public byte[] Body { get; set; }
            public string Attachment { get; set; }
        }

        class LoadException : Exception
        {
            public readonly CefErrorCode Code;
            public LoadException(CefErrorCode code, string message) : base(message) { Code = code; }
        }

        Response Fetch(IRequest request)
        {
            string url = request.Url;
            int colon = url.IndexOf(':');
            string scheme = colon > 0 ? url.Substring(0, colon).ToLowerInvariant() : "";
            if (url == "about:blank") return new Response { MimeType = "text/html", Body = new byte[0] };
            if (scheme == "data")
            {
                int comma = url.IndexOf(',');
                string type = url.Substring(5, comma - 5);
                string data = Uri.UnescapeDataString(url.Substring(comma + 1));
                return new Response { MimeType = type.Split(';')[0], Body = type.EndsWith(";base64") ? Convert.FromBase64String(data) : Encoding.UTF8.GetBytes(data) };
            }
            if (Cef.Schemes.TryGetValue(scheme, out ISchemeHandlerFactory factory))
            {
                var handler = factory.Create(this, this, scheme, request);
                if (handler == null) throw new LoadException(CefErrorCode.FileNotFound, "net::ERR_FILE_NOT_FOUND");
                var body = new MemoryStream();
                handler.Stream.CopyTo(body);
                return new Response { MimeType = handler.MimeType, Body = body.ToArray() };
            }
            if (scheme == "file")
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (Path.DirectorySeparatorChar == '\\') path = path.TrimStart('/');
                if (!File.Exists(path)) throw new LoadException(CefErrorCode.FileNotFound, "net::ERR_FILE_NOT_FOUND");
                string ext = Path.GetExtension(path).ToLowerInvariant();
                return new Response { MimeType = ext == ".html" || ext == ".htm" ? "text/html" : "text/plain", Body = File.ReadAllBytes(path) };
            }
            if (scheme != "http" && scheme != "https") throw new LoadException(CefErrorCode.UnknownUrlScheme, "net::ERR_UNKNOWN_URL_SCHEME");
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(request.Method), url);
                string languages = BrowserSettings?.AcceptLanguageList;
                if (!string.IsNullOrEmpty(languages)) message.Headers.TryAddWithoutValidation("Accept-Language", languages);
                if (request.PostData != null)
                {
                    message.Content = new ByteArrayContent(request.PostData.Elements.SelectMany(el => el.Bytes).ToArray());
                    string type = request.Headers?["Content-Type"];
                    if (type != null) message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type);
                }
                var result = client.SendAsync(message).GetAwaiter().GetResult();
                var disposition = result.Content.Headers.ContentDisposition;
                return new Response
                {
                    StatusCode = (int)result.StatusCode,
                    MimeType = result.Content.Headers.ContentType?.MediaType ?? "text/html",
                    Body = result.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult(),
                    Attachment = disposition != null && disposition.DispositionType == "attachment"
                        ? (disposition.FileName ?? Path.GetFileName(new Uri(url).LocalPath)).Trim('"') : null,
                };
            }
            catch (TaskCanceledException)
            {
                throw new LoadException(CefErrorCode.TimedOut, "net::ERR_TIMED_OUT");
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is WebException || ex is IOException)
            {
                throw new LoadException(ErrorOf(ex), ex.Message);
            }
        }

        static CefErrorCode ErrorOf(Exception ex)
        {
            for (; ex != null; ex = ex.InnerException)
            {
                var socket = ex as SocketException;
                if (socket != null && socket.SocketErrorCode == SocketError.ConnectionRefused) return CefErrorCode.ConnectionRefused;
                if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain || socket.SocketErrorCode == SocketError.NoData)) return CefErrorCode.NameNotResolved;
                var web = ex as WebException;
                if (web != null && web.Status == WebExceptionStatus.NameResolutionFailure) return CefErrorCode.NameNotResolved;
                if (web != null && web.Status == WebExceptionStatus.ConnectFailure && web.InnerException == null) return CefErrorCode.ConnectionRefused;
                if (web != null && web.Status == WebExceptionStatus.Timeout) return CefErrorCode.TimedOut;
                if (web != null && web.Status == WebExceptionStatus.TrustFailure) return CefErrorCode.CertAuthorityInvalid;
            }
            return CefErrorCode.Failed;
        }

        class DownloadCallback : IBeforeDownloadCallback, IDownloadItemCallback
        {
            public string Path;
            public bool Cancelled;
            /// <summary>
            /// showDialog is ignored and no save dialog appears, unlike CefSharp, which shows one
            /// when it is true.
            /// </summary>
            public void Continue(string downloadPath, bool showDialog) { Path = downloadPath; }
            public void Cancel() { Cancelled = true; }
        }

        void Download(string url, Response response)
        {
            var item = new DownloadItem
            {
                Id = Interlocked.Increment(ref downloadIds),
                Url = url,
                SuggestedFileName = response.Attachment,
                MimeType = response.MimeType,
                TotalBytes = response.Body.Length,
            };
            var callback = new DownloadCallback();
            var handler = DownloadHandler;
            if (handler == null) return;
            handler.OnBeforeDownload(this, this, item, callback);
            if (callback.Path == null) return;
            item.FullPath = callback.Path;
            item.IsInProgress = true;
            // The handler sees one in-progress update and one completed update, with no partial
            // byte counts between them, where CefSharp reports progress as data arrives.
            handler.OnDownloadUpdated(this, this, item, callback);
            if (callback.Cancelled) return;
            File.WriteAllBytes(item.FullPath, response.Body);
            item.ReceivedBytes = item.TotalBytes;
            item.PercentComplete = 100;
            item.IsInProgress = false;
            item.IsComplete = true;
            handler.OnDownloadUpdated(this, this, item, callback);
        }

        void IBrowserHost.StartDownload(string url)
        {
            Task.Run(() =>
            {
                try
                {
                    var response = Fetch(new Request { Url = url });
                    response.Attachment = response.Attachment ?? Path.GetFileName(new Uri(url).LocalPath);
                    Download(url, response);
                }
                catch (LoadException) { }
            });
        }

        bool OnKey(KeyType type, KeyEventArgs e)
        {
            var flags = (e.Shift ? CefEventFlags.ShiftDown : 0) | (e.Control ? CefEventFlags.ControlDown : 0) | (e.Alt ? CefEventFlags.AltDown : 0);
            // Only key down and key up reach the handler, with native key code 0 and never as a
            // system key; CefSharp also sends Char events.
            return KeyboardHandler != null && KeyboardHandler.OnKeyEvent(this, this, type, (int)e.KeyCode, 0, flags, false);
        }

        class MenuParameters : IContextMenuParams, IMenuModel
        {
            public string LinkUrl { get; set; }
            public string SelectionText { get; set; }
            public string PageUrl { get; set; }
            public readonly List<KeyValuePair<CefMenuCommand, string>> Items = new List<KeyValuePair<CefMenuCommand, string>>();
            public int Count { get { return Items.Count; } }
            public bool Clear() { Items.Clear(); return true; }
            public bool AddItem(CefMenuCommand commandId, string label) { Items.Add(new KeyValuePair<CefMenuCommand, string>(commandId, label)); return true; }
            public bool AddSeparator() { return AddItem(CefMenuCommand.NotFound, null); }
        }

        /// <summary>Right click: the menu handler fills the menu; a selected address counts as the link.</summary>
        void MenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var menu = view.ContextMenuStrip;
            menu.Items.Clear();
            string selection = view.SelectedText.Trim();
            var parameters = new MenuParameters
            {
                SelectionText = selection,
                PageUrl = Address,
                LinkUrl = Uri.IsWellFormedUriString(selection, UriKind.Absolute) ? selection : "",
            };
            MenuHandler?.OnBeforeContextMenu(this, this, this, parameters, parameters);
            foreach (var item in parameters.Items)
            {
                var command = item.Key;
                if (command == CefMenuCommand.NotFound) menu.Items.Add(new ToolStripSeparator());
                else menu.Items.Add(item.Value, null, (s, a) => MenuHandler.OnContextMenuCommand(this, this, this, parameters, command, CefEventFlags.None));
            }
            e.Cancel = menu.Items.Count == 0;
        }

        public void Find(string searchText, bool forward, bool matchCase, bool findNext)
        {
            int count = string.IsNullOrEmpty(searchText) ? 0 : Regex.Matches(text, Regex.Escape(searchText), matchCase ? RegexOptions.None : RegexOptions.IgnoreCase).Count;
            // Only counts matches in the page text: forward and findNext are ignored and nothing
            // is highlighted; the identifier is 0 and the active match is 1 when any is found.
            FindHandler?.OnFindResult(this, this, 0, count, new Rect(), count > 0 ? 1 : 0, true);
        }

        public void StopFinding(bool clearSelection) { }
        public Task<string> GetSourceAsync() { return Task.FromResult(source); }
        public Task<string> GetTextAsync() { return Task.FromResult(text); }
        public Task<double> GetZoomLevelAsync() { return Task.FromResult(zoom); }
        /// <summary>
        /// The level is only stored and returned by GetZoomLevelAsync; the shown text does not
        /// change size, as the page would in CefSharp.
        /// </summary>
        public void SetZoomLevel(double zoomLevel) { zoom = zoomLevel; }
        public IFrame GetMainFrame() { return this; }
        public IBrowser GetBrowser() { return this; }
        public IBrowserHost GetBrowserHost() { return this; }
        IRequestContext IBrowserHost.RequestContext { get { return this; } }
        bool IBrowserHost.IsAudioMuted { get { return muted; } }
        void IBrowserHost.SetAudioMuted(bool mute) { muted = mute; }
        void IBrowser.StopLoad() { Stop(); }
        void IFrame.LoadUrl(string url) { Load(url); }
        IRequest IFrame.CreateRequest(bool initializePostData)
        {
            var request = new Request();
            if (initializePostData) request.InitializePostData();
            return request;
        }
        void IFrame.LoadRequest(IRequest request) { Start((Request)request, true); }

        void IRequestContext.LoadExtensionsFromDirectory(string rootDirectory, IExtensionHandler handler)
        {
            foreach (string dir in Directory.GetDirectories(rootDirectory))
            {
                string manifest = Path.Combine(dir, "manifest.json");
                if (File.Exists(manifest))
                {
                    handler.OnExtensionLoaded(new JsonValue(Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(manifest)), dir));
                }
            }
        }

        // The stand-in has no JavaScript engine: these run no script.
        public void ExecuteScriptAsync(string script) { }
        public void ExecuteScriptAsyncWhenPageLoaded(string script) { }
        void IFrame.ExecuteJavaScriptAsync(string code) { }
        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(new JavascriptResponse { Success = false, Message = "The stand-in for CefSharp runs no JavaScript." });
        }

        // Editing, printing, spell-check and devtools have nothing to act on here.
        public void Copy() { view.Copy(); }
        public void SelectAll() { view.SelectAll(); }
        public void Cut() { }
        public void Paste() { }
        public void Delete() { }
        public void Undo() { }
        public void Redo() { }
        public void Print() { }
        public Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings) { return Task.FromResult(false); }
        public void AddWordToDictionary(string word) { }
        public void CloseDevTools() { }
    }
}
