/*
 * Builds settings pages from WinForms panels that size to their content and lay their children out
 * left to right. A SettingPage keeps its items in SettingItems and moves them into Controls only
 * when it is first created, adding flow breaks so that titles and lines get a row of their own and
 * a NewLineItem ends a row. Check-box and text items are bound to a slash-separated config path.
 * When created, they read the user config through WebSailingConfigManeger, falling back to a
 * default, and they write back on toggle or button click. Items, Path and the other properties
 * must therefore be set before the page is shown.
 */
using CefSharp.WinForms;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WebSailing;

namespace WSPlugin.SettingItems
{
    /// <summary>
    /// 設定画面の部品。ページの中で左から順に並ぶ
    /// </summary>
    public class SettingControl : FlowLayoutPanel
    {
        public SettingControl()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // With WrapContents off, an item's own child controls stay on one line; SettingPage
            // turns wrapping back on to flow the items.
            WrapContents = false;
        }
    }

    public class SettingPage : SettingControl
    {
        public string Description { get; set; }
        /// <summary>
        /// Filled by the caller before the page is shown; OnCreateControl reads this list to
        /// populate Controls.
        /// </summary>
        public List<SettingControl> SettingItems { get; } = new List<SettingControl>();

        public SettingPage()
        {
            // With AutoSize off and Dock set to Fill, the page takes its parent's size and scrolls
            // instead of growing.
            AutoSize = false;
            AutoScroll = true;
            WrapContents = true;
            Dock = DockStyle.Fill;
        }

        /// <summary>NewLineItemで改行し、見出しと線は一行を使う</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!string.IsNullOrEmpty(Description))
            {
                // The description becomes a label at the front, followed by a row break, so it
                // sits on its own row above every other item.
                SettingItems.Insert(0, new LabelItem(Description));
                SettingItems.Insert(1, new NewLineItem());
            }
            foreach (var item in SettingItems)
            {
                bool line = item is TitleItem || item is LineItem;
                // A break on the previously added control ends its row, so a title, line or
                // NewLineItem starts a fresh row; the Count check skips this for the first item.
                // For example, items [check A, title T, check B] give A a break, then T with its
                // own break, leaving B on the third row.
                if ((line || item is NewLineItem) && Controls.Count > 0)
                {
                    SetFlowBreak(Controls[Controls.Count - 1], true);
                }
                // A NewLineItem only marks a break and is never added as a control.
                if (item is NewLineItem) continue;
                Controls.Add(item);
                // Titles and lines also break after themselves, so the next item starts below
                // them; every other item gets false and shares its row with the items that follow.
                SetFlowBreak(item, line);
            }
        }
    }

    public class NewLineItem : SettingControl
    {
    }

    public class LineItem : SettingControl
    {
        public LineItem()
        {
            // A 2-pixel-high label with a sunken border draws the horizontal rule, 560 pixels
            // wide.
            Controls.Add(new Label { BorderStyle = BorderStyle.Fixed3D, Height = 2, Width = 560 });
        }
    }

    public class LabelItem : SettingControl
    {
        public Label label1 = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 3) };

        public LabelItem(string text = "")
        {
            label1.Text = text;
            Controls.Add(label1);
        }

        /// <summary>
        /// Text goes through to the inner label, so setting it after construction changes what is
        /// shown.
        /// </summary>
        public override string Text { get { return label1.Text; } set { label1.Text = value; } }
    }

    public class TitleItem : LabelItem
    {
        public TitleItem(string text = "") : base(text)
        {
            // Keeps the label's font family but makes it 12-point bold.
            label1.Font = new Font(label1.Font.FontFamily, 12F, FontStyle.Bold);
        }
    }

    /// <summary>
    /// Pathの値をユーザー設定に書き込むチェックボックス
    /// </summary>
    public class CheckBoxItem : SettingControl
    {
        public CheckBox checkBox1 = new CheckBox { AutoSize = true };
        public string Path { get; set; }
        /// <summary>設定が保存されていないときの状態</summary>
        public bool Chacked { get; set; }

        public CheckBoxItem()
        {
            Controls.Add(checkBox1);
        }

        public override string Text { get { return checkBox1.Text; } set { checkBox1.Text = value; } }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Reads the saved value when the control is created, so Path and Chacked must already
            // be set; a missing or unparsable value gives Chacked.
            checkBox1.Checked = WebSailingConfigManeger.ReadSafeBool(Path, Chacked);
            // Subscribed after the initial value is set, so loading does not write it back. Each
            // toggle writes "True" or "False" to the in-memory user config, which reaches disk
            // only through SystemExit.
            checkBox1.CheckedChanged += (sender, e) => WebSailingConfigManeger.m_config.Write(Path, checkBox1.Checked.ToString(), '/');
        }
    }

    /// <summary>
    /// Pathの値を編集するテキストボックス。ボタン(Text)で書き込む
    /// </summary>
    public class TextItem : SettingControl
    {
        public TextBox textBox1 = new TextBox { Width = 320 };
        public Button button1 = new Button { AutoSize = true };
        public string Path { get; set; }
        /// <summary>空のときに表示するヒント</summary>
        public string Placeholder { get; set; }
        /// <summary>
        /// True while the box shows Placeholder in gray instead of a real value.
        /// </summary>
        bool hint;

        public TextItem()
        {
            Controls.Add(textBox1);
            Controls.Add(button1);
            textBox1.Enter += (sender, e) =>
            {
                // On focus, a shown hint is cleared so the user types into an empty box in the
                // normal text color.
                if (hint)
                {
                    hint = false;
                    textBox1.Text = "";
                    textBox1.ForeColor = SystemColors.WindowText;
                }
            };
            textBox1.Leave += (sender, e) => ShowHint();
            // Writes Value rather than textBox1.Text, so a shown placeholder is saved as an empty
            // string.
            button1.Click += (sender, e) => WebSailingConfigManeger.m_config.Write(Path, Value, '/');
        }

        public override string Text { get { return button1.Text; } set { button1.Text = value; } }
        /// <summary>
        /// The setter first clears any hint state, so an old placeholder cannot linger, then shows
        /// the hint again if the new value is empty. For example, with Placeholder "none" and Value
        /// "", the box shows gray "none" while Value still returns "".
        /// </summary>
        public string Value { get { return hint ? "" : textBox1.Text; } set { hint = false; textBox1.ForeColor = SystemColors.WindowText; textBox1.Text = value; ShowHint(); } }

        void ShowHint()
        {
            // The hint appears only when the box is empty and Placeholder has text.
            if (textBox1.Text == "" && !string.IsNullOrEmpty(Placeholder))
            {
                hint = true;
                textBox1.ForeColor = SystemColors.GrayText;
                textBox1.Text = Placeholder;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Loads the saved string, empty when missing, through the Value setter so the
            // placeholder appears when nothing is saved.
            Value = WebSailingConfigManeger.ReadSafeString(Path, "");
        }
    }

    public class ButtonItem : SettingControl
    {
        public Button button1 = new Button { AutoSize = true };

        public ButtonItem()
        {
            Controls.Add(button1);
            // Clicks on the inner button are raised as the item's own Click, so callers subscribe
            // to the ButtonItem itself.
            button1.Click += (sender, e) => OnClick(e);
        }

        public override string Text { get { return button1.Text; } set { button1.Text = value; } }
    }

    public class LinkItem : SettingControl
    {
        public LinkLabel linkLabel1 = new LinkLabel { AutoSize = true, Margin = new Padding(3, 6, 3, 3) };

        public LinkItem()
        {
            Controls.Add(linkLabel1);
            // A click on the link is raised as the item's own Click, with the LinkLabel's event
            // arguments passed through.
            linkLabel1.LinkClicked += (sender, e) => OnClick(e);
        }

        public override string Text { get { return linkLabel1.Text; } set { linkLabel1.Text = value; } }
    }

    /// <summary>
    /// MarkupのHTMLを表示する
    /// </summary>
    public class RawHTMLControl : SettingControl
    {
        public string Markup { get; set; }
        public ChromiumWebBrowser browser;

        public RawHTMLControl()
        {
            AutoSize = false;
            Size = new Size(560, 240);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The browser copies the control's size once, 560 by 240 unless it was changed before
            // creation, and it is not docked or resized afterwards.
            browser = new ChromiumWebBrowser("") { Size = Size };
            // Markup is read only here, so it must be set before the control is created.
            browser.LoadHtml(Markup);
            Controls.Add(browser);
        }
    }
}
