using CefSharp;
using CefSharp.WinForms;
using Google.Apis.Safebrowsing.v4;
using Google.Apis.Safebrowsing.v4.Data;
using Google.Apis.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using WSPlugin;
using WSPlugin.Menu;

namespace WebSailing
{
    /// <summary>
    /// Implements ILifeSpanHandler because init assigns browser.LifeSpanHandler = this, so Chromium
    /// calls OnBeforePopup, DoClose and OnBeforeClose here; IWSBrowser is the face plugins see,
    /// reached partly through explicit members below.
    /// </summary>
    public class BrowserTab : UserControl, ILifeSpanHandler, IWSBrowser
    {
        /// <summary>
        /// The second parameter type is used as event data: it carries targetURL, ForeGrand and a
        /// NewBrowser that subscribers may fill in.
        /// </summary>
        public delegate void CEFNewWindowHandler(object sender, CEFNewWindowEventHandler e);
        public bool Private;
        public Form1 Host;
        public ChromiumWebBrowser browser;
        public bool Downloading = false;
        public DownloadHandler downer;
        public DownloadManager downloadManager;
        public RequestHandler RH;
        /// <summary>
        /// Set in init from Navigator/Tabs/ChangeTitle; when true, every page title is replaced by
        /// def_brows_title.
        /// </summary>
        bool def_hook_brows_title = false;
        public IList<string> Favicons = new List<string>();
        public string FaviconsOKURL = "";
        public event EventHandler FaviconChanged;
        /// <summary>
        /// Keeps the passed list itself rather than a copy, then raises FaviconChanged with empty
        /// args so subscribers read Favicons.
        /// </summary>
        public void OnFaviconChange(IList<string> favicons)
        {
            Favicons = favicons;
            FaviconChanged?.Invoke(this, EventArgs.Empty);
        }
        public event System.ComponentModel.CancelEventHandler Closing;
        /// <summary>
        /// Returns the final Cancel flag after all Closing subscribers ran, so true means "stay
        /// open". Only when nobody cancels is the download handler detached, so later download
        /// callbacks no longer reach this tab.
        /// </summary>
        public bool OnClosing()
        {
            System.ComponentModel.CancelEventArgs e = new CancelEventArgs();
            e.Cancel = false;
            Closing?.Invoke(this, e);
            if (!e.Cancel)
            {
                browser.DownloadHandler = null;
                downer = null;
            }
            return e.Cancel;
        }

