using CefSharp;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;

namespace WebSailing
{
    /// <summary>
    /// ダウンロードをデータフォルダーのDownloadsに保存する
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        public BrowserTab Tab;
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        public DownloadHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            OnBeforeDownloadFired?.Invoke(this, downloadItem);
            string dir = WebSailingManeger.GetWebSailingDirecttoryWithSpecified("Downloads");
            Directory.CreateDirectory(dir);
            callback.Continue(dir + "\\" + downloadItem.SuggestedFileName, false);
            Tab.downloadManager.Update(downloadItem);
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            OnDownloadUpdatedFired?.Invoke(this, downloadItem);
            Tab.downloadManager.Update(downloadItem);
            if (downloadItem.IsComplete)
            {
                Tab.OnDownloaded(downloadItem.FullPath);
                // ダウンロードしてコピー
                if (WebSailingConfigManeger.ReadSafeBool("Page/CopyGenius", false))
                {
                    Tab.Invoke(new MethodInvoker(() => Clipboard.SetFileDropList(new StringCollection { Path.GetFullPath(downloadItem.FullPath) })));
                }
            }
        }
    }

    /// <summary>
    /// ダウンロードごとに進行状況をタブの下に表示する
    /// </summary>
    public class DownloadManager
    {
        public BrowserTab Tab;

        public DownloadManager(BrowserTab tab)
        {
            Tab = tab;
        }

        public void Update(DownloadItem item)
        {
            Tab.Invoke(new MethodInvoker(() =>
            {
                downloadview dv;
                if (!Tab.downloadviews.TryGetValue(item.Id, out dv))
                {
                    dv = new downloadview();
                    dv.progressBar1 = new PercentProgressBar();
                    dv.Controls.Add(dv.progressBar1);
                    dv.progressBar1.Dock = DockStyle.Fill;
                    Tab.Controls.Add(dv);
                    dv.Dock = DockStyle.Bottom;
                    Tab.downloadviews.Add(item.Id, dv);
                }
                dv.progressBar1.Value = item.PercentComplete;
                dv.progressBar1.Text = item.SuggestedFileName + (item.IsComplete ? " ダウンロード完了" : " ダウンロード中");
                Tab.Downloading = item.IsInProgress;
                Tab.Total_bytes = item.TotalBytes;
            }));
        }
    }

    public class downloadview : UserControl
    {
        public PercentProgressBar progressBar1;

        public downloadview()
        {
            Height = 24;
        }
    }

    /// <summary>
    /// 進み具合と文字を表示するプログレスバー
    /// </summary>
    public class PercentProgressBar : Control
    {
        int value;

        public PercentProgressBar()
        {
            DoubleBuffered = true;
        }

        public int Value { get { return value; } set { this.value = Math.Max(0, Math.Min(100, value)); Invalidate(); } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(System.Drawing.Brushes.LightGreen, 0, 0, Width * value / 100, Height);
            TextRenderer.DrawText(e.Graphics, Text + " " + value + "%", Font, ClientRectangle, ForeColor);
        }
    }
}
