using AliceScript;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WSPlugin;
using Xunit;

namespace WebSailing.Tests
{
    public class BrowserTests : TestBase
    {
        [Fact]
        public void TabGoesToAddressAndSearchesTermsWithTheSearchEngine()
        {
            var form = OpenWindow(null);
            var tab = form.SelectedTab;
            WaitLoaded(tab, "websailing://home");
            Assert.Equal("新しいタブ", tab.Parent.Text);
            var raised = new List<string>();
            ((IWSBrowser)tab).AddressChanged += (sender, e) => raised.Add("address");
            ((IWSBrowser)tab).TitleChanged += (sender, e) => raised.Add("title");

            form.textBox1.Text = TestServer.Url + "page";
            // Single throws unless exactly one toolstrip item carries this text, so a renamed or
            // duplicated Go button fails here rather than silently clicking the wrong item.
            form.toolStrip1.Items.Cast<ToolStripItem>().Single(item => item.Text == "移動").PerformClick();
            WaitLoaded(tab, TestServer.Url + "page");
            // The tab header follows the page title, and the test server's pages take their path
            // as title, as the saved-page test also expects.
            Assert.Equal("/page", tab.Parent.Text);
            Assert.Contains("Hello sailor", PageText(tab));
            // The address box is polled rather than read at once, so its update may land after the
            // load is reported.
            WaitFor(() => form.textBox1.Text == TestServer.Url + "page");
            Assert.Contains("address", raised);
            Assert.Contains("title", raised);

            // Go is then given plain words, which form.Go turns into a search with this template:
            // "sailing boats" replaces %SQ% with its space as '+', giving search?q=sailing+boats.
            // The count of 1 shows the query was requested once, not retried.
            WebSailingConfigManeger.m_config.Write("Navigator/Seartch/EngineUrl", TestServer.Url + "search?q=%SQ%", '/');
            form.Go("sailing boats");
            WaitLoaded(tab, TestServer.Url + "search?q=sailing+boats");
            Assert.Equal(1, TestServer.Count("/search?q=sailing+boats"));
        }

        [Fact]
        public void AppPagesAreServedByTheWebSailingScheme()
        {
            var form = OpenWindow("websailing://version");
            WaitLoaded(form.SelectedTab, "websailing://version");
            Assert.Contains("バージョン " + WebSailingManeger.Version, PageText(form.SelectedTab));
            // A window built with true as second argument is expected to open as a private window,
            // and its tab to take the private-tab title.
            var secret = new Form1("websailing://private", true, new StartupFlags());
            secret.Show();
            WaitLoaded(secret.SelectedTab, "websailing://private");
            Assert.Equal("プライベートタブ", secret.SelectedTab.Title);
        }

        [Fact]
        public void HistoryIsRecordedExceptInPrivateTabs()
        {
            // The history file is a fragment of HTML, one h4 link per visit, with the newest entry
            // expected first.
            string history = WebSailingManeger.GetWebSailingDirectory + "\\UserData\\history.wsc";
            var form = OpenWindow(TestServer.Url + "history");
            WaitLoaded(form.SelectedTab, TestServer.Url + "history");
            WaitFor(() => File.ReadAllText(history) != "");
            Assert.StartsWith("<h4><a href=\"" + TestServer.Url + "history\">/history</a></h4>", File.ReadAllText(history));
            // The second visit runs with no Extensions folder, so history recording is expected to
            // work without it.
            Directory.Delete(Data("Extensions"), true);
            var query = OpenWindow(TestServer.Url + "history?a=1&b=2");
            WaitLoaded(query.SelectedTab, TestServer.Url + "history?a=1&b=2");
            // Both the href and the link text carry the query's '&' escaped as &amp;.
            WaitFor(() => File.ReadAllText(history).StartsWith("<h4><a href=\"" + TestServer.Url + "history?a=1&amp;b=2\">/history?a=1&amp;b=2</a></h4>"));

            // The file is emptied so that any entry written by the private window would show; it
            // must stay empty after two navigations.
            File.WriteAllText(history, "");
            var secret = OpenWindow(TestServer.Url + "secret", true);
            WaitLoaded(secret.SelectedTab, TestServer.Url + "secret");
            secret.Go(TestServer.Url + "secret2");
            WaitLoaded(secret.SelectedTab, TestServer.Url + "secret2");
            Assert.Equal("", File.ReadAllText(history));
        }