        /// <summary>
        /// Serializes subscribe and unsubscribe for the two explicit keyboard events below; the
        /// other events here take no lock.
        /// </summary>
        object objectLock = new object();
        event WSKeyEventHandler PostDownEvent;
        /// <summary>
        /// Plugins subscribe through IWSBrowser.KeyDown, but the handlers live in the private
        /// PostDownEvent, which OfKeyDown raises.
        /// </summary>
        event WSKeyEventHandler IWSBrowser.KeyDown
        {
            add
            {
                lock (objectLock)
                {
                    PostDownEvent += value;
                }
            }
            remove
            {
                lock (objectLock)
                {
                    PostDownEvent -= value;
                }
            }
        }
        /// <summary>
        /// Starts with Handled = false and runs every subscriber on the same args, so any of them
        /// can set Handled; the value left after the last one is handed back. With no subscribers
        /// the result is false.
        /// </summary>
        public void OfKeyDown(Keys key, KeyEventFlags flags, out bool Handled)
        {
            WSKeyEventArgs e = new WSKeyEventArgs();
            e.Key = key;
            e.Handled = false;
            e.Flags = flags;
            PostDownEvent?.Invoke(this, e);
            Handled = e.Handled;
        }
        event WSKeyEventHandler PostUpEvent;
        event WSKeyEventHandler IWSBrowser.KeyUp
        {
            add
            {
                lock (objectLock)
                {
                    PostUpEvent += value;
                }
            }
            remove
            {
                lock (objectLock)
                {
                    PostUpEvent -= value;
                }
            }
        }
        /// <summary>
        /// Same pattern as OfKeyDown for key release: handlers come from IWSBrowser.KeyUp and the
        /// last Handled value is returned.
        /// </summary>
        public void OfKeyUp(Keys key, KeyEventFlags flags, out bool Handled)
        {
            WSKeyEventArgs e = new WSKeyEventArgs();
            e.Key = key;
            e.Handled = false;
            e.Flags = flags;
            PostUpEvent?.Invoke(this, e);
            Handled = e.Handled;
        }
        /// <summary>
        /// Copied into BrowserSettings.Javascript in init; nothing in this class changes it
        /// afterwards.
        /// </summary>
        CefState canJavaScript = CefState.Enabled;
        /// <summary>
        /// Saving only happens when the dialog returns OK; Save then switches the request handler
        /// into dump mode and reloads the page.
        /// </summary>
        public void SavePage()
        {
            var td = new SaveFileDialog();
            td.Filter = "WebSailingページ保存ファイル|*.wspage|すべてのファイル|*.*";
            if (td.ShowDialog() == DialogResult.OK)
            {
                Save(td.FileName);
            }
        }
        public BrowserTab(Form1 _Host, bool IsPrivate, string url = null)
        {
            this.Private = IsPrivate;
            InitializeComponent();
            Host = _Host;
            init(url ?? (IsPrivate ? "websailing://private" : WebSailingConfigManeger.ReadSafeString("Navigator/Tabs/Home/PageUrl", "websailing://home")));

        }
        /// <summary>
        /// The setter starts a load rather than storing the value, so the getter keeps returning
        /// the old address until Chromium reports the change.
        /// </summary>
        public string Address { get { return browser.Address; } set { browser.Load(value); } }
        /// <summary>
        /// Unlike the other constructor there is no fallback, so the given URL goes straight to the
        /// ChromiumWebBrowser.
        /// </summary>
        public BrowserTab(string URL, Form1 _Host, bool IsPrivate)
        {
            this.Private = IsPrivate;
            InitializeComponent();
            Host = _Host;
            init(URL);
        }
        /// <summary>
        /// Stays empty unless title hooking is on and Navigator/Tabs/Title is configured; with
        /// hooking on and no title set, tabs show an empty title.
        /// </summary>
        private string def_brows_title = "";
        /// <summary>
        /// Tracks full-screen state; FullScreen changes it only when the move between containers
        /// succeeds.
        /// </summary>
        bool m_full = false;
        public FullScreenHost FullScreenHost;
        /// <summary>
        /// Becomes true after the first loading-state change, so extensions are loaded at most once
        /// per tab.
        /// </summary>
        public bool IsLator;
        public bool IsLator2;
        public string nowurl = "";
        /// <summary>
        /// Order matters here: every handler and BrowserSettings are assigned before the browser is
        /// added to panel1, since CefSharp creates the underlying browser once the control gets a
        /// window handle and reads these properties then.
        /// </summary>
        public void init(string URL)
        {
            downloadManager = new DownloadManager(this);
            browser = new ChromiumWebBrowser(URL);
            downer = new DownloadHandler(this);
            MyCustomMenuHandler mmh = new MyCustomMenuHandler(Host);
            mmh.Host = this;
            browser.MenuHandler = mmh;
            browser.DownloadHandler = downer;
            // These two subscriptions are what carry download progress from DownloadHandler back
            // into this tab.
            downer.OnBeforeDownloadFired += OnBeforeDownloadFired;
            downer.OnDownloadUpdatedFired += OnDownloadUpdatedFired;
            def_hook_brows_title = WebSailingConfigManeger.ReadSafeBool("Navigator/Tabs/ChangeTitle", false);
            if (def_hook_brows_title)
            {
                def_brows_title = WebSailingConfigManeger.ReadSafeString("Navigator/Tabs/Title", def_brows_title);
            }
            browser.TitleChanged += Browser_TitleChanged;
            browser.Dock = DockStyle.Fill;
            browser.LoadError += Browser_LoadError;
            browser.LoadingStateChanged += Browser_LoadingStateChanged;
            browser.StatusMessage += Browser_StatusMessage;
            browser.AddressChanged += Browser_AddressChanged;
            browser.FindHandler = new FindHandler();
            browser.LifeSpanHandler = this;
            // Defaults to true, so a missing setting still installs the keyboard handler, which is
            // given this tab and so can reach OfKeyDown and OfKeyUp.
            if (WebSailingConfigManeger.ReadSafeBool("Page/HandleKeyboad", true))
            {
                browser.KeyboardHandler = new KeyBoadHandler(this);
            }
            // LegacyBindingEnabled makes the registered objects visible to page scripts without an
            // explicit bind call; both are registered as async, so their methods return promises
            // in JavaScript.
            if (WebSailingConfigManeger.ReadSafeBool("Page/Security/AllowJSExtension", true))
            {
                browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                browser.JavascriptObjectRepository.Register("websailing", new WebSailingJSClass(browser, this), true, BindingOptions.DefaultBinder);
                browser.JavascriptObjectRepository.Register("rpManager", new RPManager(this), true, BindingOptions.DefaultBinder);
            }
            // The dialog handler gets the host form, not this control.
            JSDialogHandler jsd = new JSDialogHandler();
            jsd.InvokeForm = Host;
            browser.JsDialogHandler = jsd;
            browser.LoadHandler = new LoadHandler(this);
            browser.DisplayHandler = new DisplayHandler(this);
            browser.RenderProcessMessageHandler = new RenderProcessMessageHandler(this);
            browser.IsBrowserInitializedChanged += Browser_IsBrowserInitializedChanged;
            browser.FocusHandler = new ForcusHandler(this);
            RH = new RequestHandler(this);
            browser.RequestHandler = RH;
            BrowserSettings bs = new BrowserSettings(false);
            // The app language comes first, then the configured list; for example LangageCode "ja"
            // with the default gives "ja, en".
            bs.AcceptLanguageList = WebSailingManeger.LangageCode + ", " + WebSailingConfigManeger.ReadSafeString("world/AcceptLanguageList", "en");
            // Each channel is read separately with defaults A=1, R=G=B=255, so by default the
            // packed color is 0x01FFFFFF: white with an alpha of 1 out of 255.
            bs.BackgroundColor = CefSharp.Cef.ColorSetARGB(WebSailingConfigManeger.ReadSafeUint("Page/Color/BackgroundColor/Color/A", 1), WebSailingConfigManeger.ReadSafeUint("Page/Color/BackgroundColor/Color/R", 255), WebSailingConfigManeger.ReadSafeUint("Page/Color/BackgroundColor/Color/G", 255), WebSailingConfigManeger.ReadSafeUint("Page/Color/BackgroundColor/Color/B", 255));
            bs.CursiveFontFamily = "Sans serif";
            // GetCefStateConfig turns a config entry, with the given default, into a CefState for
            // settings that are enabled or disabled.
            bs.Databases = WebSailingConfigManeger.GetCefStateConfig("Page/DataBase", true);
            bs.DefaultEncoding = WebSailingConfigManeger.ReadSafeString("Page/Default/Encording", "utf-8");
            bs.DefaultFixedFontSize = WebSailingConfigManeger.ReadSafeInt("Page/Default/FixedFontSize", 16);
            bs.DefaultFontSize = WebSailingConfigManeger.ReadSafeInt("Page/Default/FontSize", 16);
            bs.FantasyFontFamily = WebSailingConfigManeger.ReadSafeString("Page/Font/FantasyFontFamily", "");
            bs.FixedFontFamily = WebSailingConfigManeger.ReadSafeString("Page/Default/FixedFontFamily", "");
            bs.ImageLoading = WebSailingConfigManeger.GetCefStateConfig("Page/Security/UseImageWithNetwork", true);
            bs.ImageShrinkStandaloneToFit = WebSailingConfigManeger.GetCefStateConfig("Page/Image/ImageShrinkStandaloneToFit", true);
            bs.Javascript = canJavaScript;
            bs.JavascriptAccessClipboard = WebSailingConfigManeger.GetCefStateConfig("Page/Security/JavaScript/AccessClipboard", true);
            bs.JavascriptCloseWindows = WebSailingConfigManeger.GetCefStateConfig("Page/Security/JavaScript/CloseWindows", true);
            bs.JavascriptDomPaste = WebSailingConfigManeger.GetCefStateConfig("Page/Security/JavaScript/DomPaste", true);
            bs.LocalStorage = WebSailingConfigManeger.GetCefStateConfig("Page/Security/LocalStorage", true);
            bs.MinimumFontSize = WebSailingConfigManeger.ReadSafeInt("Page/Font/MinimumFontSize", 1);
            bs.MinimumLogicalFontSize = WebSailingConfigManeger.ReadSafeInt("Page/Font/MinimumLogicalFontSize", 1);
            bs.RemoteFonts = WebSailingConfigManeger.GetCefStateConfig("Page/Font/RemoteFonts", true);
            bs.SansSerifFontFamily = WebSailingConfigManeger.ReadSafeString("Page/Font/SansSerifFontFamily", "");
            bs.SerifFontFamily = WebSailingConfigManeger.ReadSafeString("Page/Font/SerifFontFamily", "");
            bs.StandardFontFamily = WebSailingConfigManeger.ReadSafeString("Page/Default/StandardFontFamily", "Sans serif");
            bs.TabToLinks = WebSailingConfigManeger.GetCefStateConfig("KeyBoad/TabToLinks", true);
            bs.TextAreaResize = WebSailingConfigManeger.GetCefStateConfig("Page/TextAreaResize", true);
            bs.WebGl = WebSailingConfigManeger.GetCefStateConfig("Page/Graphic/WebGL", true);
            bs.WindowlessFrameRate = WebSailingConfigManeger.ReadSafeInt("Page/Graphic/WindowlessFrameRate", 30);
            browser.BrowserSettings = bs;
            // Adding the control to panel1 is the step that makes it visible and lets the browser
            // be created with the settings above.
            panel1.Controls.Add(browser);
            // Created last; FullScreen moves the browser into this window and back.
            FullScreenHost = new FullScreenHost(this);
        }
        /// <summary>
        /// Runs on each change of the initialized flag and adds two custom words to the spell-check
        /// dictionary.
        /// </summary>
        private void Browser_IsBrowserInitializedChanged(object sender, EventArgs e)
        {
            browser.AddWordToDictionary("DORSAFEN");
            browser.AddWordToDictionary("WebSailing");
        }
        private void Browser_StatusMessage(object sender, StatusMessageEventArgs e)
        {
        }

