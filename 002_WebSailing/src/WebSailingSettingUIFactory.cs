/*
 * Builds the browser's settings screen as data. The constructor fills two lists with setting pages
 * made of title, label, checkbox, text, link, button and separator items, and wires each button
 * and the link to the handlers below. SettingItems gets zero to three status notices first and
 * then every page. SettingPages gets the same pages in the same order, without the notices.
 * Checkbox and text items carry slash-separated config paths. The buttons open editors, load
 * settings files, lock the configuration down, or exit or restart the program, and seven handlers
 * build their windows and dialogs inside a lambda passed to a Form1 instance's RunUIThred.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WSOFT.Config;
using WSOFT.Config.UI;
using WSPlugin;
using WSPlugin.SettingItems;

namespace WebSailing
{
    /// <summary>
    /// The class holds no state beyond the host form and the two lists. Every new instance rebuilds
    /// all pages and items, so two instances never share item objects.
    /// </summary>
    internal class WebSailingSettingUIFactory
    {
        /// <summary>
        /// Set once by the constructor. The handlers that open the config panel, menu, config
        /// editor and language manager, and the two navigation handlers, call into this form; the
        /// file-loading handlers use WebSailingManeger.InitForm1 instead.
        /// </summary>
        Form1 Host;
        /// <summary>
        /// This is the flat list in display order: optional notice labels come first, then the six
        /// SettingPage objects, each carrying its own nested item list.
        /// </summary>
        public System.Collections.Generic.List<SettingControl> SettingItems = new List<SettingControl>();
        /// <summary>
        /// Holds only the six pages, in the same relative order as in SettingItems, with none of
        /// the leading notice labels.
        /// </summary>
        public System.Collections.Generic.List<SettingPage> SettingPages = new List<SettingPage>();

        public WebSailingSettingUIFactory(Form1 host)
        {
            this.Host = host;
            // The three checks are independent, so zero to three notices can precede the pages,
            // always in the order administrator, sandbox, lockdown.
            if (WebSailingManeger.IsAdministrator)
            {
                SettingItems.Add(new LabelItem(" WebSailingは管理者権限で実行されています"));
            }


            if (WebSailingConfigManeger.IsSandBox)
            {
                // The \r\n splits the sandbox notice over two lines, and a leading space is
                // repeated on the second line so both lines start alike.
                SettingItems.Add(new LabelItem(" WebSailingはサンドボックスモードで起動されています。\r\n 設定は一時的に変更されるもので、保存されません"));
            }
            if (WebSailingConfigManeger.LockDowned)
            {
                SettingItems.Add(new LabelItem(" WebSailingはロックダウンモードになっています"));
            }
            //基本設定
            var general = new SettingPage();
            general.Name = "";
            general.Text = "全般";
            general.Description = "検索エンジンや、ホームページなど基本的な設定を変更します";
            general.SettingItems.Add(new TitleItem("全般"));
            // Path holds a slash-separated key such as core/DisableEffect. The handlers below also
            // pass '/' as the separator when they write a key into a ConfigFile.
            var VisualEffect = new CheckBoxItem();
            VisualEffect.Path = "core/DisableEffect";
            VisualEffect.Text = "視差効果を減らす";
            general.SettingItems.Add(VisualEffect);
            general.SettingItems.Add(new NewLineItem());
            var AutoCloseWindow = new CheckBoxItem();
            AutoCloseWindow.Text = "すべてのタブを閉じたらウィンドウを閉じる";
            AutoCloseWindow.Path = "Tabs/AllCloseWindowClose";
            // Chacked is set true only on some boxes, such as this one and WebGL on this page; the
            // others keep whatever Chacked defaults to.
            AutoCloseWindow.Chacked = true;
            general.SettingItems.Add(AutoCloseWindow);
            general.SettingItems.Add(new NewLineItem());
            var SmartChange = new CheckBoxItem();
            SmartChange.Text = "スマートタブ移動";
            SmartChange.Path = "Navigator/Tabs/Setting/SmartChange";
            general.SettingItems.Add(SmartChange);
            general.SettingItems.Add(new LineItem());
            general.SettingItems.Add(new TitleItem("便利な機能"));
            var CopyGenius = new CheckBoxItem();
            CopyGenius.Text = "ダウンロードしてコピー";
            CopyGenius.Path = "Page/CopyGenius";
            general.SettingItems.Add(CopyGenius);
            general.SettingItems.Add(new NewLineItem());
            var Print_Preview = new CheckBoxItem();
            Print_Preview.Text = "印刷プレビューを表示";
            Print_Preview.Path = "Page/Print/Preview";
            general.SettingItems.Add(Print_Preview);
            general.SettingItems.Add(new LineItem());
            general.SettingItems.Add(new TitleItem("ダークモード"));
            var Darkmode_Enabled = new CheckBoxItem();
            Darkmode_Enabled.Text = "ダークモードを有効にする";
            Darkmode_Enabled.Path = "Navigator/Window/Darkmode/Enable";
            general.SettingItems.Add(Darkmode_Enabled);
            general.SettingItems.Add(new NewLineItem());
            var Darkmode_Force = new CheckBoxItem();
            Darkmode_Force.Text = "システムの設定によらず、ダークモードを有効にする";
            Darkmode_Force.Path = "Navigator/Window/Darkmode/Force";
            general.SettingItems.Add(Darkmode_Force);
            general.SettingItems.Add(new NewLineItem());
            general.SettingItems.Add(new TitleItem("グラフィック"));
            var DisableGPU = new CheckBoxItem();
            DisableGPU.Path = "Page/Graphic/Disable-GPU";
            DisableGPU.Text = "GPUを無効化";
            general.SettingItems.Add(DisableGPU);
            general.SettingItems.Add(new NewLineItem());
            var DisableGPUVsync = new CheckBoxItem();
            DisableGPUVsync.Path = "Page/Graphic/Disable-GPU-VSync";
            DisableGPUVsync.Text = "GPUの垂直走査を無効化";
            general.SettingItems.Add(DisableGPUVsync);
            general.SettingItems.Add(new NewLineItem());
            var GraphicWebGL = new CheckBoxItem();
            GraphicWebGL.Path = "Page/Graphic/WebGL";
            GraphicWebGL.Text = "WebGLを使う";
            GraphicWebGL.Chacked = true;
            general.SettingItems.Add(GraphicWebGL);
            general.SettingItems.Add(new NewLineItem());
            general.SettingItems.Add(new TitleItem("ツール"));
            var ConfigEditor = new ButtonItem();
            // The handler is subscribed on the item object itself, so it stays attached when that
            // same object is appended to the page.
            ConfigEditor.Click += Bt_Click1;
            ConfigEditor.Text = "設定エディター";
            general.SettingItems.Add(ConfigEditor);
            var settingdialog = new ButtonItem();
            settingdialog.Click += Bt_Click2;
            settingdialog.Text = "設定パネル";
            general.SettingItems.Add(settingdialog);
            general.SettingItems.Add(new TitleItem("開発者向け"));
            var RemoteWebDebug = new CheckBoxItem();
            RemoteWebDebug.Path = "Developer/RemoteDebug/Enabled";
            RemoteWebDebug.Text = "リモートデバッグを有効にする";
            general.SettingItems.Add(RemoteWebDebug);
            general.SettingItems.Add(new LineItem());
            // This button opens the config-access panel through Bi2_Click.
            var ShowCf = new ButtonItem();
            ShowCf.Text = "設定へのアクセスを表示";
            ShowCf.Click += Bi2_Click;
            general.SettingItems.Add(ShowCf);
            // general is the first page in both lists. Each page goes into SettingPages and
            // SettingItems with nothing else between them, so the two lists keep the same page
            // order.
            this.SettingPages.Add(general);
            SettingItems.Add(general);

            //検索とホームページ
            var search = new SettingPage();
            search.Text = "検索とホームページ";
            search.Name = "search";
            search.SettingItems.Add(new TitleItem("検索とホームページ"));
            search.SettingItems.Add(new LabelItem("検索エンジン"));
            var SearchEngine = new TextItem();
            SearchEngine.Text = "設定";
            SearchEngine.Path = "Navigator/Seartch/EngineUrl";
            // Placeholder is only hint text. In the URL the user enters, %SQ% marks where the
            // search words are put, as the label after it states.
            SearchEngine.Placeholder = "https://google.com/search?q=%SQ%";
            search.SettingItems.Add(SearchEngine);
            search.SettingItems.Add(new LabelItem("%SQ%には検索語句が入ります"));
            search.SettingItems.Add(new LineItem());
            search.SettingItems.Add(new LabelItem("ホームページ"));
            var HomePage = new TextItem();
            HomePage.Text = "設定";
            HomePage.Path = "Navigator/Tabs/Home/PageUrl";
            HomePage.Placeholder = "websailing://home";
            search.SettingItems.Add(HomePage);
            search.SettingItems.Add(new LineItem());
            this.SettingPages.Add(search);
            SettingItems.Add(search);

            //ページの設定
            var page = new SettingPage();
            page.Text = "ページの設定";
            page.Description = "ウェブページに許可するコンテンツなどを選択します";
            page.Name = "page";
            page.SettingItems.Add(new TitleItem("ページ設定"));
            var poupallow = new CheckBoxItem();
            poupallow.Path = "Navigator/Tabs/Popup/Block";
            poupallow.Text = "ポップアップをブロックする";
            page.SettingItems.Add(poupallow);
            page.SettingItems.Add(new NewLineItem());
            var popupToolbar = new CheckBoxItem();
            popupToolbar.Path = "Navigator/Tabs/Popup/ToolBar";
            popupToolbar.Text = "ポップアップでツールバーを表示する";
            page.SettingItems.Add(popupToolbar);
            page.SettingItems.Add(new NewLineItem());
            // cookieStorage is built before mediaStream but appended after it, so the media stream
            // box comes first on the page.
            var cookieStorage = new CheckBoxItem();
            cookieStorage.Path = "Page/Security/Cookie/CookieAllow";
            cookieStorage.Text = "Cookieを許可";
            var mediaStream = new CheckBoxItem();
            mediaStream.Path = "Page/MediaStream/Enable";
            mediaStream.Text = "メディアストリームを使う";
            page.SettingItems.Add(mediaStream);
            page.SettingItems.Add(new NewLineItem());
            page.SettingItems.Add(cookieStorage);
            page.SettingItems.Add(new NewLineItem());
            var javascriptAllowClip = new CheckBoxItem();
            javascriptAllowClip.Path = "Page/Security/JavaScript/AccessClipboard";
            javascriptAllowClip.Text = "クリップボードへのアクセスを許可";
            javascriptAllowClip.Chacked = true;
            page.SettingItems.Add(javascriptAllowClip);
            page.SettingItems.Add(new NewLineItem());
            var javaScriptCloseWindow = new CheckBoxItem();
            javaScriptCloseWindow.Path = "Page/Security/JavaScript/CloseWindows";
            javaScriptCloseWindow.Text = "JavaScriptによってウィンドウが閉じられることを許可";
            javaScriptCloseWindow.Chacked= true;
            page.SettingItems.Add(javaScriptCloseWindow);
            page.SettingItems.Add(new NewLineItem());
            var localStorage = new CheckBoxItem();
            localStorage.Path = "Page/Security/LocalStorage";
            localStorage.Text = "ストレージへのアクセスを許可";
            localStorage.Chacked = true;
            page.SettingItems.Add(localStorage);
            page.SettingItems.Add(new NewLineItem());
            var cachedata = new CheckBoxItem();
            cachedata.Path = "core/Application/UseCache";
            cachedata.Text = "キャッシュを使う";
            cachedata.Chacked = true;
            page.SettingItems.Add(cachedata);
            page.SettingItems.Add(new NewLineItem());
            var DatabaseSupport = new CheckBoxItem();
            DatabaseSupport.Path = "Page/DataBase";
            DatabaseSupport.Text = "データベースのサポートを有効化";
            DatabaseSupport.Chacked= true;
            page.SettingItems.Add(DatabaseSupport);
            page.SettingItems.Add(new NewLineItem());
            var imgLoader = new CheckBoxItem();
            imgLoader.Path = "Page/Security/UseImageWithNetwork";
            imgLoader.Text = "ネットワーク上の画像を読み込む";
            imgLoader.Chacked = true;
            page.SettingItems.Add(imgLoader);
            page.SettingItems.Add(new NewLineItem());
            var fontLoader = new CheckBoxItem();
            fontLoader.Path = "Page/Font/RemoteFonts";
            fontLoader.Text = "ネットワーク上のフォントを読み込む";
            fontLoader.Chacked = true;
            page.SettingItems.Add(fontLoader);
            page.SettingItems.Add(new NewLineItem());
            var FitToImage = new CheckBoxItem();
            FitToImage.Path = "Page/Image/ImageShrinkStandaloneToFit";
            FitToImage.Text = "画像をフィットさせる";
            FitToImage.Chacked = true;
            page.SettingItems.Add(FitToImage);
            page.SettingItems.Add(new NewLineItem());
            var DomPaste = new CheckBoxItem();
            DomPaste.Path = "Page/Security/JavaScript/DomPaste";
            DomPaste.Text = "スタイルごと貼り付け";
            DomPaste.Chacked = true;
            page.SettingItems.Add(DomPaste);
            page.SettingItems.Add(new LineItem());
            page.SettingItems.Add(new TitleItem("ページ設定"));
            page.SettingItems.Add(new LabelItem("既定の文字コード"));
            var DefaultEncording = new TextItem();
            DefaultEncording.Path = "Page/Default/Encording";
            DefaultEncording.Text = "設定";
            // This is a free-form text entry stored under Page/Default/Encording; the placeholder
            // only labels the empty box.
            DefaultEncording.Placeholder = "既定のエンコーディング";

            page.SettingItems.Add(DefaultEncording);
            page.SettingItems.Add(new LineItem());
            // The link stores no value and has no Path. Its only effect is opening the language
            // manager through Bt_Click.
            var DefaultLanguage = new LinkItem();
            DefaultLanguage.Text = "ページの言語を変更";
            DefaultLanguage.Click += Bt_Click;

            page.SettingItems.Add(DefaultLanguage);
            SettingPages.Add(page);
            SettingItems.Add(page);
            //セキュリティ
            var security = new SettingPage();
            //Certificate
            security.SettingItems.Add(new TitleItem("セキュリティ"));
            // The security page's Name, Text and Description are assigned only after its items are
            // added, but still before the page joins either list.
            var ErrorBlock = new CheckBoxItem();
            ErrorBlock.Path = "Security/Certificate/ErrorBlock";
            ErrorBlock.Text = "セキュリティエラーが発生した場合に読み込みをキャンセル";
            security.SettingItems.Add(ErrorBlock);
            var IgnoreError = new CheckBoxItem();
            IgnoreError.Path = "Security/Certificate/IgnoreCertificateErrors";
            IgnoreError.Text = "セキュリティエラーを無視";
            security.SettingItems.Add(IgnoreError);
            security.SettingItems.Add(new NewLineItem());
            //ファイルアクセス
            var FileAccess = new CheckBoxItem();
            FileAccess.Path = "Page/Security/File/FileAccessFromFileUrls";
            FileAccess.Text = "ファイルURLを許可";
            // This box starts checked, like most boxes on the page settings page.
            FileAccess.Chacked = true;
            security.SettingItems.Add(FileAccess);
            security.SettingItems.Add(new NewLineItem());
            var WC2T = new CheckBoxItem();
            // The key sits under Navigator/Tabs/Setting next to SmartChange from the general page,
            // even though the box is shown on the security page.
            WC2T.Path = "Navigator/Tabs/Setting/WindowClosetoTabClose";
            WC2T.Text = "ウィンドウを閉じずに、タブを閉じる";
            security.SettingItems.Add(WC2T);
            security.Name = "security";
            security.Text = "セキュリティ";
            security.Description = "ユーザーのセキュリティに関する設定を変更できます";
            this.SettingPages.Add(security);
            SettingItems.Add(security);


            //詳細設定
            var flags = new SettingPage();
            flags.Text = "詳細設定";
            flags.Name = "flags";
            // The detail page opens with a NewLineItem before its first title.
            flags.SettingItems.Add(new NewLineItem());
            flags.SettingItems.Add(new TitleItem("WebSailingUpdate"));
            var DisableAutoUpdate = new CheckBoxItem();
            DisableAutoUpdate.Path = "core/DisableAutoUpdate";
            DisableAutoUpdate.Text = "自動更新を停止";
            flags.SettingItems.Add(DisableAutoUpdate);
            flags.SettingItems.Add(new NewLineItem());
            var sideloadUpdate = new ButtonItem();
            sideloadUpdate.Text = "更新をサイドロード";
            // Sideload_update_Click records a chosen zip file in the system settings file.
            sideloadUpdate.Click += Sideload_update_Click;
            flags.SettingItems.Add(sideloadUpdate);
            flags.SettingItems.Add(new LineItem());
            flags.SettingItems.Add(new LineItem());
            flags.SettingItems.Add(new TitleItem("WSOFTConfig"));
            var ConfigBuilder = new ButtonItem();
            ConfigBuilder.Text = "設定ファイルの置換";

            // Bi_Click swaps the in-memory configuration for a chosen file, while Ss_Click (the
            // sideload button below) merges a file into the settings file on disk.
            ConfigBuilder.Click += Bi_Click;
            flags.SettingItems.Add(ConfigBuilder);
            var LockDowd = new ButtonItem();
            LockDowd.Text = "ロックダウン";
            // Lck_Click calls WebSailingConfigManeger.LockDown directly on the raising thread.
            LockDowd.Click += Lck_Click;
            flags.SettingItems.Add(LockDowd);
            flags.SettingItems.Add(new LineItem());
            flags.SettingItems.Add(new TitleItem("その他"));
            var ConfigFS = new ButtonItem();
            ConfigFS.Text = "アプリケーション設定ファイルの編集";
            ConfigFS.Click += Sts_Click;
            // ConfigFL is created here but only gets its text and handler, and is appended, after
            // ConfigFS and a NewLineItem.
            var ConfigFL = new ButtonItem();
            flags.SettingItems.Add(ConfigFS);
            flags.SettingItems.Add(new NewLineItem());
            ConfigFL.Text = "アプリケーション設定ファイルのサイドロード";
            ConfigFL.Click += Ss_Click;
            flags.SettingItems.Add(ConfigFL);

            flags.SettingItems.Add(new NewLineItem());
            var ExitApp = new ButtonItem();
            ExitApp.Text = "WebSailingを終了";
            // Stw_Click calls Application.Exit.
            ExitApp.Click += Stw_Click;
            flags.SettingItems.Add(ExitApp);
            var AppRestart = new ButtonItem();
            AppRestart.Text = "WebSailingを再起動";
            // Rtw_Click hands straight to WebSailingManeger.Restart.
            AppRestart.Click += Rtw_Click;

            flags.SettingItems.Add(AppRestart);
            SettingPages.Add(flags);
            SettingItems.Add(flags);

            var about = new SettingPage();
            about.Name = "about";
            about.Text = "WebSaillingについて";
            var aboutctrl = new RawHTMLControl();
            aboutctrl.Markup = string.Format(@"<div class=""card mb-3"">
  <img src=""websailing://resources/PRODUCT_LOGO.png"" class=""card-img-top"" alt=""WebSailing NX"">
  <div class=""card-body"">
    <h5 class=""card-title"">{0}</h5>
    <p class=""card-text"">{1}</p>
    <p class=""card-text""><small class=""text-muted"">{2}</small></p>
  </div>
</div><ul class=""nav justify-content-center"">
<li class=""nav-item""><a href=""websailing://news"" class=""nav-link"">最新情報</a></li><li class=""nav-item""><a href=""https://docs.vendor.example/websailing/"" class=""nav-link"">ヘルプ</a></li>
 <li class=""nav-item"">
                    <a href=""websailing://version"" class=""nav-link"">詳細なバージョン情報</a>
                </li>
              </ul>", "WebSailing NX", "バージョン " + WebSailingManeger.Version + " based Chromium " + CefSharp.Cef.ChromiumVersion, "WebSailingはCefSharpなどのオープンソースプロジェクトによって実現しました");
            about.SettingItems.Add(aboutctrl);

            // The about page holds only the HTML control, with no title or config-bound items.
            // Unlike the other pages, it is added to SettingItems before SettingPages.
            SettingItems.Add(about);
            this.SettingPages.Add(about);
        }

        /// <summary>
        /// Shows a new WSCONFIOPanel from inside Host.RunUIThred. Show is modeless, so each click
        /// opens another window.
        /// </summary>
        private void Bi2_Click(object sender, EventArgs e)
        {
            Host.RunUIThred(() =>
            {
                new WSCONFIOPanel().Show();
            });
        }

        private void Lnk_Click(object sender, EventArgs e)
        {
            Host.Go("websailing://version");
        }

        /// <summary>
        /// Passes the help address that also appears in the about markup to Host.Go.
        /// </summary>
        private void Ws_Click(object sender, EventArgs e)
        {
            Host.Go("https://docs.vendor.example/websailing/");
        }

        /// <summary>
        /// Wraps a new Menu in a ControlHost and shows it modelessly inside Host.RunUIThred,
        /// creating a fresh window per click.
        /// </summary>
        private void Bt_Click2(object sender, EventArgs e)
        {
            Host.RunUIThred(() =>
            {
                new ControlHost(new Menu()).Show();
            });
        }

        /// <summary>
        /// Opens a new ConfigEditor with no Config assigned, unlike Ss_Click, which sets Config
        /// before showing its editor.
        /// </summary>
        private void Bt_Click1(object sender, EventArgs e)
        {
            Host.RunUIThred(() =>
            {
                new ConfigEditor().Show();
            });
        }

        /// <summary>
        /// Opens a new LangageManager window for each click, through Host.RunUIThred.
        /// </summary>
        private void Bt_Click(object sender, EventArgs e)
        {
            Host.RunUIThred(() =>
            {
                new LangageManager().Show();
            });
        }

        /// <summary>
        /// Lets the user pick an update file and records its path in the system settings file, then
        /// offers an immediate restart. Cancelling the file dialog skips every step, leaving the
        /// file untouched.
        /// </summary>
        private void Sideload_update_Click(object sender, EventArgs e)
        {
            WebSailingManeger.InitForm1.RunUIThred(() =>
            {
                OpenFileDialog d = new OpenFileDialog();
                d.Filter = @"Zipファイル|*.zip|すべてのファイル|*.*";
                if (d.ShowDialog() == DialogResult.OK)
                {
                    // Loads the whole system settings file, writes one key and saves it back to
                    // the same path, so the other loaded entries are written out with it. For
                    // example, choosing a zip stores its full path under
                    // Application/Install/Sideload. The save happens before the prompt, so
                    // answering No still leaves the path recorded.
                    var C = ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path,null);
                    C.Write("Application/Install/Sideload", d.FileName,'/');
                    C.SaveAsFile(WebSailingConfigManeger.system_setting_path);
                    if (MessageBox.Show("アップデートを予約しました。\r\n今すぐ更新を適用しますか？", "WebSailing", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Restart is called only on Yes; on No the handler just returns with the
                        // file already saved.
                        WebSailingManeger.Restart("");
                    }
                }
            });
        }


        /// <summary>
        /// Lets the user pick a .wsconf file, review it in a modal ConfigEditor, and on
        /// confirmation merge it into the system settings file on disk. m_config is not touched
        /// here, and the final message says the change applies after a restart. Nothing runs past
        /// Form1.TryPUSC if it returns false, and nothing is written if the file dialog is
        /// cancelled or the user answers No.
        /// </summary>
        private void Ss_Click(object sender, EventArgs e)
        {
            WebSailingManeger.InitForm1.RunUIThred(() =>
            {
                if (Form1.TryPUSC("設定"))
                {
                    OpenFileDialog d = new OpenFileDialog();
                    d.Filter = @"WSOFTConfigファイル|*.wsconf|すべてのファイル|*.*";
                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        MessageBox.Show("この操作により変更される内容を確認してください。", "WebSailing");
                        ConfigEditor configEditor = new ConfigEditor();
                        configEditor.Config = ConfigFile.FromFile(d.FileName,null);
                        // ShowDialog blocks until the editor closes, and its result is not
                        // checked. Only the Yes/No prompt that follows decides whether
                        // configEditor.Config is merged.
                        configEditor.ShowDialog();
                        if (MessageBox.Show("この内容でアプリケーション設定ファイルを変更しますか？","WebSailing",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
                        {
                            // The merge is applied to a freshly loaded copy of the settings file,
                            // which is then saved back to the same path.
                            var C = ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path,null);
                            C.Merge(configEditor.Config);
                            C.SaveAsFile(WebSailingConfigManeger.system_setting_path);
                            MessageBox.Show("アプリケーション設定ファイルを読み込みました。\r\n変更は再起動後に適用されます。","WebSailing",MessageBoxButtons.OK,MessageBoxIcon.Information);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Makes the same WebSailingManeger.Restart call the sideload handler makes after a Yes,
        /// with no prompt first.
        /// </summary>
        private void Rtw_Click(object sender, EventArgs e)
        {
            WebSailingManeger.Restart("");
        }

        /// <summary>
        /// Application.Exit asks all message loops to end and closes the open forms.
        /// </summary>
        private void Stw_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Starts a second copy of the running executable with the /app-wsconf-edit switch, then
        /// calls Application.Exit. Start comes first, so the new process is launched while this
        /// instance is still running. The += appends the switch to this fresh StartInfo's
        /// Arguments.
        /// </summary>
        private void Sts_Click(object sender, EventArgs e)
        {

            var A = new System.Diagnostics.Process();
            A.StartInfo.FileName = Application.ExecutablePath;
            A.StartInfo.Arguments += "/app-wsconf-edit";
            A.Start();
            Application.Exit();

        }

        /// <summary>
        /// Calls WebSailingConfigManeger.LockDown and then shows a confirmation on the raising
        /// thread, not through RunUIThred. A factory built after this shows the lockdown notice
        /// whenever LockDowned reports true.
        /// </summary>
        private void Lck_Click(object sender, EventArgs e)
        {
            WebSailingConfigManeger.LockDown();
            MessageBox.Show("ロックダウンしました。","WebSailing");
        }

        /// <summary>
        /// Replaces WebSailingConfigManeger.m_config with the chosen file, in memory only. Nothing
        /// is saved here, and unlike Ss_Click there is no review step or confirmation prompt.
        /// </summary>
        private void Bi_Click(object sender, EventArgs e)
        {
            WebSailingManeger.InitForm1.RunUIThred(() =>
            {
                if (Form1.TryPUSC("設定"))
                {
                    OpenFileDialog d = new OpenFileDialog();
                    d.Filter = @"WSOFTConfigファイル|*.wsconf|すべてのファイル|*.*";
                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        WebSailingConfigManeger.m_config = ConfigFile.FromFile(d.FileName,null);
                    }
                }
            });
        }
    }
}
