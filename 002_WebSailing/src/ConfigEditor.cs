using System.Drawing;
using System.Windows.Forms;
using WSOFT.Config;

namespace WebSailing
{
    /// <summary>
    /// 設定エディター。Configを指定しなければアプリケーション設定を編集し、OKで保存する
    /// </summary>
    public class ConfigEditor : Form
    {
        /// <summary>呼び出し側が設定したときは、メモリ上で変更するだけで保存しない</summary>
        public ConfigFile Config;
        public DataGridView dataGridView1 = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        public Button button1 = new Button { Text = "OK" };
        public Button button2 = new Button { Text = "キャンセル", DialogResult = DialogResult.Cancel };
        bool system;

        public ConfigEditor()
        {
            Text = "設定エディター";
            ClientSize = new Size(640, 420);
            dataGridView1.Columns.Add("path", "パス");
            dataGridView1.Columns.Add("value", "値");
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panel.Controls.Add(button2);
            panel.Controls.Add(button1);
            Controls.Add(dataGridView1);
            Controls.Add(panel);
            AcceptButton = button1;
            CancelButton = button2;
            button1.Click += (sender, e) =>
            {
                Apply();
                DialogResult = DialogResult.OK;
                Close();
            };
            Load += (sender, e) =>
            {
                system = Config == null;
                Config = Config ?? WebSailingConfigManeger.SystemConfig;
                foreach (var entry in Config.GetEntries('/'))
                {
                    dataGridView1.Rows.Add(entry.Key, entry.Value);
                }
            };
        }

        /// <summary>表の内容でConfigを置き換える(行の追加と削除を含む)</summary>
        void Apply()
        {
            foreach (string path in Config.GetEntries('/').Keys)
            {
                Config.Delete(path, '/');
            }
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                string path = row.Cells[0].Value as string;
                if (!string.IsNullOrEmpty(path))
                {
                    Config.Write(path, row.Cells[1].Value as string ?? "", '/');
                }
            }
            if (system)
            {
                Config.SaveAsFile(WebSailingConfigManeger.system_setting_path);
            }
        }
    }
}