        /// <summary>
        /// All work runs through Host.Invoke, which waits for the UI thread. Entering moves the
        /// browser into FullScreenHost, since adding a control to a new parent takes it from its
        /// old one. Leaving takes FullScreenHost's first control, adds it to this control's own
        /// Controls and brings it to the front so it covers panel1. Any exception is swallowed and
        /// m_full keeps its old value.
        /// </summary>
        public void FullScreen(bool fullscreen)
        {
            this.Host.Invoke(new MethodInvoker(delegate ()
            {
                if (fullscreen)
                {
                    try
                    {
                        var wb = browser;
                        Host.Controls.Remove(browser);
                        wb.Dock = DockStyle.Fill;
                        FullScreenHost.Controls.Add(wb);
                        FullScreenHost.Show();
                        wb.Focus();
                        m_full = true;
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        var ww = (ChromiumWebBrowser)FullScreenHost.Controls[0];
                        FullScreenHost.Controls.Remove(ww);
                        Controls.Add(ww);
                        ww.Dock = DockStyle.Fill;
                        ww.BringToFront();
                        FullScreenHost.Visible = false;
                        m_full = false;
                    }
                    catch { }
                }
            }));
        }
        /// <summary>
        /// Setting the property calls FullScreen; the getter only reports m_full, which changes
        /// after the UI-thread work completes.
        /// </summary>
        public bool IsFullScreen { get { return m_full; } set { FullScreen(value); } }
        /// <summary>
        /// Each read starts a new asynchronous fetch of the main frame's source.
        /// </summary>
        public Task<string> SourceCode { get { return browser.GetSourceAsync(); } }
        /// <summary>
        /// Subscribers added through the interface are stored in _AddressChanged, which
        /// Browser_AddressChanged raises before its Safe Browsing check.
        /// </summary>
        event EventHandler IWSBrowser.AddressChanged
        {
            add
            {
                _AddressChanged += value;
            }
            remove
            {
                _AddressChanged -= value;
            }
        }

        event EventHandler IWSBrowser.TitleChanged
        {
            add
            {
                _TitleChanged += value;
            }
            remove
            {
                _TitleChanged -= value;
            }
        }

        private event EventHandler _AddressChanged;
        private event EventHandler _TitleChanged;
        /// <summary>
        /// Subscribers are told first, then the new address is checked with Safe Browsing v4 for
        /// the listed threat and platform types. Execute() is synchronous, so this handler waits
        /// for the reply. Any failure, such as a network or API error, is swallowed and the page
        /// keeps loading.
        /// </summary>
        private void Browser_AddressChanged(object sender, AddressChangedEventArgs e)
        {
            _AddressChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                string addesChangeUrl = e.Address;
                // A new service is created for each address change and disposed in the inner
                // finally, which also runs on the early return when nothing matches.
                SafebrowsingService Safebrowsing_SERVICE = new SafebrowsingService(new BaseClientService.Initializer() { ApplicationName = @"dotnet-client", ApiKey = "YOUR_API_KEY" });
                var findtask = Safebrowsing_SERVICE.ThreatMatches.Find(new FindThreatMatchesRequest()
                {

                    Client = new ClientInfo()
                    {
                        ClientId = "Dotnet-client",
                        ClientVersion = "1.5.2",
                    },

                    ThreatInfo = new ThreatInfo()
                    {
                        ThreatTypes = new List<string>() { @"THREAT_TYPE_UNSPECIFIED", @"MALWARE", @"SOCIAL_ENGINEERING", @"UNWANTED_SOFTWARE", @"POTENTIALLY_HARMFUL_APPLICATION" },
                        PlatformTypes = new List<string>() { @"PLATFORM_TYPE_UNSPECIFIED", @"WINDOWS", @"LINUX", @"ANDROID", @"OSX", @"IOS", @"ANY_PLATFORM" },
                        ThreatEntryTypes = new List<string>() { @"URL" },
                        ThreatEntries = new List<ThreatEntry>()
                        {
                            new ThreatEntry(){ Url= addesChangeUrl}
                        },


                    }
                });
                try
                {
                    var result = findtask.Execute();
                    // A null Matches list means no threat was listed for this URL, so the page is
                    // left alone.
                    if (result.Matches == null) { return; }
                    e.Browser.StopLoad();
                    string platsome = "";
                    string errors = "";
                    // Each match adds at most one threat phrase and one platform phrase, and the
                    // Contains checks stop repeats. For example two MALWARE matches on WINDOWS and
                    // LINUX give one threat phrase and two platform phrases, each ending in a
                    // comma. Types with no case here, such as IOS, add nothing.
                    foreach (var m in result.Matches)
                    {
                        switch (m.ThreatType)
                        {
                            case "MALWARE":
                                if (errors.Contains("アクセス先のサイトで不正なソフトウェアを検出しました,") == false)
                                {
                                    errors = errors + "アクセス先のサイトで不正なソフトウェアを検出しました,";
                                }

                                break;
                            case "SOCIAL_ENGINEERING":
                                if (errors.Contains("偽のサイトにアクセスしようとしています,") == false)
                                {
                                    errors = errors + "偽のサイトにアクセスしようとしています,";
                                }
                                break;
                            case "UNWANTED_SOFTWARE":
                                if (errors.Contains("この先のサイトには有害なプログラムがあります,") == false)
                                {
                                    errors = errors + "この先のサイトには有害なプログラムがあります,";
                                }
                                break;
                            case "POTENTIALLY_HARMFUL_APPLICATION":
                                if (errors.Contains("このページは承認されていないソースからのスクリプトを読み込もうとしています,") == false)
                                {
                                    errors = errors + "このページは承認されていないソースからのスクリプトを読み込もうとしています,";
                                }
                                break;
                            case "THREAT_TYPE_UNSPECIFIED":
                                if (errors.Contains("このページはそのほかの脅威を含んでいます,") == false)
                                {
                                    errors = errors + "このページはそのほかの脅威を含んでいます,";
                                }
                                break;
                        }



                        switch (m.PlatformType)
                        {
                            case "ANY_PLATFORM":
                                if (platsome.Contains("すべてのプラットフォーム") == false)
                                {
                                    platsome = platsome + "すべてのプラットフォーム,";
                                }
                                break;
                            case "WINDOWS":
                                if (platsome.Contains("Windowsコンピュータ,") == false)
                                {
                                    platsome = platsome + "Windowsコンピュータ,";
                                }
                                break;
                            case "LINUX":
                                if (platsome.Contains("Linuxコンピュータ") == false)
                                {
                                    platsome = platsome + "Linuxコンピュータ,";
                                }
                                break;
                            case "ANDROID":
                                if (platsome.Contains("スマートフォン、タブレットなど") == false)
                                {
                                    platsome = platsome + "スマートフォン、タブレットなど,";
                                }
                                break;
                            case "OSX":
                                if (platsome.Contains("Macコンピュータ") == false)
                                {
                                    platsome = platsome + "Macコンピュータ,";
                                }
                                break;
                            case "PLATFORM_TYPE_UNSPECIFIED":
                                if (platsome.Contains("そのほかの標的") == false)
                                {
                                    platsome = platsome + "そのほかの標的,";
                                }
                                break;
                        }
                    }
                    ((ChromiumWebBrowser)sender).Load(@"error://SafeBrowsing_Warninng/" + URLErrorUtility.UrlEncode("安全ではないページです" + "\r\n" + errors + "\r\n" + "対象となるプラットフォーム" + platsome + "\r\n" + "対象のURL:" + e.Address + "\r\n" + "<a onclick=\"javascript: history.go(-1); \">安全なページに戻る</a>"));
                }
                catch { }
                finally { Safebrowsing_SERVICE.Dispose(); }
            }
            catch { }
        }

