using CefSharp.WinForms;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WSPlugin;

namespace WebSailing
{
    /// <summary>
    /// ブラウザーのウィンドウ。タブごとにBrowserTabを持つ
    /// </summary>
    public class Form1 : Form, IWSPluginHost
    {
        public StartupFlags StartupFlags;
        public bool Private;
        public TabControl tabControl1 = new TabControl { Dock = DockStyle.Fill };
        public ToolStrip toolStrip1 = new ToolStrip { Dock = DockStyle.Top };
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Top };
        public ContextMenuStrip contextMenuStrip1 = new ContextMenuStrip();

        public Form1(StartupFlags startupFlags) : this(null, false, startupFlags)
        {
        }

        public Form1(string url, StartupFlags startupFlags) : this(url, false, startupFlags)
        {
        }

        public Form1(string url, bool IsPrivate, StartupFlags startupFlags)
        {
            StartupFlags = startupFlags;
            Private = IsPrivate;
            if (WebSailingManeger.InitForm1 == null)
            {
                WebSailingManeger.InitForm1 = this;
            }
            Text = WebSailingManeger.ProductName;
            ClientSize = new Size(1000, 700);
            toolStrip1.Items.Add("戻る", null, (sender, e) => SelectedTab?.GoBack());
            toolStrip1.Items.Add("進む", null, (sender, e) => SelectedTab?.GoForward());
            toolStrip1.Items.Add("更新", null, (sender, e) => SelectedTab?.Reload());
            toolStrip1.Items.Add("ホーム", null, (sender, e) => Go(WebSailingConfigManeger.ReadSafeString("Navigator/Tabs/Home/PageUrl", "websailing://home")));
            toolStrip1.Items.Add("移動", null, (sender, e) => Go(textBox1.Text));
            toolStrip1.Items.Add("＋", null, (sender, e) => NewTab(null, true)).ToolTipText = "新しいタブ";
            toolStrip1.Items.Add("×", null, (sender, e) => CloseTab(SelectedTab)).ToolTipText = "タブを閉じる";
            toolStrip1.Items.Add(new ToolStripDropDownButton("拡張機能") { DropDown = contextMenuStrip1 });
            toolStrip1.Items.Add("設定", null, (sender, e) => new ControlHost(new Menu()).Show());
            textBox1.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    Go(textBox1.Text);
                    e.SuppressKeyPress = true;
                }
            };
            tabControl1.SelectedIndexChanged += (sender, e) => ShowAddress();
            Controls.Add(tabControl1);
            Controls.Add(textBox1);
            Controls.Add(toolStrip1);
            FormClosing += Form1_FormClosing;
            NewTab(url, true);
        }

        public BrowserTab SelectedTab
        {
            get { return tabControl1.SelectedTab?.Controls.OfType<BrowserTab>().FirstOrDefault(); }
        }

        public ChromiumWebBrowser SelectedBrowser
        {
            get { return SelectedTab?.browser; }
        }

        public BrowserTab NewTab(string url, bool select)
        {
            var page = new TabPage("新しいタブ");
            var tab = new BrowserTab(this, Private, url);
            tab.Dock = DockStyle.Fill;
            page.Controls.Add(tab);
            tabControl1.TabPages.Add(page);
            if (select)
            {
                tabControl1.SelectedTab = page;
            }
            tab.NewWindow += (sender, e) => RunUIThred(() => e.NewBrowser = NewTab(e.targetURL, e.ForeGrand).browser);
            tab.CloseWindow += (sender, e) => RunUIThred(() => CloseTab(tab));
            tab.browser.AddressChanged += (sender, e) => BeginInvoke(new Action(ShowAddress));
            tab.browser.TitleChanged += (sender, e) => BeginInvoke(new Action(ShowAddress));
            return tab;
        }

        public void CloseTab(BrowserTab tab)
        {
            if (tab == null || tab.OnClosing())
            {
                return;
            }
            var page = tab.Parent;
            tabControl1.TabPages.Remove((TabPage)page);
            page.Dispose();
            if (tabControl1.TabCount == 0)
            {
                if (WebSailingConfigManeger.ReadSafeBool("Tabs/AllCloseWindowClose", true))
                {
                    Close();
                }
                else
                {
                    NewTab(null, true);
                }
            }
        }

        void ShowAddress()
        {
            textBox1.Text = SelectedBrowser?.Address;
            Text = SelectedTab?.Title + " - " + WebSailingManeger.ProductName;
        }

        /// <summary>
        /// 「ウィンドウを閉じずに、タブを閉じる」のときは選択中のタブだけを閉じる
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && tabControl1.TabCount > 1 && WebSailingConfigManeger.ReadSafeBool("Navigator/Tabs/Setting/WindowClosetoTabClose", false))
            {
                e.Cancel = true;
                CloseTab(SelectedTab);
            }
        }

        public void RunUIThred(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        public void Go(string url)
        {
            SelectedTab?.Go(url);
        }

        /// <summary>
        /// ロックダウン中は設定の変更を許可しない
        /// </summary>
        public static bool TryPUSC(string name)
        {
            if (WebSailingConfigManeger.LockDowned)
            {
                MessageBox.Show("ロックダウンされているため、" + name + "を変更できません。", "WebSailing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
}
