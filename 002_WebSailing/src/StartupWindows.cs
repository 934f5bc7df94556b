using CefSharp;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WebSailing
{
    /// <summary>
    /// 初回起動。データフォルダーを作成して再起動する
    /// </summary>
    public class Welcome : Form
    {
        public Button button1 = new Button { Text = "はじめる", AutoSize = true };

        public Welcome()
        {
            Text = "WebSailingへようこそ";
            ClientSize = new Size(420, 150);
            Controls.Add(new Label { Text = "WebSailingへようこそ。\r\n「はじめる」を押すと、データフォルダーを作成してブラウザーを起動します。", Location = new Point(12, 12), Size = new Size(396, 80) });
            button1.Location = new Point(300, 105);
            button1.Click += (sender, e) =>
            {
                Setup();
                WebSailingManeger.Restart("");
            };
            Controls.Add(button1);
        }

        public static void Setup()
        {
            Directory.CreateDirectory(WebSailingManeger.GetWebSailingDirectory);
            Directory.CreateDirectory(WebSailingManeger.GetWebSailingDirecttoryWithSpecified("UserData"));
            Directory.CreateDirectory(WebSailingManeger.GetWebSailingDirecttoryWithSpecified("UserData\\temp"));
            Directory.CreateDirectory(WebSailingManeger.GetWebSailingDirecttoryWithSpecified("Extensions"));
            File.WriteAllText(WebSailingManeger.GetWebSailingDirectory + "\\UserData\\history.wsc", "");
            WebSailingConfigManeger.SystemConfig.SaveAsFile(WebSailingConfigManeger.system_setting_path);
            WebSailingConfigManeger.m_config.SaveAsFile(WebSailingConfigManeger.user_setting_path);
        }
    }

    /// <summary>
    /// 回復(Shiftを押しながら起動)
    /// </summary>
    public class Startup : Form
    {
        public Startup()
        {
            Text = "WebSailing 回復";
            ClientSize = new Size(360, 150);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(12) };
            panel.Controls.Add(new Label { Text = "起動方法を選んでください", AutoSize = true });
            AddButton(panel, "設定をリセットして起動", () =>
            {
                WebSailingConfigManeger.ResetSystemSettings();
                WebSailingConfigManeger.InitSystemSettings();
            });
            AddButton(panel, "セーフモードで起動", () =>
            {
                WebSailingConfigManeger.EnableSafeMode();
                WebSailingConfigManeger.InitSystemSettings();
            });
            AddButton(panel, "そのまま起動", () => { });
            Controls.Add(panel);
        }

        internal static void AddButton(Control panel, string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) =>
            {
                action();
                button.FindForm().Close();
            };
            panel.Controls.Add(button);
        }
    }

    /// <summary>
    /// 起動できなかったときのエラー、またはnullで診断情報を表示する
    /// </summary>
    public class EmergencyMode : Form
    {
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public EmergencyMode(Exception ex)
        {
            Text = ex == null ? "WebSailing 診断" : "WebSailing エマージェンシーモード";
            ClientSize = new Size(600, 400);
            textBox1.Text = ex != null ? "WebSailingでエラーが発生しました。\r\n\r\n" + ex : string.Join("\r\n", new[]
            {
                "バージョン: " + WebSailingManeger.Version,
                "Chromium: " + Cef.ChromiumVersion,
                "データフォルダー: " + WebSailingManeger.GetWebSailingDirectory + (Directory.Exists(WebSailingManeger.GetWebSailingDirectory) ? "" : " (ありません)"),
                "アプリケーション設定ファイル: " + WebSailingConfigManeger.system_setting_path + (File.Exists(WebSailingConfigManeger.system_setting_path) ? "" : " (ありません)"),
                "ユーザー設定ファイル: " + WebSailingConfigManeger.user_setting_path + (File.Exists(WebSailingConfigManeger.user_setting_path) ? "" : " (ありません)"),
                "セーフモード: " + WebSailingConfigManeger.IsSafeMode,
                "サンドボックスモード: " + WebSailingConfigManeger.IsSandBox,
                "ロックダウン: " + WebSailingConfigManeger.LockDowned,
                "管理者権限: " + WebSailingManeger.IsAdministrator,
                "OS: " + Environment.OSVersion,
            });
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            Startup.AddButton(panel, "再起動", () => WebSailingManeger.Restart(""));
            Startup.AddButton(panel, "設定をリセット", WebSailingConfigManeger.ResetSystemSettings);
            Startup.AddButton(panel, "閉じる", () => { });
            Controls.Add(textBox1);
            Controls.Add(panel);
        }
    }

    /// <summary>
    /// 起動スイッチとアドレスを選んで起動する
    /// </summary>
    public class startupconfig : Form
    {
        public CheckedListBox checkedListBox1 = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Bottom };

        public startupconfig()
        {
            Text = "起動オプション";
            ClientSize = new Size(360, 300);
            checkedListBox1.Items.AddRange(new object[] { "/safemode", "/secret", "/sandbox", "/disable-proxy", "/disable-plugin", "/disable-plugin-preprocess", "/disable-visualstyles", "/dignostics" });
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            Startup.AddButton(panel, "起動", () => Process.Start(Application.ExecutablePath, Arguments));
            Controls.Add(checkedListBox1);
            Controls.Add(new Label { Text = "アドレス", Dock = DockStyle.Bottom });
            Controls.Add(textBox1);
            Controls.Add(panel);
        }

        public string Arguments
        {
            get { return string.Join(" ", checkedListBox1.CheckedItems.Cast<string>().Concat(new[] { textBox1.Text }.Where(url => url != ""))); }
        }
    }
}
