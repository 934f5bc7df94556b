/*
 * Defines two windows. The popup has a read-only address box and a toolbar of four buttons that
 * starts hidden. FullScreenHost is a borderless, maximized window for a tab in full screen, and it
 * turns a user's close into leaving full screen instead.
 */
using System.Windows.Forms;

namespace WebSailing
{
    /// <summary>
    /// ポップアップウィンドウ。ツールバー(panel1)は設定で表示する
    /// </summary>
    public class popup : Form
    {
        public TextBox textBox1 = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
        public Panel panel1 = new Panel { Dock = DockStyle.Top, Height = 30, Visible = false };
        public Button button1 = new Button { Text = "移動", Dock = DockStyle.Left };
        public Button button2 = new Button { Text = "戻る", Dock = DockStyle.Left };
        public Button button3 = new Button { Text = "進む", Dock = DockStyle.Left };
        public Button button4 = new Button { Text = "更新", Dock = DockStyle.Left };

        public popup()
        {
            // Docking places the last-added control at the edge, so the buttons appear left to
            // right as 戻る, 進む, 更新, 移動.
            panel1.Controls.Add(button1);
            panel1.Controls.Add(button4);
            panel1.Controls.Add(button3);
            panel1.Controls.Add(button2);
            // Both are docked to the top; panel1 is added last, so it sits above the address box
            // when shown.
            Controls.Add(textBox1);
            Controls.Add(panel1);
        }
    }

    /// <summary>
    /// 全画面表示のときにブラウザーを載せるウィンドウ
    /// </summary>
    public class FullScreenHost : Form
    {
        public FullScreenHost(BrowserTab tab)
        {
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Maximized;
            FormClosing += (sender, e) =>
            {
                // Only closes started by the user are cancelled; closes from the app or from
                // Windows go ahead.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    tab.FullScreen(false);
                }
            };
        }
    }
}
