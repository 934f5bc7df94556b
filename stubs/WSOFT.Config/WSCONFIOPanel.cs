// Stand-in for WSOFT.Config's access panel (not served by any registry): lists each settings
// read and write as it happens.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WSOFT.Config.UI
{
    public class WSCONFIOPanel : Form
    {
        public ListBox listBox1 = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        public WSCONFIOPanel()
        {
            Text = "WSOFTConfig アクセス";
            ClientSize = new Size(600, 300);
            Controls.Add(listBox1);
            ConfigFile.Accessed += OnAccessed;
            FormClosed += (s, e) => ConfigFile.Accessed -= OnAccessed;
        }

        void OnAccessed(string kind, string path, string value)
        {
            string line = DateTime.Now.ToString("HH:mm:ss") + " " + kind + " " + path + " = " + value;
            if (IsHandleCreated) BeginInvoke(new Action(() => listBox1.Items.Add(line)));
        }
    }
}