        [Fact]
        public void LoadErrorShowsTheErrorPageWithTheSwitchersMessage()
        {
            // Nothing listens on this port, so the load fails as a refused connection instead of
            // timing out.
            string url = "http://127.0.0.1:" + TestServer.ClosedPort() + "/";
            var tab = OpenWindow(url).SelectedTab;
            WaitFor(() => tab.browser.Address.StartsWith("error://") && !tab.browser.IsLoading && tab.Title == "ConnectionRefused");
            Assert.StartsWith("error://ConnectionRefused/", tab.browser.Address);
            string text = PageText(tab);
            Assert.Contains("接続が拒否されました", text);
            Assert.Contains("URL:" + url, text);
        }

        [Fact]
        public void ListedUrlBecomesTheSafeBrowsingWarning()
        {
            string list = Path.Combine(Dir, "threats.txt");
            // One line in the stub's "THREAT_TYPE PLATFORM_TYPE URL" form, so only this URL counts
            // as malware for Windows.
            File.WriteAllText(list, "MALWARE WINDOWS " + TestServer.Url + "unsafe\n");
            Environment.SetEnvironmentVariable("SAFEBROWSING_THREAT_LIST", list);
            try
            {
                var tab = OpenWindow(TestServer.Url + "unsafe").SelectedTab;
                WaitFor(() => tab.browser.Address.StartsWith("error://SafeBrowsing_Warninng/") && !tab.browser.IsLoading && tab.Title == "SafeBrowsing_Warninng");
                string text = PageText(tab);
                Assert.Contains("アクセス先のサイトで不正なソフトウェアを検出しました", text);
                Assert.Contains("Windowsコンピュータ", text);
                // A count of 0 shows the check runs before any request, so the listed page never
                // reaches the server.
                Assert.Equal(0, TestServer.Count("/unsafe"));
            }
            finally
            {
                // Cleared in finally because the stub reads the variable on each request; left
                // set, the list would flag URLs in later tests.
                Environment.SetEnvironmentVariable("SAFEBROWSING_THREAT_LIST", null);
            }
        }

        [Fact]
        public void AttachmentIsSavedToDownloads()
        {
            var tab = OpenWindow("websailing://home").SelectedTab;
            WaitLoaded(tab, "websailing://home");
            string downloaded = null;
            tab.FileDownloaded += (sender, e) => downloaded = e.FilePath;
            // A URL the server sends as an attachment is saved to the Downloads folder instead of
            // replacing the page.
            tab.Navigate(TestServer.Url + "file.txt");
            // FileDownloaded can fire before the download view is finished, so both the path and
            // the Downloading flag are awaited.
            WaitFor(() => downloaded != null && !tab.Downloading);
            Assert.Equal(Data("Downloads") + "\\file.txt", downloaded);
            Assert.Equal("downloaded body", File.ReadAllText(downloaded));
            Assert.Equal(100, tab.downloadviews.Values.Single().progressBar1.Value);
            // The tab stays on its previous page, as the download opens no navigation.
            Assert.Equal("websailing://home", tab.browser.Address);
        }

        [Fact]
        public void SavePageWritesTheReloadedPage()
        {
            var tab = OpenWindow(TestServer.Url + "save").SelectedTab;
            WaitLoaded(tab, TestServer.Url + "save");
            string path = Path.Combine(Dir, "page.wspage");
            // Save writes its file asynchronously, so the test waits for the file to appear before
            // reading it.
            tab.Save(path);
            WaitFor(() => File.Exists(path));
            Assert.Contains("<title>/save</title>", File.ReadAllText(path));
            // Dump on RH is expected back at false once the save has finished.
            Assert.False(tab.RH.Dump);
        }

