/*
 * Gives each test a fresh data folder and helpers that drive the Windows Forms message loop on the
 * test thread. The constructor makes a temp folder current, then runs the three setup calls in
 * order; Dispose disposes the open forms, leaves the folder and deletes it. WaitFor and Pump keep
 * timers and UI callbacks running while a test waits. TestServer is one shared loopback web server
 * that records each request path. Tests run one at a time because they share the current
 * directory, Application.OpenForms and that request list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WebSailing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebSailing.Tests
{
    /// <summary>
    /// Each test runs in a fresh working folder holding the data folder that Welcome sets up, as
    /// the program finds it after its first run.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format, 32 hex digits without hyphens, gives each test instance its own
        /// folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "wstest" + Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            // Mono makes a thread's message queue on its first use; a timer started before that
            // never ticks.
            Application.DoEvents();
            Directory.CreateDirectory(Dir);
            // The setup calls below run with Dir as the working folder, so any relative path they
            // use points inside it.
            Environment.CurrentDirectory = Dir;
            WebSailingConfigManeger.InitSystemSettings();
            Welcome.Setup();
            WebSailingManeger.WebSailingInit();
        }

        public virtual void Dispose()
        {
            // ToList copies the collection first, because disposing a form removes it from
            // OpenForms while the loop runs.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            // Leaving Dir before deleting it keeps the working folder from holding it open; an
            // IOException from leftover locked files is ignored so cleanup never fails a test.
            Environment.CurrentDirectory = Path.GetTempPath();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        protected static string Data(string name)
        {
            return WebSailingManeger.GetWebSailingDirecttoryWithSpecified(name);
        }

        /// <summary>Pumps the message loop until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The condition is checked before any pumping, so a condition that already holds
                // returns at once.
                if (watch.ElapsedMilliseconds > milliseconds) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            // Pump(200) loops about twenty times at 10 ms each; since the WaitFor timeout of 15000
            // ms still applies, a longer wait throws a TimeoutException.
            WaitFor(() => watch.ElapsedMilliseconds > milliseconds);
        }

        /// <summary>Closes the next modal window (a message box or a dialog) once it shows.</summary>
        public static System.Windows.Forms.Timer CloseModalSoon(List<string> shown = null)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // A modal window runs its own message loop, and this timer keeps ticking inside
                // it; the timer stops only once a modal form is found and closed.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    shown?.Add(form.GetType().Name);
                    timer.Stop();
                    form.Close();
                }
            };
            timer.Start();
            return timer;
        }

        protected Form1 OpenWindow(string url, bool isPrivate = false)
        {
            var form = new Form1(url, isPrivate, new StartupFlags());
            form.Show();
            return form;
        }

        protected static void WaitLoaded(BrowserTab tab, string address)
        {
            // Matching the address alone is not enough, because the earlier page may still be
            // reported; loading must also have finished and a title must be set.
            WaitFor(() => tab.browser.Address == address && !tab.browser.IsLoading && tab.Title != null);
        }

        protected static string PageText(BrowserTab tab)
        {
            return tab.TextAsync.Result;
        }
    }

    /// <summary>
    /// A small web server on this machine: "/file.txt" is sent as an attachment, every other path
    /// answers a page whose title is the path.
    /// </summary>
    public static class TestServer
    {
        public static readonly List<string> Requests = new List<string>();
        /// <summary>
        /// Static field initializers run in textual order, so Requests exists before Start launches
        /// the thread that fills it.
        /// </summary>
        public static readonly string Url = Start();

        static string Start()
        {
            int port = ClosedPort();
            var listener = new HttpListener();
            string url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    // GetContext blocks until a request arrives; the thread is a background
                    // thread, so it does not keep the test process alive.
                    var context = listener.GetContext();
                    string path = context.Request.Url.PathAndQuery;
                    // The lock is needed because Count reads this list from the test thread.
                    lock (Requests) Requests.Add(path);
                    byte[] body;
                    if (path == "/file.txt")
                    {
                        context.Response.AddHeader("Content-Disposition", "attachment; filename=\"file.txt\"");
                        body = Encoding.UTF8.GetBytes("downloaded body");
                    }
                    else
                    {
                        context.Response.ContentType = "text/html; charset=utf-8";
                        // The title is the HTML-encoded path, so a request for "/a?b=1" gives a
                        // page titled "/a?b=1".
                        body = Encoding.UTF8.GetBytes("<html><head><title>" + WebUtility.HtmlEncode(path) + "</title></head><body><p>Hello sailor</p></body></html>");
                    }
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        public static int Count(string path)
        {
            lock (Requests) return Requests.Count(r => r == path);
        }

        /// <summary>A port on this machine that nothing listens on.</summary>
        public static int ClosedPort()
        {
            // Port 0 lets the system pick a free port; once the probe stops, nothing listens
            // there.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
