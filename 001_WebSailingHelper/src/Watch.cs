/*
 * Watches a running WebSailing process once per second and counts consecutive ticks in which it is
 * alive but not responding. When the count reaches a threshold read from a file and the process is
 * still hung, it kills the process, writes a clash report to disk, sends a report request, shows a
 * Clash dialog and exits. If the tracked process leaves the process list, it switches to another
 * process of that name or exits.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace WebSailingHelper
{
    class Watch
    {
        public System.Diagnostics.Process ws;
        public Timer ti = new Timer();

        /// <summary>
        /// Counts consecutive unresponsive ticks and is compared against clashpointmax on each
        /// tick.
        /// </summary>
        public int clash = 0;
        /// <summary>
        /// Read once when the object is built; int.Parse throws if the file text is not an integer,
        /// so construction fails.
        /// </summary>
        int clashpointmax = int.Parse(System.IO.File.ReadAllText("C:\\WebSailing\\APP\\DORSAFEN\\COM\\OverCommunication\\point.wsd"));
        public bool clsp = false;

        public Watch()
        {
            // At 1000 ms per tick, a threshold of 5 means about five seconds without a response.
            ti.Interval = 1000;
            ti.Tick += Ti_Tick;
            bool nb = false;
            System.Diagnostics.Process[] p1 = System.Diagnostics.Process.GetProcesses();
            // Each match overwrites ws, so the last WebSailing process listed is watched; with
            // none, the app exits instead of starting the timer.
            foreach(System.Diagnostics.Process p in p1)
            {
                if(p.ProcessName == "WebSailing")
                {
                    ws = p;
                    nb = true;
                }
            }
            if(nb == true)
            {
                ti.Start();
            }
            else
            {
                Application.Exit();
            }
        }

        private void Ti_Tick(object sender, EventArgs e)
        {

            if (clash >= clashpointmax)
            {
                ti.Stop();
                // This is checked again after the timer stops: if the process has recovered or
                // exited, the count resets and watching resumes.
                if (ws.HasExited == false && ws.Responding == false)
                {
                    // If Kill or the file write throws, the later report steps are skipped, but
                    // the dialog still shows.
                    try
                    {
                        ws.Kill();
                        DateTime dt = DateTime.Now;
                        System.IO.File.WriteAllText("C:\\WebSailing\\APP\\DORSAFEN\\clash.txt", "---ClashReport---\r\nMade by DORSAFEN WebSailing\r\nDate=" + dt.ToString() + "\r\n");
                        System.Net.WebClient wc = new System.Net.WebClient();
                        wc.DownloadString("http://report-server.example/NX/Report/Clash/report.php?id=" + dt.ToString() + "\r\nMachineName(Is Running):" + ws.MachineName + "\r\nStartTime: " + ws.StartTime
                + "\r\nID: " + ws.Id + "\r\nMachineName: " + Environment.MachineName + "\r\nUserName: " + Environment.UserName + "\r\nUserDomainName: "
                + Environment.UserDomainName + "\r\nCurrentDirectory: " + Environment.CurrentDirectory + "\r\nOSVersion: " + Environment.OSVersion + "\r\nCore: "
                + Environment.ProcessorCount + "\r\nMemory: " + Environment.SystemPageSize + "byte" + "\r\nWorking Set" + Environment.WorkingSet + "byte" + "\r\n");
                    }
                    catch
                    {
                        //サーバーに送信できない場合は無視。
                    }
                    Clash c = new Clash();
                    c.ShowDialog();
                    Application.Exit();
                }
                else
                {
                    clash = 0;
                    ti.Start();
                }
            }
            else
            {
                System.Diagnostics.Process[] pr = System.Diagnostics.Process.GetProcesses();
                if (ws.HasExited || ws.Responding == true)
                {
                    // Any responsive check resets the count, so only consecutive misses count
                    // toward the threshold; a process that has exited is no miss.
                    clash = 0;
                }
                else
                {
                    clash++;
                }
                // If ws is not in the fresh snapshot, the search runs again and the last matching
                // process replaces it.
                if (pr.Contains(ws) == false)
                {
                    bool nb = false;
                    foreach (System.Diagnostics.Process p in pr)
                    {
                        if (p.ProcessName == "WebSailing")
                        {
                            ws = p;
                            nb = true;
                        }
                    }
                    if (nb == false)
                    {
                        Application.Exit();
                    }
                }
            }
        }
    }
}
