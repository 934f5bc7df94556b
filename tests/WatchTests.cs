/*
 * Tests run the helper's Watch watchdog against a process named WebSailing, made by copying
 * /bin/sleep into a temporary folder. Each test gets its own folder as current directory; Dispose
 * kills every process of that name and deletes the folder. A test writes the point file's number
 * before creating a Watch, and construction reads it, so text that is not an integer throws there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using WebSailingHelper;
using Xunit;

namespace WebSailing.Tests
{
    /// <summary>
    /// The watchdog's message loop runs on a thread of its own, so that its Application.Exit
    /// reaches no other test.
    /// </summary>
    public class WatchTests : IDisposable
    {
        const string Point = "C:\\WebSailing\\APP\\DORSAFEN\\COM\\OverCommunication\\point.wsd";
        /// <summary>
        /// The GUID suffix keeps repeated runs from sharing a folder.
        /// </summary>
        readonly string Dir = Path.Combine(Path.GetTempPath(), "wswatch" + Guid.NewGuid().ToString("N"));

        public WatchTests()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public void Dispose()
        {
            // This kills every process named WebSailing, not only those the test started.
            foreach (var process in Process.GetProcessesByName("WebSailing")) process.Kill();
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(Dir, true);
        }

        Process StartWebSailing()
        {
            string copy = Path.Combine(Dir, "WebSailing");
            // The copied name makes the process findable by name; the argument 60 keeps it alive
            // for a minute.
            File.Copy("/bin/sleep", copy);
            return Process.Start(new ProcessStartInfo(copy, "60") { UseShellExecute = false });
        }

        static bool OnOwnThread(Action action, int milliseconds = 30000)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // As in TestBase: the thread's message queue before the watchdog's timer.
                System.Windows.Forms.Application.DoEvents();
                try { action(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Join returns false if the action is still running; the background flag lets the run
            // end regardless, and an exception from the action is rethrown wrapped.
            bool ended = thread.Join(milliseconds);
            if (error != null) throw new Exception("On the watchdog's thread", error);
            return ended;
        }

        [Fact]
        public void UnresponsiveWebSailingIsKilledAndReported()
        {
            // With the point value 2 the watchdog kills the running process, shows one box titled
            // "Clash" and writes a report.
            File.WriteAllText(Point, "2");
            var webSailing = StartWebSailing();
            var shown = new List<string>();
            Assert.True(OnOwnThread(() =>
            {
                var watch = new Watch();
                Assert.True(watch.ti.Enabled);
                TestBase.CloseModalSoon(shown);
                TestBase.WaitFor(() => webSailing.HasExited && shown.Count == 1, 20000);
            }));
            Assert.Equal(new[] { "Clash" }, shown);
            Assert.StartsWith("---ClashReport---\r\nMade by DORSAFEN WebSailing\r\nDate=", File.ReadAllText("C:\\WebSailing\\APP\\DORSAFEN\\clash.txt"));
        }

        /// <summary>The helper as its own program, started in this folder.</summary>
        Process StartHelper()
        {
            return Process.Start(new ProcessStartInfo("mono", "\"" + typeof(Watch).Assembly.Location + "\"") { UseShellExecute = false, WorkingDirectory = Dir });
        }

        [Fact]
        public void HelperEndsWhenNoWebSailingIsLeft()
        {
            File.WriteAllText(Point, "100");
            // With no WebSailing process running, the helper ends on its own.
            Assert.True(StartHelper().WaitForExit(10000));
            var webSailing = StartWebSailing();
            var helper = StartHelper();
            // The helper keeps running while one process lives, ends after it is killed, and
            // writes no clash report.
            Assert.False(helper.WaitForExit(3000));
            webSailing.Kill();
            Assert.True(helper.WaitForExit(10000));
            Assert.False(File.Exists("C:\\WebSailing\\APP\\DORSAFEN\\clash.txt"));
        }

        [Fact]
        public void PointFileThatIsNotAnIntegerStopsConstruction()
        {
            File.WriteAllText(Point, "three");
            Assert.Throws<FormatException>(() => new Watch());
        }
    }
}
