using System;
using System.Windows.Forms;

namespace WebSailingHelper
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Watch watch = new Watch();
            // Watch starts its timer only when it found WebSailing; otherwise it has already
            // called Application.Exit and there is nothing to wait for.
            if (watch.ti.Enabled)
            {
                Application.Run();
            }
        }
    }
}