        /// <summary>
        /// Raised by OnDownloaded with the saved file's path.
        /// </summary>
        public event FileDownloadedEventHandler FileDownloaded;
        public void OnDownloaded(string FilePath)
        {
            FileDownloadedEventArgs ee = new FileDownloadedEventArgs();
            ee.FilePath = FilePath;
            FileDownloaded?.Invoke(this, ee);
        }

        /// <summary>
        /// A rough test: the input counts as an address if it contains a dot or a colon and no
        /// space. "example.com" and "localhost:8080" pass; "cats" and "what is a.b" fail and so
        /// become searches in Go.
        /// </summary>
        public static bool IsUrlOfNet(string input)
        {
            bool dx = input.Contains(@".");
            if (input.Contains(@":")) { dx = true; }
            if (input.Contains(" ")) { dx = false; }
            return dx;
        }
        /// <summary>
        /// Differs from IsUrlOfNet only in ignoring colons, so "localhost:8080" is false here.
        /// </summary>
        public static bool IsUrl(string input)
        {
            bool dx = input.Contains(@".");
            if (input.Contains(" ")) { dx = false; }
            return dx;
        }

        public void Go(string url)
        {
            if (url.Contains(@"\") && url.StartsWith("file:///") == false)
            {
                url = "file:///" + url;
            }
            if (IsUrlOfNet(url))
            {
                Navigate(url);
                return;
            }
            else
            {
                Seartch(url);
            }
        }

        public void Navigate(string url)
        {
            browser.Load(url);
        }

        public void Navigate(Uri url)
        {
            browser.Load(url.ToString());
        }


        /// <summary>
        /// Fills %SQ% in the configured engine template with the form-encoded query, so "a b"
        /// becomes "a+b". A template without %SQ% is loaded unchanged.
        /// </summary>
        public void Seartch(string query)
        {
            browser.Load(WebSailingConfigManeger.ReadSafeString("Navigator/Seartch/EngineUrl", "https://google.com/search?q=%SQ%").Replace("%SQ%", HttpUtility.UrlEncode(query)));
        }



        public string Title { get; set; }

        /// <summary>
        /// Registers with no binding options, unlike the two objects in init, which use the default
        /// binder.
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind, bool isAsync)
        {
            browser.JavascriptObjectRepository.Register(name, objectToBind, isAsync, null);
        }

        private event ContentLoadEventHandler _BeforeContentLoad;
        private event ContentLoadEventHandler _Navigating;
        /// <summary>
        /// Public events stored in private fields; OnBeforeContentLoad and OnNavigating raise them.
        /// </summary>
        public event ContentLoadEventHandler BeforeContentLoad
        {
            add
            {
                _BeforeContentLoad += value;
            }
            remove
            {
                _BeforeContentLoad -= value;
            }
        }

        public event ContentLoadEventHandler Navigating
        {
            add
            {
                _Navigating += value;
            }
            remove
            {
                _Navigating -= value;
            }
        }

        /// <summary>
        /// Each subscriber sees the same args and may change Url or set Cancel; the final Url goes
        /// back through the ref parameter and Cancel is returned. With no subscribers the URL is
        /// returned unchanged.
        /// </summary>
        public bool OnBeforeContentLoad(ref string _url, string _referrerurl, NavigateType _transitionType, string _method, ContentType _contentType)
        {
            ContentLoadEventArgs e = new ContentLoadEventArgs(_url, _referrerurl, _transitionType, _method, _contentType);
            _BeforeContentLoad?.Invoke(this, e);
            _url = e.Url;
            return e.Cancel;
        }

        /// <summary>
        /// Same as OnBeforeContentLoad, except the possibly rewritten URL comes back through an out
        /// parameter.
        /// </summary>
        public bool OnNavigating(string _url, string _referrerurl, NavigateType _transitionType, string _method, ContentType _contentType, out string _newurl)
        {
            ContentLoadEventArgs e = new ContentLoadEventArgs(_url, _referrerurl, _transitionType, _method, _contentType);
            _Navigating?.Invoke(this, e);
            _newurl = e.Url;
            return e.Cancel;
        }

        private void BrowserTab_Load(object sender, EventArgs e)
        {

        }

        private void ProgressBar1_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// When the main frame reports it can run scripts, the browser-level call is tried, with
        /// the main frame as fallback if it throws; otherwise the main frame is used directly.
        /// Nothing waits for or returns the script's result.
        /// </summary>
        public void ExecuteScriptAsync(string code)
        {
            if (browser.CanExecuteJavascriptInMainFrame)
            {
                try
                {
                    browser.ExecuteScriptAsync(code);
                }
                catch
                {
                    browser.GetMainFrame().ExecuteJavaScriptAsync(code);
                }


            }
            else
            {
                browser.GetMainFrame().ExecuteJavaScriptAsync(code);
            }
        }
        public Dictionary<int, downloadview> downloadviews = new Dictionary<int, downloadview>();
        private void OnBeforeDownloadFired(object sender, DownloadItem e)
        {
            UpdateDownloadAction("OnBeforeDownload", e);

        }
        public long Total_bytes = 0;
        private void OnDownloadUpdatedFired(object sender, DownloadItem e)
        {
            UpdateDownloadAction("OnDownloadUpdated", e);
        }

        /// <summary>
        /// Every read runs a script in the page and blocks until it answers.
        /// </summary>
        public int PageWidth { get { return ClientWidth(browser); } }
        public int PageHeight { get { return ClientHeight(browser); } }
        public String LoadingUrl = "";

        private List<WSMenuItem> menuitems = new List<WSMenuItem>();

        private void UpdateDownloadAction(string downloadAction, DownloadItem downloadItem)
        {

        }
        /// <summary>
        /// The script runs on a thread pool task while the caller spins in an empty loop until the
        /// task clears busy. The result is turned into a string and parsed, so "1280" gives 1280,
        /// and a null or non-numeric result leaves 0.
        /// </summary>
        public int ClientWidth(ChromiumWebBrowser browserControl)
        {
            int willReturn = 0;
            bool busy = true;
            Task.Run(async () =>
            {
                var response = await browserControl.EvaluateScriptAsync("document.body.clientWidth; ");

                int.TryParse(Convert.ToString(response.Result), out willReturn);
                busy = false;
            });
            do { } while (busy);
            return willReturn;
        }

        /// <summary>
        /// Same blocking pattern as ClientWidth, reading document.body.clientHeight.
        /// </summary>
        public int ClientHeight(ChromiumWebBrowser browserControl)
        {
            int willReturn = 0;
            bool busy = true;
            Task.Run(async () =>
            {
                var response = await browserControl.EvaluateScriptAsync("document.body.clientHeight; ");

                int.TryParse(Convert.ToString(response.Result), out willReturn);
                busy = false;
            });
            do { } while (busy);
            return willReturn;
        }
        public string kwsk = "";
        /// <summary>
        /// Holds a URL whose next load error is ignored once; Browser_LoadError sets it from
        /// LoadErrorSwitcher and clears it when that error arrives.
        /// </summary>
        public String onetimewhite = "";

        /// <summary>
        /// Returns the live list, so callers' changes affect this tab directly.
        /// </summary>
        public List<WSMenuItem> MenuItems {
            get {
                return menuitems;
            }
        }

        IWSPluginHost IWSBrowser.Host {
            get {
                return Host;
            }
        }

        /// <summary>
        /// The last address seen when a load finished, so repeated finish events or reloads of the
        /// same address add no duplicate history entries.
        /// </summary>
        string maenourl = "";

        /// <summary>
        /// Works on the browser passed in, not this tab's field, and loads the request into its
        /// main frame. The header collection is replaced, so Content-Type is the only header set
        /// here.
        /// </summary>
        public void NavigatePOST(IWebBrowser browser, string url, byte[] postDataBytes, string contentType)
        {
            var frame = browser.GetMainFrame();
            var request = frame.CreateRequest(true);

            request.Url = url;

            //Set POST method
            request.Method = "POST";

            //Initialize the PostData property
            request.InitializePostData();

            //Create a new data element with your POST buffer
            var postDataElement = request.PostData.CreatePostDataElement();

            //Set the raw bytes
            postDataElement.Bytes = postDataBytes;

            //Add the new element to the request
            request.PostData.AddElement(postDataElement);

            //Set Content-Type Header Value (e.g. 'application/x-www-form-urlencoded' or 'text/xml; charset=utf-8')
            var headers = new NameValueCollection();
            headers.Add("Content-Type", contentType);
            request.Headers = headers;

            frame.LoadRequest(request);
        }

        /// <summary>
        /// On the first call, and only when a host exists, extensions are loaded from the
        /// Extensions folder. IsLator is set either way, so a tab without a host never tries later.
        /// When loading ends, Loaded is raised and non-private tabs may record history.
        /// </summary>
        private void Browser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (IsLator == false)
            {
                if (Host != null)
                {
                    // Resolved to an absolute path; extensions are loaded only if the folder
                    // exists.
                    string ExtensionsPath = WebSailingManeger.GetWebSailingDirecttoryWithSpecified("Extensions");
                    ExtensionsPath = Path.GetFullPath(ExtensionsPath);
                    // These callbacks can come from Chromium threads, so UI work is sent to this
                    // control's thread with BeginInvoke or Invoke.
                    ExtensionHandler extensionHandlerx = new ExtensionHandler()
                    {
                        LoadExtensionPopup = (url, extension) =>
                        {
                            // For each extension popup a menu item is added to the host's context
                            // menu; clicking it opens a new form with a browser at the popup URL
                            // that shares this tab's menu handler.
                            this.BeginInvoke(new System.Action(() =>
                            {
                                var tsi = new ToolStripMenuItem();
                                tsi.Click += (senderx, ex) =>
                                {
                                    Form extextsx = new Form();
                                    ChromiumWebBrowser browserExtension = new ChromiumWebBrowser(url);
                                    browserExtension.MenuHandler = browser.MenuHandler;
                                    extextsx.Controls.Add(browserExtension);
                                    extextsx.Show(this);
                                    // On every loading-state change the popup's body size is
                                    // measured off the UI thread, because ClientWidth and
                                    // ClientHeight block, then each side is raised to at least 30.
                                    // A 0 by 0 body before layout gives a 30 by 30 form.
                                    browserExtension.LoadingStateChanged += delegate (object senderxx, LoadingStateChangedEventArgs exec)
                                    {
                                        System.Threading.Tasks.Task.Run(new Action(() =>
                                        {
                                            int w = ClientWidth(browserExtension), h = ClientHeight(browserExtension);
                                            if (h <= 30) { h = 30; }
                                            if (w <= 30) { w = 30; }
                                            this.BeginInvoke(new System.Action(() =>
                                            {
                                                extextsx.Width = w;
                                                extextsx.Height = h;
                                            }));
                                        }));
                                    };
                                    // The title comes from the manifest's
                                    // browser_action.default_title; if any key is missing the
                                    // lookup throws and the fixed label is used instead.
                                    try
                                    {
                                        extextsx.Text = extension.Manifest["browser_action"].GetDictionary()["default_title"].GetString();
                                    }
                                    catch
                                    {
                                        extextsx.Text = "拡張機能";
                                    }
                                };
                                try
                                {
                                    tsi.Text = extension.Manifest["browser_action"].GetDictionary()["default_title"].GetString();
                                }
                                catch
                                {
                                    tsi.Text = "拡張機能";
                                }
                                Host.contextMenuStrip1.Items.Add(tsi);
                            }));
                        },
                        GetActiveBrowser = (ex, _) =>
                        {
                            IBrowser wb = null;
                            bool busy = true;
                            this.Invoke(new MethodInvoker(() =>
                            {
                                wb = Host.SelectedBrowser.GetBrowser();
                                busy = false;
                            }));
                            do { } while (busy);
                            return wb;
                        },
                    };
                    if (Directory.Exists(ExtensionsPath))
                    {
                        browser.GetBrowserHost().RequestContext.LoadExtensionsFromDirectory(ExtensionsPath, extensionHandlerx);
                    }
                }
            }
            // Set even when the host is null or the folder is missing, so the block above runs
            // only once.
            IsLator = true;//二回目以降の実行を防止
            // IsLoading false means the load finished; Loaded is raised for every finish, private
            // tabs included.
            if (e.IsLoading == false)
            {
                Loaded?.Invoke(this, EventArgs.Empty);

                if (Private == false)
                {
                    DateTime dt = DateTime.Now;
                    string title = browser.Address;
                    if (Title != null && Title != "") { title = Title; }

                    if (browser.Address != maenourl)
                    {
                        if (!browser.Address.StartsWith("websailing://"))
                        {

                            File.WriteAllText(WebSailingManeger.GetWebSailingDirectory + "\\UserData\\history.wsc", "<h4><a href=\"" + HttpUtility.HtmlEncode(browser.Address) + "\">" + HttpUtility.HtmlEncode(title) + "</a></h4><p>" + dt.ToString("yyyy年MM月dd日 HH時mm分") + "</p>" + File.ReadAllText(WebSailingManeger.GetWebSailingDirectory + "\\UserData\\history.wsc"));
                        }
                        // Updated for internal pages too, so only an actual change of address
                        // leads to a new entry.
                        maenourl = browser.Address;
                    }
                }
            }

        }
        public event EventHandler Loaded;

