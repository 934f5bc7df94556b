using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WSPlugin.SettingItems;

namespace WebSailing
{
    /// <summary>
    /// 設定パネル。左で選んだページを右に表示する
    /// </summary>
    public class Menu : UserControl
    {
        internal WebSailingSettingUIFactory Factory;
        public ListBox listBox1 = new ListBox { Dock = DockStyle.Left, Width = 180, DisplayMember = "Text", IntegralHeight = false };
        public Panel panel1 = new Panel { Dock = DockStyle.Fill };

        public Menu()
        {
            Size = new Size(820, 560);
            Factory = new WebSailingSettingUIFactory(WebSailingManeger.InitForm1);
            Controls.Add(panel1);
            Controls.Add(listBox1);
            // 状態の表示(管理者権限、サンドボックス、ロックダウン)
            foreach (var label in Factory.SettingItems.Where(item => !(item is SettingPage)).Reverse())
            {
                label.Dock = DockStyle.Top;
                Controls.Add(label);
            }
            listBox1.Items.AddRange(Factory.SettingPages.ToArray());
            listBox1.SelectedIndexChanged += (sender, e) =>
            {
                panel1.Controls.Clear();
                panel1.Controls.Add((SettingPage)listBox1.SelectedItem);
            };
            listBox1.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// コントロールをウィンドウとして表示する
    /// </summary>
    public class ControlHost : Form
    {
        public ControlHost(Control control)
        {
            Text = WebSailingManeger.ProductName;
            ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }
    }
}