        [Fact]
        public void ExtensionPopupGetsAnEntryUnderTheExtensionsButton()
        {
            string extension = Data("Extensions") + "/sample";
            Directory.CreateDirectory(extension);
            // A manifest whose browser_action names a default_title and default_popup is what
            // yields a menu entry; the entry's text is the default_title.
            File.WriteAllText(extension + "/manifest.json", "{\"name\":\"sample\",\"browser_action\":{\"default_title\":\"サンプル\",\"default_popup\":\"popup.html\"}}");
            var form = OpenWindow("websailing://home");
            WaitFor(() => form.contextMenuStrip1.Items.Count == 1);
            Assert.Equal("サンプル", form.contextMenuStrip1.Items[0].Text);
            form.contextMenuStrip1.Items[0].PerformClick();
            // Clicking the entry opens a form titled with the same default_title, found here among
            // the open forms.
            var popup = Application.OpenForms.Cast<Form>().Single(f => f.Text == "サンプル");
            // Its size follows each load of its page.
            popup.Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single().Reload();
            WaitFor(() => popup.Height == 30);
            Assert.Equal(0, form.SelectedTab.PageWidth);
        }

        [Fact]
        public void NewTabFromALinkAndClosingTabsFollowTheSettings()
        {
            var form = OpenWindow("websailing://home");
            var first = form.SelectedTab;
            WaitLoaded(first, "websailing://home");
            // A tab opened from a link is added in the background: the tab count rises to 2 while
            // the first tab stays selected.
            first.OnNewTab(TestServer.Url + "linked");
            Assert.Equal(2, form.tabControl1.TabCount);
            Assert.Same(first, form.SelectedTab);

            // With this setting on, closing the window closes only the current tab, 2 tabs down to
            // 1, and the window is disposed only when its last tab is closed.
            WebSailingConfigManeger.m_config.Write("Navigator/Tabs/Setting/WindowClosetoTabClose", "True", '/');
            form.Close();
            Assert.False(form.IsDisposed);
            Assert.Equal(1, form.tabControl1.TabCount);
            form.CloseTab(form.SelectedTab);
            Assert.True(form.IsDisposed);
        }

        /// <summary>The window size that the engine hands to OnBeforePopup.</summary>
        class PopupWindowInfo : CefSharp.IWindowInfo
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }

        [Fact]
        public void PopupsAndFullScreenAsTheEngineAsksForThem()
        {
            var form = OpenWindow("websailing://home");
            var tab = form.SelectedTab;
            WaitLoaded(tab, "websailing://home");
            bool noJavascriptAccess = false;
            CefSharp.IWebBrowser newBrowser = null;
            // Calls OnBeforePopup of the given tab, or the main tab by default, passing the main
            // tab's browser for every browser argument; newBrowser and noJavascriptAccess are
            // captured so each call's out value can be checked.
            bool Ask(string url, CefSharp.WindowOpenDisposition disposition, BrowserTab from = null)
            {
                return (from ?? tab).OnBeforePopup(tab.browser, tab.browser, tab.browser, url, "", disposition, true, null, new PopupWindowInfo(), new CefSharp.BrowserSettings(), ref noJavascriptAccess, out newBrowser);
            }

            // A NewPopup request opens a separate popup form showing the URL and hands back no
            // browser.
            Assert.True(Ask(TestServer.Url + "popup", CefSharp.WindowOpenDisposition.NewPopup));
            var pop = Application.OpenForms.OfType<popup>().Single();
            WaitFor(() => pop.textBox1.Text == TestServer.Url + "popup");
            Assert.True(pop.panel1.Visible);
            Assert.Null(newBrowser);

            // A NewForegroundTab request adds a tab, selects it and hands its browser back through
            // newBrowser.
            Assert.True(Ask(TestServer.Url + "tab", CefSharp.WindowOpenDisposition.NewForegroundTab));
            Assert.Equal(2, form.tabControl1.TabCount);
            Assert.NotSame(tab, form.SelectedTab);
            Assert.Same(form.SelectedTab.browser, newBrowser);
            WaitLoaded(form.SelectedTab, TestServer.Url + "tab");
            // OnInternalPowup places a BrowserTab inside a Panel on the form rather than in the
            // tab control; a foreground-tab request from that tab adds no tab and hands back no
            // browser.
            tab.OnInternalPowup(TestServer.Url + "inner");
            Assert.True(Ask(TestServer.Url + "tab2", CefSharp.WindowOpenDisposition.NewForegroundTab, form.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<BrowserTab>()).Single()));
            Assert.Null(newBrowser);
            Assert.Equal(2, form.tabControl1.TabCount);