        /// <summary>
        /// Same as Address: reading gives the current address and writing starts a load.
        /// </summary>
        public string Addres { get { return browser.Address; } set { browser.Load(value); } }

        public bool ISLoading
        {
            get
            {
                return browser.IsLoading;
            }
        }

        private void Browser_LoadError(object sender, LoadErrorEventArgs e)
        {
            if (onetimewhite == e.FailedUrl)
            {
                onetimewhite = "";
                return;
            }
            if (e.ErrorCode == CefErrorCode.UnknownUrlScheme)
            {
                return;
            }
            this.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    var Error_Code = e.ErrorCode.ToString();
                    var Error_Dec = e.ErrorText;
                    var result = LoadErrorSwitcher.Switch(Error_Code, Error_Dec, e);
                    if (result.IsSlow) { return; }
                    onetimewhite = result.OnetimeWhite;
                    Error_Dec = result.Error_Dec;
                    Error_Code = result.Error_Code;
                    // When the switcher replaced the text, Chromium's own text is added on the
                    // next line so both appear; the failed URL always comes last.
                    if (Error_Dec != e.ErrorText)
                    {
                        Error_Dec = Error_Dec + "\r\n" + e.ErrorText;
                    }


                    Error_Dec = Error_Dec + "\r\nURL:" + e.FailedUrl;



                    e.Frame.LoadUrl("error://" + Error_Code + "/" + URLErrorUtility.UrlEncode(Error_Dec));
                }
                catch { }
            }));
        }

        /// <summary>
        /// Read-only view of Title for plugins.
        /// </summary>
        string IWSBrowser.Title {
            get {
                return Title;
            }
        }

        /// <summary>
        /// Title becomes the fixed title when hooking is on, otherwise the page title. Subscribers
        /// are told before the parent's caption is updated on the UI thread through Invoke, so a
        /// parent must exist by then.
        /// </summary>
        private void Browser_TitleChanged(object sender, TitleChangedEventArgs e)
        {
            if (this != null)
            {
                if (def_hook_brows_title)
                {
                    Title = def_brows_title;
                }
                else
                {
                    Title = e.Title;
                }
                _TitleChanged?.Invoke(this, EventArgs.Empty);
                this.Invoke(new MethodInvoker(() =>
                {
                    if (def_hook_brows_title)
                    {
                        Parent.Text = def_brows_title;
                    }
                    else
                    {
                        Parent.Text = e.Title;
                    }
                }));
            }
        }

        public event CEFNewWindowHandler NewWindow;
        public event EventHandler CloseWindow;
        /// <summary>
        /// New foreground or background tab requests go to NewWindow subscribers, who may supply
        /// the new browser. Any other disposition opens a popup form, unless
        /// Navigator/Tabs/Popup/Block is true, in which case a notice bar is shown. The method
        /// always returns true, which tells CefSharp not to create the popup itself.
        /// </summary>
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            bool useminwindow = false;
            newBrowser = null;
            if (targetDisposition == WindowOpenDisposition.NewBackgroundTab)
            {
                useminwindow = true;
            }
            else if (targetDisposition == WindowOpenDisposition.NewForegroundTab)
            {
                useminwindow = true;
            }
            if (useminwindow)
            {
                CEFNewWindowEventHandler e = new CEFNewWindowEventHandler();
                e.targetURL = targetUrl;
                // True only for a foreground tab, so subscribers can tell whether to switch to the
                // new tab.
                e.ForeGrand = targetDisposition == WindowOpenDisposition.NewForegroundTab;
                NewWindow?.Invoke(this, e);
                newBrowser = e.NewBrowser;
            }
            else
            {
                if (WebSailingConfigManeger.ReadSafeBool("Navigator/Tabs/Popup/Block", false) == false)
                {

                    // The size requested by the page is used, falling back to the form's default
                    // for zero or negative values; the address box height, the toolbar height when
                    // shown, and 50 px are then added. With 400 by 300 requested, a 20 px box and
                    // a 30 px toolbar, the form becomes 450 wide and 400 high.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        popup pop = new popup();
                        ChromiumWebBrowser newb = new ChromiumWebBrowser(targetUrl);
                        // Reuses the settings Chromium passed for the popup instead of this tab's
                        // BrowserSettings.
                        newb.BrowserSettings = browserSettings;
                        int height = windowInfo.Height;
                        int width = windowInfo.Width;
                        if (height <= 0) { height = pop.Height; }
                        if (width <= 0) { width = pop.Width; }
                        height = height + pop.textBox1.Height;
                        if (WebSailingConfigManeger.ReadSafeBool("Navigator/Tabs/Popup/ToolBar", true))
                        {
                            pop.panel1.Visible = true;
                            pop.textBox1.ReadOnly = false;
                            height = height + pop.panel1.Height;
                            pop.button1.Click += (sender, e) =>
                            {
                                var url = pop.textBox1.Text;

                                if (IsUrlOfNet(url))
                                {
                                    newb.Load(url);
                                }
                                else
                                {
                                    newb.Load(WebSailingConfigManeger.ReadSafeString("Navigator/Seartch/EngineUrl", "https://google.com/search?q=%SQ%").Replace("%SQ%", HttpUtility.UrlEncode(url)));
                                }
                            };
                            pop.button2.Click += (sender, e) =>
                            {
                                newb.Back();
                            };
                            pop.button3.Click += (sender, e) =>
                            {
                                newb.Forward();
                            };
                            // The button's own label decides between reload and stop; the
                            // LoadingStateChanged handler below keeps that label in step with the
                            // page.
                            pop.button4.Click += (sender, e) =>
                            {
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    if (pop.button4.Text == "更新")
                                    {
                                        newb.Reload();
                                    }
                                    else
                                    {
                                        newb.Stop();
                                    }
                                }));
                            };
                        }
                        // Loading-state events arrive off the UI thread, so the button label and
                        // the address box are updated through Invoke.
                        newb.LoadingStateChanged += (aa, e) =>
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                if (e.IsLoading)
                                {
                                    pop.button4.Text = "停止";
                                }
                                else
                                {
                                    pop.button4.Text = "更新";
                                }
                                pop.textBox1.Text = newb.Address;
                            }));
                        };
                        pop.Height = height + 50;
                        pop.Text = newb.Address + "  -WebSailing";
                        pop.Width = width + 50;
                        newb.Dock = DockStyle.Fill;
                        pop.Controls.Add(newb);
                        newb.BringToFront();
                        pop.Show();
                    }));
                }
                else
                {
                    // A downloadview is reused as a notice bar with a progress bar showing the
                    // blocked text; each blocked popup adds another bar docked at the bottom of
                    // this tab.
                    this.Host.Invoke(new MethodInvoker(() =>
                    {
                        downloadview dv = new downloadview();
                        dv.progressBar1 = new PercentProgressBar();
                        dv.Controls.Add(dv.progressBar1);
                        dv.progressBar1.Dock = DockStyle.Fill;
                        dv.progressBar1.Text = "ポップアップがブロックされました";
                        Controls.Add(dv);
                        dv.Dock = DockStyle.Bottom;
                    }));
                }
            }
            return true;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {

        }

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return true;
        }

        /// <summary>
        /// Raised with null event data, so subscribers must not read it.
        /// </summary>
        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            CloseWindow?.Invoke(this, null);
        }
        /// <summary>
        /// Puts the request handler into dump mode with the target path, then reloads bypassing the
        /// cache so the page's requests pass through that handler again.
        /// </summary>
        public void Save(string path)
        {
            RH.Dump = true;
            RH.SavePath = path;
            browser.Reload(true);
        }

        private void Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void Panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Hides the right-hand side panel and closes the developer tools together.
        /// </summary>
        private void Label4_Click(object sender, EventArgs e)
        {
            panel4.Visible = false;
            browser.CloseDevTools();
        }

        /// <summary>
        /// With a host, a 300 by 300 floating panel holding a new BrowserTab in the same private
        /// mode is added to the host, with a 30 px strip of maximize, close and move labels, and is
        /// placed at the cursor in host client coordinates. Without a host the URL is loaded in
        /// this tab.
        /// </summary>
        public void OnInternalPowup(string url)
        {
            if (Host != null)
            {
                Host.Invoke(new MethodInvoker(() =>
                {
                    Panel Pnl = new Panel();
                    Pnl.Size = new System.Drawing.Size(300, 300);
                    BrowserTab PBrowserTab = new BrowserTab(Host, Private, url);

                    PBrowserTab.Dock = DockStyle.Fill;
                    Pnl.Controls.Add(PBrowserTab);
                    Panel Pnl2 = new Panel();
                    Pnl2.Size = new Size(300, 30);
                    Pnl2.MouseDown += P2_MouseDown;
                    Label lb3 = new Label();
                    lb3.Text = "□";
                    lb3.Dock = DockStyle.Right;
                    lb3.AutoSize = true;
                    lb3.Click += Lb3_Click;
                    Pnl2.Controls.Add(lb3);
                    Label lb = new Label();
                    lb.Text = "X";
                    lb.Dock = DockStyle.Right;
                    lb.AutoSize = true;
                    lb.Click += Lb_Click;
                    Pnl2.Controls.Add(lb);
                    Label lb2 = new Label();
                    lb2.Text = "ここを持って移動";
                    lb2.AutoSize = true;
                    lb2.Dock = DockStyle.Left;
                    lb2.MouseDown += Lb_MouseDown;
                    Pnl2.Controls.Add(lb2);
                    Pnl2.Dock = DockStyle.Top;
                    Pnl.Controls.Add(Pnl2);
                    Host.Controls.Add(Pnl);
                    Pnl.BringToFront();
                    var pos = Cursor.Position;
                    var pos2 = Host.PointToClient(pos);
                    Pnl.Location = pos2;
                }));
            }
            else
            {
                Navigate(url);
            }
        }
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern int SendMessageGetTextLength(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, string lParam);
        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, int lParam);
        const int WM_SYSCOMMAND = 0x0112;
        const int SC_MOVE = 0xF010;
        const int SC_SIZE = 0xF000;
        /// <summary>
        /// The label text stores the state: the first click sizes the floating panel (the label's
        /// parent's parent) to the host and moves it to the corner, the next click restores 300 by
        /// 300 and keeps its position.
        /// </summary>
        private void Lb3_Click(object sender, EventArgs e)
        {
            var w3 = (Label)sender;
            if (w3.Text == "□")
            {
                w3.Text = "◇";
                w3.Parent.Parent.Size = Host.Size;
                w3.Parent.Parent.Location = new Point(0, 0);
            }
            else
            {
                w3.Text = "□";
                w3.Parent.Parent.Size = new Size(300, 300);
            }
        }

        /// <summary>
        /// When NewWindow has subscribers they handle the URL, with ForeGrand left at its default
        /// and any NewBrowser they set ignored; otherwise the page opens in a floating panel.
        /// </summary>
        public void OnNewTab(string url)
        {
            CEFNewWindowEventHandler e = new CEFNewWindowEventHandler();
            e.targetURL = url;
            if (NewWindow != null)
            {
                NewWindow.Invoke(this, e);
            }
            else
            {
                OnInternalPowup(url);
            }
        }
        [DllImport("User32.dll")]
        public static extern bool SetCapture(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Capture is taken and released right away so the system command sent next can drive the
        /// mouse. Points within 10 px of an edge add 1 for left, 2 for right, 3 for top and 6 for
        /// bottom to SC_SIZE. For example e.X=5, e.Y=5 gives 1+3=4, and a point away from every
        /// edge gives 0.
        /// </summary>
        private void P2_MouseDown(object sender, MouseEventArgs e)
        {
            SetCapture(((Panel)sender).Parent.Handle);
            ReleaseCapture();
            int x = 0;
            if (e.X < 10)
            {
                x = x + 1;
            }
            if (((Panel)sender).Parent.Width - 10 < e.X)
            {
                x = x + 2;
            }
            if (e.Y < 10)
            {
                x = x + 3;
            }
            if (((Panel)sender).Parent.Height - 10 < e.Y)
            {
                x = x + 6;
            }
            SendMessage(((Panel)sender).Parent.Handle, WM_SYSCOMMAND, SC_SIZE | x, 0);
        }

        /// <summary>
        /// The label sits in the strip, which sits in the floating panel, so the move command goes
        /// to the panel and the whole floating window follows the drag.
        /// </summary>
        private void Lb_MouseDown(object sender, MouseEventArgs e)
        {
            SetCapture(((Label)sender).Parent.Parent.Handle);
            ReleaseCapture();
            SendMessage(((Label)sender).Parent.Parent.Handle, WM_SYSCOMMAND, SC_MOVE | 0x12, 0);
        }

        /// <summary>
        /// Disposing the floating panel removes it from the host and disposes the nested BrowserTab
        /// with it.
        /// </summary>
        private void Lb_Click(object sender, EventArgs e)
        {
            var t = (Label)sender;
            t.Parent.Parent.Dispose();
        }


        public void GoBack()
        {
            browser.Back();
        }

        public void GoForward()
        {
            browser.Forward();

        }

        public void Reload()
        {
            browser.Reload();
        }

        public void Stop()
        {
            browser.Stop();
        }

        public void Print()
        {
            browser.Print();
        }
        /// <summary>
        /// Starts the PDF export and returns at once without waiting; null settings means
        /// Chromium's defaults.
        /// </summary>
        public void PrintToPDF(string path)
        {
            browser.PrintToPdfAsync(path, null);
        }
        public void Copy()
        {
            browser.Copy();

        }
        public void SelectAll()
        {
            browser.SelectAll();
        }
        public void Cut()
        {
            browser.Cut();
        }
        public void Delete()
        {
            browser.Delete();
        }
        public void Paste()
        {
            browser.Paste();
        }

        public bool CanGoBack { get { return browser.CanGoBack; } }
        public bool CanGoForward { get { return browser.CanGoForward; } }
        /// <summary>
        /// Both mute calls go through the browser host, which exists only after the underlying
        /// browser has been created.
        /// </summary>
        public void AudioMute()
        {
            browser.GetBrowserHost().SetAudioMuted(true);
        }
        public void AudioUnMute()
        {
            browser.GetBrowserHost().SetAudioMuted(false);

        }

        /// <summary>
        /// The getter builds a new Uri each time, so an empty or relative address throws
        /// UriFormatException.
        /// </summary>
        public Uri Url { get { return new Uri(browser.Address); } set { browser.Load(value.ToString()); } }
        public long Totalbytes { get { return this.Total_bytes; } }
        public Task<string> TextAsync { get { return browser.GetTextAsync(); } }

        public bool AudioMuted { get { return browser.GetBrowserHost().IsAudioMuted; } set { browser.GetBrowserHost().SetAudioMuted(value); } }

        public void StartDownload(string url)
        {
            browser.GetBrowserHost().StartDownload(url);
        }
        /// <summary>
        /// The getter uses the same spin-wait as ClientWidth, blocking the caller until Chromium
        /// reports the zoom level; the setter does not wait.
        /// </summary>
        public double ZoomLevel
        {
            get
            {
                double l = 0;
                bool busy = true;
                Task.Run(async () =>
                {
                    l = await browser.GetZoomLevelAsync();
                    busy = false;
                });
                do { } while (busy);
                return l;
            }
            set
            {
                browser.SetZoomLevel(value);
            }
        }

        public void Undo()
        {
            browser.Undo();
        }
        public void Redo()
        {
            browser.Redo();
        }
        public bool Initialized { get { return browser.IsBrowserInitialized; } }
        /// <summary>
        /// The message is escaped so quotes and line breaks cannot end the single-quoted literal,
        /// and the script waits until the page has loaded.
        /// </summary>
        public void Alert(string message)
        {
            browser.ExecuteScriptAsyncWhenPageLoaded("alert('" + HttpUtility.JavaScriptStringEncode(message) + "');");
        }

        public void StopFinding(bool clearSelection)
        {
            browser.StopFinding(clearSelection);
        }

        /// <summary>
        /// Passes the search to Chromium; results come back through the FindHandler set in init.
        /// </summary>
        public void Find(int identifier, string searchText, bool forward, bool matchCase, bool findNext)
        {
            browser.Find(searchText, forward, matchCase, findNext);
        }

        private void label7_Click(object sender, EventArgs e)
        {

        }

        private void BrowserTab_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void BrowserTab_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        public Panel panel4;
        private Label label4;
        private ToolStripLabel toolStripLabel1;
        public ToolStrip toolStrip1;
        private Splitter splitter1;
        private Splitter splitter2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: panel1 fills the control and later hosts the browser, splitter2
        /// and panel4 dock right with panel4 hidden, and toolStrip1 docks at the bottom, also
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.splitter1 = new Splitter();
            this.panel4 = new Panel();
            this.label4 = new Label();
            this.toolStrip1 = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.splitter2 = new Splitter();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(699, 509);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new PaintEventHandler(this.Panel1_Paint);
            // 
            // splitter1
            // 
            this.splitter1.Location = new Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(3, 509);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label4);
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Location = new Point(702, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(223, 509);
            this.panel4.TabIndex = 3;
            this.panel4.Visible = false;
            this.panel4.Paint += new PaintEventHandler(this.Panel4_Paint);
            // 
            // label4
            // 
            this.label4.Dock = DockStyle.Top;
            this.label4.Font = new Font("Nirmala UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.Location = new Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(223, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "X";
            this.label4.TextAlign = ContentAlignment.TopRight;
            this.label4.Click += new EventHandler(this.Label4_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1});
            this.toolStrip1.Location = new Point(0, 509);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(925, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Visible = false;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(85, 22);
            this.toolStripLabel1.Text = "WebSailing NX";
            // 
            // splitter2
            // 
            this.splitter2.Dock = DockStyle.Right;
            this.splitter2.Location = new Point(699, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new Size(3, 509);
            this.splitter2.TabIndex = 5;
            this.splitter2.TabStop = false;
            // 
            // BrowserTab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.toolStrip1);
            this.Name = "BrowserTab";
            this.Size = new Size(925, 534);
            this.Load += new EventHandler(this.BrowserTab_Load);
            this.KeyDown += new KeyEventHandler(this.BrowserTab_KeyDown);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.BrowserTab_PreviewKeyDown);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
