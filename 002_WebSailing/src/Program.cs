/*
 * Reads the command-line switches into a StartupFlags object and some local mode flags. It then
 * initializes settings and the WebSailing manager and chooses one window to run: the config
 * editor, recovery startup, emergency mode, startup config, the Welcome screen on a first run, or
 * the main Form1 browser. After the main form closes, it shuts down Cef, removes the subfolders of
 * the temp folder and calls SystemExit. An AssemblyResolve handler is registered before any
 * browser form runs, so CefSharp assemblies load from an architecture-specific folder named in the
 * system config.
 */
using AliceScript.NameSpaces;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORSAFEN.Extension.IO;

namespace WebSailing
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            AliceScript.Alice.AppName = WebSailingManeger.ProductName;
            string url = "";
            bool private_mode = false;
            StartupFlags startupFlags = new StartupFlags();
            bool enable_winseven_vifsuak = true;
            bool enable_diagnostics_mode = false;
            bool enable_config_mode = false;
            // Each argument is matched exactly. Any argument that is not recognized becomes the
            // url, so the last one wins: "a.com /safemode b.com" opens b.com in safe mode.
            foreach (string arg in args)
            {
                switch (arg)
                {
                    case "/disable-proxy":
                        startupFlags.DisableProxy = true;
                        break;
                    case "/disable-plugin":
                        startupFlags.DisablePlugin = true;
                        break;
                    case "/safemode":
                        startupFlags.SafeMode = true;
                        WebSailingConfigManeger.EnableSafeMode();
                        break;
                    // Acts like /safemode and also sets private_mode, which later takes precedence
                    // over any url.
                    case "/secret":
                        startupFlags.SafeMode = true;
                        private_mode = true;
                        WebSailingConfigManeger.EnableSafeMode();
                        break;
                    case "/disable-plugin-preprocess":
                        startupFlags.DisablePluginPreProcess = true;
                        break;
                    case "/dignostics":
                        enable_diagnostics_mode = true;
                        break;
                    case "/disable-visualstyles":
                        enable_winseven_vifsuak = false;
                        break;
                    case "/sandbox":
                        WebSailingConfigManeger.EnableSandBoxMode();
                        break;
                    case "/startupconfig":
                        enable_config_mode = true;
                        break;
                    // Handled at once inside the loop, so later arguments are never parsed in this
                    // process. After the modal editor closes, the same executable is started again
                    // with the other arguments, and this process returns.
                    case "/app-wsconf-edit":
                        Application.EnableVisualStyles();
                        WebSailingConfigManeger.InitSystemSettings();
                        ConfigEditor confeditor = new ConfigEditor();
                        confeditor.ShowDialog();
                        Process rspr = new Process();
                        rspr.StartInfo.FileName = Application.ExecutablePath;
                        StringBuilder nargs = new StringBuilder();
                        foreach (string rarg in args)
                        {
                            // Every copy of the switch is dropped, so the relaunched process does
                            // not open the editor again.
                            if (rarg != "/app-wsconf-edit")
                            {
                                // Each argument is followed by a space and is not quoted, so an
                                // argument that contains spaces arrives as several arguments in
                                // the new process.
                                nargs.AppendFormat("{0} ", rarg);
                            }
                        }
                        rspr.StartInfo.Arguments = nargs.ToString();
                        rspr.Start();
                        return;
                    default:
                        url = arg;
                        break;
                }
            }
            var start_time = new Alice_Runtime();
            start_time.Main();
            // Holding Alt at this moment resets the system settings and calls Restart with an
            // empty argument string. Otherwise the settings are loaded normally.
            if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                WebSailingConfigManeger.ResetSystemSettings();
                WebSailingManeger.Restart("");
            }
            else
            {
                WebSailingConfigManeger.InitSystemSettings();
            }
            if (enable_winseven_vifsuak)
            {
                Application.EnableVisualStyles();
            }
            // Registered before WebSailingInit and before any form runs, so the first CefSharp
            // load can be routed through Resolver.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolver);
            // Shift opens the Startup form only when the setting allows recovery mode. After that
            // form closes, startup continues below.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                if (WebSailingConfigManeger.enable_recovery_mode)
                {
                    Application.Run(new Startup());
                }
            }
            WebSailingManeger.WebSailingInit();
            // The diagnostics and startup-config switches take effect only when the matching
            // setting is enabled; otherwise they are ignored.
            if (enable_diagnostics_mode)
            {
                if (WebSailingConfigManeger.enable_emergensy_mode)
                {
                    Application.Run(new EmergencyMode(null));
                    return;
                }
            }
            if (enable_config_mode)
            {
                if (WebSailingConfigManeger.enable_customized_startup)
                {
                    startupconfig confei = new startupconfig();
                    confei.ShowDialog();
                    return;
                }
            }
            // Deletes the files in the temp folder in the background without waiting. Errors are
            // swallowed for each file and for the whole listing, including a missing folder.
            Task.Run(delegate ()
            {
                try
                {
                    foreach (string ufile in Directory.GetFiles(WebSailingManeger.GetWebSailingDirectory + "\\UserData\\temp"))
                    {
                        try
                        {
                            File.Delete(ufile);
                        }
                        catch { }
                    }
                }
                catch { }
            });
            try
            {
                // A missing WebSailing directory counts as a first run: Welcome runs instead of
                // the browser, and Main returns after Cef shutdown. The catch repeats the same
                // check, so an exception during the first attempt gets the same handling.
                if (!Directory.Exists(WebSailingManeger.GetWebSailingDirectory))
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Welcome());
                    CefSharp.Cef.Shutdown();
                    return;
                }
            } catch
            {
                if (!Directory.Exists(WebSailingManeger.GetWebSailingDirectory))
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Welcome());
                    CefSharp.Cef.Shutdown();
                    return;
                }
            }
            // In private mode the private start page opens, in place of any given address.
            try
            {
                if (url != "" || private_mode)
                {
                    if (!private_mode)
                    {
                        Application.Run(new Form1(url, startupFlags));
                    }
                    else
                    {
                        Application.Run(new Form1("websailing://private", true, startupFlags));
                    }
                }
                else
                {
                    Application.Run(new Form1(startupFlags));
                }
                // Cef is shut down on a normal exit, and again in the catch after the emergency
                // dialog.
                CefSharp.Cef.Shutdown();
            }
            catch (Exception ex) {
                // Any exception that escapes the main form is shown in a modal EmergencyMode
                // window.
                var emmode = new EmergencyMode(ex);
                emmode.ShowDialog();
                CefSharp.Cef.Shutdown();
            }
            // Only subdirectories are removed here, after the browser has exited. Loose files were
            // handled by the background task.
            string tempdir = WebSailingManeger.GetWebSailingDirecttoryWithSpecified("UserData\\temp");
            if (Directory.Exists(tempdir))
            {
                foreach (var dir in Directory.GetDirectories(tempdir))
                {
                    DirectoryPlus.DeleteAll(dir);
                }
            }
            WebSailingConfigManeger.SystemExit();

        }
        static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            // Only names that begin with "CefSharp" are handled; every other name returns null.
            if (args.Name.StartsWith("CefSharp"))
            {
                // Keeps the simple name before the first comma, so "CefSharp.Core, Version=…,
                // Culture=neutral" becomes "CefSharp.Core.dll".
                string assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                // The subfolder under the application base is read from the system config for the
                // process bitness, with "x64" or "x86" passed as the fallback value.
                string archSpecificPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, 
                    Environment.Is64BitProcess ? WebSailingConfigManeger.ReadSafeString("Application/Install/Assembly/Locations/cefsharp_x64", "x64", WebSailingConfigManeger.SystemConfig) : WebSailingConfigManeger.ReadSafeString("Application/Install/Assembly/Locations/cefsharp_x86", "x86", WebSailingConfigManeger.SystemConfig),
                    assemblyName);
                // Returning null when the file is absent leaves the load unresolved.
                if (!File.Exists(archSpecificPath))
                {
                    return null;
                }
                return Assembly.LoadFile(archSpecificPath);
            }
            return null;
        }

    }
}