            // With popup blocking on, no second popup form appears and the tab shows the blocked
            // notice in a downloadview's progress bar text.
            WebSailingConfigManeger.m_config.Write("Navigator/Tabs/Popup/Block", "True", '/');
            Ask(TestServer.Url + "blocked", CefSharp.WindowOpenDisposition.NewPopup);
            Assert.Single(Application.OpenForms.OfType<popup>());
            Assert.Equal("ポップアップがブロックされました", tab.Controls.OfType<downloadview>().Single().progressBar1.Text);

            // Entering full screen moves the browser into FullScreenHost and shows it; leaving
            // moves it back into the tab and hides the host.
            tab.browser.DisplayHandler.OnFullscreenModeChange(tab.browser, tab.browser, true);
            Assert.Same(tab.FullScreenHost, tab.browser.Parent);
            Assert.True(tab.FullScreenHost.Visible);
            tab.browser.DisplayHandler.OnFullscreenModeChange(tab.browser, tab.browser, false);
            Assert.True(tab.Contains(tab.browser));
            Assert.False(tab.FullScreenHost.Visible);
        }

        [Fact]
        public void KeyUpReachesOnlyKeyUpSubscribers()
        {
            IWSBrowser tab = OpenWindow("websailing://home").SelectedTab;
            var seen = new List<string>();
            tab.KeyDown += (sender, e) => seen.Add("down " + e.Key);
            tab.KeyUp += (sender, e) => { seen.Add("up " + e.Key + " " + e.Flags); e.Handled = true; };
            var handler = new KeyBoadHandler((BrowserTab)tab);
            // Keys.F5 arrives as the Windows key code with the ControlDown flag, which the KeyUp
            // subscriber sees as F5 and Control; its Handled = true makes OnKeyEvent return true,
            // and the KeyDown subscriber is never called.
            Assert.True(handler.OnKeyEvent(null, null, CefSharp.KeyType.KeyUp, (int)Keys.F5, 0, CefSharp.CefEventFlags.ControlDown, false));
            Assert.Equal(new[] { "up F5 Control" }, seen);
        }

        [Fact]
        public void ScriptBrowserObjectDrivesTheTab()
        {
            var tab = OpenWindow(TestServer.Url + "one").SelectedTab;
            WaitLoaded(tab, TestServer.Url + "one");
            var browser = new BrowserObject(tab, new ParsingScript());
            browser.CallFunction("Go", new Variable(TestServer.Url + "two"));
            WaitLoaded(tab, TestServer.Url + "two");
            Assert.Equal("/two", browser.GetProperty("Title").AsString());

            browser.CallFunction("GoBack");
            WaitLoaded(tab, TestServer.Url + "one");
            // The load count before Reflesh lets the wait below prove that reloading sent a fresh
            // request for /one.
            int loads = TestServer.Count("/one");
            browser.CallFunction("Reflesh");
            WaitFor(() => TestServer.Count("/one") == loads + 1);
            WaitLoaded(tab, TestServer.Url + "one");
            browser.CallFunction("GoFoward");
            WaitLoaded(tab, TestServer.Url + "two");

            // Setting Address from script navigates the tab just as Go does.
            browser.SetProperty("Address", new Variable(TestServer.Url + "three"));
            WaitLoaded(tab, TestServer.Url + "three");
            Assert.Equal(TestServer.Url + "three", browser.GetProperty("Address").AsString());
            browser.CallFunction("Navigate", new Variable(TestServer.Url + "four"));
            WaitLoaded(tab, TestServer.Url + "four");

            var asked = new List<string>();
            // The Navigating handler gets the target URL and the current address, and returning
            // true cancels: only URLs ending in "blocked" are stopped, so /blocked is never
            // requested while /five still loads.
            browser.SetProperty("Navigating", new Variable(new DelegateObject(args =>
            {
                asked.Add(args[0].AsString() + " from " + args[1].AsString());
                return new Variable(args[0].AsString().EndsWith("blocked"));
            })));
            browser.CallFunction("Go", new Variable(TestServer.Url + "blocked"));
            // Waiting for the handler's call before the next Go keeps the cancelled navigation and
            // the following one apart.
            WaitFor(() => asked.Count == 1);
            browser.CallFunction("Go", new Variable(TestServer.Url + "five"));
            WaitLoaded(tab, TestServer.Url + "five");
            Assert.Equal(TestServer.Url + "blocked from " + TestServer.Url + "four", asked[0]);
            Assert.Equal(0, TestServer.Count("/blocked"));
        }

        [Fact]
        public void GoTurnsAWindowsPathIntoAFileUrl()
        {
            var tab = OpenWindow("websailing://home").SelectedTab;
            WaitLoaded(tab, "websailing://home");
            var asked = new List<string>();
            tab.Navigating += (sender, e) => { asked.Add(e.Url); e.Cancel = true; };
            tab.Go("C:\\pages\\index.html");
            WaitFor(() => asked.Count == 1);
            tab.Go("file:///C:\\pages\\index.html");
            WaitFor(() => asked.Count == 2);
            Assert.Equal(new[] { "file:///C:\\pages\\index.html", "file:///C:\\pages\\index.html" }, asked);
            // Host with port and a dotted name count as web addresses, while text with spaces or a
            // single word does not.
            Assert.True(BrowserTab.IsUrlOfNet("localhost:8080"));
            Assert.True(BrowserTab.IsUrlOfNet("example.com"));
            Assert.False(BrowserTab.IsUrlOfNet("example.com is down"));
            Assert.False(BrowserTab.IsUrlOfNet("sailing"));
        }

        [Fact]
        public void StartClearsTheFilesOfTheTempFolderAndKeepsItsFolders()
        {
            string temp = Data("UserData\\temp");
            File.WriteAllText(Path.Combine(temp, "old.tmp"), "old");
            Directory.CreateDirectory(Path.Combine(temp, "kept"));
            // The program is started as its own process under mono in the test folder, so its
            // start-up runs as it would for a user.
            var program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebSailing.exe") + "\"") { UseShellExecute = false, WorkingDirectory = Dir });
            try
            {
                // Up to 30000 ms is allowed for start-up; the loose file must go while the
                // subfolder stays and the process keeps running.
                WaitFor(() => !File.Exists(Path.Combine(temp, "old.tmp")), 30000);
                Assert.True(Directory.Exists(Path.Combine(temp, "kept")));
                Assert.False(program.HasExited);
            }
            finally
            {
                program.Kill();
                program.WaitForExit();
            }
        }

        [Fact]
        public void SecretStartWithNoTempFolderOpensAPrivateWindowAndEnds()
        {
            Directory.Delete(Data("UserData\\temp"), true);
            BrowserTab opened = null;
            // A background thread polls every 50 ms for the first Form1 with a handle, then on the
            // UI thread records its selected tab and closes it; IsBackground keeps the thread from
            // holding the test process open.
            new System.Threading.Thread(() =>
            {
                Form1 form;
                while ((form = Application.OpenForms.OfType<Form1>().FirstOrDefault()) == null || !form.IsHandleCreated) System.Threading.Thread.Sleep(50);
                form.BeginInvoke(new Action(() => { opened = form.SelectedTab; form.Close(); }));
            }) { IsBackground = true }.Start();
            try
            {
                // The entry point runs on the test thread with /secret and no temp folder; the
                // thread above closes the window it opens.
                typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/secret" } });
            }
            finally
            {
                // IsSafeMode is reset through reflection whatever the start left it at, so it does
                // not carry into later tests.
                typeof(WebSailingConfigManeger).GetProperty("IsSafeMode").SetValue(null, false);
            }
            Assert.True(opened.Private);
        }

        [Fact]
        public void AnimatorRunsDurationOver25PlusOneFramesAndStopsOnFalse()
        {
            var frames = new List<int>();
            // The duration gives 110 / 25 = 4 frames plus one, so frames 0 to 4; the 500 run would
            // give 21 but stops after frame 2 returns false, giving 0, 1, 2.
            Animator.Animate(110, (frame, frequency) => { frames.Add(frame); return true; });
            var stopped = new List<int>();
            Animator.Animate(500, (frame, frequency) => { stopped.Add(frame); return frame < 2; });
            WaitFor(() => frames.Count == 5 && stopped.Count == 3);
            // Pumping messages for a further 300 ms before asserting shows no frame arrives after
            // either run has ended.
            Pump(300);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, frames);
            Assert.Equal(new[] { 0, 1, 2 }, stopped);
        }
    }
}
