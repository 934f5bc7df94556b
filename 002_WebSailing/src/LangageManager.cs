using System.Drawing;
using System.Windows.Forms;

namespace WebSailing
{
    /// <summary>
    /// ページの言語(Accept-Language)を変更する
    /// </summary>
    public class LangageManager : Form
    {
        public TextBox textBox1 = new TextBox { Width = 360 };
        public Button button1 = new Button { Text = "OK" };

        public LangageManager()
        {
            Text = "ページの言語";
            ClientSize = new Size(400, 110);
            var label = new Label { Text = "優先する言語(カンマ区切り、例: en, fr)", AutoSize = true, Location = new Point(12, 12) };
            textBox1.Location = new Point(12, 36);
            textBox1.Text = WebSailingConfigManeger.ReadSafeString("world/AcceptLanguageList", "en");
            button1.Location = new Point(297, 70);
            button1.Click += (sender, e) =>
            {
                WebSailingConfigManeger.m_config.Write("world/AcceptLanguageList", textBox1.Text, '/');
                Close();
            };
            Controls.Add(label);
            Controls.Add(textBox1);
            Controls.Add(button1);
            AcceptButton = button1;
        }
    }
}
