/*
 * Static helpers used app-wide: product name, version, UI culture, an administrator check, the
 * data-folder paths, startup and restart. WebSailingInit first applies a sideloaded update zip
 * named in the system config, then initializes CefSharp with a cache folder under the data folder
 * and with the websailing and error schemes. Because WebSailingInit reads SystemConfig,
 * InitSystemSettings must run before it. Restart saves user settings through SystemExit before it
 * starts a new process and ends the current one.
 */
using CefSharp;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace WebSailing
{
    public static class WebSailingManeger
    {
        public static string ProductName { get { return "WebSailing"; } }
        public static string Version { get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); } }
        public static string LangageCode { get { return CultureInfo.CurrentUICulture.Name; } }
        public static bool IsAdministrator
        {
            get
            {
                try
                {
                    // Any failure while querying the Windows identity counts as not administrator.
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>最初に開かれたウィンドウ</summary>
        public static Form1 InitForm1 { get; set; }
        /// <summary>データフォルダー(WebSailingHelperも同じ場所を使う)</summary>
        public static string GetWebSailingDirectory { get { return "C:\\WebSailing\\APP\\DORSAFEN"; } }
        public static string GetWebSailingDirecttoryWithSpecified(string path)
        {
            // Joins with a single backslash and no normalization, so "UserData\\Cache" becomes the
            // data folder followed by \UserData\Cache.
            return GetWebSailingDirectory + "\\" + path;
        }

        public static void WebSailingInit()
        {
            // サイドロードされた更新を適用
            string sideload = WebSailingConfigManeger.ReadSafeString("Application/Install/Sideload", "", WebSailingConfigManeger.SystemConfig);
            if (sideload != "" && File.Exists(sideload))
            {
                using (var zip = ZipFile.OpenRead(sideload))
                {
                    foreach (var entry in zip.Entries)
                    {
                        // Entries are extracted relative to the application's own folder,
                        // overwriting files that already exist.
                        string dest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(dest));
                        // Folder entries in a zip have an empty Name and no data, so only their
                        // directory is created.
                        if (entry.Name != "")
                        {
                            entry.ExtractToFile(dest, true);
                        }
                    }
                }
                // The entry is removed and the system config saved at once, so the same zip is not
                // applied again on the next start.
                WebSailingConfigManeger.SystemConfig.Delete("Application/Install/Sideload", '/');
                WebSailingConfigManeger.SystemConfig.SaveAsFile(WebSailingConfigManeger.system_setting_path);
            }
            var settings = new CefSettings();
            // GetFullPath turns the cache folder into an absolute path.
            settings.CachePath = Path.GetFullPath(GetWebSailingDirecttoryWithSpecified("UserData\\Cache"));
            // One factory instance serves both schemes; Create tells them apart by the scheme name
            // it receives.
            var pages = new WebSailingSchemeHandlerFactory();
            settings.RegisterScheme(new CefCustomScheme { SchemeName = "websailing", SchemeHandlerFactory = pages });
            settings.RegisterScheme(new CefCustomScheme { SchemeName = "error", SchemeHandlerFactory = pages });
            // The scheme registrations travel inside settings, so they must be added before this
            // call.
            Cef.Initialize(settings);
        }

        public static void Restart(string args)
        {
            WebSailingConfigManeger.SystemExit();
            Process.Start(Application.ExecutablePath, args);
            Environment.Exit(0);
        }
    }
}
