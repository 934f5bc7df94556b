/*
 * Declares the event types a plugin receives. Key events carry a Handled flag and modifier flags.
 * Content-load events carry a Url that can be rewritten and a Cancel flag. Download events carry
 * the file's path. A menu item for the tab's context menu raises Click when PerformClick is
 * called.
 */
using System;
using System.Windows.Forms;

namespace WSPlugin
{
    public delegate void WSKeyEventHandler(object sender, WSKeyEventArgs e);
    public delegate void ContentLoadEventHandler(object sender, ContentLoadEventArgs e);
    public delegate void FileDownloadedEventHandler(object sender, FileDownloadedEventArgs e);

    /// <summary>
    /// Values are powers of two so modifiers combine with |, e.g. Shift | Control = 6. They equal
    /// CefEventFlags' ShiftDown, ControlDown and AltDown.
    /// </summary>
    [Flags]
    public enum KeyEventFlags
    {
        None = 0,
        Shift = 2,
        Control = 4,
        Alt = 8,
    }

    public class WSKeyEventArgs : EventArgs
    {
        public Keys Key;
        public bool Handled;
        public KeyEventFlags Flags;
    }

    public enum NavigateType
    {
        Link = 0,
        Explicit = 1,
        /// <summary>
        /// The numbering skips 2 to 6. The values equal those of CefSharp's TransitionType members
        /// with the same names.
        /// </summary>
        FormSubmit = 7,
        Reload = 8,
    }

    public enum ContentType
    {
        MainFrame,
        SubFrame,
        Stylesheet,
        Script,
        Image,
    }

    public class ContentLoadEventArgs : EventArgs
    {
        public ContentLoadEventArgs(string url, string referrerUrl, NavigateType transitionType, string method, ContentType contentType)
        {
            Url = url;
            ReferrerUrl = referrerUrl;
            TransitionType = transitionType;
            Method = method;
            ContentType = contentType;
        }
        /// <summary>書き換えると読み込み先が変わる</summary>
        public string Url { get; set; }
        public string ReferrerUrl { get; }
        public NavigateType TransitionType { get; }
        public string Method { get; }
        public ContentType ContentType { get; }
        public bool Cancel { get; set; }
    }

    public class FileDownloadedEventArgs : EventArgs
    {
        public string FilePath;
    }
}

namespace WSPlugin.Menu
{
    /// <summary>
    /// タブの右クリックメニューに追加する項目
    /// </summary>
    public class WSMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;
        public void PerformClick()
        {
            // With no handler attached, the null-conditional call makes PerformClick do nothing.
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
